/*
 * Drives the Home page on the UI thread through Ui.Run. It reads and sets the page's private
 * controls by field name with Ui.Campo, and checks the values shown, the server settings saved to
 * the API, and the install and start buttons of the two services. AbrirHome clears recorded
 * messages, registers a fresh server and refreshes the static UcHome.Instance that every test
 * reuses, so each test starts from a known page. Ui answers message boxes and records their text
 * in Ui.Mensagens, and the install tests first clear the service folders and the sc record with
 * LimparServicos.
 */
using AtualizadorForm.Controllers;
using AtualizadorForm.Tests.Infra;
using AtualizadorForm.UserControlsMenus;
using DevExpress.XtraEditors;
using PelsaRel;
using PelsaRel.Enums;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AtualizadorForm.Tests
{
    /// <summary>
    /// J3–J7: the Home page. Under Mono every service reads "Não Instalado" (no stand-in replaces
    /// the framework's ServiceController).
    /// </summary>
    [Collection("StandIns")]
    public class HomeTests
    {
        private static UcHome AbrirHome()
        {
            // Drops messages and dialog handlers left by the previous test before the server is
            // replaced.
            Ui.Limpar();
            StandIns.NovoServidor();
            return Ui.Run(() =>
            {
                var home = UcHome.Instance;
                // The shared instance is bound to the controllers again on each open.
                home.InitiateControllerInstance(ApplicationController.Instancia, ModelViewController.Instancia);
                // Reading Handle forces the window handle to be created before RefreshData runs.
                _ = home.Handle;
                home.RefreshData();
                return home;
            });
        }

        /// <summary>
        /// These helpers each reach a private control by field name and always run on the UI
        /// thread.
        /// </summary>
        private static string Texto(UcHome home, string campo) => Ui.Run(() => Ui.Campo<Control>(home, campo).Text);

        private static void Definir(UcHome home, string campo, string texto) => Ui.Run(() => Ui.Campo<Control>(home, campo).Text = texto);

        private static void Clicar(UcHome home, string botao) => Ui.Run(() => Ui.Campo<SimpleButton>(home, botao).PerformClick());

        [Fact]
        public void AtualizarMostraSerialApelidoConcorrenciaEStatus()
        {
            var home = AbrirHome();
            var controller = ApplicationController.Instancia;
            // The nickname and the two limits (tasks 3, projects 2) are set through the
            // controller. The asserts show they land in txtTarefasSimultaneas and
            // txtPorjetosSimultaneos in that order.
            controller.UpdateServerNickname("Servidor J3");
            controller.UpdateTarefasSimultaneas(3, 2);
            controller.RefreshServer(controller.Server.Id);
            // The labels are blanked, so the asserts prove that RefreshData wrote each status
            // again.
            Definir(home, "lblStatusServico", "");
            Definir(home, "lblStatusGuardian", "");

            Ui.Run(() => home.RefreshData());

            Assert.Equal(controller.Server.Id, Texto(home, "txtServerSerial"));
            Assert.Equal("Servidor J3", Texto(home, "txtServerNickname"));
            Assert.Equal("3", Texto(home, "txtTarefasSimultaneas"));
            Assert.Equal("2", Texto(home, "txtPorjetosSimultaneos"));
            Assert.Equal("Não Instalado", Texto(home, "lblStatusServico"));
            Assert.Equal("Não Instalado", Texto(home, "lblStatusGuardian"));
        }

        [Fact]
        public void ConfirmarSalvaApelidoETarefasNaApi()
        {
            var home = AbrirHome();
            Definir(home, "txtServerNickname", "Servidor J4");
            Definir(home, "txtTarefasSimultaneas", "4");
            Definir(home, "txtPorjetosSimultaneos", "2");

            // One button saves the nickname and both limits together.
            Clicar(home, "btnUpdateNickname");

            Assert.Contains("Informações do servidor alteradas com sucesso.", Ui.Mensagens);
            var naApi = StandIns.ServidorNaApi(ApplicationController.Instancia.Server.Id);
            Assert.Equal("Servidor J4", (string)naApi["serverNickname"]);
            // The task limit goes to maxDegreeOfParallelism.task, and the project limit goes to
            // projectUpdate.
            Assert.Equal(4, (int)naApi["maxDegreeOfParallelism"]["task"]);
            Assert.Equal(2, (int)naApi["maxDegreeOfParallelism"]["projectUpdate"]);
            Assert.Equal("Servidor J4", ApplicationController.Instancia.Server.ServerNickname);
        }

        [Fact]
        public void TarefasNaoNumericasMostramErroENaoSalvamNada()
        {
            var home = AbrirHome();
            Definir(home, "txtServerNickname", "Não deve ser salvo");
            // A non-numeric task count fails the whole save, so the nickname typed before it is
            // not stored either.
            Definir(home, "txtTarefasSimultaneas", "muitas");

            Clicar(home, "btnUpdateNickname");

            // Exactly one message is shown, the error, and there is no success message.
            Assert.StartsWith("Descrição do erro", Ui.Mensagens.Single());
            var naApi = StandIns.ServidorNaApi(ApplicationController.Instancia.Server.Id);
            // The API still holds the new server's values: an empty nickname and a task limit of
            // 1.
            Assert.Equal("", (string)naApi["serverNickname"]);
            Assert.Equal(1, (int)naApi["maxDegreeOfParallelism"]["task"]);
        }

        [Fact]
        public void InstalarServicosBaixaDescompactaECriaOsServicos()
        {
            var home = AbrirHome();
            // With no folders and no sc record, the install has to unpack both services and create
            // them.
            LimparServicos();

            Clicar(home, "btnInstallService");

            // The success message is the only one shown.
            Assert.Equal(new[] { "Serviços instalados com sucesso." }, Ui.Mensagens);
            foreach (var (pasta, exe) in new[] { ("Service", "CyviRelService"), ("Guardian", "CyviRelGuardian") })
            {
                Assert.True(File.Exists(Path.Combine(StandIns.Pasta, pasta, exe + ".exe")), exe);
                Assert.True(File.Exists(Path.Combine(StandIns.Pasta, pasta, exe + "Version.txt")), exe);
            }
            // The sc record must name both services.
            var sc = File.ReadAllText(Principal.ServicosSc);
            Assert.Contains("\"CyviRel_Service\"", sc);
            Assert.Contains("\"CyviRel_Guardian\"", sc);
            // After the install, the button shows its install label again.
            Assert.Equal("INSTALAR SERVIÇOS", Texto(home, "btnInstallService"));
        }

        /// <summary>
        /// A "Service" file where the folder should be makes the install fail: the error is shown,
        /// no success is claimed, and the button offers the install again.
        /// </summary>
        [Fact]
        public void InstalacaoQueFalhaNaoAnunciaSucesso()
        {
            var home = AbrirHome();
            LimparServicos();
            File.WriteAllText(Path.Combine(StandIns.Pasta, "Service"), "");
            try
            {
                Clicar(home, "btnInstallService");

                Assert.Contains(Ui.Mensagens, m => m.Contains("Não foi possível localizar o executável do serviço CyviRel_Service"));
                Assert.DoesNotContain("Serviços instalados com sucesso.", Ui.Mensagens);
                Assert.Equal("INSTALAR SERVIÇOS", Texto(home, "btnInstallService"));
                Assert.True(Ui.Run(() => Ui.Campo<SimpleButton>(home, "btnInstallService").Enabled));
            }
            finally
            {
                // Removes the file so later installs can create the folder.
                File.Delete(Path.Combine(StandIns.Pasta, "Service"));
            }
        }

        [Fact]
        public void InstalarComServicosJaEmExecucaoDevolveOBotao()
        {
            var home = AbrirHome();
            // Both services are marked as running on the server model; clicking install must still
            // leave the button enabled.
            ApplicationController.Instancia.Server.SetUpdaterStatus(ServiceStates.SERVICE_RUNNING).SetGuardianStatus(ServiceStates.SERVICE_RUNNING);

            Clicar(home, "btnInstallService");

            Assert.Equal("INSTALAR SERVIÇOS", Texto(home, "btnInstallService"));
            Assert.True(Ui.Run(() => Ui.Campo<SimpleButton>(home, "btnInstallService").Enabled));
        }

        [Fact]
        public void ServicosNaoInstaladosOferecemInstalarEIniciarSemParar()
        {
            var home = AbrirHome();
            Ui.Run(() =>
            {
                var iniciar = Ui.Campo<SimpleButton>(home, "iniciarButton");
                // The button is blanked and disabled, so the asserts show that the handler set it
                // again.
                iniciar.Text = "";
                iniciar.Enabled = false;
                // Calls the Click handler directly, with the button as sender.
                Ui.Chamar(home, "iniciarButton_Click", iniciar, EventArgs.Empty);
            });

            Assert.Equal("INICIAR SERVIÇOS", Texto(home, "iniciarButton"));
            Assert.True(Ui.Run(() => Ui.Campo<SimpleButton>(home, "iniciarButton").Enabled));
            Assert.Equal("INSTALAR SERVIÇOS", Texto(home, "btnInstallService"));
            Assert.True(Ui.Run(() => Ui.Campo<SimpleButton>(home, "btnInstallService").Enabled));
            // No service is left marked as under maintenance.
            Assert.Empty(ServicesController.EmManutencao);
        }

        [Fact]
        public void TimerAtualizaStatusDosServicosEDaApi()
        {
            Ui.Limpar();
            StandIns.NovoServidor();
            // Opens the main form. It is closed in finally, so its timer cannot keep running into
            // the next test.
            var form = Principal.Abrir();
            try
            {
                var home = UcHome.Instance;
                foreach (var rotulo in new[] { "lblStatusMongo", "lblStatusServico", "lblStatusGuardian" })
                {
                    Definir(home, rotulo, "");
                }

                // Runs one tick by hand instead of waiting for the timer.
                Ui.Run(() => Ui.Chamar(form, "TimerVerificacaoServicos_Tick", form, EventArgs.Empty));

                Assert.Equal("Online", Texto(home, "lblStatusMongo"));
                Assert.Equal("Não Instalado", Texto(home, "lblStatusServico"));
                Assert.Equal("Não Instalado", Texto(home, "lblStatusGuardian"));
                // The tick leaves the timer enabled.
                Assert.True(Ui.Run(() => Ui.Campo<Timer>(form, "timerVerificacaoServicos").Enabled));
                // A tick that finds nothing wrong shows no message.
                Assert.Empty(Ui.Mensagens);
            }
            finally
            {
                Principal.Fechar(form);
            }
        }

        internal static void LimparServicos()
        {
            // File.Delete does nothing when the file is absent, so this also works on a first run.
            File.Delete(Principal.ServicosSc);
            // Only folders that exist are deleted, each recursively.
            foreach (var pasta in new[] { "Service", "Guardian" }.Select(p => Path.Combine(StandIns.Pasta, p)).Where(Directory.Exists))
            {
                Directory.Delete(pasta, true);
            }
        }
    }
}
