/*
 * Checks whether an installed client project is correctly configured, choosing the check from the
 * project's type as looked up by ProjectID. Each check casts the project to the subclass for that
 * type. The API and setup-exe checks also require the project's database, found by Id in the
 * application's server list, to report a true Status.
 */
using PelsaRel.Constantes;
using PelsaRel.DAO;
using PelsaRel.Enums;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using PelsaRel.Functions;
using System;
using System.IO;

namespace PelsaRel.Controllers
{
    public static class ProjectController
    {
        /// <summary>
        /// Unknown types give false instead of throwing. Each cast below expects the project object
        /// to be the subclass that matches its type id, otherwise it throws.
        /// </summary>
        public static bool TestarConfiguracaoProjeto(ClientProject project, Server server)
        {
            var type = ClientProjectsTypes.GetType(project.ProjectID);

            switch (type.Type)
            {
                case ProjectTypes.API:
                    return TesteAPI(project);
                case ProjectTypes.DESKTOP_APPLICATION:
                    return TesteDesktopApplication(project, server);
                case ProjectTypes.SETUPEXE:
                    return TesteSetupExe(project);
                case ProjectTypes.IXVEREN_CHILD:
                    return TesteIxverenChild(project);
                default:
                    return false;
            }
        }

        private static bool TesteAPI(ClientProject project)
        {
            var projeto = (APIClientProject)project;

            var dataBase = ApplicationController.Instancia.Server.DataBases.Find(x => x.Id == project.DataBase);

            // Short-circuits in this order: site registered, site status true, directory present,
            // then database status.
            return AppCmd.SiteExists(projeto.SiteName) && AppCmd.StatusSite(projeto.SiteName) && Directory.Exists(projeto.DirectoryPath) && dataBase.Status;
        }

        private static bool TesteDesktopApplication(ClientProject project, Server server)
        {
            var projeto = (DesktopApplicationProject)project;
            var atualizador = new AtualizacaoBancoDados();

            // Delegates to AtualizacaoBancoDados with the server passed in by the caller, not the
            // application's own server.
            return atualizador.ProgramaIsAvaiable(server, projeto);
        }

        private static bool TesteSetupExe(ClientProject project)
        {
            var projeto = (SetupExeProject)project;

            var dataBase = ApplicationController.Instancia.Server.DataBases.Find(x => x.Id == project.DataBase);

            // Needs at least one .exe directly in the folder; subfolders are not searched.
            return Directory.Exists(projeto.DirectoryPath) && Directory.GetFiles(projeto.DirectoryPath,"*.exe").Length > 0 && dataBase.Status;            
        }

        private static bool TesteIxverenChild(ClientProject project)
        {
            var projeto = (IxverenChildProject)project;
            // Any top-level file counts; subfolders alone do not.
            return Directory.Exists(projeto.DirectoryPath) && Directory.GetFiles(projeto.DirectoryPath).Length > 0;
        }
    }
}
