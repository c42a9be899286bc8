/*
 * Queries the API for a project's latest version or FTP path, and updates DLL or service projects.
 * Each update downloads the package, stops a service, unzips and replaces the files, then starts
 * the service again.
 */
using PelsaRel.ApiClient.Commands;
using PelsaRel.Controllers;
using PelsaRel.Enums;
using PelsaRel.Functions;
using PelsaRel.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace PelsaRel.Handlers
{
    public class ProjectHandler
    {
        /// <summary>
        /// A four-part version string, unlike the three-part fallback in
        /// ClientProjectHandler.GetInstalledVersion.
        /// </summary>
        public const string emptyVersion = "0.0.0.0";
        public string GetLastVersion(string projectName)
        {
            // Takes the first project the API returns for this name; when there is none it throws.
            var projeto = ApiController.Instance.ApiClient.Projects(new[] { projectName }).FirstOrDefault();

            if (projeto == null)
            {
                throw new Exception("O projeto não foi encontrado.");
            }

            return projeto.Version;
        }
        public async Task UpdateAsync(string projectName, ProjectTypes projectType)
        {
            // Types other than DLL and SERVICE fall through with no work.
            switch (projectType)
            {
                case ProjectTypes.DLL:
                    await AtualizarDllAsync(projectName);
                    break;
                case ProjectTypes.SERVICE:
                    await AtualizarServiceAsync(projectName);
                    break;
            }
        }

        private async Task AtualizarServiceAsync(string projectName)
        {
            await FilesController.DownloadAsync(projectName);
            // The service named after the project is stopped only after the download, so it keeps
            // running while files transfer.
            ServicesController.Stop(projectName);
            LogsCyviRel.Write(LogLevels.Information, "DOWNLOAD", LogTypes.Information, "Download Concluído");
            FilesController.Unzip(projectName);
            FilesController.ReplaceFiles(projectName);
            LogsCyviRel.Write(LogLevels.Information, "UPDATE", LogTypes.Information, "UPDATE FINISH");
            ServicesController.Start(projectName);

        }

        private async Task AtualizarDllAsync(string projectName)
        {
            await FilesController.DownloadAsync(projectName);
            // DLL projects stop and restart the fixed CyviRelService around the file swap instead
            // of a service of their own.
            ServicesController.Stop("CyviRelService");
            FilesController.Unzip(projectName);
            FilesController.ReplaceFiles(projectName);
            ServicesController.Start("CyviRelService");
            LogsCyviRel.Write(LogLevels.Information, "UPDATE", LogTypes.Information, "UPDATE FINISH");
        }

        public string GetFtpPath(string projectName)
        {
            var projeto = ApiController.Instance.ApiClient.Projects(new[] { projectName }).FirstOrDefault();

            if (projeto == null)
            {
                throw new Exception("O projeto não foi encontrado.");
            }

            return projeto.FtpPath;
        }
    }
}
