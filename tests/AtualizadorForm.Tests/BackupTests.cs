using AtualizadorForm.Controllers;
using AtualizadorForm.Tests.Infra;
using AtualizadorForm.UserControlsMenus;
using DevExpress.XtraEditors;
using Newtonsoft.Json.Linq;
using PelsaRel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AtualizadorForm.Tests
{
    /// <summary>
    /// J20: Banco de Dados → Backup saves the chosen database's backup routine to the API.
    /// </summary>
    [Collection("StandIns")]
    public class BackupTests
    {
        private static UcBackup AbrirBackup()
        {
            Ui.Limpar();
            var banco = StandIns.NovoServidor().DataBases.Single();
            // UcBackup is a singleton, so every test wires it again and reloads it, so that it
            // works on this test's server.
            var pagina = Ui.Run(() => UcBackup.Instance);
            Ui.Run(() =>
            {
                pagina.InitiateControllerInstance(ApplicationController.Instancia, ModelViewController.Instancia);
                pagina.RefreshData();
                Ui.Campo<LookUpEdit>(pagina, "cbxBanco").EditValue = banco.Id;
            });
            return pagina;
        }

        /// <summary>
        /// Checks the week days (DayOfWeek numbers), types the hours and presses SALVAR.
        /// </summary>
        private static void Salvar(UcBackup pagina, string horas, params DayOfWeek[] dias) => Ui.Run(() =>
        {
            Ui.Campo<TextEdit>(pagina, "txtPastaBackup").Text = "/srv/backup";
            Ui.Campo<TextEdit>(pagina, "txtPastaTemporaria").Text = "/srv/temp";
            foreach (var dia in dias)
            {
                // chkDias is indexed by the DayOfWeek number, so Sunday is 0, Monday 1 and
                // Wednesday 3.
                Ui.Campo<List<CheckEdit>>(pagina, "chkDias")[(int)dia].Checked = true;
            }
            // Hours are whole numbers separated by commas, so "2,14" shows in the label as
            // 02:00,14:00.
            Ui.Campo<TextEdit>(pagina, "txtHorarios").Text = horas;
            Ui.Campo<SimpleButton>(pagina, "btnSalvar").PerformClick();
        });

        private static string Rotina(UcBackup pagina) => Ui.Run(() => Ui.Campo<LabelControl>(pagina, "lblRotina").Text);

        private static JObject RotinaNaApi() => (JObject)StandIns.ServidorNaApi(ApplicationController.Instancia.Server.Id)["databases"].Single()["BackupSettings"];

        [Fact]
        public void SalvarGravaARotinaEMostraOsHorarios()
        {
            var pagina = AbrirBackup();

            Salvar(pagina, "2,14", DayOfWeek.Monday, DayOfWeek.Wednesday);

            Assert.Equal(new[] { "Rotina de backup salva com sucesso." }, Ui.Mensagens);
            var naApi = RotinaNaApi();
            Assert.Equal("/srv/backup", (string)naApi["directory"]);
            Assert.Equal("/srv/temp", (string)naApi["tempDirectory"]);
            // Two days times two hours gives 4 schedule entries.
            Assert.Equal(4, naApi["schedules"].Count());
            Assert.Equal("Rotina: SEGUNDA-FEIRA: 02:00,14:00; QUARTA-FEIRA: 02:00,14:00", Rotina(pagina));
            Assert.Equal("/srv/backup", Ui.Run(() => Ui.Campo<TextEdit>(pagina, "txtPastaBackup").Text));
        }

        /// <summary>
        /// A second save adds to the routine read back from the API: a day and hour pair already
        /// there is kept once.
        /// </summary>
        [Fact]
        public void NovosHorariosSeSomamSemRepetir()
        {
            var pagina = AbrirBackup();
            Salvar(pagina, "2,14", DayOfWeek.Monday);

            Salvar(pagina, "14,20", DayOfWeek.Monday);

            // Monday {2,14} plus Monday {14,20} gives {2,14,20}, which is 3 entries, with 14 kept
            // only once.
            Assert.Equal(3, RotinaNaApi()["schedules"].Count());
            Assert.Equal("Rotina: SEGUNDA-FEIRA: 02:00,14:00,20:00", Rotina(pagina));
        }

        [Fact]
        public void LimparApagaARotina()
        {
            var pagina = AbrirBackup();
            Salvar(pagina, "2", DayOfWeek.Sunday);

            // The answer is queued before the click, because the confirmation appears while the
            // click is handled.
            Ui.Responder(DialogResult.Yes);
            Ui.Run(() => Ui.Campo<SimpleButton>(pagina, "btnLimpar").PerformClick());

            Assert.Contains("Rotina de backup removida.", Ui.Mensagens);
            var naApi = RotinaNaApi();
            Assert.Empty(naApi["schedules"]);
            // Clearing also empties the backup folder, and the label keeps only its "Rotina: "
            // prefix.
            Assert.Equal("", (string)naApi["directory"]);
            Assert.Equal("Rotina: ", Rotina(pagina));
        }
    }
}
