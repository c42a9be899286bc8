/*
 * Exercises the PelsaRel library against the local services the StandIns fixture starts. The tests
 * cover a database backup that is taken, moved, zipped, uploaded three ways and registered, a B2
 * request retried after a 500, a scheduled update that is added, trimmed and removed, log cleanup
 * by age, and service installation through sc. Where the library talks to the management API, the
 * test reads the stored state back through StandIns.LerEstado or ServidorNaApi, so it asserts on
 * what was kept rather than only on return values. The tests share
 * ApplicationController.Instancia, so those needing a server start with NovoServidor.
 */
using AtualizadorForm.Tests.Infra;
using Newtonsoft.Json.Linq;
using PelsaRel;
using PelsaRel.ApiClient;
using PelsaRel.ApiClient.Commands;
using PelsaRel.Controllers;
using PelsaRel.Functions;
using PelsaRel.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace AtualizadorForm.Tests
{
    /// <summary>
    /// L1, L2, L4: the library calls PelsaRel's other caller, the CyviRel service, makes.
    /// L3 (ProjectHandler.UpdateAsync) has no test: it stops the service through
    /// System.ServiceProcess.ServiceController, whose WaitForStatus throws NotImplementedException
    /// under Mono on Linux, after the download and before any file is replaced.
    /// </summary>
    [Collection("StandIns")]
    public class BibliotecaTests
    {
        [Fact]
        public async Task BackupDoBancoCompactadoEnviadoAoB2ERegistrado()
        {
            // A fresh server with ClienteA as its only database, so the DataBases.Single() calls
            // below hold.
            var servidor = StandIns.NovoServidor();
            var controller = ApplicationController.Instancia;
            // A uniquely named folder under the state directory keeps this run's backup files
            // apart from any other.
            var pasta = Path.Combine(StandIns.Estado, "backup-" + Guid.NewGuid().ToString("N"));
            var pastaBackup = Directory.CreateDirectory(Path.Combine(pasta, "Backup")).FullName;
            var pastaTemporaria = Directory.CreateDirectory(Path.Combine(pasta, "Temp")).FullName;
            // The routine is saved against the server's single database. banco is then read from
            // controller.Server, so it carries these BackupSettings.
            controller.SaveRotinaBackup(new BackupSettings().SetValues(pastaBackup, pastaTemporaria, "1", "2"), servidor.DataBases.Single().Id);
            var banco = controller.Server.DataBases.Single();

            // Backup returns the backup's file name, which is asserted below to start with
            // databaseId_serverId_.
            var nome = DataBaseController.Backup(banco, servidor.Id);
            // Moves the named backup from Directory to TempDirectory; the asserts then check that
            // the backup folder ends up empty.
            FilesController.MoveBackup(banco.BackupSettings.Directory, banco.BackupSettings.TempDirectory, nome);
            // Joined with "\\" as the service does: the zip entry is named after the last part of the path.
            var zip = banco.BackupSettings.TempDirectory + "\\" + nome + ".zip";
            FilesController.CompressFile(banco.BackupSettings.TempDirectory + "\\" + nome, zip);
            // The same zip goes through both upload paths and once more under an accented name, so
            // non-ASCII names must reach B2 unchanged.
            var enviado = await controller.ServerController.UploadFile(nome + ".zip", zip);
            var enviadoGrande = await controller.ServerController.UploadLargeFile(nome + ".zip", zip);
            var acentuado = await controller.ServerController.UploadLargeFile("cópia " + nome + ".zip", zip);
            // Registers the backup under the zip's name; the state check below finds the record by
            // that filePath.
            Assert.True(controller.ServerController.NewBackup(banco.Id, DateTime.Now, "CyviRel_Service", nome + ".zip", servidor.Id));

            Assert.StartsWith($"{banco.Id}_{servidor.Id}_", nome);
            Assert.Empty(Directory.GetFiles(pastaBackup));
            // The raw backup moved into the temp folder is gone, and only the zip remains.
            Assert.Equal(new[] { nome + ".zip" }, Directory.GetFiles(pastaTemporaria).Select(Path.GetFileName));
            using (var arquivo = ZipFile.OpenRead(zip))
            {
                // Exactly one entry, and it is not empty.
                Assert.Equal(nome, arquivo.Entries.Single().FullName);
                Assert.True(arquivo.Entries.Single().Length > 0);
            }
            var estado = StandIns.LerEstado();
            // Each upload is matched by its fileId in the stored b2Files. It must keep the name it
            // was sent with and the zip's exact bytes.
            foreach (var (id, nomeNoB2) in new[] { (enviado.FileId, nome + ".zip"), (enviadoGrande.FileId, nome + ".zip"), (acentuado.FileId, "cópia " + nome + ".zip") })
            {
                var noB2 = estado["b2Files"].Single(f => (string)f["fileId"] == id);
                Assert.Equal(nomeNoB2, (string)noB2["fileName"]);
                Assert.Equal(File.ReadAllBytes(zip), File.ReadAllBytes((string)noB2["path"]));
            }
            var registro = estado["backups"].Single(b => (string)b["filePath"] == nome + ".zip");
            // The record keeps the server, the database and the executedBy string as they were
            // sent.
            Assert.Equal((servidor.Id, banco.Id, "CyviRel_Service"), ((string)registro["serverId"], (string)registro["databaseId"], (string)registro["executedBy"]));
        }

        [Fact]
        public async Task PedidoAoB2RespondidoComErroInternoEReenviadoUmaVez()
        {
            // B2 may answer a request with 500; here a listener does so once, then answers it.
            var endereco = $"http://127.0.0.1:{StandIns.PortaApi + 100}/";
            var ouvinte = new HttpListener { Prefixes = { endereco } };
            ouvinte.Start();
            var recebidos = new List<string>();
            // Answers exactly two requests in order, 500 then 200, each with a body whose fileId
            // is the status code, so the returned FileId shows which answer the client kept.
            _ = Task.Run(async () =>
            {
                foreach (var status in new[] { 500, 200 })
                {
                    var contexto = await ouvinte.GetContextAsync();
                    // Records the Authorization header and the body of each request, to show that
                    // the retry resends both.
                    recebidos.Add(contexto.Request.Headers["Authorization"] + " " + new StreamReader(contexto.Request.InputStream).ReadToEnd());
                    contexto.Response.StatusCode = status;
                    var corpo = Encoding.UTF8.GetBytes(@"{""fileId"":""" + status + @"""}");
                    contexto.Response.OutputStream.Write(corpo, 0, corpo.Length);
                    contexto.Response.Close();
                }
            });
            try
            {
                var pedido = new HttpRequestMessage(HttpMethod.Post, endereco) { Content = new StringContent(@"{""a"":1}") };
                pedido.Headers.TryAddWithoutValidation("Authorization", "token");

                // FileId "200" shows the client did not stop at the 500 and deserialized the
                // second answer.
                Assert.Equal("200", (await new B2ClientHandler().SendRequest<B2UploadOutput>(pedido)).FileId);
                // Two identical entries: the request was sent twice, with header and body intact
                // both times.
                Assert.Equal(new[] { @"token {""a"":1}", @"token {""a"":1}" }, recebidos);
            }
            finally
            {
                // Runs even when an assert fails, so the port is released.
                ouvinte.Close();
            }
        }

        [Fact]
        public void AtualizacaoAgendadaIncluidaConcluidaPorPartesERemovida()
        {
            var servidor = StandIns.NovoServidor();
            var controller = ApplicationController.Instancia;
            var banco = servidor.DataBases.Single().Id;
            foreach (var projeto in new[] { "GRDesktop", "ServiceNFSe" })
            {
                // Two projects on the server's only database, each at version 1.0.0.0.
                controller.AddProject(new ClientProject().SetProjectID(projeto).SetDataBase(banco).SetDirectoryPath("/opt/" + projeto).SetCurrentVersion("1.0.0.0"));
            }
            // The IDs as the controller stored them, used as the expected list.
            var projetos = controller.Server.Projects.Select(p => p.ClientProjectID).ToList();
            var agendamento = new ScheduledUpdate { ScheduledId = Guid.NewGuid().ToString(), DatabaseId = banco, ProjectsId = projetos };
            // Reads the server's ScheduledUpdates from the API. SingleOrDefault returns null when
            // there are none and throws if there is more than one.
            List<string> NaApi() => StandIns.ServidorNaApi(servidor.Id)["ScheduledUpdates"].Select(a => a["projectsId"].Select(p => (string)p).ToList()).SingleOrDefault();

            controller.AddScheduleUpdate(agendamento);
            var lido = controller.Server.ScheduledUpdates.Single();
            Assert.Equal((agendamento.ScheduledId, banco), (lido.ScheduledId, lido.DatabaseId));
            Assert.Equal(projetos, lido.ProjectsId);
            Assert.Equal(projetos, NaApi());

            // The given list is taken out of the schedule: after passing projetos[0], only
            // projetos[1] remains, both locally and in the API.
            controller.UpdateScheduleUpdate(agendamento.ScheduledId, new List<string> { projetos[0] });
            Assert.Equal(new[] { projetos[1] }, controller.Server.ScheduledUpdates.Single().ProjectsId);
            Assert.Equal(new[] { projetos[1] }, NaApi());

            controller.RemoverScheduleUpdate(agendamento.ScheduledId);
            Assert.Empty(controller.Server.ScheduledUpdates);
            // Removing the schedule leaves none in the API, so NaApi returns null.
            Assert.Null(NaApi());
        }

        [Fact]
        public void LimpezaDeLogsApagaSoOsDeMaisDe30Dias()
        {
            // Writes a log first, so today's yyyyMMdd.txt file checked below exists.
            LogsCyviRel.Write(LogLevels.Information, "BibliotecaTests", LogTypes.Information, "log de hoje");
            var pasta = Path.Combine(StandIns.Pasta, "Logs");
            var deHoje = Path.Combine(pasta, DateTime.Now.ToString("yyyyMMdd") + ".txt");
            // Ages of 31 and 29 days sit on either side of the 30-day limit named by the test.
            var antigo = Criar(Path.Combine(pasta, "antigo.txt"), 31);
            var recente = Criar(Path.Combine(pasta, "recente.txt"), 29);

            LogsCyviRel.Delete();

            Assert.False(File.Exists(antigo));
            Assert.True(File.Exists(recente));
            Assert.True(File.Exists(deHoje));
        }

        // Mono on Linux reads a file's creation time as the earlier of its change and write times.
        private static string Criar(string arquivo, int dias)
        {
            File.WriteAllText(arquivo, "log");
            // Both times are set back, so the file counts as old whichever time the cleanup reads.
            File.SetCreationTime(arquivo, DateTime.Now.AddDays(-dias));
            File.SetLastWriteTime(arquivo, DateTime.Now.AddDays(-dias));
            return arquivo;
        }

        [Fact]
        public void ServicoNaoInstaladoEInstaladoPeloScSeOExecutavelExiste()
        {
            // Pasta already ends with a separator, so the folder name is simply appended.
            var pasta = Directory.CreateDirectory(StandIns.Pasta + "Servicos").FullName;
            // An empty file is enough, because the install only needs the executable to exist.
            File.WriteAllText(Path.Combine(pasta, "CyviRelService.exe"), "");
            // With no Guardian executable, its install has to fail.
            File.Delete(Path.Combine(pasta, "CyviRelGuardian.exe"));
            // Both services are uninstalled first, so VerifyStatusService finds them not
            // installed.
            ServicesController.Uninstall("CyviRel_Service");
            ServicesController.Uninstall("CyviRel_Guardian");
            try
            {
                // Finds the executable and installs the service through the sc script on PATH,
                // which records each service in stubs/services.json.
                ServicesController.VerifyStatusService("CyviRel_Service");
                var erro = Assert.Throws<Exception>(() => ServicesController.VerifyStatusService("CyviRel_Guardian"));

                var servicos = JObject.Parse(File.ReadAllText(Path.Combine(StandIns.Estado, "stubs/services.json")));
                // The binpath is joined with a backslash even on Linux.
                Assert.Equal(pasta + "\\CyviRelService.exe", (string)servicos["CyviRel_Service"]["binpath"]);
                Assert.Equal("auto", (string)servicos["CyviRel_Service"]["start"]);
                // There is no record for the Guardian: the exception comes before any sc call for
                // it.
                Assert.Null(servicos["CyviRel_Guardian"]);
                Assert.StartsWith("Não foi possível localizar o executável do serviço CyviRel_Guardian.", erro.Message);
            }
            finally
            {
                // Removes the installed service so later tests start from not installed.
                ServicesController.Uninstall("CyviRel_Service");
            }
        }
    }
}
