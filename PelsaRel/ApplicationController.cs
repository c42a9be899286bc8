/*
 * Keeps one current Server record for this installation and sends server, database, project,
 * schedule and backup changes through ServerController, reloading the record after most writes so
 * the in-memory copy follows the stored one. The server id lives under the server_id key of
 * Application.config in the application base directory. The constructor reads it, loads the
 * matching server or falls back to an empty one, and SetServer writes any non-blank id back. Other
 * methods compare project versions, queue update requests in the repository, download and
 * reinstall client projects, and install or restart the CyviRel_Service and CyviRel_Guardian
 * services. Members that use Server.Id expect Server to have been set first, by the constructor or
 * by a later SetServer or RefreshServer.
 */
using PelsaRel.Constantes;
using PelsaRel.Controllers;
using PelsaRel.Dtos;
using PelsaRel.Enums;
using PelsaRel.Functions;
using PelsaRel.Handlers;
using PelsaRel.Infra.Repositorios;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace PelsaRel
{
    /// <summary>
    /// A shared instance is reached through Instancia, but the constructor stays public, so other
    /// instances can be built and each one loads the configured server on its own.
    /// </summary>
    public class ApplicationController
    {
        /// <summary>
        /// Backing field for Instancia; it is null until the first access creates the controller.
        /// </summary>
        private static ApplicationController instancia;

        public ApplicationController()
        {
            // Names of the two services this class installs, starts and queries; the methods below
            // use the same names as literals rather than reading this list.
            ServicesName = new List<string>() { "CyviRel_Guardian", "CyviRel_Service" };
            // Adds a handler to the process-wide ServicePointManager callback that accepts a
            // server certificate only when no SSL policy errors were reported; the handler is
            // added again each time a controller is constructed.
            ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
            ServerController = new ServerController();
            ProjectHandler = new ProjectHandler();
            Repositorio = new SolicitacaoAtualizacaoRepositorio();
            // Must run after ServerController is assigned, since ConfigureApplication looks the
            // stored id up through it.
            ConfigureApplication();
        }
        /// <summary>
        /// Creates the controller on first access, which also loads the configured server, and
        /// returns that same object on later accesses.
        /// </summary>
        public static ApplicationController Instancia => instancia ?? (instancia = new ApplicationController());

        public ServerController ServerController { get; }
        public ProjectHandler ProjectHandler { get; }
        /// <summary>
        /// Current server record; only SetServer replaces it, either directly or through
        /// RefreshServer and ConfigureApplication.
        /// </summary>
        public Server Server { get; private set; }
        public List<string> ServicesName { get; private set; }

        /// <summary>
        /// O repositório é utilizado nos serviços de atualização e cliente. NÃO utilizar na interface.
        /// </summary>
        public SolicitacaoAtualizacaoRepositorio Repositorio { get; private set; }

        /// <summary>
        /// Looks a server up without making it current or touching Application.config.
        /// </summary>
        public Server GetServer(string id) => ServerController.GetServer(id);

        /// <summary>
        /// Opens Application.config from the application base directory as a mapped exe
        /// configuration; each call opens it anew, so reads see what the last Save wrote.
        /// </summary>
        private Configuration GetConfigurationManagerDefault() => ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.BaseDirectory + "Application.config" }, ConfigurationUserLevel.None);
        private void ConfigureApplication()
        {
            // Starts from an empty Server so there is always a record; it stays when no id is
            // stored or the lookup returns null, and IsNewServer then reports true.
            Server server = new Server();
            string serverId = GetApplicationID();
            if (!string.IsNullOrEmpty(serverId))
            {
                server = ServerController.GetServer(serverId) ?? server;
            }
            // SetServer writes the id back only when the loaded record has one, so an empty
            // fallback server leaves the stored value as it was.
            SetServer(server);
        }

        private String NewServer(DataBase dataBase)
        {
            // Creates the server remotely from the current id-less record and its first database;
            // SaveServer reloads using the id returned here.
            return ServerController.CreateNewServer(Server, dataBase);
        }

        private void AddDatabase(DataBase dataBase)
        {
            ServerController.AddDataBase(Server.Id, dataBase);
        }

        public void RemoveDatabase(DataBase dataBase)
        {
            // Unlike the schedule, project and database edits below, removal does not reload
            // Server afterwards.
            ServerController.RemoveDatabase(Server.Id, dataBase.Id);
        }

        public void AddScheduleUpdate(ScheduledUpdate scheduledUpdate)
        {
            // Schedule changes reload Server afterwards so its schedules follow the stored ones.
            ServerController.AddScheduledUpdate(Server.Id, scheduledUpdate);
            RefreshServer(Server.Id);
        }

        public void RemoverScheduleUpdate(string scheduledUpdateId)
        {
            ServerController.RemoverScheduldeUpdate(Server.Id, scheduledUpdateId);
            RefreshServer(Server.Id);
        }

        public void UpdateScheduleUpdate(string scheduledUpdateId, List<string> completedUpdates)
        {
            ServerController.UpdateScheduldeUpdate(Server.Id, scheduledUpdateId, completedUpdates);
            RefreshServer(Server.Id);
        }

        /// <summary>
        /// True while Server is null or has a blank id, meaning nothing has been created remotely
        /// yet.
        /// </summary>
        public bool IsNewServer() => string.IsNullOrWhiteSpace(Server?.Id);

        public void SetServer(Server server)
        {
            // Blank ids are not persisted, so a stored id is never overwritten with an empty one;
            // Server itself is still replaced, even by null.
            if (!string.IsNullOrWhiteSpace(server?.Id))
            {
                SetServerId(server?.Id);
            }
            Server = server;
        }

        public void ValidaStatusServico()
        {
            // Statuses are recorded before any restart, so Server keeps the states that were
            // found, not the ones that follow Start.
            Server.SetUpdaterStatus(ServicesController.GetServiceState("CyviRel_Service"));
            Server.SetGuardianStatus(ServicesController.GetServiceState("CyviRel_Guardian"));

            // Only paused or stopped services are started here; a service that is not installed is
            // left alone.
            if (Server.UpdaterStatus.Equals(ServiceStates.SERVICE_PAUSED) || Server.UpdaterStatus.Equals(ServiceStates.SERVICE_STOPPED))
                ServicesController.Start("CyviRel_Service");

            if (Server.GuardianStatus.Equals(ServiceStates.SERVICE_PAUSED) || Server.GuardianStatus.Equals(ServiceStates.SERVICE_STOPPED))
                ServicesController.Start("CyviRel_Guardian");


            // When either service is not installed, the states are kept locally but not sent
            // through UpdateServicesStatus.
            if (Server.UpdaterStatus.Equals(ServiceStates.SERVICE_NOT_INSTALLED) || Server.GuardianStatus.Equals(ServiceStates.SERVICE_NOT_INSTALLED))
            {
                return;
            }

            ServerController.UpdateServicesStatus(Server);
        }

        public void ValidaArquivoServicos()
        {
            // Uses the folder of the executing assembly with forward-slash subpaths; a missing
            // executable is only logged as a warning, and nothing is returned or thrown.
            string currentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "";
            if (!File.Exists(currentPath + "/Service/CyviRelService.exe"))
            {
                LogsCyviRel.Write(LogLevels.Warning, "CyviRelService.exe", LogTypesService.NotFound, "Executável do serviço CyviRelService não encontrado");
            }

            if (!File.Exists(currentPath + "/Guardian/CyviRelGuardian.exe"))
            {
                LogsCyviRel.Write(LogLevels.Warning, "CyviRelGuardian.exe", LogTypesService.NotFound, "Executável do serviço CyviRelGuardian não encontrado");
            }
        }

        /// <summary>
        /// Verifica se existe o arquivo de configuração, se existir retorna o ID da instância
        /// </summary>
        /// <returns>Retorna o ID da instância, se não possuir retorna string vazia</returns>
        public String GetApplicationID()
        {
            var config = GetConfigurationManagerDefault();
            // On first run the key is added with an empty value and saved, so later reads find it;
            // an empty return is what ConfigureApplication treats as no server.
            if (config.AppSettings.Settings["server_id"] == null)
            {
                config.AppSettings.Settings.Add("server_id", string.Empty);
                config.Save(ConfigurationSaveMode.Minimal);
            }
            return config.AppSettings.Settings["server_id"].Value;
        }

        /// <summary>
        /// Cria um arquivo de configuração se não existir, se existir atualiza com o novo ID
        /// </summary>
        /// <param name="serverId">ID da intância</param>
        public void SetServerId(String serverId)
        {
            var config = GetConfigurationManagerDefault();
            // Adds or overwrites server_id and always saves, so the id survives restarts.
            if (config.AppSettings.Settings["server_id"] == null)
            {
                config.AppSettings.Settings.Add("server_id", serverId);
            }
            else
            {
                config.AppSettings.Settings["server_id"].Value = serverId;
            }
            config.Save(ConfigurationSaveMode.Minimal);
        }

        public void RefreshServer(string id)
        {
            // Reloads the record and makes it current; through SetServer this also stores the id
            // in Application.config when the reload returns one.
            Server server = ServerController.GetServer(id);
            SetServer(server);
        }

        public bool IsValidToSave(DataBase dataBase)
        {
            // With no databases registered, any new one is accepted.
            if (Server.DataBases == null || Server.DataBases.Count == 0)
            {
                return true;
            }
            // Rejects a database that matches an existing one on server, name, user and password,
            // each taken from ToShow() and lowered, so case is ignored in all four fields,
            // password included. Example: stored SRV1, Base, sa, Pw against new srv1, base, SA, pw
            // is a match, so false is returned.
            return Server.DataBases.Any(x =>
                       x.ToShow().Server.ToLower().Equals(dataBase.ToShow().Server.ToLower())
                    && x.ToShow().Name.ToLower().Equals(dataBase.ToShow().Name.ToLower())
                    && x.ToShow().User.ToLower().Equals(dataBase.ToShow().User.ToLower())
                    && x.ToShow().Password.ToLower().Equals(dataBase.ToShow().Password.ToLower())
            ) is false;
        }

        public void SaveServer(DataBase dataBase)
        {
            // The id is read before branching: a new server gets it from NewServer, an existing
            // one keeps its own after AddDatabase, and the reload then makes that record current.
            string id = Server.Id;
            if (IsNewServer())
            {
                id = NewServer(dataBase);
            }
            else
            {
                AddDatabase(dataBase);
            }
            RefreshServer(id);
        }

        public string GetServerIdFromUnidades(IEnumerable<int> collection)
        {
            // The lookup has a side effect: the found server becomes current and its id is stored.
            string id = ServerController.GetServerIdFromUnidades(collection);
            RefreshServer(id);
            return id;
        }

        public string GetServerFromIdUserDomain(string value)
        {
            // As with GetServerIdFromUnidades, the found server becomes current and its id is
            // stored.
            string id = ServerController.GetServerFromIdUserDomain(value);
            RefreshServer(id);
            return id;
        }

        public bool ProjectIsUpdated(string projectName, string currentVersion)
        {
            try
            {
                string lastVersion = ProjectHandler.GetLastVersion(projectName);

                // An empty published version is logged and replaced by ProjectHandler.emptyVersion
                // so that the Version parse below still succeeds.
                if (lastVersion == "")
                {
                    LogsCyviRel.Write(LogLevels.Information, projectName, LogTypes.Information, "ProjectIsUpdated(projectName, currentVersion) => lastVersion: EMPTY VERSION");
                    lastVersion = ProjectHandler.emptyVersion;
                }

                Version versionA = new Version(lastVersion);
                Version versionB = new Version(currentVersion);
                // True when the installed version is equal or newer, compared field by field as
                // numbers. For example, current 1.10.0 against last 1.2.0 gives true because 10 is
                // greater than 2.
                return versionB.CompareTo(versionA) >= 0;
            }
            catch (Exception ex)
            {
                // Any failure, such as an unparsable or null version string, surfaces as a plain
                // Exception whose message starts with the project name and a colon.
                throw new Exception(projectName + ": " + ex.Message);
            }
        }

        public bool UpdateLastCheck()
        {

            // Updates the local copy first and the remote one second; the returned flag is only
            // the remote result, and Server is not reloaded.
            Server.SetLastCheck(DateTime.Now);
            return ServerController.UpdateLastCheck(Server.Id, DateTime.Now);
        }

        public bool UpdateServerNickname(string nickname)
        {
            // A null or empty nickname is treated as nothing to change and reported as success
            // without any call.
            if (string.IsNullOrEmpty(nickname)) return true;
            return ServerController.UpdateServerNickname(Server.Id, nickname);
        }

        public bool UpdateTarefasSimultaneas(int tarefas, int projects)
        {
            // Sends both limits as the server's max degree of parallelism setting; the local
            // Server is not reloaded.
            return ServerController.UpdateServerMaxDegreeOfParallelism(Server.Id, tarefas, projects);
        }

        public bool AddProject(ClientProject project)
        {
            // Same pattern as the other project and database edits: call the controller, reload so
            // Server reflects the stored state, then return the controller's flag.
            var res = ServerController.AddProject(Server.Id, project);
            RefreshServer(Server.Id);
            return res;
        }

        public bool UpdateProject(ClientProject project)
        {
            var res = ServerController.UpdateProject(Server.Id, project);
            RefreshServer(Server.Id);
            return res;
        }

        public bool RemoveProject(ClientProject project)
        {
            var res = ServerController.RemoveProjectInputProject(Server.Id, project);
            RefreshServer(Server.Id);
            return res;
        }

        public bool UpdateDatabase(DataBase dataBase)
        {
            var res = ServerController.UpdateDatabase(dataBase, Server.Id);
            RefreshServer(Server.Id);
            return res;
        }

        public bool UpdateDatabaseProject(ClientProject project)
        {
            var res = ServerController.UpdateDatabaseProject(Server.Id, project);
            RefreshServer(Server.Id);
            return res;
        }

        public bool UpdateFormVersion(string formVersion)
        {
            // Only a different form version is sent and reloaded; an equal one returns false
            // without any call.
            if (formVersion != Server.FormVersion)
            {
                var res = ServerController.UpdateFormVersion(Server.Id, formVersion);
                RefreshServer(Server.Id);
                return res;
            }
            return false;
        }

        public bool TestarConexaoApi()
        {
            // Works as a reachability probe: the lookup result is discarded, so true only means
            // the call did not throw, and any exception reaches the caller.
            ServerController.GetServer(string.Empty);
            return true;

        }

        public bool SaveRotinaBackup(BackupSettings backup, string dataBaseId)
        {
            // Stores the backup settings for the given database id on the current server, then
            // reloads it.
            var res = ServerController.SaveNewBackupConfig(Server.Id, dataBaseId, backup);
            RefreshServer(Server.Id);
            return res;
        }

        public async Task AtualizarProjetosAsync(IEnumerable<ClientProject> projetos)
        {
            // Projetos is a deferred Select over projetos, evaluated by Any() here and again
            // whenever the repository enumerates it.
            var inserirSolicitacaoDto = new InserirSolicitacaoDto()
            {
                TipoSolicitacao = TipoSolicitacao.Atualizacao,
                Projetos = projetos.Select(x => new ProjetoSolicitacaoDto { IdProjeto = x.ClientProjectID })
            };

            // An empty selection inserts no request.
            if (inserirSolicitacaoDto.Projetos.Any())
            {
                await Repositorio.InserirSolicitacaoAtualizacaoAsync(inserirSolicitacaoDto);
            }
        }

        /// <summary>
        /// Realiza o download e reinstalação, NÃO faz a atualização por não interferir no serviço atualizador
        /// </summary>
        public async Task ReinstalarSelecionadosAsync(IEnumerable<ClientProject> projetos, CancellationToken cancellationToken = default)
        {
            // Only delegates, so this path never goes through the repository queue that
            // AtualizarProjetosAsync uses.
            await ReinstalarProjetos(projetos, cancellationToken);
        }

        public async Task ReinstalarProjetos(IEnumerable<ClientProject> projetos, CancellationToken cancellationToken = default)
        {
            // Null or empty input does nothing.
            if (projetos == null || !projetos.Any())
            {
                return;
            }

            // Downloads once per distinct ProjectID, then reinstalls once per client project. For
            // A on db1, A on db2 and B, two packages are fetched and three reinstalls run.
            var projetosDownload = projetos.GroupBy(projeto => projeto.ProjectID).Select(projeto => projeto.Key);

            foreach (var projeto in projetosDownload)
            {
                LogsCyviRel.Write(LogLevels.Information, projeto, LogTypes.Information, "Removendo arquivos de atualizações passadas");
                // Clears leftovers from earlier downloads before fetching, so the unzip works only
                // on the new package.
                FilesController.Clean(PathTypes.DOWNLOAD, projeto);
                FilesController.LimparArquivosDeAtualizacao(PathTypes.DOWNLOAD, projeto);

                LogsCyviRel.Write(LogLevels.Information, projeto, LogTypes.Information, "Baixando arquivo de atualização");
                await FilesController.DownloadAsync(projeto);
                LogsCyviRel.Write(LogLevels.Information, projeto, LogTypes.Information, "Descompactando arquivo de atualização");
                // A failed unzip is only logged; the loop and the reinstalls below still go on.
                var mensagem = await FilesController.UnzipAsync(projeto) ? "Arquivo de atualização descompactado" : "O arquivo de atualização não foi descompactado";
                LogsCyviRel.Write(LogLevels.Information, projeto, LogTypes.Information, mensagem);
            }

            foreach (var projeto in projetos)
            {
                LogsCyviRel.Write(LogLevels.Information, projeto.ProjectID + " (" + projeto.DataBase + ")", LogTypes.Information, "Iniciando processo de atualização");

                // Each reinstall gets a handler built from the current Server and that client
                // project.
                ProjectHandlerFactory handle = new ProjectHandlerFactory(Server, projeto);

                // Each reinstall runs on its own task but is awaited before the next one starts,
                // so they run one at a time. A token cancelled before a start makes the await
                // throw, which stops the remaining reinstalls.
                await Task.Factory.StartNew(() => handle.ReInstall(), cancellationToken);
            }
        }

        /// <summary>
        /// For each service, reinstalls when the installed version is older than the published one
        /// or the service is not installed. The Service is handled before the Guardian, then states are
        /// checked and stopped services restarted.
        /// </summary>
        public async Task InstallNewServicesAsync()
        {
            var projectId = "CyviRelServiceNew";
            // BaseDirectory is joined directly with "Service", so the target folder sits beside
            // the application files.
            var path = AppDomain.CurrentDomain.BaseDirectory + "Service";
            ServiceStates status = ServicesController.GetServiceState("CyviRel_Service");
            // ProjectIsUpdated runs before the state test in this condition, so any exception it
            // throws ends the method even for a service that is not installed.
            if (ProjectIsUpdated(projectId, ServicesController.GetServiceVersion("CyviRel_Service")) is false || status is ServiceStates.SERVICE_NOT_INSTALLED)
            {
                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, "Removendo arquivos de atualizações passadas");
                FilesController.Clean(PathTypes.DOWNLOAD, projectId);
                FilesController.LimparArquivosDeAtualizacao(PathTypes.DOWNLOAD, projectId);

                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, "Baixando arquivo de atualização");
                await FilesController.DownloadAsync(projectId);

                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, "Descompactando arquivo de atualização");
                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, 
                    await FilesController.UnzipAsync(projectId) ? "Arquivo de atualização descompactado" : "O arquivo de atualização não foi descompactado");

                // Copies the unpacked files into the service folder, skipping the names
                // ClientProjectsTypes lists for this package, and only then installs the service
                // from that folder.
                FilesController.ReplaceFiles(projectId, path, ClientProjectsTypes.GetIgnoredFilesToUpdate(projectId));
                ServicesController.Install("CyviRel_Service", path);
            }

            // The Guardian goes through the same steps after the Service, with its own package id,
            // folder and service name.
            projectId = "CyviRelGuardianNew";
            path = AppDomain.CurrentDomain.BaseDirectory + "Guardian";
            status = ServicesController.GetServiceState("CyviRel_Guardian");
            if (ProjectIsUpdated(projectId, ServicesController.GetServiceVersion("CyviRel_Guardian")) is false || status is ServiceStates.SERVICE_NOT_INSTALLED)
            {
                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, "Removendo arquivos de atualizações passadas");
                FilesController.Clean(PathTypes.DOWNLOAD, projectId);
                FilesController.LimparArquivosDeAtualizacao(PathTypes.DOWNLOAD, projectId);

                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, "Baixando arquivo de atualização");
                await FilesController.DownloadAsync(projectId);

                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, "Descompactando arquivo de atualização");
                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, 
                    await FilesController.UnzipAsync(projectId) ? "Arquivo de atualização descompactado" : "O arquivo de atualização não foi descompactado");

                FilesController.ReplaceFiles(projectId, path, ClientProjectsTypes.GetIgnoredFilesToUpdate(projectId));
                ServicesController.Install("CyviRel_Guardian", path);
            }
            // Runs whatever happened above, so paused or stopped services are restarted even when
            // nothing was reinstalled.
            ValidaStatusServico();
        }

        /// <summary>
        /// Instala os serviços CyviRel_Service e CyviRel_Guardian
        /// </summary>
        public void InstallNewServices()
        {
            // Blocking twin of InstallNewServicesAsync that uses Download and Unzip instead of
            // their async forms; the order and conditions are the same.
            var projectId = "CyviRelServiceNew";
            var path = AppDomain.CurrentDomain.BaseDirectory + "Service";
            ServiceStates status = ServicesController.GetServiceState("CyviRel_Service");
            if (ProjectIsUpdated(projectId, ServicesController.GetServiceVersion("CyviRel_Service")) is false || status is ServiceStates.SERVICE_NOT_INSTALLED)
            {
                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, "Removendo arquivos de atualizações passadas");
                FilesController.Clean(PathTypes.DOWNLOAD, projectId);
                FilesController.LimparArquivosDeAtualizacao(PathTypes.DOWNLOAD, projectId);

                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, "Baixando arquivo de atualização");
                FilesController.Download(projectId);

                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, "Descompactando arquivo de atualização");
                var mensagem = FilesController.Unzip(projectId) ? "Arquivo de atualização descompactado" : "O arquivo de atualização não foi descompactado";
                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, mensagem);

                FilesController.ReplaceFiles(projectId, path, ClientProjectsTypes.GetIgnoredFilesToUpdate(projectId));
                ServicesController.Install("CyviRel_Service", path);
            }

            projectId = "CyviRelGuardianNew";
            path = AppDomain.CurrentDomain.BaseDirectory + "Guardian";
            status = ServicesController.GetServiceState("CyviRel_Guardian");
            if (ProjectIsUpdated(projectId, ServicesController.GetServiceVersion("CyviRel_Guardian")) is false || status is ServiceStates.SERVICE_NOT_INSTALLED)
            {
                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, "Removendo arquivos de atualizações passadas");
                FilesController.Clean(PathTypes.DOWNLOAD, projectId);
                FilesController.LimparArquivosDeAtualizacao(PathTypes.DOWNLOAD, projectId);

                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, "Baixando arquivo de atualização");
                FilesController.Download(projectId);

                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, "Descompactando arquivo de atualização");
                var mensagem = FilesController.Unzip(projectId) ? "Arquivo de atualização descompactado" : "O arquivo de atualização não foi descompactado";
                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, mensagem);

                FilesController.ReplaceFiles(projectId, path, ClientProjectsTypes.GetIgnoredFilesToUpdate(projectId));
                ServicesController.Install("CyviRel_Guardian", path);
            }
            // As in the async version, states are checked and services restarted whether or not
            // anything was installed.
            ValidaStatusServico();
        }

        public void GetLocalIpAddress()
        {
            // Takes the first IPv4 address of the host; if there is none, FirstOrDefault yields
            // null and ToString throws a NullReferenceException.
            string localIP = Dns.GetHostEntry(Dns.GetHostName()).AddressList.FirstOrDefault(x => x.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).ToString();
            // Sends the address through UpdateServerId for the current server; nothing is returned
            // and Server is not reloaded.
            ServerController.UpdateServerId(Server.Id, localIP);
        }

    }
}
