using Newtonsoft.Json.Linq;
using PelsaRel;
using PelsaRel.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AtualizadorForm.Tests.Infra
{
    [CollectionDefinition("StandIns")]
    public class StandInsCollection : ICollectionFixture<StandIns>
    {
    }

    /// <summary>
    /// Starts the stand-ins the tests run on (SQL Server, the management service with B2, the
    /// CyviRel queue service) with their state in a fresh temporary folder, and puts the cmd.exe and
    /// sc.exe scripts first on PATH. The test folder plays the program's folder.
    /// </summary>
    public class StandIns : IDisposable
    {
        public const int PortaApi = 5180;
        public const int PortaSql = 14430;
        public static readonly string ServidorSql = $"127.0.0.1,{PortaSql}";
        public static string Pasta => AppDomain.CurrentDomain.BaseDirectory;
        public static string Raiz { get; private set; }
        public static string Estado { get; private set; }

        private readonly List<Process> processos = new List<Process>();

        public StandIns()
        {
            // The xunit runner gives the test domain a base folder without the final separator that
            // the program's own domain has, and PelsaRel appends file names straight to it.
            if (!Pasta.EndsWith("/"))
            {
                var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AppDomain.CurrentDomain);
                setup.ApplicationBase = Pasta + "/";
            }
            Raiz = Pasta;
            while (!File.Exists(Path.Combine(Raiz, "AtualizadorNorthwind.slnx")))
            {
                Raiz = Path.GetDirectoryName(Raiz.TrimEnd('/'));
            }
            Estado = Path.Combine(Path.GetTempPath(), "atualizador-testes-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Raiz, "stubs/bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("STUBS_STATE", Path.Combine(Estado, "stubs"));

            Iniciar("SqlServer/bin/Debug/net48/SqlServerStandIn.exe", $"--port {PortaSql} --data \"{Estado}/sql\"");
            Iniciar("ManagementApi/bin/Debug/net48/ManagementApiStandIn.exe", $"--port {PortaApi} --state \"{Estado}/api/state.json\"");
            AguardarPorta(PortaSql);
            AguardarPorta(PortaApi);
            // The queue service reads the program's config, which here is the tests' own.
            File.Copy(Pasta + "AtualizadorForm.Tests.dll.config", Pasta + "AtualizadorForm.exe.config", true);
            Iniciar("CyviRelService/bin/Debug/net48/CyviRelServiceStandIn.exe", $"\"{Pasta}\" 1");
        }

        public void Dispose()
        {
            processos.ForEach(p => { try { p.Kill(); } catch { } });
        }

        private void Iniciar(string exe, string argumentos)
        {
            var processo = Process.Start(new ProcessStartInfo("mono", $"\"{Path.Combine(Raiz, "stubs", exe)}\" {argumentos}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            // Their output is read and dropped, so a full pipe never stops them.
            processo.BeginOutputReadLine();
            processo.BeginErrorReadLine();
            processos.Add(processo);
        }

        private static void AguardarPorta(int porta)
        {
            for (var i = 0; i < 120; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", porta))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(500);
                }
            }
            throw new TimeoutException($"Stand-in na porta {porta} não respondeu.");
        }

        public static JObject LerEstado() => JObject.Parse(File.ReadAllText(Path.Combine(Estado, "api/state.json")));

        public static JObject ServidorNaApi(string id) => (JObject)LerEstado()["servers"].First(s => (string)s["serverId"] == id);

        /// <summary>
        /// Changes the version the management service publishes for a project.
        /// </summary>
        public static void Publicar(string projectId, string versao)
        {
            var estado = LerEstado();
            estado["versions"][projectId] = versao;
            File.WriteAllText(Path.Combine(Estado, "api/state.json"), estado.ToString());
        }

        public static DataBase ClienteA() => new DataBase(ServidorSql, "ClienteA", "clientea", "ClienteA@1", new[] { 101, 102, 103 });

        /// <summary>
        /// Registers a new server with ClienteA as its first database, the way the first run does,
        /// and makes it the controller's current server.
        /// </summary>
        public static Server NovoServidor()
        {
            Ui.Ocioso();
            var controller = ApplicationController.Instancia;
            controller.SetServer(new Server());
            controller.SaveServer(ClienteA());
            return controller.Server;
        }
    }
}
