/*
 * Chooses one handler per project from its type and then forwards every operation to that handler,
 * always passing the project given at construction. A caller builds one factory per project and
 * calls whichever operation it needs.
 */
using PelsaRel.Constantes;
using PelsaRel.Enums;
using PelsaRel.Models;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PelsaRel.Handlers
{
    /// <summary>
    /// Picks the handler for the project's type (API sites, desktop applications kept in the
    /// client's database, or the plain file handler for the rest) and runs it with that project.
    /// </summary>
    public class ProjectHandlerFactory
    {
        private readonly ClientProject project;
        /// <summary>
        /// Fixed for the factory's lifetime. A later change of the project's ProjectID does not
        /// switch the handler.
        /// </summary>
        private readonly IClientProjectHandler<ClientProject> handler;

        public ProjectHandlerFactory(Server server, ClientProject project)
        {
            this.project = project;
            // A ProjectID with no known type makes GetType give null, which falls to the default
            // file handler.
            switch (ClientProjectsTypes.GetType(project.ProjectID)?.Type)
            {
                case ProjectTypes.API:
                    handler = new APIClientProjectHandler();
                    break;
                case ProjectTypes.DESKTOP_APPLICATION:
                    handler = new DesktopApplicationProjectHandler();
                    break;
                default:
                    handler = new ClientProjectHandler();
                    break;
            }
        }

        public bool IsUpdated() => handler.IsUpdated(project);

        public string GetInstalledVersion() => handler.GetInstalledVersion(project);

        public string Details() => handler.Details(project);

        /// <summary>
        /// The callbacks are passed through unchanged. The progress callback may be null, and it is
        /// then up to the handler whether to report anything.
        /// </summary>
        public void Install(Action<bool, string> finishEvent, Action<string, int> progress = null)
            => handler.Install(project, finishEvent, progress);

        public void Update(Action<bool, string> finishEvent, Action<string, int> progress = null)
            => handler.Update(project, finishEvent, progress);

        public Task<bool> UpdateAsync(CancellationToken cancellationToken = default)
            => handler.UpdateAsync(project, cancellationToken);

        public bool ReInstall() => handler.ReInstall(project);

        public void Uninstall() => handler.Uninstall(project);

        public void Edit(Action<bool, string> finishEvent, Action<string, int> progress = null)
            => handler.Edit(project, finishEvent, progress);

        /// <summary>
        /// The flag is passed to the handler as given, and its boolean result is returned
        /// unchanged.
        /// </summary>
        public bool AfterEdit(bool updateDatabase) => handler.AfterEdit(project, updateDatabase);
    }
}
