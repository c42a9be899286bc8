using AtualizadorForm.Components.DevExp;
using AtualizadorForm.Tests.Infra;
using AtualizadorForm.UserControlsMenus;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using Inside.Windows.Forms;
using PelsaRel;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace AtualizadorForm.Tests
{
    /// <summary>
    /// Opens and closes the main window as the program does. Its Load starts the services-install
    /// thread, so opening waits until the sc.exe stand-in has both services again.
    /// </summary>
    internal static class Principal
    {
        /// <summary>
        /// This is the file version of the assembly that holds FrmPrincipal. It is compared with
        /// the footer, with the API's formVersion and currentVersion, and it is published again
        /// after the self-updater test.
        /// </summary>
        public static readonly string VersaoExe = FileVersionInfo.GetVersionInfo(typeof(FrmPrincipal).Assembly.Location).FileVersion;

        public static string ServicosSc => Path.Combine(StandIns.Estado, "stubs", "services.json");

        public static FrmPrincipal Abrir()
        {
            // Otherwise Load would open the self-updater and end the tests' UI loop (Application.Exit).
            Assert.True(ApplicationController.Instancia.ProjectIsUpdated("CyviRelForm", VersaoExe), "Versão publicada mais nova que o exe.");
            // The file is deleted so that the wait below can only succeed on the list written by
            // this opening, not on one left by an earlier test.
            File.Delete(ServicosSc);
            var form = Ui.Run(() =>
            {
                var f = new FrmPrincipal();
                f.Show();
                return f;
            });
            // Only Guardian is looked for here; AberturaRegistraVersaoProjetoServicosEIp checks
            // CyviRel_Service separately once the wait is over.
            Aguardar(() => File.Exists(ServicosSc) && File.ReadAllText(ServicosSc).Contains("CyviRel_Guardian"));
            return form;
        }

        /// <summary>
        /// The pages are singletons shared by the tests: they leave the container before the window
        /// is closed, or closing would dispose them.
        /// </summary>
        public static void Fechar(FrmPrincipal form) => Ui.Run(() =>
        {
            Ui.Campo<Control>(form, "container").Controls.Clear();
            form.Close();
        });

        /// <summary>
        /// The first control of the container is taken as the page in front, and tests compare it
        /// with Assert.Same against the page singletons.
        /// </summary>
        public static Control Frente(FrmPrincipal form) => Ui.Run(() => Ui.Campo<Control>(form, "container").Controls[0]);

        /// <summary>
        /// This polls every 200 ms on the calling thread until the condition holds. After the
        /// limit, the assert fails with the messages gathered by Ui so far. For example, segundos =
        /// 10 gives about 50 polls.
        /// </summary>
        public static void Aguardar(Func<bool> condicao, int segundos = 60)
        {
            var limite = DateTime.Now.AddSeconds(segundos);
            while (!condicao())
            {
                Assert.True(DateTime.Now < limite, "Tempo esgotado. Mensagens: " + string.Join(" | ", Ui.Mensagens));
                Thread.Sleep(200);
            }
        }
    }

    /// <summary>
    /// J1 start, J1a self-updater, J21 menu; W1 CustomDialog.
    /// </summary>
    [Collection("StandIns")]
    public class ArranqueTests
    {
        [Fact]
        public void AberturaRegistraVersaoProjetoServicosEIp()
        {
            Ui.Limpar();
            var servidor = StandIns.NovoServidor();
            // UcHome is a singleton, so its status label is blanked first. The "Online" checked
            // below must then come from this opening and not from an earlier test.
            Ui.Run(() => Ui.Campo<LabelControl>(UcHome.Instance, "lblStatusMongo").Text = "");

            var form = Principal.Abrir();
            try
            {
                Assert.True(Ui.Run(() => form.Visible));
                Assert.Equal(Principal.VersaoExe, Ui.Run(() => Ui.Campo<LabelControl>(form, "lblFooterVersao").Text));
                Assert.Same(UcHome.Instance, Principal.Frente(form));
                Assert.Equal(servidor.Id, Ui.Run(() => Ui.Campo<TextEdit>(UcHome.Instance, "txtServerSerial").Text));
                Assert.Equal("Online", Ui.Run(() => Ui.Campo<LabelControl>(UcHome.Instance, "lblStatusMongo").Text));
                var naApi = StandIns.ServidorNaApi(servidor.Id);
                Assert.Equal(Principal.VersaoExe, (string)naApi["formVersion"]);
                var projeto = naApi["projects"].Single(p => (string)p["projectID"] == "CyviRelForm");
                Assert.Equal(Principal.VersaoExe, (string)projeto["currentVersion"]);
                // The project must point at the id of the single database of the server created by
                // NovoServidor for this test.
                Assert.Equal(servidor.DataBases.Single().Id, (string)projeto["dataBase"]);
                Assert.False(string.IsNullOrEmpty((string)naApi["ip"]));
                Assert.Contains("CyviRel_Service", File.ReadAllText(Principal.ServicosSc));
                // A normal opening must not show any dialog message, including warnings.
                Assert.Empty(Ui.Mensagens);
            }
            finally
            {
                Principal.Fechar(form);
            }
        }

        /// <summary>
        /// With a newer published version Load's check chooses the self-updater; the dialog is shown
        /// here itself, because Load then ends the application.
        /// </summary>
        [Fact]
        public void AutoAtualizadorBaixaOSetupEOInicia()
        {
            Ui.Limpar();
            StandIns.NovoServidor();
            var setup = Path.Combine(StandIns.Pasta, "Downloads", "CyviRelForm", "CyviRelSetup.exe");
            var registro = Path.Combine(StandIns.Estado, "stubs", "setup.log");
            // Both files are deleted first, so that the byte comparison and the log check prove
            // this run's download and start.
            File.Delete(setup);
            File.Delete(registro);
            StandIns.Publicar("CyviRelForm", "99.0.0.0");
            try
            {
                Assert.False(ApplicationController.Instancia.ProjectIsUpdated("CyviRelForm", Principal.VersaoExe));
                Ui.Run(() =>
                {
                    using (var form = new AtualizadorFormComponentDev())
                    {
                        form.ShowDialog();
                    }
                });
            }
            finally
            {
                // The exe's own version is published again even when the test fails. Otherwise the
                // ProjectIsUpdated assert in Principal.Abrir would fail for every later test.
                StandIns.Publicar("CyviRelForm", Principal.VersaoExe);
            }

            Assert.Empty(Ui.Mensagens);
            var publicado = Path.Combine(StandIns.Raiz, "stubs/ManagementApi/bin/Debug/net48/packages/CyviRelForm/CyviRelSetup.exe");
            Assert.Equal(File.ReadAllBytes(publicado), File.ReadAllBytes(setup));
            Principal.Aguardar(() => File.Exists(registro), 10);
            Assert.Contains("/silent", File.ReadAllText(registro));
        }

        /// <summary>
        /// A "Service" file where the folder should be makes the start's services install fail.
        /// </summary>
        [Fact]
        public void FalhaDaInstalacaoDosServicosNaAberturaEMostradaEOProgramaContinua()
        {
            Ui.Limpar();
            StandIns.NovoServidor();
            HomeTests.LimparServicos();
            var servico = Path.Combine(StandIns.Pasta, "Service");
            File.WriteAllText(servico, "");
            var form = Ui.Run(() =>
            {
                var f = new FrmPrincipal();
                f.Show();
                return f;
            });
            try
            {
                Ui.AguardarMensagem("Não foi possível localizar o executável do serviço CyviRel_Service");
                Assert.True(Ui.Run(() => form.Visible));
            }
            finally
            {
                Principal.Fechar(form);
                // The blocking file is removed after closing, so that later tests' installs can
                // create the Service folder.
                File.Delete(servico);
            }
        }

        [Fact]
        public void MenuTrazAPaginaCertaParaAFrente()
        {
            Ui.Limpar();
            StandIns.NovoServidor();
            var form = Principal.Abrir();
            try
            {
                var conexoes = Ui.Campo<AccordionControlElement>(form, "acConexoes");
                var backup = Ui.Campo<AccordionControlElement>(form, "acBackup");
                // The handlers are called by name with the form as sender, rather than through a
                // click on the accordion.
                void Clicar(string handler) => Ui.Run(() => Ui.Chamar(form, handler, form, EventArgs.Empty));

                Clicar("acProjetos_Click");
                Assert.Same(UcProjetos.Instance, Principal.Frente(form));

                // The first Banco de Dados click shows both sub-items, and the second click at the
                // end of this block hides them again.
                Clicar("acBancoDados_Click");
                Assert.True(conexoes.Visible && backup.Visible);
                Clicar("acConexoes_Click");
                Assert.Same(UcBancoDeDados.Instance, Principal.Frente(form));
                Clicar("acBackup_Click");
                Assert.Same(UcBackup.Instance, Principal.Frente(form));
                Clicar("acBancoDados_Click");
                Assert.False(conexoes.Visible || backup.Visible);

                // The menu is opened again, and Home must then hide it too as well as bring UcHome
                // to the front.
                Clicar("acBancoDados_Click");
                Clicar("acHome_Click");
                Assert.Same(UcHome.Instance, Principal.Frente(form));
                Assert.False(conexoes.Visible || backup.Visible);
            }
            finally
            {
                Principal.Fechar(form);
            }
        }

        [Fact]
        public void DetalheDoErroJuntaAsMensagensInternas()
        {
            Ui.Limpar();
            var erro = new Exception("A", new InvalidOperationException("B", new ArgumentException("C")));

            Ui.Run(() => CustomDialog.ShowDetailInformation(null, erro));

            // The three exception messages are expected in a single dialog text, outermost first
            // and separated by spaces: "A", "B", "C" give "A B C".
            Assert.Equal(new[] { "A B C" }, Ui.Mensagens);
        }
    }
}
