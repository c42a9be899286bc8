using PelsaRel.Constantes;
using PelsaRel.Controllers;
using PelsaRel.Functions;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using RestSharp;
using System;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PelsaRel.Handlers
{
    /// <summary>
    /// Base handler where every hook returns true by default, so a subclass only overrides the
    /// steps it needs.
    /// </summary>
    public class ClientProjectHandler : IClientProjectHandler<ClientProject>
    {
        #region Atributo

        /// <summary>
        /// Shared singleton ApplicationController; every cloud add, update, removal and version
        /// check in this class goes through it.
        /// </summary>
        private readonly ApplicationController controller;
        /// <summary>
        /// Set once in the constructor from AmbienteAcesso.ValidarAmbienteAcessoInterno. Only
        /// UpdateProjectVersionMongoDb reads it, to choose which fallback base URL to use when the
        /// ApiVersionUrl setting is absent.
        /// </summary>
        private bool _ambiente;
        #endregion

        #region Método Construtor

        public ClientProjectHandler()
        {
            controller = ApplicationController.Instancia;
            _ambiente = AmbienteAcesso.ValidarAmbienteAcessoInterno();
            // A new Guid per handler instance, so two handlers never share a ProcessId.
            ProcessId = Guid.NewGuid();
        }

        #endregion

        #region Métodos Públicos

        public Guid ProcessId { get; }

        /// <summary>
        /// Holds the progress callback of the latest Install or Update call, or of a subclass flow,
        /// already replaced by a no-op when the caller passed null, so subclasses can report
        /// progress from their hooks.
        /// </summary>
        protected Action<string, int> _progress;

        #endregion

        #region Downloader

        public void Download(string projectId, Action<bool> callBack, Action<int> progress)
        {
            try
            {

                // The lambda is the download-completed handler, so callBack fires from there and
                // not when this method returns.
                FilesController.Download(projectId, (sender, eventArgs) =>
                {
                    var client = (sender as System.Net.WebClient);

                    // The sender is the WebClient that performed the transfer; it is disposed
                    // here, after the transfer has finished.
                    client.Dispose();

                    LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Information, "WebClient DISPOSED");

                    // Success needs both no error and no cancellation, so a cancelled download
                    // reports false even though Error is null.
                    callBack.Invoke(eventArgs.Error == null && !eventArgs.Cancelled);
                }, progress);

            }
            catch
            {
                // Only exceptions thrown while starting the download land here; failures during
                // the transfer arrive through eventArgs above.
                callBack.Invoke(false);
            }
        }
        #endregion

        #region Responsáveis pela instalação/desinstalação

        public virtual bool AfterInstall(ClientProject project)
        {
            // Refreshes the current version from the files now in place; any exception from
            // GetInstalledVersion propagates to the caller.
            project.SetCurrentVersion(GetInstalledVersion(project));
            return true;
        }

        public virtual bool AfterReInstall(ClientProject project)
        {
            // Marks the project active before sending it to the controller, whose UpdateProject
            // result becomes this hook's result.
            project.SetStatus(true);

            return controller.UpdateProject(project);
        }

        public virtual bool AfterUninstall(ClientProject project)
            => true;

        public virtual bool AfterUpdate(ClientProject project)
            => true;

        public virtual bool BeforeInstall(ClientProject project)
            => true;

        public virtual bool BeforeUninstall(ClientProject project)
            => true;

        public virtual bool BeforeUpdate(ClientProject project)
            => true;

        public virtual string Details(ClientProject project)
            => string.Empty;

        public virtual string GetInstalledVersion(ClientProject project)
        {

            try
            {
                // Looks up the version file name registered for this project ID; an unknown type
                // and a type without FileVersion both yield an empty string.
                var value = ClientProjectsTypes.GetType(project.ProjectID)?.FileVersion ?? string.Empty;

                if (string.IsNullOrEmpty(value))
                {
                    // Without a version file the version already on the project is kept, or
                    // "0.0.0" when it has none.
                    var emptyVersion = (project.CurrentVersion ?? "0.0.0");

                    LogsCyviRel.Write(LogLevels.Information, project.ProjectID, LogTypes.Information, $"Version returned: {emptyVersion}");

                    return emptyVersion;
                }


                // The version file name is relative to the project's install directory.
                var versionFile = Path.Combine(project.DirectoryPath, value);

                if (!File.Exists(versionFile))
                {
                    throw new ArgumentException($"Não foi possível localizar o arquivo de versão {value}");
                }

                // Only the first line is used, trimmed; for example a first line of " 2.1.0 "
                // yields "2.1.0".
                return File.ReadAllLines(versionFile)[0].Trim();

            }
            catch
            {
                // Logs and rethrows, so callers such as UpdateVersion, AfterInstall and IsUpdated
                // see the original exception.
                LogsCyviRel.Write(LogLevels.Information, project.ProjectID, LogTypes.Information, "Empty version returned with error");
                throw;
            }

        }

        public void Install(ClientProject project, Action<bool, string> finishEvent, Action<string, int> progress = null)
        {
            // A null progress becomes a no-op so every later Invoke is safe.
            progress ??= (a, b) => { };
            _progress = progress;
            progress.Invoke("Preparando para instalar", 0);

            // A false hook aborts before any download starts.
            if (!BeforeInstall(project))
            {
                finishEvent.Invoke(false, "Erro ao preparar instalação");
                return;
            }
            progress.Invoke("Iniciando Download", 10);
            // The download percent p is mapped to (p / 2) + 10 with integer division, so 0 → 10,
            // 45 → 32 and 100 → 60, filling the gap between the 10 and 70 milestones.
            Download(project.ProjectID, (downloadSuccess) =>
            {
                if (downloadSuccess)
                {
                    progress.Invoke("Substituindo Arquivos", 70);
                    // From here on the steps run inside the download callback, on whatever thread
                    // FilesController completes on.
                    if (!FilesController.Unzip(project.ProjectID))
                    {
                        finishEvent.Invoke(false, "Erro ao extrair arquivos");
                        return;
                    }
                    // A leading %TEMP%\ in DirectoryPath is expanded to the user's temp folder
                    // before the files are moved, and the listed ignored files are passed along.
                    if (!FilesController.MoveFilesWithoutBackup(project.ProjectID, project.DirectoryPath.Replace("%TEMP%\\", Path.GetTempPath()), ClientProjectsTypes.GetIgnoredFilesToUpdate(project.ProjectID)))
                    {
                        finishEvent.Invoke(false, "Erro ao substituir arquivos");
                        return;
                    }
                    progress.Invoke("Finalizando Instalação", 80);
                    if (!AfterInstall(project))
                    {
                        finishEvent.Invoke(false, "Erro ao finalizar instalação arquivos");
                        return;
                    }
                    progress.Invoke("Salvando Informações na Nuvem", 90);
                    // AddProject is only reached after the files and AfterInstall succeeded, so a
                    // failed install makes no AddProject call.
                    if (!SaveNewProject(project))
                    {
                        finishEvent.Invoke(false, "Erro ao salvar dados na nuvem");
                        return;
                    }

                    progress.Invoke("Instalação Concluida", 100);
                    finishEvent.Invoke(true, "Sucesso");
                    return;
                }
                finishEvent.Invoke(false, "Erro ao realizar o download");
                return;
            }, (p) => progress.Invoke($"Baixando arquivos ({p}%)", (p / 2) + 10));
            // Returns at once; the outcome comes later through finishEvent.
            return;
        }

        /// <summary>
        /// Synchronous reinstall with no download or unzip: it cleans the directories, moves the
        /// files, runs AfterReInstall and refreshes the version.
        /// </summary>
        public bool ReInstall(ClientProject project)
        {
            try
            {
                if (!BeforeInstall(project))
                {
                    return false;
                }
                if (!FilesController.CleanDirIxverenService(project.ProjectID, project.DirectoryPath))
                {
                    // Each failed step throws so the catch below logs the message and the method
                    // returns false.
                    throw new Exception("Erro ao refazer os diretórios temporários.");
                }
                if (!FilesController.MoveFilesWithoutBackup(project.ProjectID, project.DirectoryPath.Replace("%TEMP%\\", Path.GetTempPath()), ClientProjectsTypes.GetIgnoredFilesToUpdate(project.ProjectID)))
                {
                    throw new Exception("Erro ao substituir arquivos.");
                }
                if (!AfterReInstall(project))
                {
                    throw new Exception("Erro ao atualizar os dados no servidor remoto.");
                }
                if (!UpdateVersion(project))
                {
                    throw new Exception("Erro ao atualizar os dados no servidor remoto.");
                }
                return true;
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, project.ProjectID, LogTypes.Error, e.Message);
                return false;
            }
            finally
            {
                // Runs whether the steps succeeded or not, so the version is refreshed, and a
                // subclass's AfterInstall work done, even after a failure; an exception thrown
                // here is not handled by the catch above.
                AfterInstall(project);
            }
        }
        /// <summary>
        /// True when the controller reports the installed version as current for this project ID;
        /// exceptions from GetInstalledVersion propagate.
        /// </summary>
        public virtual bool IsUpdated(ClientProject project)
            => controller.ProjectIsUpdated(project.ProjectID, GetInstalledVersion(project));

        public void Remove(ClientProject project)
        {
            controller.RemoveProject(project);
        }

        public bool SaveNewProject(ClientProject project)
            => controller.AddProject(project);

        public bool SaveEditedProject(ClientProject project)
            => controller.UpdateProject(project);

        /// <summary>
        /// Does nothing when BeforeUninstall returns false; otherwise the project is removed
        /// through the controller before its files are deleted.
        /// </summary>
        public void Uninstall(ClientProject project)
        {
            if (BeforeUninstall(project))
            {


                // The simple type name is the last segment of the full runtime name, e.g.
                // A.B.IxverenChildProject gives IxverenChildProject.
                var namespaceArr = project.GetType().ToString().Split('.');
                var projType = namespaceArr[namespaceArr.Length - 1];
                Remove(project);

                if (projType.Equals("IxverenChildProject"))
                {
                    string[] ignore_delet = ClientProjectsTypes.GetIgnoredFilesToUpdate(project.ProjectID).ToArray();
                    // For this type the ignored-files list is spared from deletion, and the method
                    // returns here, so AfterUninstall is not called for it.
                    FilesController.DeleteProject(project, ignore_delet);
                    return;
                }
                else
                {
                    FilesController.DeleteProject(project);
                }
                // Reached only for types other than IxverenChildProject; its result is not used.
                AfterUninstall(project);
            }
        }

        /// <summary>
        /// Two paths: when the download is not present and current it downloads first and continues
        /// in the callback; otherwise it goes straight to extracting (if needed) and replacing,
        /// synchronously.
        /// </summary>
        public void Update(ClientProject project, Action<bool, string> finishEvent, Action<string, int> progress = null)
        {
            progress ??= (a, b) => { };
            _progress = progress;
            progress.Invoke("Preparando para instalar", 0);

            BeforeUpdate(project);

            if (!FilesController.IsDownloadedAndAtualized(project.ProjectID))
            {
                progress.Invoke("Iniciando Download", 10);

                Download(project.ProjectID, (downloadSuccess) =>
                {
                    if (downloadSuccess)
                    {
                        progress.Invoke("Excluindo downloads antigos", 60);
                        // Old download files are cleared only on the fresh-download path; the
                        // already-downloaded path below skips this step.
                        if (!FilesController.ClearOldDownloadFiles(project.ProjectID))
                        {
                            finishEvent.Invoke(false, "Erro ao excluir downloads antigos");
                            return;
                        }

                        progress.Invoke("Descompactando Arquivos", 70);
                        if (!FilesController.Unzip(project.ProjectID))
                        {
                            finishEvent.Invoke(false, "Erro ao extrair arquivos");
                            return;
                        }
                        
                        progress.Invoke("Substituindo Arquivos", 75);
                        if (!FilesController.CleanDirIxverenService(project.ProjectID, project.DirectoryPath))
                        {
                            finishEvent.Invoke(false, "Erro ao criar os diretórios temporários");
                            return;
                        }

                        // For GRDESKTOP the files are first moved without backup and then
                        // replaced, both into the temp-expanded directory; other projects only use
                        // ReplaceFiles into DirectoryPath as stored, without %TEMP% expansion.
                        if (project.ProjectID.Equals(ClientProjectsTypes.GRDESKTOP.Id))
                        {
                            if (!FilesController.MoveFilesWithoutBackup(project.ProjectID, project.DirectoryPath.Replace("%TEMP%\\", Path.GetTempPath()), ClientProjectsTypes.GetIgnoredFilesToUpdate(project.ProjectID)))
                            {
                                finishEvent.Invoke(false, "Erro ao substituir arquivos");
                                return;
                            }
                            else if (!FilesController.ReplaceFiles(project.ProjectID, project.DirectoryPath.Replace("%TEMP%\\", Path.GetTempPath()), ClientProjectsTypes.GetIgnoredFilesToUpdate(project.ProjectID)))
                            {
                                finishEvent.Invoke(false, "Erro ao substituir arquivos");
                                return;
                            }
                        }
                        else if (!FilesController.ReplaceFiles(project.ProjectID, project.DirectoryPath, ClientProjectsTypes.GetIgnoredFilesToUpdate(project.ProjectID)))
                        {
                            finishEvent.Invoke(false, "Erro ao substituir arquivos");
                            return;
                        }
                        progress.Invoke("Finalizando Instalação", 80);
                        if (!AfterUpdate(project))
                        {
                            finishEvent.Invoke(false, "Erro ao finalizar instalação arquivos");
                            return;
                        }
                        progress.Invoke("Salvando Informações na Nuvem", 90);
                        if (!UpdateVersion(project))
                        {
                            finishEvent.Invoke(false, "Erro ao salvar dados na nuvem");
                            return;
                        }

                        progress.Invoke("Atualização Concluida", 100);
                        finishEvent.Invoke(true, "Sucesso");
                        return;
                    }
                    // downloadSuccess is false whenever this line runs, so it always reports
                    // failure.
                    finishEvent.Invoke(downloadSuccess, "Erro ao realizar o download");
                    return;
                }, (p) => progress.Invoke($"Baixando arquivos ({p}%)", (p / 2) + 10));
                return;
            }
            // Files already downloaded and current: they are unzipped again only when the
            // extracted copy is not current as well.
            if (!FilesController.IsExtractedAndAtualized(project.ProjectID))
            {
                progress.Invoke("Descompactando Arquivos", 70);
                if (!FilesController.Unzip(project.ProjectID))
                {
                    finishEvent.Invoke(false, "Erro ao extrair arquivos");
                    return;
                }
            }
            progress.Invoke("Substituindo Arquivos", 75);
            if (!FilesController.CleanDirIxverenService(project.ProjectID, project.DirectoryPath))
            {
                finishEvent.Invoke(false, "Erro ao criar os diretórios temporários");
                return;
            }
            // This path uses ReplaceFiles for every project, GRDESKTOP included, with
            // DirectoryPath unexpanded.
            if (!FilesController.ReplaceFiles(project.ProjectID, project.DirectoryPath, ClientProjectsTypes.GetIgnoredFilesToUpdate(project.ProjectID)))
            {
                finishEvent.Invoke(false, "Erro ao substituir arquivos");
                return;
            }

            
            progress.Invoke("Finalizando Instalação", 80);
            if (!AfterUpdate(project))
            {
                finishEvent.Invoke(false, "Erro ao finalizar instalação arquivos");
                return;
            }
            progress.Invoke("Salvando Informações na Nuvem", 90);
            if (!UpdateVersion(project))
            {
                finishEvent.Invoke(false, "Erro ao salvar dados na nuvem");
                return;
            }

            progress.Invoke("Atualização Concluida", 100);
            finishEvent.Invoke(true, "Sucesso");
        }
        /// <summary>
        /// Sends values as JSON in a PUT to api/v1/servers/updateversionproject, naming the server
        /// in a serverId header; any status other than 200 OK counts as failure.
        /// </summary>
        public void UpdateProjectVersionMongoDb(string serverId, UpdateVersionProjectMongoDb values)
        {
            try
            {
                var client = new RestClient();

                if (_ambiente)
                {
                    // The ApiVersionUrl setting wins in both environments; _ambiente only picks
                    // the fallback.
                    client.BaseUrl = new Uri(ConfigurationManager.AppSettings["ApiVersionUrl"] ?? "https://api.dev.updates.example");
                }
                else
                {
                    client.BaseUrl = new Uri(ConfigurationManager.AppSettings["ApiVersionUrl"] ?? "https://api.updates.example");
                }

                var request = new RestRequest("api/v1/servers/updateversionproject");

                request.AddHeader("serverId", serverId);
                request.AddJsonBody(values);

                var response = client.Put(request);

                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    // The transport error message is preferred; when it is null the response body
                    // becomes the message.
                    throw new Exception(response.ErrorMessage ?? response.Content);
                }
            }
            catch (Exception e)
            {
                // Every failure is rethrown as a new plain Exception carrying only the message
                // text.
                throw new Exception(e.Message);
            }

        }

        public virtual bool UpdateVersion(ClientProject project)
        {
            // Meant to run after the files are replaced so the version read reflects them;
            // LastUpdate takes the local time.
            project.SetCurrentVersion(GetInstalledVersion(project));
            project.SetLastUpdate(DateTime.Now);
            return true;
        }

        public virtual bool BeforeEdit(ClientProject project) => true;

        /// <summary>
        /// Saves the edited project with its tested status, then runs AfterEdit; the desktop
        /// handler reinstalls instead.
        /// </summary>
        public virtual void Edit(ClientProject project, Action<bool, string> finishEvent, Action<string, int> progress = null)
        {
            if (!BeforeEdit(project))
            {
                finishEvent(false, "Erro ao salvar dados na nuvem");
                return;
            }

            // The status saved with the edit is the result of testing the project's configuration
            // against the controller's server.
            project.Status = ProjectController.TestarConfiguracaoProjeto(project, controller.Server);

            progress?.Invoke("Salvando Informações na Nuvem", 90);

            if (!SaveEditedProject(project))
            {
                finishEvent(false, "Erro ao salvar dados na nuvem");
                return;
            }

            // AfterEdit's result is not checked; the edit counts as done once the save has
            // succeeded.
            AfterEdit(project, false);
            progress?.Invoke("Edição de projeto concluída", 100);
            finishEvent(true, "Sucesso");
        }

        public virtual bool AfterEdit(ClientProject project, bool updateDatabase) => true;
        #endregion

        #region Métodos assíncrono
        public virtual Task<bool> BeforeUpdateAsync(ClientProject project, CancellationToken cancellationToken = default)
            => Task.FromResult(true);

        /// <summary>
        /// No download or unzip runs here: it cleans the directories, places the files and
        /// refreshes the version, throwing on any failed step.
        /// </summary>
        public virtual async Task<bool> UpdateAsync(ClientProject project, CancellationToken cancellationToken = default)
        {
            try
            {
                if (!await BeforeUpdateAsync(project, cancellationToken))
                {
                    return false;
                }

                if (!FilesController.CleanDirIxverenService(project.ProjectID, project.DirectoryPath))
                {
                    throw new Exception("Erro ao refazer os diretórios temporários.");
                }

                // GRDESKTOP and SERVICENFSE get a move without backup, other projects get
                // ReplaceFiles; both target the temp-expanded directory.
                if (project.ProjectID.Equals(ClientProjectsTypes.GRDESKTOP.Id) || project.ProjectID.Equals(ClientProjectsTypes.SERVICENFSE.Id))
                {
                    if (!FilesController.MoveFilesWithoutBackup(project.ProjectID, project.DirectoryPath.Replace("%TEMP%\\", Path.GetTempPath()), ClientProjectsTypes.GetIgnoredFilesToUpdate(project.ProjectID)))
                    {
                        throw new Exception("Erro ao substituir arquivos.");
                    }
                } else if (!FilesController.ReplaceFiles(project.ProjectID, project.DirectoryPath.Replace("%TEMP%\\", Path.GetTempPath()), ClientProjectsTypes.GetIgnoredFilesToUpdate(project.ProjectID)))
                {
                    throw new Exception("Erro ao substituir arquivos.");
                }

                if (!UpdateVersion(project))
                {
                    throw new Exception("Erro ao atualizar os dados no servidor remoto.");
                }

                return true;
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, project.ProjectID, LogTypes.Error, e.Message);
                // Logs and then rethrows, unlike ReInstall, which returns false.
                throw;
            }
            finally
            {
                // AfterUpdateAsync runs even after a failure or a false BeforeUpdateAsync, and its
                // result is ignored.
                await AfterUpdateAsync(project, cancellationToken);
            }
        }

        public virtual Task<bool> AfterUpdateAsync(ClientProject project, CancellationToken cancellationToken = default)
            => Task.FromResult(true);
        #endregion
    }
}
