/*
 * Controls Windows services for the application: it reads a service's state, turns states into
 * Portuguese labels, starts, stops, installs and uninstalls services, and reads their versions. A
 * service with an instance name is addressed as name_instance. Installing, uninstalling and the
 * existence check run sc.exe and judge the result by scanning its text output. The static
 * maintenance list ties Stop to Start: a stop with the maintenance flag records the service name,
 * and later starts of that name do nothing until one is called with removeManutencao.
 */
using PelsaRel.Enums;
using PelsaRel.Functions;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Text.RegularExpressions;

namespace PelsaRel
{
    public static class ServicesController
    {
        /// <summary>
        /// Entries are bare service names as passed to Stop or Start, without the instance suffix,
        /// so one mark blocks starting every instance of that service until a Start with
        /// removeManutencao clears it.
        /// </summary>
        public static List<string> EmManutencao = new List<string>();

        /// <summary>
        /// Checa o estado de um servico do Windows.
        /// </summary>
        /// <param name="serviceName">Nome do serviço a ser verificado</param>
        /// <returns>ServiceState</returns>
        public static ServiceStates GetServiceState(string serviceName)
        {
            // Any exception while reading Status, such as for a name with no installed service or
            // a caller without access, maps to SERVICE_NOT_INSTALLED, so callers cannot tell those
            // cases apart.
            using var controller = new ServiceController(serviceName);

            try
            {
                switch (controller.Status)
                {
                    //	Service continue is pending.
                    case ServiceControllerStatus.ContinuePending:
                        return ServiceStates.SERVICE_CONTINUE_PENDING;

                    //	Service is paused.
                    case ServiceControllerStatus.Paused:
                        return ServiceStates.SERVICE_PAUSED;

                    //	Service pause is pending.
                    case ServiceControllerStatus.PausePending:
                        return ServiceStates.SERVICE_PAUSE_PENDING;

                    //	Service is running.
                    case ServiceControllerStatus.Running:
                        return ServiceStates.SERVICE_RUNNING;

                    //	Service is starting.
                    case ServiceControllerStatus.StartPending:
                        return ServiceStates.SERVICE_START_PENDING;

                    //	Service is not running.
                    case ServiceControllerStatus.Stopped:
                        return ServiceStates.SERVICE_STOPPED;

                    //	Service is stopping.
                    case ServiceControllerStatus.StopPending:
                        return ServiceStates.SERVICE_STOP_PENDING;

                    // Any status value outside the seven listed falls back to
                    // SERVICE_STATUS_CHANGING.
                    default:
                        return ServiceStates.SERVICE_STATUS_CHANGING;
                }
            }
            catch (Exception) { return ServiceStates.SERVICE_NOT_INSTALLED; }
        }

        /// <summary>
        /// Maps each state to a Portuguese display label; an unlisted value gives an empty string.
        /// </summary>
        public static string GetServiceStateString(this ServiceStates state)
        {
            switch (state)
            {
                case ServiceStates.SERVICE_CONTINUE_PENDING:
                    return "Reinicialização Pendente";

                case ServiceStates.SERVICE_PAUSED:
                    return "Pausado";

                case ServiceStates.SERVICE_PAUSE_PENDING:
                    return "Pausa Pendente";

                case ServiceStates.SERVICE_RUNNING:
                    return "Executando";

                case ServiceStates.SERVICE_START_PENDING:
                    return "Inicialização Pendente";

                case ServiceStates.SERVICE_STOPPED:
                    return "Parado";

                case ServiceStates.SERVICE_STOP_PENDING:
                    return "Parada Pendente";

                case ServiceStates.SERVICE_NOT_INSTALLED:
                    return "Não Instalado";

                case ServiceStates.SERVICE_STATUS_CHANGING:
                    return "Status em Alteração";

                default:
                    return "";
            }
        }
        /// <summary>
        /// Ignores the state and always returns the same install label.
        /// </summary>
        public static string GetServiceStateStringButton(this ServiceStates state)
        {
            return "INSTALAR SERVIÇOS";
        }
        /// <summary>
        /// Only a running service offers the stop label; every other state, including not
        /// installed, offers the start label.
        /// </summary>
        public static string GetServiceStateInicializeButton(this ServiceStates state)
        {
            switch (state)
            {
                case ServiceStates.SERVICE_RUNNING:
                    return "PARAR SERVIÇOS";

                case ServiceStates.SERVICE_STOPPED:
                    return "INICIAR SERVIÇOS";

                default:
                    return "INICIAR SERVIÇOS";
            }
        }

        /// <summary>
        /// Verifica o status de execução de um serviço do Windows.
        /// </summary>
        /// <param name="serviceName">Nome do serviço que será verificado</param>
        /// <returns>Retorna verdadeiro caso o serviço especificado esteja em execução</returns>
        public static bool ServiceIsRunning(string serviceName)
        {
            return ServicesController.GetServiceState(serviceName) == ServiceStates.SERVICE_RUNNING;
        }

        /// <summary>
        /// Inicia um serviço do Windows passando argumentos opcionais.
        /// </summary>
        /// <param name="serviceName">Nome do serviço a ser iniciado</param>
        public static void Start(string serviceName, bool removeManutencao = false, string instanceName = "")
        {
            // Array.Empty returns a single cached array, so the reference comparison in the
            // overload below recognizes it and starts without arguments; an empty array built any
            // other way goes to Start(args). Note that the two overloads take the instance name
            // and the maintenance flag in different orders.
            Start(serviceName, Array.Empty<string>(), instanceName, removeManutencao);
        }
        public static void Start(string serviceName, string[] args, string instanceName, bool removeManutencao)
        {
            try
            {
                // With removeManutencao the mark is cleared and the start goes ahead; without it,
                // a marked service is skipped at once and nothing is logged.
                if (removeManutencao)
                    EmManutencao.Remove(serviceName);
                else
                {
                    if (EmManutencao.Any(x => x.Equals(serviceName)))
                        return;
                }

                // With instance A, service Svc is addressed as Svc_A; a null, empty or whitespace
                // instance name addresses Svc itself, while the maintenance check above always
                // used the bare name.
                var instanceId = string.IsNullOrWhiteSpace(instanceName) ? string.Empty : $"_{instanceName}";
                var serviceAndInstance = $"{serviceName}{instanceId}";

                var state = ServicesController.GetServiceState(serviceAndInstance);

                // Not installed, running and start-pending services need no action and write no
                // log; every other state reaches the start call.
                switch (state)
                {
                    case ServiceStates.SERVICE_NOT_INSTALLED:
                        break;
                    case ServiceStates.SERVICE_RUNNING:
                        break;
                    case ServiceStates.SERVICE_START_PENDING:
                        break;
                    default:
                        using (var controller = new ServiceController(serviceAndInstance))
                        {
                            if (args == Array.Empty<string>())
                                try
                                {
                                    controller.Start();
                                }
                                catch (Exception)
                                {
                                    throw;
                                }
                            else
                                controller.Start(args);
                        }

                        // Logged once Start returns, which only requests the start, so the service
                        // may still be starting.
                        LogsCyviRel.Write(LogLevels.Information, serviceAndInstance, LogTypesService.Start);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures from reading the state, starting or logging are logged under the bare
                // service name and not rethrown, so callers of Start never see them.
                LogsCyviRel.Write(LogLevels.Error, $"{serviceName}", LogTypesService.StartError, ex.Message);
            }

        }

        /// <summary>
        /// Para um serviço do Windows.
        /// </summary>
        /// <param name="serviceName">Nome do serviço a ser parado</param>
        public static void Stop(string serviceName, bool emManutencao = false)
        {
            Stop(serviceName, string.Empty, emManutencao);
        }

        /// <summary>
        /// The maintenance mark is added once, before stopping, so a single List.Remove clears it.
        /// </summary>
        public static void Stop(string serviceName, string instanceName, bool emManutencao = false)
        {
            // The mark is set before anything else, so it stays in place even if the stop below
            // throws or times out.
            if (emManutencao && !EmManutencao.Contains(serviceName))
                EmManutencao.Add(serviceName);

            var instanceId = string.IsNullOrWhiteSpace(instanceName) ? string.Empty : $"_{instanceName}";
            var serviceAndInstance = $"{serviceName}{instanceId}";
            var state = ServicesController.GetServiceState(serviceAndInstance);

            using (var controller = new ServiceController(serviceAndInstance))
            {
                // A stop is requested only from states that can still move to stopped; the wait
                // below runs in every case and returns at once for a service that is already
                // stopped.
                if (state != ServiceStates.SERVICE_NOT_INSTALLED
               && state != ServiceStates.SERVICE_STOPPED
               && state != ServiceStates.SERVICE_STOP_PENDING)
                    controller.Stop();

                // WaitForStatus gives up after 30 seconds, so a service that does not stop reaches
                // the check below; for a service that does not exist it throws rather than reaching it.
                try
                {
                    controller.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                }
                catch (System.ServiceProcess.TimeoutException) { }

                // Reached after the service stops or after the 30-second wait runs out; any status
                // other than Stopped is logged and raised as System.TimeoutException, a different
                // type from the ServiceProcess one caught above.
                if (controller.Status != ServiceControllerStatus.Stopped)
                {
                    LogsCyviRel.Write(LogLevels.Error, serviceAndInstance, LogTypesService.StopError);
                    throw new System.TimeoutException($"Não foi possível parar o serviço '{serviceAndInstance}.'\nStatus do serviço: StopPending.");
                }

                LogsCyviRel.Write(LogLevels.Information, serviceAndInstance, LogTypesService.ServiceStopped);
            }
        }

        /// <summary>
        /// Executa a instalação de um serviço local com as propriedades:
        /// - Raiz: pasta Servicos no diretório da aplicação
        /// - Tipo Inicializacao: Automatico
        /// </summary>
        /// <param name="serviceName">Nome do serviço que será instalado na máquina local.</param>
        public static void Install(string serviceName, string path = "")
        {
            // A blank path falls back to the Servicos folder under the application base directory;
            // no instance name is used.
            if (string.IsNullOrWhiteSpace(path))
            {
                Install(serviceName, AppDomain.CurrentDomain.BaseDirectory + "Servicos", string.Empty);
                return;
            }

            Install(serviceName, path, string.Empty);
        }

        /// <summary>
        /// Instala o serviço com a propriedade Inicializacao: Automatico, caso não exista ainda.
        /// Caso já esteja instalado, apenas inicializa o serviço.
        /// </summary>
        public static void Install(string serviceName, string directoryPath, string instanceName)
        {
            try
            {
                // On an sc.exe success, including an already existing service, the name_instance
                // string is started through the one-argument Start, so it is checked against the
                // maintenance list as a whole; on a reported failure nothing starts and no
                // exception is raised.
                var installed = ExecuteInstallServiceCommand(serviceName, directoryPath, instanceName);

                if (installed)
                {
                    var instanceId = string.IsNullOrWhiteSpace(instanceName) ? string.Empty : $"_{instanceName}";
                    LogsCyviRel.Write(LogLevels.Information, serviceName, LogTypesService.Install);
                    Start($"{serviceName}{instanceId}");
                }

            }
            catch (Exception ex)
            {
                // Errors, including the missing-executable message from the helper, are logged and
                // rethrown as a new Exception that carries only the original message.
                LogsCyviRel.Write(LogLevels.Error, serviceName, LogTypesService.InstallError);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Desinstala o serviço local.
        /// Necessita que o mesmo esteja parado.
        /// </summary>
        /// <param name="serviceName">Nome do serviço que será desinstalado</param>
        public static void Uninstall(string serviceName)
        {
            Uninstall(serviceName, string.Empty);
        }
        public static void Uninstall(string serviceName, string instanceName)
        {
            try
            {
                // The uninstall is logged before sc.exe runs; only exceptions count as failure
                // here, and they are logged rather than rethrown.
                LogsCyviRel.Write(LogLevels.Information, serviceName, LogTypesService.Uninstall);
                UninstallServiceCommand(serviceName, instanceName);
            }
            catch (Exception ex)
            {
                LogsCyviRel.Write(LogLevels.Error, serviceName, LogTypesService.UninstallError, ex.Message);
            }
        }

        public static string GetServiceVersion(string serviceName)
        {
            // The two names without an underscore return version constants compiled into the
            // application, the two with an underscore read a version file through
            // GetInstalledVersion, and any other name is traced through its registry ImagePath to
            // the executable's file version.
            switch (serviceName)
            {
                case "CyviRelService":
                    return CyviRelVersion.ATUALIZADOR_SERVICE_CURRENT_VERSION;
                case "CyviRelGuardian":
                    return CyviRelVersion.ATUALIZADOR_GUARDIAN_CURRENT_VERSION;
                case "CyviRel_Guardian":
                    return GetInstalledVersion(serviceName);
                case "CyviRel_Service":
                    return GetInstalledVersion(serviceName);
                default:
                    var key = "SYSTEM\\CurrentControlSet\\Services\\" + serviceName;
                    var localMachine = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Default);
                    // A service with no registry key returns null; a key without an ImagePath
                    // value makes the ToString call throw.
                    var regkey = localMachine.OpenSubKey(key);

                    if (regkey == null)
                        return null;

                    // ImagePath may be quoted and may contain arguments; a quoted path is reduced
                    // to the text inside the first pair of quotes, an unquoted one ends at ".exe".
                    var exePath = regkey.GetValue("ImagePath").ToString();
                    regkey.Close();

                    // Example: "C:\Svc\a.exe" -r and C:\Svc\a.exe -r both become C:\Svc\a.exe,
                    // while a path with no arguments is kept whole.
                    if (exePath.StartsWith("\""))
                        exePath = Regex.Match(exePath, "\"([^\"]+)\"").Groups[1].Value;
                    else if (exePath.IndexOf(".exe ", StringComparison.OrdinalIgnoreCase) > 0)
                        exePath = exePath.Substring(0, exePath.IndexOf(".exe ", StringComparison.OrdinalIgnoreCase) + 4);

                    // Expands environment variables such as %SystemRoot% before reading the
                    // version; GetVersionInfo throws FileNotFoundException when the resulting file
                    // is missing.
                    exePath = Environment.ExpandEnvironmentVariables(exePath);

                    return FileVersionInfo.GetVersionInfo(exePath).FileVersion;
            }
        }

        /// <summary>
        /// Reads the trimmed first line of a version file in the Service or Guardian folder under
        /// the application directory, and returns 0.0.0 when that file is missing. Any other name
        /// leaves the path empty, File.Exists is false for it, and 0.0.0 comes back too. An empty
        /// file makes the [0] index throw, which is logged and rethrown.
        /// </summary>
        private static string GetInstalledVersion(string serviceName)
        {
            try
            {
                var txtServiceVersionName = "";
                var filePath = "";
                switch (serviceName)
                {
                    case "CyviRel_Service":
                        txtServiceVersionName = "CyviRelServiceVersion.txt";
                        filePath = AppDomain.CurrentDomain.BaseDirectory +
                                       @"Service\" + txtServiceVersionName;
                        break;
                    case "CyviRel_Guardian":
                        txtServiceVersionName = "CyviRelGuardianVersion.txt";
                        filePath = AppDomain.CurrentDomain.BaseDirectory +
                                       @"Guardian\" + txtServiceVersionName;
                        break;
                    default:
                        break;
                }

                if (!System.IO.File.Exists(filePath))
                {
                    return "0.0.0";
                }
                return System.IO.File.ReadAllLines(filePath)[0].Trim();
            }
            catch (Exception)
            {
                LogsCyviRel.Write(LogLevels.Information, serviceName, LogTypes.Information, "Empty version returned with error");
                throw;
            }
        }

        #region PrivateMethods

        /// <summary>
        /// Deletes name_instance with sc.exe; ReadToEnd blocks until sc.exe closes its output, and
        /// success means non-empty output without the word exception in any letter case.
        /// </summary>
        private static bool UninstallServiceCommand(string serviceName, string instanceName)
        {
            var instanceId = string.IsNullOrWhiteSpace(instanceName) ? string.Empty : $"_{instanceName}";
            var startInfo = new ProcessStartInfo()
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                LoadUserProfile = false,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true,
                FileName = @"sc.exe",
                Verb = "runas",
                Arguments = $"delete \"{serviceName}{instanceId}\""
            };

            using var process = new Process()
            {
                StartInfo = startInfo
            };

            process.Start();
            var output = process.StandardOutput.ReadToEnd();
            return output != "" && !output.ToLower().Contains("exception");
        }

        private static bool ExecuteInstallServiceCommand(string serviceName, string directoryPath, string instanceName)
        {
            // The executable name drops underscores, e.g. "CyviRel_Service" looks for
            // "CyviRelService.exe".
            var serviceWithoutDelimiter = serviceName.Replace("_", string.Empty);
            var assemblyName = serviceWithoutDelimiter + ".exe";
            var executableFilePath = System.IO.Path.Combine(directoryPath, assemblyName);

            // Checked before sc.exe runs, so a missing executable throws without creating any
            // service.
            if (!System.IO.File.Exists(executableFilePath))
            {
                throw new Exception($"Não foi possível localizar o executável do serviço {serviceName}.\nReinstale o Atualizador utilizando a última versão do setup.");
            }

            var instanceId = string.IsNullOrWhiteSpace(instanceName) ? string.Empty : $"_{instanceName}";
            // Registers name_instance to start automatically, with all instances sharing one
            // executable: service Svc with instance A in C:\App\Servicos becomes Svc_A running
            // C:\App\Servicos\Svc.exe.
            using var process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    LoadUserProfile = false,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    FileName = @"sc.exe",
                    Verb = "runas",
                    Arguments = $"create \"{serviceName}{instanceId}\" start=auto binpath=\"{directoryPath}\\{assemblyName}\""
                }
            };

            process.Start();
            var output = process.StandardOutput.ReadToEnd();
            // sc.exe prints FAILED when it cannot create the service; "already exists" (1073) is
            // kept as success, so an installed service is only started.
            return output != "" && !output.ToLower().Contains("exception") && (!output.Contains("FAILED") || output.Contains("FAILED 1073:"));
        }

        /// <summary>
        /// Uses the sc.exe listing instead of ServiceController, and counts a service as found only
        /// on an exact, case-sensitive match of name_instance.
        /// </summary>
        public static bool ServiceExists(string serviceName, string instanceName = "")
        {
            var instanceId = string.IsNullOrWhiteSpace(instanceName) ? string.Empty : $"_{instanceName}";
            return FindService($"{serviceName}{instanceId}") != null;
        }

        /// <summary>
        /// A running service is left alone; a missing one is installed, which also starts it, and
        /// any other state is passed to Start, subject to the maintenance list.
        /// </summary>
        public static void VerifyStatusService(string serviceName)
        {
            var serviceIsRunning = ServiceIsRunning(serviceName);

            if (!serviceIsRunning)
            {
                var serviceState = GetServiceState(serviceName);
                if (serviceState == ServiceStates.SERVICE_NOT_INSTALLED)
                {
                    Install(serviceName);
                    return;
                }
                else
                {
                    Start(serviceName);
                }
            }
        }

        /// <summary>
        /// Lists all services with sc.exe and keeps every output line that contains the name in any
        /// letter case; a null name is treated as empty, so it keeps every line but then matches
        /// nothing below.
        /// </summary>
        private static string FindService(string serviceName)
        {
            var cmd = new ProcessStartInfo(@"sc.exe")
            {
                Arguments = "queryex type=service state=all",
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };

            using var process = new Process
            {
                StartInfo = cmd
            };

            process.Start();

            var matchingLines = process.StandardOutput.ReadToEnd()
                .Split(new[] { "\r\n" }, StringSplitOptions.None)
                .Where(line => line.IndexOf(serviceName ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0);

            // Joins the lines with ':' and splits on ':', so the exact, case-sensitive trimmed match
            // below picks the service name out of "SERVICE_NAME: name" fragments.
            var result = string.Join(":", matchingLines).Replace("SERVICE_NAME", "").Split(':');

            // Example: for Svc, the lines SERVICE_NAME: Svc and DISPLAY_NAME: Svc Host join and
            // split into fragments whose trimmed values include Svc, which is returned; a name
            // that appears only inside a longer one, like Svc_A, yields null, and a display name
            // equal to the name also matches.
            return result.FirstOrDefault(x => x.Trim().Equals(serviceName));
        }

        #endregion
    }
}
