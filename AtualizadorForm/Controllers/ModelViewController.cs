using AtualizadorForm.ViewModels;
using PelsaRel;
using System.Collections.Generic;
using System.Linq;

namespace AtualizadorForm.Controllers
{
    /// <summary>
    /// Builds the view models the pages bind to from the current server.
    /// </summary>
    public class ModelViewController
    {
        private static ModelViewController instancia;

        public static ModelViewController Instancia => instancia ?? (instancia = new ModelViewController());

        public List<ProjectViewModel> ProjectView { get; private set; } = new List<ProjectViewModel>();

        /// <summary>
        /// Reloads the server from the API, so versions saved elsewhere show up, and rebuilds one
        /// row per project.
        /// </summary>
        public void RefreshProjects()
        {
            var controller = ApplicationController.Instancia;
            controller.RefreshServer(controller.Server.Id);
            ProjectView = controller.Server.Projects.Select(project => new ProjectViewModel(project, controller.Server)).ToList();
        }
    }
}
