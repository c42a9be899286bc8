/*
 * Runs the install, edit, update and uninstall hooks for client projects that are hosted as sites.
 * After install, it records the version and date, creates the site with its port or subdomain
 * binding and certificate, opens TCP ports and writes database settings into the project's config
 * file. Most hooks check ProjectID or the runtime type first, so other projects fall through with
 * true. ConfigProjectDataBase picks one of four writers by ProjectID: two produce fresh JSON files
 * and two patch key/value lines in existing config files. The update hooks stop the site and
 * OnPremises worker service before, and rewrite or validate settings and restart them after; the
 * controller's Server supplies the databases and the User value.
 */
using PelsaRel.Constantes;
using PelsaRel.Controllers;
using PelsaRel.Functions;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using Inside.Cryptography;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PelsaRel.Handlers
{
    /// <summary>
    /// Overrides of the base handler's hooks. A false result comes only from a failed site create,
    /// stop, start or remove, or from an exception caught in the async hooks; other paths return
    /// true.
    /// </summary>
    public class APIClientProjectHandler : ClientProjectHandler
    {
        /// <summary>
        /// Singleton controller captured once at construction. Its Server provides DataBases,
        /// looked up by the project's DataBase id, and User, whose empty value marks a master
        /// server in several checks below.
        /// </summary>
        private readonly ApplicationController controller;

        public APIClientProjectHandler()
        {
            controller = ApplicationController.Instancia;
        }

        #region "Virtual methods"

        /// <summary>
        /// Version and last-update date are set before the type check, so every project gets them,
        /// even one that then returns true without any site setup.
        /// </summary>
        public override bool AfterInstall(ClientProject project)
        {
            project.SetCurrentVersion(GetInstalledVersion(project));
            project.SetLastUpdate(DateTime.Now);

            // GetType() is compared exactly, so a type derived from APIClientProject also returns
            // true here without site setup.
            if (project.GetType() != typeof(APIClientProject))
                return true;

            var api = (APIClientProject)project;
            var success = false;

            // Port 0 means the site has no plain port: it is created directly on SubdomainPort
            // with the subdomain name, and the certificate is bound only if that creation
            // succeeded.
            if (api.Port == 0)
            {
                // The callback is empty, so the certificate install result is ignored and success
                // depends only on site creation.
                CertificateController.InstallCertificate(api,res=>{});
                success = AppCmd.CreateSite(api.SiteName, api.SubdomainPort, api.DirectoryPath, true, api.SubdomainName);
                if(success)
                    AppCmd.AddNewCert(api.SubdomainPort);
            }
            else
            {
                // With a nonzero Port, success first reflects site creation; with UseSubdomain it
                // is then overwritten by the HTTPS binding result, and the certificate is bound
                // whatever that result was.
                success = AppCmd.CreateSite(api.SiteName, api.Port, api.DirectoryPath);
                if (api.UseSubdomain)
                {
                    CertificateController.InstallCertificate(api,res=>{});
                    success = AppCmd.AddHttpsSiteBinding(api.SiteName, api.SubdomainPort, api.SubdomainName);
                    AppCmd.AddNewCert(api.SubdomainPort);
                }
            }

            if (success)
            {
                // Ports opened, traced: UseSubdomain with Port 8080 and SubdomainPort 443 opens
                // both; UseSubdomain with Port 0 opens only 443; without a subdomain only Port is
                // opened.
                AppCmd.OpenTCPPorts(api.UseSubdomain ?
                    api.Port != 0 ? new[] { api.Port, api.SubdomainPort } :
                        new[] { api.SubdomainPort } : new[] { api.Port });

                // ConfigProjectDataBase catches and logs its own exceptions, so a failed config
                // write still lets the install return true.
                ConfigProjectDataBase(controller.Server, api);
                // The OnPremises worker service is installed only when Server.User is empty,
                // passing the site name, which the other service calls use as the instance name.
                if(project.ProjectID.Equals(ClientProjectsTypes.ONPREMISES.Id, StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(controller.Server.User))
                {
                    ServicesController.Install("OnPremisesInsideWorkerService", project.DirectoryPath, api.SiteName);
                }                
                // IxverenService projects get the DLL under DllFuncoes registered here;
                // AfterUpdate and AfterUpdateAsync repeat this registration.
                if (project.ProjectID.Equals(ClientProjectsTypes.IXVEREN_SERVICE.Id, StringComparison.OrdinalIgnoreCase))
                    AppCmd.RegistraDll(Path.Combine(project.DirectoryPath, "DllFuncoes\\DLLFuncoesService.dll"));

                return true;
            }
            return false;
        }

        public override bool AfterUninstall(ClientProject project)
        {
            // Any project that is not an IxverenChildProject is cast here, so a different type
            // throws.
            if (project.GetType() == typeof(IxverenChildProject))
                return true;

            var api = (APIClientProject)project;
            // The worker instance is uninstalled only if it exists; the site removal result then
            // becomes the return value.
            if (project.ProjectID.Equals(ClientProjectsTypes.ONPREMISES.Id, StringComparison.OrdinalIgnoreCase) && ServicesController.ServiceExists("OnPremisesInsideWorkerService", api.SiteName))
            {
                ServicesController.Uninstall("OnPremisesInsideWorkerService", api.SiteName);
            }
            return AppCmd.RemoveSite(api.SiteName);
        }

        /// <summary>
        /// The worker instance is stopped before the site, and only the site stop result is
        /// returned, so a failed stop reports false.
        /// </summary>
        public override bool BeforeUninstall(ClientProject project)
        {
            if (project.GetType() != typeof(APIClientProject))
                return true;

            var api = (APIClientProject)project;
            if (project.ProjectID.Equals(ClientProjectsTypes.ONPREMISES.Id, StringComparison.OrdinalIgnoreCase) && ServicesController.ServiceExists("OnPremisesInsideWorkerService", api.SiteName))
            {
                ServicesController.Stop("OnPremisesInsideWorkerService", api.SiteName, false);
            }
            return AppCmd.StopSite(api.SiteName);
        }

        /// <summary>
        /// Compares the edited project with its OriginalState and reapplies only the settings that
        /// differ. Results of the site commands are not checked, so the method always returns true
        /// for API projects.
        /// </summary>
        public override bool AfterEdit(ClientProject project, bool updateDatabase)
        {
            project.SetLastUpdate(DateTime.Now);

            if (project.GetType() != typeof(APIClientProject))
                return true;

            var projectState = (APIClientProject)project;
            // OriginalState is cast to APIClientProject, so it must hold the same type as the
            // edited project.
            var originalApiProject = (APIClientProject)projectState.OriginalState;

            // updateDatabase forces the config rewrite even when DataBase still equals the
            // original id.
            if (updateDatabase || projectState.DataBase != originalApiProject.DataBase)
                ConfigProjectDataBase(controller.Server, projectState);

            // The rename runs first, so the later commands can address the site by its new name.
            if (projectState.SiteName != originalApiProject.SiteName)
                AppCmd.ChangeSiteName(originalApiProject.SiteName, projectState.SiteName);

            // Changing Port rebinds the site and reopens ports; when UseSubdomain is set, the list
            // includes SubdomainPort too.
            if (projectState.Port != originalApiProject.Port)
            {
                AppCmd.ChangeDomainPort(projectState.SiteName, originalApiProject.Port, projectState.Port);
                AppCmd.OpenTCPPorts(projectState.UseSubdomain ? new[] { projectState.Port, projectState.SubdomainPort } : new[] { projectState.Port });
            }

            // Subdomain branches are exclusive: disabling removes the old binding and certificate;
            // enabling with a nonzero port installs the certificate and adds a binding bound to it;
            // otherwise a name change or port change rebinds.
            if (!projectState.UseSubdomain)
            {
                // Uses the original site name, subdomain and port, because those identify the
                // binding and certificate that exist.
                AppCmd.RemoveSubdomain(originalApiProject.SiteName, originalApiProject.SubdomainName, originalApiProject.SubdomainPort);
                AppCmd.RemoveCert(originalApiProject.SubdomainPort);
            }

            else if(projectState.Port != 0 && !originalApiProject.UseSubdomain && projectState.UseSubdomain)
            {
                // Reached only when the subdomain is newly turned on and Port is nonzero; with
                // Port 0 this branch is skipped and the checks below run instead.
                CertificateController.InstallCertificate(projectState,res=>{});
                AppCmd.AddHttpsSiteBinding(projectState.SiteName, projectState.SubdomainPort, projectState.SubdomainName);
                AppCmd.AddNewCert(projectState.SubdomainPort);
            }

            else if (projectState.SubdomainName != originalApiProject.SubdomainName )
            {
                // Old and new name and port go in one call, so a simultaneous port change is
                // applied here and the next branch is not reached.
                AppCmd.ChangeSubDomainNameAndSubdomainPort(projectState.SiteName, originalApiProject.SubdomainName, originalApiProject.SubdomainPort, projectState.SubdomainName, projectState.SubdomainPort);
            }
            else if (projectState.SubdomainPort != originalApiProject.SubdomainPort)
            {
                // Same call as above, reached only when the subdomain name is unchanged but its
                // port differs.
                AppCmd.ChangeSubDomainNameAndSubdomainPort(projectState.SiteName, originalApiProject.SubdomainName, originalApiProject.SubdomainPort, projectState.SubdomainName, projectState.SubdomainPort);
            }
            return true;
        }

        public override bool BeforeUpdate(ClientProject clientProject)
        {
            // Hosting bundles are checked before the type check, so this runs for every OnPremises
            // project, whatever its type.
            if(clientProject.ProjectID.Equals(ClientProjectsTypes.ONPREMISES.Id, StringComparison.OrdinalIgnoreCase))
            {
                InstallHostingBundle();
            }
            if (!(clientProject is APIClientProject project))
                return true;

            // The site is stopped before the worker instance; only the site stop decides the
            // result, and it is logged only on success.
            var successStopExecution = AppCmd.StopSite(project.SiteName);
            if(successStopExecution)
                LogsCyviRel.Write(LogLevels.Information, "CyviRelService", LogTypesService.Stop, $"Site {project.SiteName} parado.");

            if (clientProject.ProjectID.Equals(ClientProjectsTypes.ONPREMISES.Id, StringComparison.OrdinalIgnoreCase) && ServicesController.ServiceExists("OnPremisesInsideWorkerService", project.SiteName))
            {
                ServicesController.Stop("OnPremisesInsideWorkerService", project.SiteName, false);
            }

            return successStopExecution;
        }

        public override bool AfterUpdate(ClientProject clientProject)
        {
            if (clientProject.ProjectID.Equals(ClientProjectsTypes.ONPREMISES.Id, StringComparison.OrdinalIgnoreCase))
            {
                // Validation runs before StartSite, so the site starts with a regenerated
                // appsettings.Production.json if the old one lacked ElasticApm.
                OnPremisesConfigValidation(controller.Server, clientProject);
            }

            if (!(clientProject is APIClientProject project))
                return true;

            // The start result is returned; the worker instance is started only if it exists, and
            // its result is not checked.
            var successStartExecution = AppCmd.StartSite(project.SiteName);
            if (successStartExecution)
                LogsCyviRel.Write(LogLevels.Information, "CyviRelService", LogTypesService.Start, $"Site {project.SiteName} iniciado.");

            if (clientProject.ProjectID.Equals(ClientProjectsTypes.ONPREMISES.Id, StringComparison.OrdinalIgnoreCase) && ServicesController.ServiceExists("OnPremisesInsideWorkerService", project.SiteName))
            {
                ServicesController.Start("OnPremisesInsideWorkerService", instanceName: project.SiteName);
            }

            if (clientProject.ProjectID.Equals(ClientProjectsTypes.IXVEREN_SERVICE.Id, StringComparison.OrdinalIgnoreCase))
                AppCmd.RegistraDll(Path.Combine(clientProject.DirectoryPath, "DllFuncoes\\DLLFuncoesService.dll"));

            return successStartExecution;
        }

        /// <summary>
        /// Returns "SiteName:Port", or "SiteName:SubdomainPort" when Port is 0; for example, site
        /// Api with Port 0 and SubdomainPort 443 gives "Api:443". Other project types give an empty
        /// string.
        /// </summary>
        public override string Details(ClientProject project)
        {
            if (project.GetType() != typeof(APIClientProject))
                return string.Empty;

            var api = (APIClientProject)project;
            return api.Port != 0 ? $"{api.SiteName}:{api.Port}" : $"{api.SiteName}:{api.SubdomainPort}";
        }

        #endregion "Virtual methods"

        #region "Template methods"

        /// <summary>
        /// Dispatches on ProjectID, ignoring case, to the writer for that project type; other ids
        /// write nothing. Any exception, such as a config file that cannot be opened, is logged and
        /// swallowed, so callers cannot tell that the write failed.
        /// </summary>
        public void ConfigProjectDataBase(Server server, ClientProject project)
        {
            try
            {
                if (project.ProjectID.Equals(ClientProjectsTypes.IXVEREN_SERVICE.Id, StringComparison.OrdinalIgnoreCase))
                    ConfigurarIxverenService(server, project);
                else if (project.ProjectID.Equals(ClientProjectsTypes.MOBILE_WEB_API.Id, StringComparison.OrdinalIgnoreCase))
                    ConfigurarMobileWebApi(server, project);
                else if (project.ProjectID.Equals(ClientProjectsTypes.ONPREMISES.Id, StringComparison.OrdinalIgnoreCase))
                    ConfigurarOnPremisesApi(server, project);
                else if (project.ProjectID.Equals(ClientProjectsTypes.OnPremisesNovo.Id, StringComparison.InvariantCultureIgnoreCase))
                    ConfigurarOnPremisesNovoApi(server, project);
            }
            catch (Exception ex)
            {
                LogsCyviRel.Write(LogLevels.Error, "ConfigProjectDataBase", LogTypes.Error, ex.Message);
            }
        }

        /// <summary>
        /// AES-256 encryption through Security. It is used for values in the JSON settings files,
        /// while the key/value config files use Encryption.AppSettingsCrypt instead.
        /// </summary>
        private static string EncryptConnection(string text)
        {
            return new Security(CryptProvider.AES_256).Encrypt(text);
        }

        /// <summary>
        /// Overwrites appsettings.Production.json with a fresh, unindented JSON object, so any
        /// settings already in the file are lost. ServiceVersion takes the ClientProjectID, and
        /// IsMasterApi is true only when server.User is empty.
        /// </summary>
        private void ConfigurarOnPremisesApi(Server server, ClientProject project)
        {
            var appsettingsProductionFile = project.DirectoryPath + "\\appsettings.Production.json";
            var dataBase = server.DataBases.Find(db => db.Id == project.DataBase).ToShow();

            // The connection string is encrypted before writing; in SqlClient, its Connection
            // TimeOut=0 means a connection attempt waits without a time limit.
            var newAppSettings = new
            {
                ConnectionStrings = new
                {
                    ConnectionString = EncryptConnection($"Data Source={dataBase.Server};User ID={dataBase.User};Password={dataBase.Password};Initial Catalog={dataBase.Name};Persist Security Info=true;Connection TimeOut=0;MultipleActiveResultSets=True")
                },
                ElasticApm = new
                {
                    ServiceName = "inside-on-premises",
                    ServerUrl = "https://apm.example:443",
                    SecretToken = "<ELASTIC_APM_SECRET_TOKEN>",
                    ServiceVersion = project.ClientProjectID,
                    ServiceNodeName = "https://monitoring.example/",
                    APIKey = EncryptConnection("<ELASTIC_APM_API_KEY>")
                },
                ApiSettings = new
                {
                    IsMasterApi = string.IsNullOrEmpty(server.User)
                }
            };

            using (StreamWriter sw = File.CreateText(appsettingsProductionFile))
            {
                JsonSerializer json = new JsonSerializer();
                json.Serialize(sw, newAppSettings);
            }
        }

        /// <summary>
        /// Writes appsettings.json for the OnPremisesNovo type, using only the server's database
        /// entry and the project's directory. ConnectionString is AES-encrypted and sets a pool of
        /// 20 to 300 connections and a 30-second connect timeout. ConnectionStringFull carries the
        /// same server, user and password unencrypted and without pool settings.
        /// </summary>
        private static void ConfigurarOnPremisesNovoApi(Server server, ClientProject project)
        {
            // Define o caminho do arquivo de configuração
            string appsettingsFile = Path.Combine(project.DirectoryPath, "appsettings.json");
            DataBase dataBase = server.DataBases.Find(db => db.Id == project.DataBase).ToShow();

            // Criação das configurações do appsettings.json
            var newAppSettings = new
            {
                AllowedHosts = "<APP_SECRET>",
                ConnectionStrings = new
                {
                    ConnectionString = EncryptConnection($"Data Source={dataBase.Server};User ID={dataBase.User};Password={dataBase.Password};Initial Catalog={dataBase.Name};Persist Security Info=true;TrustServerCertificate=True;MultipleActiveResultSets=True;Pooling=true;Max Pool Size=300;Min Pool Size=20;Connect Timeout=30;"),
                    ConnectionStringFull = $"Data Source={dataBase.Server};User ID={dataBase.User};Password={dataBase.Password};Initial Catalog={dataBase.Name};Persist Security Info=true;Connection TimeOut=30;MultipleActiveResultSets=True;TrustServerCertificate=True;"
                },
                Authentication = new
                {
                    KeyRsaPublic = "<RSA_PUBLIC_KEY>",
                    KeyRsaPrivate = "<RSA_PRIVATE_KEY>"
                },
                ClientApplications = new
                {
                    Authority = "https://login.example",
                    Audience = "<CLIENT_APPLICATION_AUDIENCE>"
                },
                ResourceApi = new
                {
                    Url = "https://metrics.example"
                },
                UrlService = new
                {
                    Report = "https://report.example",
                    APIKey = "<REPORT_API_KEY>",
                    UrlSecretKey = "<REPORT_URL_SECRET_KEY>"
                },
                AwsS3Config = new
                {
                    BucketName = "indicadores-on-premisses",
                    Region = "us-east-2",
                    AccessKey = "<AWS_ACCESS_KEY>",
                    SecretKey = "<AWS_SECRET_KEY>"
                },
                ElasticApm = new
                {
                    APIKey = "<ELASTIC_APM_NOVO_API_KEY>",
                    ServerUrl = "https://apm2.example:443",
                    ServiceName = "OnPremisesApi",
                    CloudProvider = "none",
                    DestinationEnvironment = "production",
                    VerifyServerCert = true,
                    LogLevel = "all"
                },
                QualityMetricConfig = new
                {
                    QualityApiUrl = "",
                    QualityApiKey = "",
                    ExecuteData = true
                }
            };

            // Serializa e escreve o arquivo appsettings.json
            using (StreamWriter sw = File.CreateText(appsettingsFile))
            {
                // Indented output, unlike the unindented appsettings.Production.json written by
                // ConfigurarOnPremisesApi.
                var json = new JsonSerializer { Formatting = Formatting.Indented };
                json.Serialize(sw, newAppSettings);
            }
        }

        /// <summary>
        /// Reads Web.config whole, then reads it again line by line so SubstringDataBaseString can
        /// match each line and patch it inside the full text; the patched text is then written back
        /// over the file.
        /// </summary>
        private void ConfigurarMobileWebApi(Server server, ClientProject project)
        {
            var webconfigFile = project.DirectoryPath + "\\Web.config";
            var sr = new StreamReader(webconfigFile);
            var appText = sr.ReadToEnd();
            sr.Close();

            using (sr = new StreamReader(webconfigFile))
            {
                var line = string.Empty;
                var db = server.DataBases.Find(d => d.Id == project.DataBase);

                while ((line = sr.ReadLine()) != null)
                {
                    // MoniAddress fills the conexaoMoni key; the other writers pass an empty
                    // string for it.
                    appText = SubstringDataBaseString(project.ProjectID, line, db, appText, (project as APIClientProject).MoniAddress);
                }
            }

            // Lines with no known key are written back exactly as read.
            SubstringFileText(webconfigFile, appText);
        }

        private void ConfigurarIxverenService(Server server, ClientProject project)
        {
            // The .example template without an AppSettings.config is a fresh install; an existing
            // AppSettings.config (a reinstall brings the template back beside it) is kept and updated.
            if (File.Exists(project.DirectoryPath + "\\AppSettings.config.example") && !File.Exists(project.DirectoryPath + "\\AppSettings.config"))
            {
                ConfigurarNovoIxverenService(server, project);
            }
            else
            {
                ConfigurarIxverenServiceExistente(server, project);
            }
        }

        /// <summary>
        /// Patches the .example template in place, then renames it to AppSettings.config; File.Move
        /// throws if the target exists, a case the caller's check excludes.
        /// </summary>
        private void ConfigurarNovoIxverenService(Server server, ClientProject project)
        {
            var appSettingsFile = project.DirectoryPath + "\\AppSettings.config.example";
            var appSettingsFileRename = project.DirectoryPath + "\\AppSettings.config";
            var sr = new StreamReader(appSettingsFile);
            var appText = sr.ReadToEnd();
            sr.Close();

            using (sr = new StreamReader(appSettingsFile))
            {
                var line = string.Empty;
                var db = server.DataBases.Find(d => d.Id == project.DataBase);
                while ((line = sr.ReadLine()) != null)
                {
                    appText = SubstringDataBaseString(project.ProjectID, line, db, appText, string.Empty);
                }
            }

            SubstringFileText(appSettingsFile, appText);
            File.Move(appSettingsFile, appSettingsFileRename);
        }

        /// <summary>
        /// Same patch loop as the new-install path, but on AppSettings.config itself, so existing
        /// values are replaced with the current database settings.
        /// </summary>
        private void ConfigurarIxverenServiceExistente(Server server, ClientProject project)
        {
            var appSettingsFile = project.DirectoryPath + "\\AppSettings.config";
            var sr = new StreamReader(appSettingsFile);
            var appText = sr.ReadToEnd();
            sr.Close();

            using (sr = new StreamReader(appSettingsFile))
            {
                var line = string.Empty;
                var db = server.DataBases.Find(d => d.Id == project.DataBase);

                while ((line = sr.ReadLine()) != null)
                {
                    appText = SubstringDataBaseString(project.ProjectID, line, db, appText, string.Empty);
                }
            }

            SubstringFileText(appSettingsFile, appText);
        }

        /// <summary>
        /// Rebuilds the six key values on each call. For the first key whose key="..." text appears
        /// in line, it replaces the text between value=" and the line's last quote. For example,
        /// &lt;add key="database" value="Old" /&gt; becomes &lt;add key="database" value="New"
        /// /&gt;. A line with no known key leaves appText unchanged.
        /// </summary>
        private string SubstringDataBaseString(string projectId, string line, DataBase db, string appText, string moniAddress)
        {
            var dictionaryConfigDB = new System.Collections.Generic.Dictionary<string, string>();
            dictionaryConfigDB.Add("servidor", db.ToShow().Server);
            dictionaryConfigDB.Add("database", db.ToShow().Name);
            // Only the IxverenService project stores the database user encrypted; other projects
            // get it in plain text, while password and connection are always encrypted.
            dictionaryConfigDB.Add("usuarioBanco", projectId == ClientProjectsTypes.IXVEREN_SERVICE.Id ? Encryption.AppSettingsCrypt(db.ToShow().User) : db.ToShow().User);
            dictionaryConfigDB.Add("senhaBanco", Encryption.AppSettingsCrypt(db.ToShow().Password));
            dictionaryConfigDB.Add("conexaoBanco", Encryption.AppSettingsCrypt($"Data Source={db.ToShow().Server};Initial Catalog={db.ToShow().Name};MultipleActiveResultSets=true"));
            // A null moniAddress becomes an empty string, so conexaoMoni is then written with an
            // empty value.
            dictionaryConfigDB.Add("conexaoMoni", moniAddress ?? "");

            foreach (var pair in dictionaryConfigDB)
            {
                if (line.Contains($"key=\"{pair.Key}\""))
                {
                    // Adding 7, the length of value=", moves beginIndex to the first character of
                    // the value.
                    int beginIndex = line.IndexOf("value=\"") + 7;
                    int endIndex = line.LastIndexOf("\"");
                    string oldValue = line.Substring(beginIndex, endIndex - beginIndex);
                    // Only the value slice is swapped, so an empty old value is filled in too.
                    string replaceLine = line.Remove(beginIndex, oldValue.Length).Insert(beginIndex, pair.Value);
                    // Replace works on the whole text, so identical lines elsewhere in the file
                    // change as well; later keys are not tried once one matches.
                    appText = appText.Replace(line, replaceLine);
                    return appText;
                }
            }
            return appText;
        }

        /// <summary>
        /// Overwrites the file at path with newtext, creating it if absent, using StreamWriter's
        /// default UTF-8 encoding.
        /// </summary>
        private void SubstringFileText(string path, string newtext)
        {
            using (StreamWriter outputFile = new StreamWriter(path))
            {
                outputFile.Write(newtext);
            }
        }

        /// <summary>
        /// Reads appsettings.Production.json; if it lacks an ElasticApm section, the file is
        /// deleted and regenerated by ConfigurarOnPremisesApi. A file that already has the section
        /// is left alone, and ReadAllText throws if the file is missing.
        /// </summary>
        private void OnPremisesConfigValidation(Server server, ClientProject project)
        {
            var appsettingsProductionFile = project.DirectoryPath + "\\appsettings.Production.json";
            string fileContent = File.ReadAllText(appsettingsProductionFile);

            // OnPremisesApi nova atualização utiliza ElasticApm no appsettings.Production.json, versões antigas apenas ConnectionString
            if (!fileContent.Contains("ElasticApm"))
            {
                File.Delete(appsettingsProductionFile);
                ConfigurarOnPremisesApi(server, project);
            }
        }

        #endregion "Template methods"

        #region "Hooks"

        /// <summary>
        /// Only OnPremises projects need hosting bundles before install; every project returns
        /// true.
        /// </summary>
        public override bool BeforeInstall(ClientProject project)
        {
            if (project.ProjectID.Equals(ClientProjectsTypes.ONPREMISES.Id, StringComparison.OrdinalIgnoreCase))
            {
                InstallHostingBundle();
            }
            return true;
        }

        /// <summary>
        /// Checks HostingBundle5, HostingBundle6 and HostingBundle7 in that order. It downloads and
        /// installs each one that reports not installed, and reports progress through _progress, 5
        /// before and 9 after, when that delegate is set.
        /// </summary>
        private void InstallHostingBundle()
        {
            var runtimes = new System.Collections.Generic.List<Runtime>
            {
                new HostingBundle5(),
                new HostingBundle6(),
                new HostingBundle7()
            };

            foreach (var runtime in runtimes)
            {
                if (!runtime.IsInstalled)
                {
                    _progress?.Invoke("Instalando o .NET Hosting Bundle...", 5);
                    RuntimeManager.DownloadAndInstall(runtime);
                    _progress?.Invoke(".NET Hosting Bundle instalado.", 9);
                }
            }
        }

        /// <summary>
        /// Runs on a task from Task.Factory.StartNew; the token stops the work only if cancellation
        /// comes before the task starts. For OnPremises it also stops the worker service without an
        /// instance name, and it stops the instance before the site, unlike BeforeUpdate.
        /// </summary>
        public override Task<bool> BeforeUpdateAsync(ClientProject project, CancellationToken cancellationToken = default)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    if (project.ProjectID.Equals(ClientProjectsTypes.ONPREMISES.Id, StringComparison.OrdinalIgnoreCase))
                    {
                        InstallHostingBundle();
                        if (ServicesController.ServiceExists("OnPremisesInsideWorkerService"))
                        {
                            ServicesController.Stop("OnPremisesInsideWorkerService", false);
                        }
                    }

                    if (!(project is APIClientProject apiProject))
                        return true;

                    if (project.ProjectID.Equals(ClientProjectsTypes.ONPREMISES.Id, StringComparison.OrdinalIgnoreCase) && ServicesController.ServiceExists("OnPremisesInsideWorkerService", apiProject.SiteName))
                    {
                        ServicesController.Stop("OnPremisesInsideWorkerService", apiProject.SiteName, false);
                    }

                    // Only the site stop result is returned; an exception anywhere is logged and
                    // turned into false.
                    var success = AppCmd.StopSite(apiProject.SiteName);
                    if (success)
                    {
                        LogsCyviRel.Write(LogLevels.Information, project.ProjectID, LogTypesService.Stop, $"Site {apiProject.SiteName} parado.");
                    }

                    // A failure to enable 32-bit mode is logged but leaves the result unchanged.
                    if (!AppCmd.Enable32Bits(apiProject.SiteName))
                    {
                        LogsCyviRel.Write(LogLevels.Information, project.ProjectID, LogTypesService.Config, $"Não foi possível habilitar a configuração de 32bits para o site {apiProject.SiteName}.");
                    }

                    return success;
                }
                catch (Exception ex)
                {
                    LogsCyviRel.Write(LogLevels.Information, project.ProjectID, LogTypes.Error, $"BeforeUpdateAsync {ex.Message}");
                    return false;
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Runs on a task like BeforeUpdateAsync. Settings are rewritten through
        /// ConfigProjectDataBase for every API project, where AfterUpdate only validates the
        /// OnPremises file, and then the site is started.
        /// </summary>
        public override Task<bool> AfterUpdateAsync(ClientProject project, CancellationToken cancellationToken = default)
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    if (!(project is APIClientProject apiProject))
                        return true;

                    ConfigProjectDataBase(controller.Server, apiProject);

                    var successStartExecution = AppCmd.StartSite(apiProject.SiteName);
                    if (successStartExecution)
                    {
                        LogsCyviRel.Write(LogLevels.Information, "CyviRelService", LogTypesService.Start, $"Site {apiProject.SiteName} iniciado.");
                    }

                    // The worker service is started only on the master server, with no existence
                    // check; both forms stopped before the update are started again.
                    if (project.ProjectID.Equals(ClientProjectsTypes.ONPREMISES.Id, StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(controller.Server.User))
                    {
                        ServicesController.Start("OnPremisesInsideWorkerService");
                        ServicesController.Start("OnPremisesInsideWorkerService", instanceName: apiProject.SiteName);
                    }

                    if (project.ProjectID.Equals(ClientProjectsTypes.IXVEREN_SERVICE.Id, StringComparison.OrdinalIgnoreCase))
                        AppCmd.RegistraDll(Path.Combine(project.DirectoryPath, "DllFuncoes\\DLLFuncoesService.dll"));

                    return successStartExecution;
                }
                catch (Exception ex)
                {
                    // Exceptions are logged at Information level with the Error type and reported
                    // as false.
                    LogsCyviRel.Write(LogLevels.Information, project.ProjectID, LogTypes.Error, $"AfterUpdateAsync {ex.Message}");
                    return false;
                }
            }, cancellationToken);
        }

        #endregion "Hooks"
    }
}
