/*
 * Translates between the application's server model and the remote API reached through the
 * ApiController.Instance.ApiClient singleton, with file uploads going to
 * B2ApiController.Instance.B2Client instead. GetServer reads one server record and rebuilds a
 * Server with its projects, databases and scheduled updates, choosing each project class from the
 * record's type text. Every other public method fills an input object through fluent setters and
 * forwards it, returning the API result unchanged. The project id "CyviRelForm" is handled apart:
 * AddProject hands it to AdicionarAtualizador, and UpdateProject always reports it as a
 * SetupExeProject.
 */
using PelsaRel.ApiClient.Commands;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PelsaRel.Handlers
{
    public class ServerController
    {
        /// <summary>
        /// Lower-case type names matched against each project's Type after it is lower-cased, so
        /// "APIClientProject" coming from the API selects apiclientproject.
        /// </summary>
        private const string APIClientProjectName = "apiclientproject";
        private const string DesktopApplicationProjectName = "desktopapplicationproject";
        private const string IxverenChildProjectName = "ixverenchildproject";
        private const string SetupExeProjectName = "setupexeproject";
        public ServerController()
        {

        }

        /// <summary>
        /// Builds the Server from one fresh GetCurrentServer call; every nested project, database
        /// and scheduled update is rebuilt as a new model object.
        /// </summary>
        public Server GetServer(string id)
        {
            // Null, empty or whitespace ids return null without calling the API.
            if (string.IsNullOrEmpty(id) || string.IsNullOrWhiteSpace(id))
                return null;

            var serverOutput = ApiController.Instance.ApiClient.GetCurrentServer(id);

            // A server the API does not return also yields null, so callers must test the result
            // before use.
            if (serverOutput == null)
                return null;

            // A missing LastCheck becomes the local now, and a missing parallelism object or
            // either of its missing values falls back to 1.
            var server = new Server()
                            .SetId(serverOutput.ServerId)
                            .SetUser(serverOutput.User)
                            .SetInternal(serverOutput.Internal)
                            .SetLastCheck(serverOutput.LastCheck ?? DateTime.Now)
                            .AddUnidades(serverOutput.Units)
                            .SetDllVersion(serverOutput.DllVersion)
                            .SetFormVersion(serverOutput.FormVersion)
                            .SetServerNickname(serverOutput.ServerNickname)
                            .SetMaxDegree(
                                task: serverOutput.MaxDegreeOfParallelism?.Task ?? 1,
                                projectUpdate: serverOutput.MaxDegreeOfParallelism?.ProjectUpdate ?? 1
                                );

            // Projects, Databases and ScheduledUpdates are iterated directly, so each must be a
            // non-null collection in the API output.
            foreach (var project in serverOutput.Projects)
            {
                // A null Type is treated as empty; any unmatched type, including empty, is built
                // as a plain ClientProject.
                switch ((project.Type ?? "").ToLower())
                {
                    case APIClientProjectName:
                        server.AddProject(ObterAPIClientProject(project));
                        continue;
                    case DesktopApplicationProjectName:
                        server.AddProject(ObterDesktopApplicationProject(project));
                        continue;
                    case IxverenChildProjectName:
                        server.AddProject(ObterIxverenChildProject(project));
                        continue;
                    case SetupExeProjectName:
                        server.AddProject(ObterSetupExeProject(project));
                        continue;
                    default:
                        server.AddProject(ObterClientProject(project));
                        continue;
                }
            }

            // Each database record becomes a DataBase built from its id, with connection fields,
            // units and status copied over.
            foreach (var database in serverOutput.Databases)
            {
                DataBase dataBase = new DataBase(database.DatabaseId)
                                        .SetName(database.Name)
                                        .SetPassword(database.Password)
                                        .SetServer(database.Server)
                                        .SetPassword(database.Password)
                                        .SetUnidades(database.Units)
                                        .SetUser(database.User)
                                        .SetStatus(database.Status);

                // Without backup settings in the record the database gets a default
                // BackupSettings, so it never holds a null one from here.
                if (database.BackupSettings != null)
                {
                    dataBase.SetBackupSettings(database.BackupSettings.GetBackupSettings());
                }
                else
                {
                    dataBase.SetBackupSettings(new BackupSettings());
                }
                server.AddDataBases(dataBase);

            }

            foreach (var scheduldeUpdate in serverOutput.ScheduledUpdates)
            {
                // Each scheduled update is copied field by field into the model type before being
                // added to the server.
                var sUpdate = new ScheduledUpdate()
                {
                    DatabaseId = scheduldeUpdate.DatabaseId,
                    ProjectsId = scheduldeUpdate.ProjectsId,
                    ScheduledId = scheduldeUpdate.ScheduledId
                };
                server.AddScheduledUpdate(sUpdate);
            }


            return server;
        }

        /// <summary>
        /// Each Obter method builds the concrete project class, copies the shared fields from the
        /// API item and calls SaveState only after all setters, so it runs on the fully populated
        /// object.
        /// </summary>
        private SetupExeProject ObterSetupExeProject(ServerProjectItemOutput value)
        {
            // InstanceName is set only for SetupExeProject among these builders.
            var projectUpdater = new SetupExeProject(value.ProjectId, value.DirectoryPath)
                .SetInstanceName(value.InstanceName);
            projectUpdater
                .SetClientProjectID(value.ClientProjectId)
                .SetProjectID(value.ProjectId)
                .SetDirectoryPath(value.DirectoryPath)
                .SetDataBase(value.Database)
                .SetCurrentVersion(value.CurrentVersion)
                .SetLastUpdate(value.LastUpdate)
                .SetStatus(value.Status);
            projectUpdater.SaveState();
            return projectUpdater;
        }

        private IxverenChildProject ObterIxverenChildProject(ServerProjectItemOutput value)
        {
            var projectUpdater = new IxverenChildProject(value.ProjectId, value.DirectoryPath);
            projectUpdater
                .SetClientProjectID(value.ClientProjectId)
                .SetProjectID(value.ProjectId)
                .SetDirectoryPath(value.DirectoryPath)
                .SetDataBase(value.Database)
                .SetCurrentVersion(value.CurrentVersion)
                .SetLastUpdate(value.LastUpdate)
                .SetStatus(value.Status);
            projectUpdater.SaveState();
            return projectUpdater;
        }

        private DesktopApplicationProject ObterDesktopApplicationProject(ServerProjectItemOutput value)
        {
            var projectUpdater = new DesktopApplicationProject(value.ProjectId, value.DirectoryPath);
            projectUpdater
                .SetClientProjectID(value.ClientProjectId)
                .SetProjectID(value.ProjectId)
                .SetDirectoryPath(value.DirectoryPath)
                .SetDataBase(value.Database)
                .SetCurrentVersion(value.CurrentVersion)
                .SetLastUpdate(value.LastUpdate)
                .SetStatus(value.Status);
            projectUpdater.SaveState();
            return projectUpdater;
        }

        /// <summary>
        /// Fallback for unknown types: the base ClientProject gets no constructor arguments, so
        /// ProjectID and DirectoryPath come only from the setters.
        /// </summary>
        private ClientProject ObterClientProject(ServerProjectItemOutput value)
        {
            var projectUpdater = new ClientProject();
            projectUpdater
                .SetClientProjectID(value.ClientProjectId)
                .SetProjectID(value.ProjectId)
                .SetDirectoryPath(value.DirectoryPath)
                .SetDataBase(value.Database)
                .SetCurrentVersion(value.CurrentVersion)
                .SetLastUpdate(value.LastUpdate)
                .SetStatus(value.Status);
            projectUpdater.SaveState();
            return projectUpdater;
        }

        private APIClientProject ObterAPIClientProject(ServerProjectItemOutput value)
        {
            // ProjectId and DirectoryPath arrive only through this constructor, together with
            // SiteName and Port, unlike the other Obter methods, which also set them again by
            // setters.
            var projectUpdater = new APIClientProject(value.ProjectId, value.SiteName, value.Port, value.DirectoryPath)
                .SetUseSubdomain(value.UseSubdomain)
                .SetSubdomainName(value.SubdomainName)
                .SetSubdomainPort(value.SubdomainPort)
                .SetCurrentHash(value.CurrentHash)
                .SetMoniAddress(value.MoniAddress)
                .SetStatus(value.Status);
            // Client project id, database, version and last update follow the API-site fields,
            // then SaveState runs as in the other builders.
            projectUpdater
                .SetClientProjectID(value.ClientProjectId)
                .SetDataBase(value.Database)
                .SetCurrentVersion(value.CurrentVersion)
                .SetLastUpdate(value.LastUpdate);
            projectUpdater.SaveState();
            return (APIClientProject)projectUpdater;
        }

        /// <summary>
        /// Both lookups ask the API to resolve a server id, one from a set of unit numbers and the
        /// next from a single string value, and return whatever text the API gives back.
        /// </summary>
        public string GetServerIdFromUnidades(IEnumerable<int> unidades)
        {
            return ApiController.Instance.ApiClient.RecoverServerId(unidades);
        }

        public string GetServerFromIdUserDomain(string value)
        {
            return ApiController.Instance.ApiClient.RecoverServerId(value);
        }

        /// <summary>
        /// The user name is sent only for internal servers; other servers send an empty string. The
        /// DLL version is always the compiled-in CyviRelVersion.DLL_CURRENT_VERSION.
        /// </summary>
        public string CreateNewServer(Server server, DataBase dataBase)
        {
            var serverInput = new NewServerInput()
                                            .AddUnits(dataBase.Unidades)
                                            .SetInternal(server.Internal)
                                            .SetUser(server.Internal ? server.User : string.Empty)

                                            .SetDllVersion(CyviRelVersion.DLL_CURRENT_VERSION);

            // NewServer returns the new server's id as text.
            string serverId = ApiController.Instance.ApiClient.NewServer(serverInput);

            // The database is registered only when the API returned a non-blank id; a null or
            // blank id is passed back to the caller as is.
            if (!string.IsNullOrWhiteSpace(serverId))
            {
                AddDataBase(serverId, dataBase);
            }
            return serverId;
        }

        /// <summary>
        /// Sends the database connection fields and units under serverId; the model's own Id is not
        /// part of this input.
        /// </summary>
        public void AddDataBase(string serverId, DataBase dataBase)
        {
            var databaseInput = new AddDatabaseInput()
                                            .SetServerId(serverId)
                                            .SetServer(dataBase.Server)
                                            .SetName(dataBase.Name)
                                            .SetUser(dataBase.User)
                                            .SetPassword(dataBase.Password)
                                            .AddUnidades(dataBase.Unidades);
            ApiController.Instance.ApiClient.AddDataBase(databaseInput);
        }

        public void UpdateServicesStatus(Server server)
        {
            // A server whose Id is null or empty is skipped without any API call.
            if (string.IsNullOrEmpty(server.Id))
                return;

            ApiController.Instance.ApiClient.UpdateServicesStatus(new UpdateServicesStatusInput()
                                                .SetServerId(server.Id)
                                                .SetGuardianStatus(server.GuardianStatus == Enums.ServiceStates.SERVICE_RUNNING)
                                                .SetUpdaterStatus(server.UpdaterStatus == Enums.ServiceStates.SERVICE_RUNNING)
                                                );
        }

        public void RemoveDatabase(string serverId, string dataBaseId)
        {
            ApiController.Instance.ApiClient.RemoveDatabase(new InputDeleteDatabase()
                                            .SetServerId(serverId)
                                            .SetId(dataBaseId)
                                            );
        }

        /// <summary>
        /// The model's database id, project ids and schedule id are copied into the input; nothing
        /// is returned to the caller.
        /// </summary>
        public void AddScheduledUpdate(string serverId, ScheduledUpdate scheduledUpdate)
        {
            ApiController.Instance.ApiClient.AddScheduledUpdate(new AddScheduledUpdateInput()
                                                .SetServerId(serverId)
                                                .AddDatabaseId(scheduledUpdate.DatabaseId)
                                                .AddProjectIds(scheduledUpdate.ProjectsId)
                                                .AddScheduledId(scheduledUpdate.ScheduledId)
                                                );
        }

        public void RemoverScheduldeUpdate(string serverId, string scheduledUpdateId)
        {
            // Deletes the schedule identified by scheduledUpdateId on the given server.
            ApiController.Instance.ApiClient.RemoverScheduledUpdate(new RemoveScheduledUpdateInput()
                                                .SetServerId(serverId)
                                                .SetScheduledId(scheduledUpdateId)
                                                );
        }

        /// <summary>
        /// Sends the list of completed updates for one schedule; nothing is returned to the caller.
        /// </summary>
        public void UpdateScheduldeUpdate(string serverId, string scheduledUpdateId, List<string> completedUpdates)
        {
            ApiController.Instance.ApiClient.UpdateScheduledUpdate(new UpdateScheduledUpdateInput()
                                                .SetServerId(serverId)
                                                .SetScheduledId(scheduledUpdateId)
                                                .SetCompletedUpdates(completedUpdates)
                                                );
        }

        /// <summary>
        /// The updater project is identified by the fixed project id "CyviRelForm". If the server
        /// already has it, the record is updated only when the version differs and reuses the
        /// server's client project id; otherwise it is added as a SetupExeProject.
        /// </summary>
        public void AdicionarAtualizador(string serverId, ClientProject project)
        {
            // The project list comes from a fresh GetCurrentServer call; a server not found (or
            // without a list) leaves it null, and the project is then added.
            var allProjectsInServer = ApiController.Instance.ApiClient.GetCurrentServer(serverId)?.Projects;

            // Both the Any test and FirstOrDefault compare ProjectId case-sensitively under the
            // current culture, so "cyvirelform" would not count as the updater.
            if (allProjectsInServer != null && allProjectsInServer.Any(x => x.ProjectId.Equals("CyviRelForm", StringComparison.CurrentCulture)))
            {
                var atualizador = allProjectsInServer.FirstOrDefault(x => x.ProjectId.Equals("CyviRelForm", StringComparison.CurrentCulture));

                if (atualizador == null)
                    return;

                // Copying the remote ClientProjectId first lets UpdateProject, which sends that
                // id, address the existing updater record.
                if (atualizador.CurrentVersion != project.CurrentVersion)
                {
                    project.SetClientProjectID(atualizador.ClientProjectId);
                    UpdateProject(serverId, project);
                }

                return;
            }


            // Tipo carries the runtime class name while ProjectType is forced to SetupExeProject;
            // the API's add result is discarded.
            var projectInput = new AddProjectInput()
                                .SetServerId(serverId)
                                .SetDatabase(project.DataBase)
                                .SetTipo(project.GetType().Name)
                                .SetProjectId(project.ProjectID)
                                .SetDirectoryPath(project.DirectoryPath)
                                .SetCurrentVersion(project.CurrentVersion)
                                .SetLastUpdate(DateTime.Now)
                                .SetProjectType("SetupExeProject");

            ApiController.Instance.ApiClient.AddProject(projectInput);
        }

        /// <summary>
        /// Returns the API's success flag, except for the updater id, which returns true whatever
        /// AdicionarAtualizador did.
        /// </summary>
        public bool AddProject(string serverId, ClientProject project)
        {
            // Tipo is the runtime class name, e.g. APIClientProject, and LastUpdate is stamped
            // with the local now.
            var projectInput = new AddProjectInput()
                                .SetServerId(serverId)
                                .SetDatabase(project.DataBase)
                                .SetTipo(project.GetType().Name)
                                .SetProjectId(project.ProjectID)
                                .SetDirectoryPath(project.DirectoryPath)
                                .SetCurrentVersion(project.CurrentVersion)
                                .SetLastUpdate(DateTime.Now);


            // Exact type checks: a subclass of APIClientProject or SetupExeProject would not get
            // these extra fields.
            if (project.GetType() == typeof(APIClientProject))
            {
                var w = (APIClientProject)project;
                projectInput
                .SetSiteName(w.SiteName)
                .SetPort(w.Port)
                .SetUseSubdomain(w.UseSubdomain)
                .SetSubdomainName(w.SubdomainName)
                .SetSubdomainPort(w.SubdomainPort)
                .SetMoniAddress(w.MoniAddress);
            }

            if (project.GetType() == typeof(SetupExeProject))
            {
                var s = (SetupExeProject)project;
                projectInput.SetInstanceName(s.InstanceName);
            }



            // The updater check runs after projectInput is built, and on this path projectInput is
            // never sent; AdicionarAtualizador builds its own input.
            if (project.ProjectID.Equals("CyviRelForm", StringComparison.CurrentCulture))
            {
                AdicionarAtualizador(serverId, project);
                return true;
            }

            return ApiController.Instance.ApiClient.AddProject(projectInput);
        }

        /// <summary>
        /// ClientProjectID selects the remote record to change; LastUpdate is always stamped with
        /// the local now rather than taken from the project.
        /// </summary>
        public bool UpdateProject(string serverId, ClientProject project)
        {
            var projectInput = new UpdateProjectInput()
                                .SetServerId(serverId)
                                .SetDatabase(project.DataBase)
                                .SetTipo(project.GetType().Name)
                                .SetClientProjectId(project.ClientProjectID)
                                .SetProjectId(project.ProjectID)
                                .SetDirectoryPath(project.DirectoryPath)
                                .SetCurrentVersion(project.CurrentVersion)
                                .SetLastUpdate(DateTime.Now)
                                .SetStatus(project.Status);


            // Site, port, subdomain and monitoring fields travel only for an exact
            // APIClientProject, as in AddProject.
            if (project.GetType() == typeof(APIClientProject))
            {
                var w = (APIClientProject)project;
                projectInput
                .SetSiteName(w.SiteName)
                .SetPort(w.Port)
                .SetUseSubdomain(w.UseSubdomain)
                .SetSubdomainName(w.SubdomainName)
                .SetSubdomainPort(w.SubdomainPort)
                .SetMoniAddress(w.MoniAddress);
            }

            if (project.GetType() == typeof(SetupExeProject))
            {
                var s = (SetupExeProject)project;
                projectInput.SetInstanceName(s.InstanceName);
            }


            // The updater is always sent with type SetupExeProject, matching the type
            // AdicionarAtualizador gives it when adding.
            if (project.ProjectID.Equals("CyviRelForm", StringComparison.CurrentCulture))
            {
                projectInput.SetType("SetupExeProject");
                projectInput.SetClientProjectId(project.ClientProjectID);
            }

            return ApiController.Instance.ApiClient.UpdateProject(projectInput);
        }

        /// <summary>
        /// Sends only the version and a fresh LastUpdate for the record named by ClientProjectID;
        /// the other fields are left out.
        /// </summary>
        public bool UpdateVersionProject(string serverId, ClientProject project)
        {
            var projectInput = new UpdateVersionProjectInput()
                    .SetServerId(serverId)
                    .SetClientProject(project.ClientProjectID)
                    .SetCurrentVersion(project.CurrentVersion)
                    .SetLastUpdate(DateTime.Now);

            return ApiController.Instance.ApiClient.UpdateVersionProject(projectInput);
        }

        /// <summary>
        /// Changes only the database link of the record named by ClientProjectID.
        /// </summary>
        public bool UpdateDatabaseProject(string serverId, ClientProject project)
        {
            var projectInput = new UpdateDatabaseProjectInput()
                    .SetServerId(serverId)
                    .SetClientProject(project.ClientProjectID)
                    .SetDatabase(project.DataBase);

            return ApiController.Instance.ApiClient.UpdateDatabaseProject(projectInput);
        }

        /// <summary>
        /// Removal also keys on ClientProjectID, not ProjectID.
        /// </summary>
        public bool RemoveProjectInputProject(string serverId, ClientProject project)
        {
            var projectInput = new RemoveProjectInput()
                    .SetServerId(serverId)
                    .SetClientProject(project.ClientProjectID);

            return ApiController.Instance.ApiClient.RemoveProject(projectInput);
        }

        /// <summary>
        /// Unlike the project updates, the time sent here is the caller's, not the local now.
        /// </summary>
        public bool UpdateLastCheck(string serverId, DateTime updateDateTime)
        {
            var lastCheckInput = new UpdateLastCheckInput()
                    .SetServerId(serverId)
                    .SetLastCheck(updateDateTime);

            return ApiController.Instance.ApiClient.UpdateLastCheck(lastCheckInput);
        }

        public bool UpdateServerNickname(string serverId, string nickname)
        {
            // Stores the display nickname that GetServer later reads back into ServerNickname.
            var nicknameInput = new ServerNicknameInput()
                                .SetServerId(serverId)
                                .SetNickname(nickname);

            return ApiController.Instance.ApiClient.UpdateServerNick(nicknameInput);
        }

        /// <summary>
        /// Sets the task and project-update parallelism limits that GetServer reads back, with a
        /// default of 1 when absent.
        /// </summary>
        public bool UpdateServerMaxDegreeOfParallelism(string serverId, int maxDegreeTask, int maxDegreeProject)
        {
            var input = new ServerMaxDegreeOfParallelismInput()
                                .SetServerId(serverId)
                                .SetMaxDegreeOfParallelismTask(maxDegreeTask)
                                .SetMaxDegreeOfParallelismProject(maxDegreeProject);

            return ApiController.Instance.ApiClient.UpdateMaxDegree(input);
        }

        /// <summary>
        /// The DLL and form versions are updated by separate calls, each taking the version text as
        /// given.
        /// </summary>
        public bool UpdateDllVersion(string serverId, string dllVersion)
        {
            var dllVersionInput = new UpdateDllVersionInput()
                                    .SetServerId(serverId)
                                    .SetDllVersion(dllVersion);

            return ApiController.Instance.ApiClient.UpdateDllVersion(dllVersionInput);
        }

        public bool UpdateFormVersion(string serverId, string formVersion)
        {
            var formVersionInput = new UpdateFormVersionInput()
                                    .SetServerId(serverId)
                                    .SetFormVersion(formVersion);

            return ApiController.Instance.ApiClient.UpdateFormVersion(formVersionInput);
        }

        /// <summary>
        /// The backup's Directory goes in as the backup folder and its TempDirectory as the file
        /// folder, with its schedules sent along.
        /// </summary>
        public bool SaveNewBackupConfig(string serverId, string dataBaseId, BackupSettings backup)
        {
            var backupInput = new AddBackupConfigInput()
                                            .SetServerId(serverId)
                                            .SetIdDataBase(dataBaseId)
                                            .SetBackupFolder(backup.Directory)
                                            .SetFileFolder(backup.TempDirectory)
                                            .SetBackupSchedule(backup.BackupSchedules);
            return ApiController.Instance.ApiClient.AddBackupConfig(backupInput);
        }

        /// <summary>
        /// Both uploads use the B2 client rather than the API client; filePath is passed as the
        /// file directory and fileName as the name, and the two differ only in the client call they
        /// make.
        /// </summary>
        public async Task<B2UploadOutput> UploadFile(string fileName, string filePath)
        {
            var uploadInput = new B2UploadInput()
                                .SetFileDirectory(filePath)
                                .SetFileName(fileName);

            return await B2ApiController.Instance.B2Client.UploadFile(uploadInput);
        }

        public async Task<B2UploadOutput> UploadLargeFile(string fileName, string filePath)
        {
            var uploadInput = new B2UploadInput()
                                .SetFileDirectory(filePath)
                                .SetFileName(fileName);

            return await B2ApiController.Instance.B2Client.UploadLargeFile(uploadInput);
        }

        /// <summary>
        /// Records one executed backup against its database and server; the result is the API's
        /// success flag.
        /// </summary>
        public bool NewBackup(
                string dataBaseId,
                DateTime executedAt,
                string executedBy,
                string filePath,
                string serverId)
        {
            var backupInput = new NewBackupInput()
                                .SetDataBaseId(dataBaseId)
                                .SetExecutedAt(executedAt)
                                .SetExecutedBy(executedBy)
                                .SetFilePath(filePath)
                                .SetServerId(serverId);

            return ApiController.Instance.ApiClient.NewBackup(backupInput);
        }

        /// <summary>
        /// Status is always sent as true, whatever the model holds.
        /// </summary>
        public bool UpdateDatabase(DataBase database, string serverId)
        {
            var input = new UpdateDatabaseInput()
                            .SetDatabaseId(database.Id)
                            .SetName(database.Name)
                            .SetPassword(database.Password)
                            .SetServer(database.Server)
                            .SetServerId(serverId)
                            .SetStatus(true)
                            .SetUnits(database.Unidades)
                            .SetUser(database.User);
            return ApiController.Instance.ApiClient.UpdateDatabase(input);
        }

        /// <summary>
        /// Sends ipAddress as the server IP for serverId.
        /// </summary>
        public bool UpdateServerId(string serverId, string ipAddress)
        {
            var input = new UpdateServerIpInput()
                            .SetServerId(serverId)
                            .SetServerIp(ipAddress);

            return ApiController.Instance.ApiClient.UpdateServerIp(input);
        }
    }
}
