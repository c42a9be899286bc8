/*
 * Adapts the client-project flows to desktop applications whose install state lives in a database
 * on the controller's server. The hooks create the database and tables before install or update,
 * run AtualizacaoBancoDados.ProcessaAtualizacao after the files land, and read the installed
 * version from the database instead of a version file. Each hook casts the project to
 * DesktopApplicationProject, so another project type throws InvalidCastException. Edit becomes a
 * full reinstall: download, unzip, move, database processing, status test and cloud save. The
 * async hooks do the same database work on a task and turn exceptions into a logged false.
 */
using PelsaRel.Constantes;
using PelsaRel.Controllers;
using PelsaRel.DAO;
using PelsaRel.Functions;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PelsaRel.Handlers
{
    public class DesktopApplicationProjectHandler : ClientProjectHandler
    {
        /// <summary>
        /// Its own reference to the shared ApplicationController singleton, because the base class
        /// field is private.
        /// </summary>
        private readonly ApplicationController controller;
        /// <summary>
        /// One database helper per handler, used by the hooks for calls against controller.Server.
        /// </summary>
        private readonly AtualizacaoBancoDados atualizacaoBancoDados;

        public DesktopApplicationProjectHandler() : base()
        {
            controller = ApplicationController.Instancia;
            atualizacaoBancoDados = new AtualizacaoBancoDados();
        }

        /// <summary>
        /// Reads the version from the database; any failure returns an empty string instead of
        /// throwing as the base method does.
        /// </summary>
        public override string GetInstalledVersion(ClientProject project)
        {
            var proj = (DesktopApplicationProject)project;
            try
            {
                return atualizacaoBancoDados.GetVersaoPrograma(controller.Server, proj);
            }
            catch
            {
                return string.Empty;
            }
        }

        public override bool AfterInstall(ClientProject project)
        {
            var proj = (DesktopApplicationProject)project;
            // The database update is processed first so the version read afterwards reflects it.
            atualizacaoBancoDados.ProcessaAtualizacao(controller.Server, proj);
            proj.SetCurrentVersion(GetInstalledVersion(proj));
            return true;
        }

        public override bool AfterUninstall(ClientProject project)
        {
            var proj = (DesktopApplicationProject)project;
            // Deletes the program's database entry and then refreshes the version from the
            // database; the base Uninstall only calls this hook for types other than
            // IxverenChildProject.
            atualizacaoBancoDados.DeletePrograma(controller.Server, proj);
            proj.SetCurrentVersion(GetInstalledVersion(proj));
            return true;
        }

        public override bool AfterUpdate(ClientProject project)
        {
            var proj = (DesktopApplicationProject)project;
            atualizacaoBancoDados.ProcessaAtualizacao(controller.Server, proj);
            proj.SetCurrentVersion(GetInstalledVersion(proj));
            return true;
        }

        /// <summary>
        /// Same work as AfterUpdate, but run on a task without the cancellation token; exceptions
        /// are logged and returned as false.
        /// </summary>
        public override Task<bool> AfterUpdateAsync(ClientProject project, CancellationToken cancellationToken = default) => Task.Factory.StartNew(() =>
                                                                         {
                                                                             try
                                                                             {
                                                                                 var proj = (DesktopApplicationProject)project;
                                                                                 atualizacaoBancoDados.ProcessaAtualizacao(controller.Server, proj);
                                                                                 proj.SetCurrentVersion(GetInstalledVersion(proj));
                                                                                 return true;
                                                                             }
                                                                             catch (Exception e)
                                                                             {
                                                                                 LogsCyviRel.Write(LogLevels.Information, project.ProjectID, LogTypes.Error, "AfterUpdateAsync " + e.Message);
                                                                                 return false;
                                                                             }
                                                                         });
        /// <summary>
        /// Reinstall flow replacing the base edit: BeforeEdit creates the database and tables, then
        /// the download callback unzips, moves files without backup into the temp-expanded
        /// directory, runs AfterEdit, tests the configuration and saves the edit in the cloud. Like
        /// Install, it returns before that work finishes.
        /// </summary>
        public override void Edit(ClientProject project, Action<bool, string> finishEvent, Action<string, int> progress = null)
        {
            progress ??= (a, b) => { };
            _progress = progress;
            progress.Invoke("Preparando para reinstalar", 0);

            // BeforeEdit's result is not checked, so the flow continues even when it returns
            // false.
            BeforeEdit(project);

            progress.Invoke("Iniciando Download", 10);

            Download(project.ProjectID, (downloadSuccess) =>
            {
                if (downloadSuccess)
                {
                    progress.Invoke("Substituindo Arquivos", 70);
                    if (!FilesController.Unzip(project.ProjectID))
                    {
                        finishEvent.Invoke(false, "Erro ao extrair arquivos");
                        return;
                    }
                    if (!FilesController.MoveFilesWithoutBackup(project.ProjectID, project.DirectoryPath.Replace("%TEMP%\\", Path.GetTempPath()), ClientProjectsTypes.GetIgnoredFilesToUpdate(project.ProjectID)))
                    {
                        finishEvent.Invoke(false, "Erro ao substituir arquivos");
                        return;
                    }
                    progress.Invoke("Finalizando reinstalação", 80);
                    if (!AfterEdit(project, false))
                    {
                        finishEvent.Invoke(false, "Erro ao finalizar reinstalação arquivos");
                        return;
                    }
                    // The status is tested after AfterEdit so it reflects the processed database.
                    project.Status = ProjectController.TestarConfiguracaoProjeto(project, controller.Server);
                    progress.Invoke("Salvando Informações na Nuvem", 90);
                    if (!SaveEditedProject(project))
                    {
                        finishEvent.Invoke(false, "Erro ao salvar dados na nuvem");
                        return;
                    }

                    progress.Invoke("Edição de projeto concluída", 100);
                    finishEvent.Invoke(true, "Sucesso");
                    return;
                }
                finishEvent.Invoke(false, "Erro ao realizar o download");
                return;
            }, (p) => progress.Invoke($"Baixando arquivos ({p}%)", (p / 2) + 10));
            return;
        }

        public override bool AfterEdit(ClientProject project, bool updateDatabase)
        {
            var proj = (DesktopApplicationProject)project;
            atualizacaoBancoDados.ProcessaAtualizacao(controller.Server, proj);
            // After processing, the updater database is deleted; the updateDatabase argument is
            // not consulted.
            atualizacaoBancoDados.DeleteDatabaseAtualizador(controller.Server, proj);

            return true;
        }

        public override bool BeforeInstall(ClientProject project)
        {
            var proj = (DesktopApplicationProject)project;
            atualizacaoBancoDados.CreateDatabase(controller.Server, proj);
            atualizacaoBancoDados.CreateTables(controller.Server, proj);
            return true;
        }

        public override bool BeforeUpdate(ClientProject project)
        {
            var proj = (DesktopApplicationProject)project;
            atualizacaoBancoDados.CreateDatabase(controller.Server, proj);
            atualizacaoBancoDados.CreateTables(controller.Server, proj);

            // A leading %TEMP%\ is expanded to the temp folder, and the directory is created so
            // later file moves have a target.
            if (!Directory.Exists(project.DirectoryPath.Replace("%TEMP%\\", Path.GetTempPath())))
            {
                Directory.CreateDirectory(project.DirectoryPath.Replace("%TEMP%\\", Path.GetTempPath()));
            }
            
            return true;
        }

        /// <summary>
        /// Unlike AfterUpdateAsync this passes the token to StartNew, so a token already cancelled
        /// makes the returned task cancelled and awaiting it in UpdateAsync throws.
        /// </summary>
        public override Task<bool> BeforeUpdateAsync(ClientProject project, CancellationToken cancellationToken = default) => Task.Factory.StartNew(() =>
                                                                           {
                                                                               try
                                                                               {
                                                                                   var proj = (DesktopApplicationProject)project;
                                                                                   atualizacaoBancoDados.CreateDatabase(controller.Server, proj);
                                                                                   atualizacaoBancoDados.CreateTables(controller.Server, proj);

                                                                                   if (!Directory.Exists(project.DirectoryPath.Replace("%TEMP%\\", Path.GetTempPath())))
                                                                                   {
                                                                                       Directory.CreateDirectory(project.DirectoryPath.Replace("%TEMP%\\", Path.GetTempPath()));
                                                                                   }
                                                                                   return true;
                                                                               }
                                                                               catch (Exception e)
                                                                               {
                                                                                   LogsCyviRel.Write(LogLevels.Information, project.ProjectID, LogTypes.Error, "BeforeUpdateAsync " + e.Message);
                                                                                   return false;
                                                                               }
                                                                           }, cancellationToken);

        /// <summary>
        /// Edit prepares the same way as install, creating the database and tables.
        /// </summary>
        public override bool BeforeEdit(ClientProject project) => BeforeInstall(project);

        /// <summary>
        /// Same check as the base, but through the database-backed GetInstalledVersion, which
        /// returns an empty string on failure rather than throwing.
        /// </summary>
        public override bool IsUpdated(ClientProject project)
        {
            var actualVersion = GetInstalledVersion(project);
            return controller.ProjectIsUpdated(project.ProjectID, actualVersion);
        }
    }
}
