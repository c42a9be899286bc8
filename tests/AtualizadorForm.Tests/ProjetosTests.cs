/*
 * These tests exercise the Projetos page of UcProjetos end to end. Each test registers or installs
 * projects, builds the page in a shared window with Pagina, selects grid rows and clicks ribbon
 * buttons. Dialogs opened by those clicks are handled by callbacks queued with Ui.AoAbrir. Results
 * are checked against the API's server record, the IIS state file under StandIns.Estado and the
 * files on disk. A click runs on the UI thread without waiting, so the test then waits for the
 * closing message with Ui.AguardarMensagem. xUnit builds a new instance for each test, so the
 * constructor gives each test a new server and an empty message list. Dispose deletes that test's
 * own temporary folder.
 */
using AtualizadorForm.Components.DevExp;
using AtualizadorForm.Controllers;
using AtualizadorForm.Interfaces;
using AtualizadorForm.ProjectsComponent;
using AtualizadorForm.ProjectsComponent.DevExp;
using AtualizadorForm.Tests.Infra;
using AtualizadorForm.UserControlsMenus;
using AtualizadorForm.ViewModels;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Newtonsoft.Json.Linq;
using PelsaRel;
using PelsaRel.Constantes;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace AtualizadorForm.Tests
{
    /// <summary>
    /// J8–J15, J17, J18: the Projetos page, driven through its ribbon buttons and the dialogs they
    /// open. J16 (Abrir Local da Instalação) has none: Mono 6.8's Process.Start of a folder throws.
    /// </summary>
    [Collection("StandIns")]
    public class ProjetosTests : IDisposable
    {
        /// <summary>
        /// This is the closing message Instalar waits for when no other one is given.
        /// </summary>
        private const string Sucesso = "Projeto instalado com sucesso!";
        /// <summary>
        /// This is the version file the API project type writes in its folder. Versao reads it to
        /// compare with what the API stored.
        /// </summary>
        private const string VersaoApi = "IxverenServiceWebApiVersion.txt";
        /// <summary>
        /// Ports start at a random base between 30000 and 49999, and NovaPorta hands out the next
        /// one. From a base of 30000 the first call returns 30001, so sites and subdomain bindings
        /// in one run don't clash.
        /// </summary>
        private static int porta = 30000 + new Random().Next(20000);
        /// <summary>
        /// One window is shared by every test in the class. Pagina creates it on first use and
        /// keeps it.
        /// </summary>
        private static Form janela;
        /// <summary>
        /// Instalar's dialog handler sets this to the confirm button's state while an install is
        /// running. InstalaApiComSiteNoIisEBancoConfigurado reads it.
        /// </summary>
        private static bool confirmarDuranteInstalacao;
        /// <summary>
        /// Each instance gets its own folder under the temp path, which Pasta builds paths in and
        /// Dispose removes.
        /// </summary>
        private readonly string pasta = Path.Combine(Path.GetTempPath(), "projetos-" + Guid.NewGuid().ToString("N"));

        public ProjetosTests()
        {
            Ui.Limpar();
            StandIns.NovoServidor();
        }

        public void Dispose()
        {
            if (Directory.Exists(pasta))
            {
                Directory.Delete(pasta, true);
            }
        }

        // ---------- J8 ----------

        [Fact]
        public void GradeMostraProjetosDoServidorESelecaoHabilitaBotoes()
        {
            var api = Registrar(Api("SiteGrade", 8443, Pasta("api")));
            var hub = Registrar(new SetupExeProject(ClientProjectsTypes.MESSAGE_HUB.Id, Pasta("hub")).SetInstanceName("matriz"));
            var uc = Pagina();

            var linhas = Linhas(uc);
            var linhaApi = linhas.Single(l => l.ClientProjectID == api);
            // An API row shows site and port as "site:port" in Details; a hub row has empty
            // Details.
            Assert.Equal(("Ixveren Service", "2.0.0.0", "ClienteA", Pasta("api"), "SiteGrade:8443"),
                (linhaApi.Project, linhaApi.Version, linhaApi.Database, linhaApi.Path, linhaApi.Details));
            var linhaHub = linhas.Single(l => l.ClientProjectID == hub);
            Assert.Equal(("Message Hub", ""), (linhaHub.Project, linhaHub.Details));

            // With nothing selected, the edit, remove and reinstall buttons are disabled.
            Assert.Equal(new[] { false, false, false }, Botoes(uc, "btnEditProject", "btnRemoveProject", "btnReinstalar"));
            Selecionar(uc, api);
            Assert.Equal(new[] { true, true, true, true, true, true }, Botoes(uc, "btnEditProject", "btnRemoveProject", "btnAbrirLocalInstalacao",
                "btnReinstalar", "btnAtualizarSelecionados", "btnAtualizarCertificado"));
            // With two rows selected, edit and remove turn off, while reinstall and
            // update-selected stay on.
            Selecionar(uc, api, hub);
            Assert.Equal(new[] { false, false, true, true }, Botoes(uc, "btnEditProject", "btnRemoveProject", "btnReinstalar", "btnAtualizarSelecionados"));
        }

        // ---------- J9 ----------

        [Fact]
        public void InstalaApiComSiteNoIisEBancoConfigurado()
        {
            var api = InstalarApi();

            Assert.False(confirmarDuranteInstalacao, "CONFIRMAR habilitado durante a instalação");
            // A file in a subfolder of the package must exist, which proves the install copies
            // nested folders and not just the top level.
            Assert.True(File.Exists(Path.Combine(api.Dir, "Content", "Site.css")), "arquivos de subpasta do pacote não copiados");
            var config = File.ReadAllText(Path.Combine(api.Dir, "AppSettings.config"));
            // The installed AppSettings.config must carry the SQL server and the ClienteA database
            // name.
            Assert.Contains($"value=\"{StandIns.ServidorSql}\"", config);
            Assert.Contains("value=\"ClienteA\"", config);
            var projeto = Projeto(api.Id);
            // The version the API stored must match the first line of the installed version file.
            Assert.Equal(("APIClientProject", api.Site, api.Porta, Versao(api.Dir, VersaoApi)),
                ((string)projeto["type"], (string)projeto["siteName"], (int)projeto["port"], (string)projeto["currentVersion"]));
            var site = Site(api.Site);
            // The site must end with exactly one binding: HTTP on all addresses at the chosen
            // port, with no host name.
            Assert.Equal(new[] { $"http/*:{api.Porta}:" }, site["bindings"].Select(b => (string)b));
            Assert.Equal(("Started", api.Site), ((string)site["state"], (string)site["pool"]));
        }

        [Fact]
        public void InstalaPortalDentroDoIxverenService()
        {
            // The portal is installed into a registered API project, selected by its id in
            // cbxIxverenService.
            var servico = Registrar(Api("SitePortal", 8444, Pasta("ixveren")));

            Instalar(ClientProjectsTypes.PORTAL, c => Ui.Campo<LookUpEdit>(c, "cbxIxverenService").EditValue = servico);

            Assert.True(File.Exists(Path.Combine(Pasta("ixveren"), "portalservice", "index.html")));
            var projeto = ProjetoNaApi(ClientProjectsTypes.PORTAL.Id);
            // The stored directory is the API folder with "\portalservice" appended using a
            // backslash.
            Assert.Equal(("IxverenChildProject", Pasta("ixveren") + "\\portalservice", Versao(Path.Combine(Pasta("ixveren"), "portalservice"), "PortalVersion.txt")),
                ((string)projeto["type"], (string)projeto["directoryPath"], (string)projeto["currentVersion"]));
        }

        [Fact]
        public void InstalaMessageHubComNomeDaInstancia()
        {
            InstalarHub(Pasta("hub"), "filial são paulo");

            Assert.True(File.Exists(Path.Combine(Pasta("hub"), "MessageHubManager.exe")));
            var projeto = ProjetoNaApi(ClientProjectsTypes.MESSAGE_HUB.Id);
            // The instance name was typed with an accented letter but is stored without it.
            Assert.Equal(("SetupExeProject", Pasta("hub"), "filial sao paulo", Versao(Pasta("hub"), "MessageHubVersion.txt")),
                ((string)projeto["type"], (string)projeto["directoryPath"], (string)projeto["instanceName"], (string)projeto["currentVersion"]));
        }

        [Fact]
        public void InstalaGRDesktopGravandoArquivosNoBancoDoCliente()
        {
            // The published version is one step above the one recorded in the StandIns state, and
            // that is the version the install must record.
            var versao = PublicarNovaVersao(ClientProjectsTypes.GRDESKTOP.Id, (string)StandIns.LerEstado()["versions"]["GRDesktop"]);

            Instalar(ClientProjectsTypes.GRDESKTOP, c => Destino(c, Pasta("gr")));

            Assert.True(File.Exists(Path.Combine(Pasta("gr"), "GRDesktop.exe")));
            // Each row in the updater catalog is "version file name", sorted by file name; both
            // the exe and its config must be stored.
            Assert.Equal(new[] { $"{versao} GRDesktop.exe", $"{versao} GRDesktop.exe.config" }, ArquivosNoBanco("GRDesktop"));
            var projeto = ProjetoNaApi(ClientProjectsTypes.GRDESKTOP.Id);
            Assert.Equal(("DesktopApplicationProject", versao), ((string)projeto["type"], (string)projeto["currentVersion"]));
        }

        [Fact]
        public void InstalacaoRecusadaQuandoOProjetoJaEstaNoBanco()
        {
            Registrar(new SetupExeProject(ClientProjectsTypes.MESSAGE_HUB.Id, Pasta("hub1")).SetInstanceName("matriz"));

            // A second hub on the same database is refused with this message, which Instalar waits
            // for instead of the success text.
            InstalarHub(Pasta("hub2"), "filial", "Já existe um Message Hub vinculado ao banco de dados selecionado.");

            // A refused install must not create the target folder.
            Assert.False(Directory.Exists(Pasta("hub2")));
            Assert.Single(ProjetosNaApi(ClientProjectsTypes.MESSAGE_HUB.Id));
        }

        [Fact]
        public void ApiComPortaAte442ENomeCurtoRecusadaComAListaDeErros()
        {
            // Passing the error heading as `fim` makes Instalar wait for the validation message
            // and return it, so its full text can be checked.
            var mensagem = Instalar(ClientProjectsTypes.IXVEREN_SERVICE, c =>
            {
                Texto(c, "txtSiteName", "ab");
                Texto(c, "txtUPort", 442);
                Destino(c, Pasta("api"));
            }, "Verifique os erros abaixo");

            Assert.Contains("(Nome do Site) Campo obrigatório. Tamanho mínimo 3 caracteres.", mensagem);
            Assert.Contains("(Porta) Campo obrigatório. Porta deve ser maior do que 442.", mensagem);
            Assert.False(Directory.Exists(Pasta("api")));
            Assert.Empty(ProjetosNaApi(ClientProjectsTypes.IXVEREN_SERVICE.Id));
        }

        [Fact]
        public void TipoDeProjetoApagadoVoltaATelaInicial()
        {
            // The dialog is shown non-modally inside Ui.Run so the test can change its fields and
            // read them back in the same call.
            Ui.Run(() =>
            {
                using (var form = new NewProjectFormDev(true))
                {
                    form.Show();
                    Escolher(form, ClientProjectsTypes.IXVEREN_SERVICE);

                    // Clearing the project type must remove the type's panel and disable confirm.
                    Ui.Campo<LookUpEdit>(form, "cbxProject").EditValue = null;

                    Assert.Null(Ui.Campo<IProjectComponent>(form, "control"));
                    Assert.False(Ui.Campo<SimpleButton>(form, "btnConfirm").Enabled);
                }
            });
        }

        // ---------- J10 ----------

        [Fact]
        public void AdicionaProjetoInstaladoComAVersaoDaPasta()
        {
            // The folder exists but has no version file yet.
            Directory.CreateDirectory(Pasta("hub"));
            var uc = Pagina();
            Ui.AoAbrir<NewProjectFormDev>(form =>
            {
                var c = Escolher(form, ClientProjectsTypes.MESSAGE_HUB);
                Destino(c, Pasta("hub"));
                Texto(c, "txtInstanceName", "matriz");
                // A folder without the product's version file is refused; with it, the project is added.
                Ui.Campo<SimpleButton>(form, "btnConfirm").PerformClick();
                // The version file is written between the two confirm clicks, so the first click
                // is refused and the second succeeds. The trailing line break must not end up in
                // the stored version.
                File.WriteAllText(Path.Combine(Pasta("hub"), "MessageHubVersion.txt"), "3.2.1.0\r\n");
                Confirmar(form);
            });
            // The handler queued above acts on the dialog this button opens.
            Clicar(uc, "btnAddInstalledProject");

            Ui.AguardarMensagem("Projeto adicionado com sucesso!");
            // The refusal message must name the missing version file.
            Assert.Contains(Ui.Mensagens, m => m.Contains("MessageHubVersion.txt"));
            var projeto = ProjetoNaApi(ClientProjectsTypes.MESSAGE_HUB.Id);
            Assert.Equal(("3.2.1.0", Pasta("hub"), "matriz"), ((string)projeto["currentVersion"], (string)projeto["directoryPath"], (string)projeto["instanceName"]));
        }

        // ---------- J11 ----------

        [Fact]
        public void EditarPortaDaApiGravaNaApiEMudaOBindingNoIis()
        {
            var api = InstalarApi();
            // A fresh port from NovaPorta is never used by another site in the run, so the new
            // binding cannot collide.
            var nova = NovaPorta();
            var uc = Pagina();
            Selecionar(uc, api.Id);
            Ui.AoAbrir<EditProjectForm>(form =>
            {
                Texto(Ui.Campo<IProjectComponent>(form, "control"), "txtUPort", nova);
                Confirmar(form);
            });
            Clicar(uc, "btnEditProject");

            Ui.AguardarMensagem("Projeto alterado com sucesso!");
            Assert.Equal(nova, (int)Projeto(api.Id)["port"]);
            Assert.Equal(new[] { $"http/*:{nova}:" }, Site(api.Site)["bindings"].Select(b => (string)b));
        }

        [Fact]
        public void EditarBancoESubdominioReescreveAConfiguracaoEVinculaOCertificado()
        {
            var api = InstalarApi();
            var config = Path.Combine(api.Dir, "AppSettings.config");
            // A setting with an empty value, and a blank line before the next one.
            File.WriteAllText(config, "<appSettings>\r\n  <add key=\"servidor\" value=\"\" />\r\n\r\n  <add key=\"database\" value=\"ClienteA\" />\r\n</appSettings>\r\n");
            // Registering a second database means BancoId, which expects exactly one, can no
            // longer be used in this test.
            ApplicationController.Instancia.SaveServer(new DataBase(StandIns.ServidorSql, "ClienteB", "clienteb", "ClienteB@1", new[] { 201, 202 }));
            var bancoB = ApplicationController.Instancia.Server.DataBases.Single(b => b.ToShow().Name == "ClienteB").Id;
            // The subdomain port also comes from NovaPorta so that it is unique in the IIS state.
            var subdominio = NovaPorta();
            var uc = Pagina();
            Selecionar(uc, api.Id);
            Ui.AoAbrir<EditProjectForm>(form =>
            {
                // Switching the project to ClienteB must rewrite the database setting in the
                // config.
                Ui.Campo<LookUpEdit>(form, "cbxDataBase").EditValue = bancoB;
                var c = Ui.Campo<IProjectComponent>(form, "control");
                Ui.Campo<CheckEdit>(c, "cbxUseSubdomain").Checked = true;
                Texto(c, "txtSubdomainName", "clientea");
                Texto(c, "txtSubdomainPort", subdominio);
                Confirmar(form);
            });
            Clicar(uc, "btnEditProject");

            Ui.AguardarMensagem("Projeto alterado com sucesso!");
            var texto = File.ReadAllText(config);
            // The setting that was empty now holds the SQL server, which shows an empty value is
            // rewritten too.
            Assert.Contains($"key=\"servidor\" value=\"{StandIns.ServidorSql}\"", texto);
            Assert.Contains("key=\"database\" value=\"ClienteB\"", texto);
            // The subdomain port must now have an SSL binding in the IIS state.
            Assert.NotNull(Iis()["ssl"][$"0.0.0.0:{subdominio}"]);
        }

        [Fact]
        public void EditarApiSoComSubdominioAceitaAPortaDoSiteVazia()
        {
            // With a subdomain in use, the site port may be left blank.
            var api = InstalarApi(subdominio: true);
            var uc = Pagina();
            Selecionar(uc, api.Id);
            Ui.AoAbrir<EditProjectForm>(form =>
            {
                Texto(Ui.Campo<IProjectComponent>(form, "control"), "txtUPort", "");
                Confirmar(form);
            });
            Clicar(uc, "btnEditProject");

            Ui.AguardarMensagem("Projeto alterado com sucesso!");
            // A blank site port is stored as 0.
            Assert.Equal(0, (int)Projeto(api.Id)["port"]);
        }

        // ---------- J12 ----------

        [Fact]
        public void RemoverApagaArquivosProjetoESiteDoIis()
        {
            var api = InstalarApi();
            var uc = Pagina();
            Selecionar(uc, api.Id);
            // Confirmar is passed as the dialog handler, so the removal is confirmed as soon as
            // the dialog opens.
            Ui.AoAbrir<RemoveProjectFormDev>(Confirmar);
            Clicar(uc, "btnRemoveProject");

            Ui.AguardarMensagem("Projeto removido com sucesso!");
            Assert.False(Directory.Exists(api.Dir));
            Assert.Empty(ProjetosNaApi(ClientProjectsTypes.IXVEREN_SERVICE.Id));
            // Site returns null when no site has that name, so this checks the site was removed
            // from IIS.
            Assert.Null(Site(api.Site));
        }

        // ---------- J13 ----------

        [Fact]
        public void AtualizarProjetoSubstituiArquivosEGravaNovaVersao()
        {
            var api = InstalarApi();
            // Publishing a version one step above the installed one gives the update something to
            // install.
            var versao = PublicarNovaVersao(ClientProjectsTypes.IXVEREN_SERVICE.Id, Versao(api.Dir, VersaoApi));
            var uc = Pagina();
            Selecionar(uc, api.Id);
            Clicar(uc, "btnAtualizarProjeto");

            Ui.AguardarMensagem("O Projeto foi atualizado com sucesso!");
            Assert.Equal(versao, Versao(api.Dir, VersaoApi));
            Assert.Equal(versao, (string)Projeto(api.Id)["currentVersion"]);
            Assert.Equal("Started", (string)Site(api.Site)["state"]);
        }

        [Fact]
        public void AtualizarProjetoEmDiaSoInformaQueEstaAtualizado()
        {
            var api = InstalarApi();
            // A marker file in the installed folder would vanish if the files were replaced, so it
            // must survive when no update is due.
            var marca = Path.Combine(api.Dir, "Content", "marca.txt");
            File.WriteAllText(marca, "não apagar");
            var uc = Pagina();
            Selecionar(uc, api.Id);
            Clicar(uc, "btnAtualizarProjeto");

            // AguardarMensagem returns the message it waited for, and that same message must also
            // say the project is up to date.
            Assert.Contains("Projeto está atualizado", Ui.AguardarMensagem("Versão atual"));
            Assert.True(File.Exists(marca));
        }

        [Fact]
        public void AtualizacaoQueFalhaTerminaSoComAFalha()
        {
            // An Ixveren Service whose site is not in IIS: its files are replaced, the site can't start.
            Directory.CreateDirectory(Pasta("api"));
            File.WriteAllText(Path.Combine(Pasta("api"), VersaoApi), "1.0.0.0\r\n");
            // The project is registered with a site name that does not exist in the IIS state, so
            // the update fails when it tries to start the site.
            var id = Registrar(Api("SiteAusente", NovaPorta(), Pasta("api")));
            var uc = Pagina();
            Selecionar(uc, id);
            Clicar(uc, "btnAtualizarProjeto");

            Ui.AguardarMensagem("Erro ao finalizar instalação arquivos");
            // An empty Ui.Run gives the UI thread a turn before Mensagens is read, so the check
            // below sees the messages posted so far.
            Ui.Run(() => { });
            // Exactly one message is expected, the failure, with no success message after it.
            Assert.Equal(new[] { "Erro ao finalizar instalação arquivos\nPara mais informações, acesse o arquivo de LOG." }, Ui.Mensagens);
        }

        // ---------- J14 ----------

        [Fact]
        public void AtualizarSelecionadosPassaPelaFilaDoServico()
        {
            var api = InstalarApi();
            var versao = PublicarNovaVersao(ClientProjectsTypes.IXVEREN_SERVICE.Id, Versao(api.Dir, VersaoApi));
            var uc = Pagina();
            Selecionar(uc, api.Id);
            Clicar(uc, "btnAtualizarSelecionados");

            Ui.AguardarMensagem("Processo concluído");
            Assert.Equal(versao, Versao(api.Dir, VersaoApi));
            Assert.Equal(versao, (string)Projeto(api.Id)["currentVersion"]);
        }

        // ---------- J15 ----------

        [Fact]
        public void ReinstalarRefazOsArquivosDosSelecionados()
        {
            var api = InstalarApi();
            InstalarHub(Pasta("hub"), "matriz");
            // The hub's instance id is read back from the API, because InstalarHub returns
            // nothing.
            var hub = (string)ProjetoNaApi(ClientProjectsTypes.MESSAGE_HUB.Id)["clientProjectId"];
            foreach (var dir in new[] { api.Dir, Pasta("hub") })
            {
                // A junk file in each folder, plus deleted package files, show that reinstalling
                // clears the folder and copies the package again.
                File.WriteAllText(Path.Combine(dir, "lixo.txt"), "");
            }
            File.Delete(Path.Combine(api.Dir, "Content", "Site.css"));
            File.Delete(Path.Combine(Pasta("hub"), "MessageHubManager.exe"));
            var uc = Pagina();
            Selecionar(uc, api.Id, hub);
            Clicar(uc, "btnReinstalar");

            Ui.AguardarMensagem("Processo concluído");
            Assert.True(File.Exists(Path.Combine(api.Dir, "Content", "Site.css")), "arquivos de subpasta do pacote não copiados");
            Assert.True(File.Exists(Path.Combine(Pasta("hub"), "MessageHubManager.exe")));
            Assert.False(File.Exists(Path.Combine(api.Dir, "lixo.txt")) || File.Exists(Path.Combine(Pasta("hub"), "lixo.txt")));
            // The Ixveren Service keeps its database settings (AppSettings.config is one of its ignored files).
            Assert.Contains("value=\"ClienteA\"", File.ReadAllText(Path.Combine(api.Dir, "AppSettings.config")));
        }

        [Fact]
        public void OnPremisesNovoMantemAConfiguracaoAoReinstalar()
        {
            // The OnPremisesNovo type is installed through the same API panel as the default API
            // type.
            var api = InstalarApi(tipo: ClientProjectsTypes.OnPremisesNovo);
            var config = Path.Combine(api.Dir, "appsettings.json");
            var uc = Pagina();
            Selecionar(uc, api.Id);
            Clicar(uc, "btnReinstalar");

            Ui.AguardarMensagem("Processo concluído");
            Assert.True(File.Exists(config), "appsettings.json apagado ao reinstalar");
        }

        // ---------- J17 ----------

        [Fact]
        public void LimparCacheIisParaEReiniciaOsServicosDoIis()
        {
            // The IIS services map is emptied before the click, so any service listed afterwards
            // was written by the cache-clearing run.
            EditarIis(iis => iis["services"] = new JObject());
            var uc = Pagina();
            // The confirmation prompt this button shows is answered Yes in advance.
            Ui.Responder(DialogResult.Yes);
            Clicar(uc, "bntLimparCacheIIS");

            Ui.AguardarMensagem("Processo finalizado");
            // The stand-in records an IIS service only once net stop/start has touched it.
            Assert.Equal(new[] { "Running", "Running" }, new[] { "WAS", "W3SVC" }.Select(s => (string)Iis()["services"][s]));
        }

        // ---------- J18 ----------

        [Fact]
        public void AtualizarCertificadoGravaOHashPublicadoNaPortaDoSubdominio()
        {
            var api = InstalarApi(subdominio: true);
            // The stored certificate hash is replaced first, so a match afterwards proves the
            // update wrote a new hash.
            EditarIis(iis => iis["ssl"][$"0.0.0.0:{api.PortaSubdominio}"]["hash"] = "HASHVENCIDO");
            var uc = Pagina();
            Selecionar(uc, api.Id);
            // Here the click runs to completion on the UI thread, so the test does not wait for a
            // message.
            Clicar(uc, "btnAtualizarCertificado", esperar: true);

            var pfx = Path.Combine(StandIns.Raiz, "stubs/ManagementApi/packages/CertificadoSSL/CertificadoSSL.pfx");
            // The expected hash is the thumbprint of the certificate package the API publishes. It
            // is compared case-insensitively with the stored hash.
            var publicado = new X509Certificate2(File.ReadAllBytes(pfx), "PFX_PASSWORD_PLACEHOLDER").Thumbprint;
            Assert.Equal(publicado, (string)Iis()["ssl"][$"0.0.0.0:{api.PortaSubdominio}"]["hash"], ignoreCase: true);
            // The site must also gain an HTTPS binding on the subdomain port with the subdomain's
            // host name.
            Assert.Contains($"https/*:{api.PortaSubdominio}:clientea.apps-host.example", Site(api.Site)["bindings"].Select(b => (string)b));
        }

        // ---------- helpers ----------

        private string Pasta(string nome) => Path.Combine(pasta, nome);

        /// <summary>
        /// This requires the server to hold exactly one database; Single throws otherwise.
        /// </summary>
        private static string BancoId => ApplicationController.Instancia.Server.DataBases.Single().Id;

        /// <summary>
        /// Interlocked makes each call return a distinct port, one above the previous call.
        /// </summary>
        private static int NovaPorta() => Interlocked.Increment(ref porta);

        /// <summary>
        /// The Projetos page in a window, joined to the controller as FrmPrincipal joins it.
        /// </summary>
        private static UcProjetos Pagina() => Ui.Run(() =>
        {
            // UcProjetos.Instance is one page shared across tests. It is added to the window only
            // when it isn't already there, and it is re-joined to the controller and refreshed on
            // every call.
            var uc = UcProjetos.Instance;
            if (janela == null)
            {
                janela = new Form { Size = new System.Drawing.Size(1000, 700) };
                janela.Show();
            }
            if (uc.Parent != janela)
            {
                uc.Dock = DockStyle.Fill;
                janela.Controls.Add(uc);
            }
            uc.InitiateControllerInstance(ApplicationController.Instancia, new ProgressBarControl(), new LabelControl(), ModelViewController.Instancia);
            uc.RefreshData();
            return uc;
        });

        private static List<ProjectViewModel> Linhas(UcProjetos uc) => Ui.Run(() =>
        {
            var grade = Ui.Campo<GridView>(uc, "gridViewProjects");
            // Rows are read in grid order, which is the order the grid currently shows.
            return Enumerable.Range(0, grade.RowCount).Select(i => (ProjectViewModel)grade.GetRow(i)).ToList();
        });

        private static void Selecionar(UcProjetos uc, params string[] ids) => Ui.Run(() =>
        {
            // The page is refreshed before selecting, so projects added since it was built are in
            // the grid. The selection is cleared first, so only the given ids end up selected; ids
            // not in the grid are ignored.
            uc.RefreshData();
            var grade = Ui.Campo<GridView>(uc, "gridViewProjects");
            grade.ClearSelection();
            for (var i = 0; i < grade.RowCount; i++)
            {
                if (ids.Contains(((ProjectViewModel)grade.GetRow(i)).ClientProjectID))
                {
                    grade.SelectRow(i);
                }
            }
        });

        /// <summary>
        /// The Enabled flags are read on the UI thread, in the order the names are given.
        /// </summary>
        private static bool[] Botoes(UcProjetos uc, params string[] nomes)
            => Ui.Run(() => nomes.Select(n => Ui.Campo<BarButtonItem>(uc, n).Enabled).ToArray());

        /// <summary>
        /// Clicks a ribbon button, which must be enabled; the click runs on the UI thread without
        /// waiting unless told to.
        /// </summary>
        private static void Clicar(UcProjetos uc, string botao, bool esperar = false)
        {
            var item = Ui.Run(() => Ui.Campo<BarButtonItem>(uc, botao));
            // A disabled button fails the test, naming the button, instead of clicking silently.
            Assert.True(Ui.Run(() => item.Enabled), botao + " desabilitado");
            if (esperar)
            {
                Ui.Run(item.PerformClick);
            }
            else
            {
                // Without waiting, the test thread stays free to handle dialogs and wait for
                // messages while the click runs.
                Ui.Iniciar(item.PerformClick);
            }
        }

        /// <summary>
        /// Clicks the dialog's confirm button and closes the dialog if it is still open (refused).
        /// </summary>
        private static void Confirmar(Form form)
        {
            Ui.Campo<SimpleButton>(form, "btnConfirm").PerformClick();
            if (form.DialogResult == DialogResult.None)
            {
                form.Close();
            }
        }

        /// <summary>
        /// The project type is set before the database, and the type's panel is then read from the
        /// `control` field that the type selection filled.
        /// </summary>
        private static IProjectComponent Escolher(NewProjectFormDev form, ClientProjectsTypes tipo)
        {
            Ui.Campo<LookUpEdit>(form, "cbxProject").EditValue = tipo;
            Ui.Campo<LookUpEdit>(form, "cbxDataBase").EditValue = BancoId;
            return Ui.Campo<IProjectComponent>(form, "control");
        }

        /// <summary>
        /// Instalar Novo: picks the type and ClienteA, fills the type's panel and confirms; returns the
        /// message that ends it. A refused install leaves the form open, so it is closed here.
        /// </summary>
        private static string Instalar(ClientProjectsTypes tipo, Action<IProjectComponent> preencher, string fim = Sucesso)
        {
            // Messages are cleared first, so AguardarMensagem only matches a message produced by
            // this install.
            Ui.Limpar();
            var uc = Pagina();
            Ui.AoAbrir<NewProjectFormDev>(form =>
            {
                preencher(Escolher(form, tipo));
                Ui.Campo<SimpleButton>(form, "btnConfirm").PerformClick();
                // A progress panel with zero height means the install never started, so the
                // refused dialog is closed. Otherwise the confirm button's state is recorded while
                // the install runs.
                if (Ui.Campo<PanelControl>(form, "panelProgressBar").Height == 0)
                {
                    form.Close();
                }
                else
                {
                    confirmarDuranteInstalacao = Ui.Campo<SimpleButton>(form, "btnConfirm").Enabled;
                }
            });
            Clicar(uc, "btnInstallProject");
            return Ui.AguardarMensagem(fim);
        }

        /// <summary>
        /// A random site name keeps sites unique in IIS. The install folder is named after the
        /// site, and the subdomain port is 0 when no subdomain is asked for.
        /// </summary>
        private (string Id, string Site, int Porta, int PortaSubdominio, string Dir) InstalarApi(bool subdominio = false, ClientProjectsTypes tipo = null)
        {
            var site = "Site" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var (portaSite, portaSubdominio, dir) = (NovaPorta(), subdominio ? NovaPorta() : 0, Pasta(site));
            Instalar(tipo ?? ClientProjectsTypes.IXVEREN_SERVICE, c =>
            {
                Texto(c, "txtSiteName", site);
                Texto(c, "txtUPort", portaSite);
                Destino(c, dir);
                if (subdominio)
                {
                    Ui.Campo<CheckEdit>(c, "cbxUseSubdomain").Checked = true;
                    Texto(c, "txtSubdomainName", "clientea");
                    Texto(c, "txtSubdomainPort", portaSubdominio);
                }
            });
            // The new project's id is found by its install folder, which is unique to this call.
            var id = ApplicationController.Instancia.Server.Projects.Single(p => p.DirectoryPath == dir).ClientProjectID;
            return (id, site, portaSite, portaSubdominio, dir);
        }

        private static void InstalarHub(string dir, string instancia, string fim = Sucesso) => Instalar(ClientProjectsTypes.MESSAGE_HUB, c =>
        {
            Destino(c, dir);
            Texto(c, "txtInstanceName", instancia);
        }, fim);

        /// <summary>
        /// The value is set as text, so numbers such as ports are converted with ToString.
        /// </summary>
        private static void Texto(object painel, string campo, object valor) => Ui.Campo<TextEdit>(painel, campo).Text = valor.ToString();

        private static void Destino(object painel, string dir) => Ui.Campo<SelectFolderComponentDev>(painel, "selectFolderComponentDev").SetSelectedPath(dir);

        /// <summary>
        /// Saves a project on ClienteA straight to the API, at version 2.0.0.0, and returns its id.
        /// </summary>
        private static string Registrar(ClientProject projeto)
        {
            var controller = ApplicationController.Instancia;
            projeto.SetDataBase(BancoId).SetCurrentVersion("2.0.0.0");
            Assert.True(controller.AddProject(projeto));
            return controller.Server.Projects.Single(p => p.DirectoryPath == projeto.DirectoryPath).ClientProjectID;
        }

        // The program's API panel always sends a subdomain name, empty when none is used.
        private static APIClientProject Api(string site, int porta, string dir)
            => new APIClientProject(ClientProjectsTypes.IXVEREN_SERVICE.Id, site, porta, dir).SetSubdomainName("");

        private static string PublicarNovaVersao(string projectId, string atual)
        {
            var v = new Version(atual);
            var nova = new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0) + 1).ToString();
            StandIns.Publicar(projectId, nova);
            return nova;
        }

        private static string Versao(string dir, string arquivo) => File.ReadAllLines(Path.Combine(dir, arquivo))[0].Trim();

        /// <summary>
        /// This matches on projectID, the project type, so it can return several installs of one
        /// type. Projeto matches one install by clientProjectId instead.
        /// </summary>
        private static IEnumerable<JObject> ProjetosNaApi(string projectId)
            => StandIns.ServidorNaApi(ApplicationController.Instancia.Server.Id)["projects"].Cast<JObject>().Where(p => (string)p["projectID"] == projectId);

        private static JObject ProjetoNaApi(string projectId) => ProjetosNaApi(projectId).Single();

        private static JObject Projeto(string clientProjectId)
            => StandIns.ServidorNaApi(ApplicationController.Instancia.Server.Id)["projects"].Cast<JObject>().Single(p => (string)p["clientProjectId"] == clientProjectId);

        /// <summary>
        /// The IIS state file is parsed fresh on each call, so it reflects changes made by the
        /// program.
        /// </summary>
        private static JObject Iis() => JObject.Parse(File.ReadAllText(Path.Combine(StandIns.Estado, "stubs", "iis.json")));

        /// <summary>
        /// EditarIis reads the IIS state file, applies the change and writes the file back; nothing
        /// is cached between calls.
        /// </summary>
        private static void EditarIis(Action<JObject> alterar)
        {
            var iis = Iis();
            alterar(iis);
            File.WriteAllText(Path.Combine(StandIns.Estado, "stubs", "iis.json"), iis.ToString());
        }

        private static JObject Site(string nome) => Iis()["sites"].Cast<JObject>().SingleOrDefault(s => (string)s["name"] == nome);

        /// <summary>
        /// "version file" rows of the program in ClienteA's updater catalog (ClienteA_Atualizador).
        /// </summary>
        private static List<string> ArquivosNoBanco(string programa)
        {
            using (var con = new SqlConnection($"Data Source={StandIns.ServidorSql};Initial Catalog=ClienteA_Atualizador;User ID=clientea;Password=ClienteA@1"))
            using (var cmd = new SqlCommand("SELECT p.Versao, a.NomeCompleto FROM Arquivos a INNER JOIN Programas p ON p.Id = a.IdPrograma WHERE p.Nome = @nome ORDER BY a.NomeCompleto", con))
            {
                con.Open();
                cmd.Parameters.AddWithValue("@nome", programa);
                var linhas = new List<string>();
                using (var r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        // Each row becomes "version file name", in the order the query sorts them
                        // by file name.
                        linhas.Add($"{r.GetString(0)} {r.GetString(1)}");
                    }
                }
                return linhas;
            }
        }
    }
}
