using AtualizadorForm.Tests.Infra;
using Newtonsoft.Json.Linq;
using PelsaRel;
using PelsaRel.Controllers;
using PelsaRel.DAO;
using PelsaRel.Enums;
using PelsaRel.Handlers;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace AtualizadorForm.Tests
{
    /// <summary>
    /// The rules the jobs rest on: encrypted connection data, handler choice by project type,
    /// version comparison, duplicate databases, the management API client, the desktop
    /// applications' updater catalog, the backup routine and what appcmd and sc.exe answer.
    /// </summary>
    [Collection("StandIns")]
    public class RegrasTests
    {
        /// <summary>
        /// Every access returns the same ApplicationController.Instancia, so its Server, projects
        /// and published versions carry over from one test to the next.
        /// </summary>
        private static ApplicationController Controller => ApplicationController.Instancia;

        /// <summary>
        /// A new folder under StandIns.Estado with the given files; the name is "projeto-" plus a
        /// 32-digit hex Guid, so tests never share a folder.
        /// </summary>
        private static string NovaPasta(params (string Arquivo, string Conteudo)[] arquivos)
        {
            var pasta = Path.Combine(StandIns.Estado, "projeto-" + Guid.NewGuid().ToString("N"));
            foreach (var (arquivo, conteudo) in arquivos)
            {
                // Parent folders are created for each file, so nested names such as
                // "data/relatorio.cnf" work; with no files at all the path is returned but no
                // folder is created.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(pasta, arquivo)));
                File.WriteAllText(Path.Combine(pasta, arquivo), conteudo);
            }
            return pasta;
        }

        /// <summary>
        /// The project ID "GRDesktop" is also the name used by GetLastVersion and by the catalog's
        /// Programas table, and SetDataBase ties the project to the database by its Id.
        /// </summary>
        private static DesktopApplicationProject Desktop(string pasta, DataBase banco)
        {
            var projeto = new DesktopApplicationProject("GRDesktop", pasta);
            projeto.SetDataBase(banco.Id);
            return projeto;
        }

        // ---------- DataBase: encrypted fields, usable by SqlClient ----------

        [Fact]
        public void BancoGuardaCamposCifradosEConectaComOsDecifrados()
        {
            var servidor = StandIns.NovoServidor();

            // The API's copy of the database must not contain the plain server address or database
            // name in any of the four fields.
            var naApi = StandIns.ServidorNaApi(servidor.Id)["databases"].Single();
            var banco = servidor.DataBases.Single();
            Assert.DoesNotContain(new[] { "server", "name", "user", "password" }, campo => ((string)naApi[campo]).Contains("ClienteA") || ((string)naApi[campo]).Contains("127.0.0.1"));
            // ToShow gives back the readable values; comparing them as one tuple checks all four
            // fields in a single assertion.
            var claro = banco.ToShow();
            Assert.Equal((StandIns.ServidorSql, "ClienteA", "clientea", "ClienteA@1"), (claro.Server, claro.Name, claro.User, claro.Password));
            using (var con = new SqlConnection(banco.ConnectionString))
            using (var cmd = new SqlCommand("SELECT COUNT(1) FROM Unidades", con))
            {
                con.Open();
                Assert.Equal(3, Convert.ToInt32(cmd.ExecuteScalar()));
            }
        }

        // ---------- ProjectHandlerFactory: handler chosen by the project's type ----------

        [Fact]
        public void FabricaEscolheOManipuladorPeloTipoDoProjeto()
        {
            var servidor = StandIns.NovoServidor();
            var banco = servidor.DataBases.Single();
            var api = new APIClientProject("WebApiMobile", "ApiMobile", 8080, NovaPasta(("WebApiMobileVersion.txt", "3.1.0.0")));
            var portal = new ClientProject().SetProjectID("portalservice").SetDirectoryPath(NovaPasta(("PortalVersion.txt", "2.5.0.1\r\n"))).SetCurrentVersion("9.9.9.9");
            var desktop = Desktop(NovaPasta(("GRDesktop.exe", "exe")), banco);
            desktop.SetCurrentVersion("9.9.9.9");
            var catalogo = new AtualizacaoBancoDados();
            catalogo.CreateDatabase(servidor, desktop);
            catalogo.CreateTables(servidor, desktop);
            catalogo.ProcessaAtualizacao(servidor, desktop);

            // Only the API project has details, formatted as SiteName:Port; the portal and desktop
            // projects answer with an empty string.
            Assert.Equal("ApiMobile:8080", new ProjectHandlerFactory(servidor, api).Details());
            Assert.Equal("3.1.0.0", new ProjectHandlerFactory(servidor, api).GetInstalledVersion());
            Assert.Equal("", new ProjectHandlerFactory(servidor, portal).Details());
            Assert.Equal("2.5.0.1", new ProjectHandlerFactory(servidor, portal).GetInstalledVersion());
            Assert.Equal("", new ProjectHandlerFactory(servidor, desktop).Details());
            Assert.Equal(Controller.ProjectHandler.GetLastVersion("GRDesktop"), new ProjectHandlerFactory(servidor, desktop).GetInstalledVersion());
        }

        // ---------- ApplicationController.ProjectIsUpdated ----------

        [Theory]
        [InlineData("1.2.0.0", "1.1.9.9", false)]
        [InlineData("1.2.0.0", "1.2.0.0", true)]
        [InlineData("1.2.0.0", "1.10.0.0", true)]
        [InlineData("", "0.0.0.0", true)]
        public void ProjetoAtualizadoQuandoAVersaoInstaladaNaoEMenorQueAPublicada(string publicada, string instalada, bool atualizado)
        {
            var antes = Controller.ProjectHandler.GetLastVersion("GeradorRelatorio");
            StandIns.Publicar("GeradorRelatorio", publicada);
            try
            {
                Assert.Equal(atualizado, Controller.ProjectIsUpdated("GeradorRelatorio", instalada));
            }
            finally
            {
                StandIns.Publicar("GeradorRelatorio", antes);
            }
        }

        [Fact]
        public void ProjetoDesconhecidoDaErroComONomeDoProjeto()
        {
            // An unknown project raises a plain Exception whose message starts with the project's
            // name.
            var erro = Assert.Throws<Exception>(() => Controller.ProjectIsUpdated("ProjetoInexistente", "1.0.0.0"));
            Assert.Equal("ProjetoInexistente: O projeto não foi encontrado.", erro.Message);
        }

        // ---------- ApplicationController.IsValidToSave ----------

        [Fact]
        public void MesmoBancoNaoEGravadoDuasVezesMesmoComOutraCaixa()
        {
            StandIns.NovoServidor();

            // NovoServidor saved ClienteA with user clientea and password ClienteA@1. This entry
            // differs from it only in letter case, yet it is refused.
            Assert.False(Controller.IsValidToSave(new DataBase(StandIns.ServidorSql, "CLIENTEA", "ClienteA", "clientea@1", null)));
            // The same server, name and user with a different password is accepted, so the
            // password takes part in the duplicate check.
            Assert.True(Controller.IsValidToSave(new DataBase(StandIns.ServidorSql, "ClienteA", "clientea", "OutraSenha@1", null)));
            Assert.True(Controller.IsValidToSave(new DataBase(StandIns.ServidorSql, "ClienteB", "clienteb", "ClienteB@1", null)));
        }

        // ---------- ApiClientHandler / ServerController against the management service ----------

        [Fact]
        public void ServidorLidoDaApiComBancosEProjetosPorTipo()
        {
            var servidor = StandIns.NovoServidor();
            // The database Id is what the API project must keep after being read back from the
            // API.
            var banco = servidor.DataBases.Single().Id;
            // Saved with no subdomain name at all.
            Controller.AddProject(new APIClientProject("WebApiMobile", "ApiMobile", 8080, "/opt/api").SetUseSubdomain(false).SetDataBase(banco));
            // The desktop project is saved with an empty folder; only its type and ID are checked
            // after reading.
            Controller.AddProject(Desktop("", servidor.DataBases.Single()));

            // A new ServerController reads the server through the API, not from the controller's
            // memory. The units 101 to 103 come back on both the server and its database.
            var lido = new ServerController().GetServer(servidor.Id);

            Assert.Equal(new[] { 101, 102, 103 }, lido.Unidades);
            Assert.Equal("ClienteA", lido.DataBases.Single().ToShow().Name);
            Assert.Equal(new[] { 101, 102, 103 }, lido.DataBases.Single().Unidades);
            // Each project comes back as its own subclass, and the API project keeps its site
            // name, port and database.
            var api = Assert.IsType<APIClientProject>(lido.Projects.Single(p => p.ProjectID == "WebApiMobile"));
            Assert.Equal(("ApiMobile", 8080, banco), (api.SiteName, api.Port, api.DataBase));
            Assert.IsType<DesktopApplicationProject>(lido.Projects.Single(p => p.ProjectID == "GRDesktop"));
        }

        [Fact]
        public void ServidorInexistenteVoltaNuloOuIdVazio()
        {
            // Unknown identifiers give null or an empty string rather than an exception.
            var servidores = new ServerController();

            Assert.Null(servidores.GetServer("inexistente"));
            Assert.Equal("", servidores.GetServerIdFromUnidades(new[] { 999999 }));
            Assert.Equal("", servidores.GetServerFromIdUserDomain("usuario-inexistente"));
        }

        [Fact]
        public void RespostaDeErroDaApiViraOTextoDaExcecao()
        {
            // The API's error text becomes the exception message. Here it must match exactly; for
            // the MongoDB version update only containment is checked.
            var erro = Assert.Throws<Exception>(() => new ServerController().AddDataBase("inexistente", StandIns.ClienteA()));
            Assert.Equal("Servidor 'inexistente' não encontrado.", erro.Message);
            erro = Assert.Throws<Exception>(() => new ClientProjectHandler().UpdateProjectVersionMongoDb("inexistente", new UpdateVersionProjectMongoDb()));
            Assert.Contains("Servidor 'inexistente' não encontrado.", erro.Message);
            // The updater project of a server the API does not find is added, and refused the same way.
            erro = Assert.Throws<Exception>(() => new ServerController().AddProject("inexistente", new ClientProject().SetProjectID("CyviRelForm")));
            Assert.Equal("Servidor 'inexistente' não encontrado.", erro.Message);
        }

        [Fact]
        public void EstadoDosServicosEnviadoCadaUmComOSeu()
        {
            var servidor = StandIns.NovoServidor();
            // Opposite states on purpose, so that swapping the two fields would fail the
            // assertion: running must become true and stopped false.
            servidor.SetUpdaterStatus(ServiceStates.SERVICE_RUNNING).SetGuardianStatus(ServiceStates.SERVICE_STOPPED);

            new ServerController().UpdateServicesStatus(servidor);

            var naApi = StandIns.ServidorNaApi(servidor.Id);
            Assert.Equal((true, false), ((bool)naApi["updaterStatus"], (bool)naApi["guardianStatus"]));
        }

        // ---------- FilesController: the package unpacked in Downloads put in its folder ----------

        [Fact]
        public void PacoteExtraidoHojeQueNaoCabeNaPastaDeixaOsArquivosComoEstavam()
        {
            // The package is unpacked into Downloads just now, which makes it today's extraction.
            // It holds a Content folder and versao.txt "2".
            var pacote = "Pacote" + Guid.NewGuid().ToString("N");
            var extraido = Path.Combine(StandIns.Pasta, "Downloads", pacote);
            Directory.CreateDirectory(Path.Combine(extraido, "Content"));
            File.WriteAllText(Path.Combine(extraido, "Content", "Site.css"), "novo");
            File.WriteAllText(Path.Combine(extraido, "versao.txt"), "2");
            // The installed folder has a file where the package has the Content folder.
            var pasta = NovaPasta(("versao.txt", "1"), ("Content", "arquivo"));

            // The package is seen as extracted and current. ReplaceFiles reports failure because
            // Content is a file in the installed folder, and versao.txt must still read "1", so
            // nothing was half replaced.
            Assert.True(FilesController.IsExtractedAndAtualized(pacote));
            Assert.False(FilesController.ReplaceFiles(pacote, pasta, null));
            Assert.Equal("1", File.ReadAllText(Path.Combine(pasta, "versao.txt")));
        }

        // ---------- AtualizacaoBancoDados: the <Name>_Atualizador catalog ----------

        [Fact]
        public void ProgramaDesktopGuardadoNoCatalogoComVersaoEHash()
        {
            var servidor = StandIns.NovoServidor();
            var pasta = NovaPasta(("GRDesktop.exe", "versao 1"), ("data/relatorio.cnf", "cnf"));
            var projeto = Desktop(pasta, servidor.DataBases.Single());
            var catalogo = new AtualizacaoBancoDados();
            catalogo.CreateDatabase(servidor, projeto);
            catalogo.CreateTables(servidor, projeto);
            catalogo.ProcessaAtualizacao(servidor, projeto);
            // The executable changes between two runs. The catalog must then hold only "versao 2",
            // stored under the published version from GetLastVersion.
            File.WriteAllText(Path.Combine(pasta, "GRDesktop.exe"), "versao 2");

            catalogo.ProcessaAtualizacao(servidor, projeto);

            var versao = Controller.ProjectHandler.GetLastVersion("GRDesktop");
            Assert.Equal(versao, catalogo.GetVersaoPrograma(servidor, projeto));
            Assert.True(catalogo.ProgramaIsAvaiable(servidor, projeto));
            // Rows come ordered by Diretorio, so the root file with folder "" comes before "data".
            Assert.Equal(new[] { ("", "GRDesktop.exe", "versao 2"), ("data", "relatorio.cnf", "cnf") }, ArquivosGuardados("ClienteA", "GRDesktop", versao));

            // After deleting, the program is no longer available and its version reads as an empty
            // string.
            catalogo.DeletePrograma(servidor, projeto);
            Assert.False(catalogo.ProgramaIsAvaiable(servidor, projeto));
            Assert.Equal("", catalogo.GetVersaoPrograma(servidor, projeto));
        }

        [Fact]
        public void ProjetoQueMudouDeBancoSaiDoCatalogoAnterior()
        {
            StandIns.NovoServidor();
            // SaveServer adds ClienteB with units 201 and 202 to the controller's current server,
            // which is then read back through Controller.Server.
            Controller.SaveServer(new DataBase(StandIns.ServidorSql, "ClienteB", "clienteb", "ClienteB@1", new[] { 201, 202 }));
            var servidor = Controller.Server;
            var (bancoA, bancoB) = (servidor.DataBases.Single(b => b.ToShow().Name == "ClienteA"), servidor.DataBases.Single(b => b.ToShow().Name == "ClienteB"));
            var pasta = NovaPasta(("GRDesktop.exe", "exe"));
            var catalogo = new AtualizacaoBancoDados();
            var noA = Desktop(pasta, bancoA);
            catalogo.CreateDatabase(servidor, noA);
            catalogo.CreateTables(servidor, noA);
            catalogo.ProcessaAtualizacao(servidor, noA);

            // The edit: saved state in A, the project now in B, as DesktopApplicationProjectHandler.Edit does it.
            var editado = Desktop(pasta, bancoA);
            // SaveState records database A before the switch to B. DeleteDatabaseAtualizador then
            // has to reach A's catalog and leave B's catalog with the program.
            editado.SaveState();
            editado.SetDataBase(bancoB.Id);
            catalogo.CreateDatabase(servidor, editado);
            catalogo.CreateTables(servidor, editado);
            catalogo.ProcessaAtualizacao(servidor, editado);
            catalogo.DeleteDatabaseAtualizador(servidor, editado);

            Assert.False(catalogo.ProgramaIsAvaiable(servidor, noA));
            Assert.True(catalogo.ProgramaIsAvaiable(servidor, editado));
        }

        /// <summary>
        /// The program's files in the catalog (folder, name, unzipped content), after checking
        /// each one's version and SHA-1.
        /// </summary>
        private static IEnumerable<(string, string, string)> ArquivosGuardados(string banco, string programa, string versao)
        {
            // The catalog for a database lives in a separate database named after it with the
            // "_Atualizador" suffix.
            var conexao = $"Data Source={StandIns.ServidorSql};Initial Catalog={banco}_Atualizador;User ID=sa;Password=Senha@123";
            var arquivos = new List<(string, string, string)>();
            using (var con = new SqlConnection(conexao))
            using (var cmd = new SqlCommand("SELECT a.Diretorio, a.NomeCompleto, a.Versao, a.HashArquivo, a.Arquivo FROM Arquivos a INNER JOIN Programas p ON p.Id = a.IdPrograma WHERE p.Nome = @nome ORDER BY a.Diretorio", con))
            {
                cmd.Parameters.AddWithValue("@nome", programa);
                con.Open();
                using (var leitor = cmd.ExecuteReader())
                {
                    while (leitor.Read())
                    {
                        string conteudo;
                        // Column 4 holds the file's contents gzip-compressed; the stream is
                        // decompressed and read as text.
                        using (var gzip = new StreamReader(new GZipStream(new MemoryStream((byte[])leitor[4]), CompressionMode.Decompress)))
                        {
                            conteudo = gzip.ReadToEnd();
                        }
                        using (var sha1 = SHA1.Create())
                        {
                            // HashArquivo must be the SHA-1 of the content's UTF-8 bytes as
                            // lowercase hex without dashes. For example, BitConverter's "A1-B2"
                            // becomes "a1b2".
                            Assert.Equal(BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(conteudo))).Replace("-", "").ToLowerInvariant(), (string)leitor[3]);
                        }
                        // Every file of the program carries the version being checked.
                        Assert.Equal(versao, (string)leitor[2]);
                        arquivos.Add(((string)leitor[0], (string)leitor[1], conteudo));
                    }
                }
            }
            return arquivos;
        }

        // ---------- BackupSettings ----------

        [Theory]
        [InlineData("1,3", "2,14", 4, "SEGUNDA-FEIRA: 02:00,14:00; QUARTA-FEIRA: 02:00,14:00")]
        [InlineData("0,5", "8", 2, "DOMINGO: 08:00; SEXTA-FEIRA: 08:00")]
        [InlineData("6", "23", 1, "SÁBADO: 23:00")]
        [InlineData("", "8", 0, "")]
        public void RotinaDeBackupCruzaDiasEHorariosSemRepetir(string dias, string horas, int quantidade, string texto)
        {
            // SetValues runs twice with the same input. The counts show the schedules are
            // replaced, not appended: "1,3" by "2,14" gives 4, not 8.
            var rotina = new BackupSettings().SetValues("/backup", "/backup/temp", dias, horas);
            rotina.SetValues("/backup", "/backup/temp", dias, horas);

            // Days run from 0 for DOMINGO to 6 for SÁBADO, and hours are shown as HH:00. Days are
            // joined with "; " and their hours with ",". No days gives no schedules and an empty
            // text.
            Assert.Equal(quantidade, rotina.BackupSchedules.Count);
            Assert.Equal(texto, rotina.SchedulesToString());
        }

        // ---------- Runtime: installation read from the registry ----------

        [Fact]
        public void RuntimeSemChaveNoRegistroNaoEstaInstalado()
        {
            // The test environment has no registry key for the .NET 8 runtime, so it must read as
            // not installed.
            Assert.False(new RuntimeNet8().IsInstalled);
        }

        // ---------- AppCmd and ServicesController: appcmd's and sc.exe's answers ----------

        [Fact]
        public void SiteAusenteEstaLivreENaoExiste()
        {
            // A random 8-hex-digit name that no existing site uses. It must be reported as free
            // and as not existing.
            var nome = "Livre" + Guid.NewGuid().ToString("N").Substring(0, 8);

            Assert.True(AppCmd.SiteIsAvailable(nome));
            Assert.False(AppCmd.SiteExists(nome));
        }

        [Fact]
        public void ServicoComNomeDeExibicaoProprioEncontradoECriacaoRecusadaNaoViraInstalacao()
        {
            var arquivo = Path.Combine(Directory.CreateDirectory(Path.Combine(StandIns.Estado, "stubs")).FullName, "services.json");
            var servicos = File.Exists(arquivo) ? JObject.Parse(File.ReadAllText(arquivo)) : new JObject();
            // Installed by others: Worker_A is shown as "Worker_A (Inside)", Antigo as the new name.
            var novo = "Worker_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Worker_A's display name differs from its service name, and it must still be found by
            // its service name.
            servicos["Worker_A"] = new JObject { ["displayname"] = "Worker_A (Inside)" };
            servicos["Antigo"] = new JObject { ["displayname"] = novo };
            File.WriteAllText(arquivo, servicos.ToString());
            try
            {
                Assert.True(ServicesController.ServiceExists("Worker_A"));

                // Antigo already shows the new name as its display name, so creation is refused.
                // The log must then not record an automatic installation. The executable's name is
                // the service name without underscores.
                ServicesController.Install(novo, NovaPasta((novo.Replace("_", "") + ".exe", "")));
                var log = Path.Combine(StandIns.Pasta, "Logs", DateTime.Now.ToString("yyyyMMdd") + ".txt");
                // The day's log is opened with OpenOrCreate and shared read-write, so reading
                // works whether the file is missing or still open for writing.
                using (var leitor = new StreamReader(new FileStream(log, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite)))
                {
                    Assert.DoesNotContain($"Instalado automaticamente ({novo})", leitor.ReadToEnd());
                }
            }
            finally
            {
                // Both entries are removed from the stub even when an assertion fails, so later
                // tests see the services file as before.
                ServicesController.Uninstall("Worker_A");
                ServicesController.Uninstall("Antigo");
            }
        }
    }
}
