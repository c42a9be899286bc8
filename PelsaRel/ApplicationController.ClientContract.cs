/*
 * Holds one shared set of controllers and handlers, built by Start and reached through Instancia.
 * Start publishes the instance only after the client contract is loaded and the server reports it
 * is initialized.
 */
using PelsaRel.ApiClient;
using PelsaRel.ApiClient.ApiModels.Cadunico;
using PelsaRel.Controllers.SQLite;
using PelsaRel.Models;

namespace PelsaRel
{
    public class ApplicationController
    {
        public ClientContractController Client { get; private set; }
        public ServerController Server { get; private set; }
        public ApiHandler ApiClient { get; set; }
        public ProjectHandler ProjectHandler { get; set; }

        private static ApplicationController _Instancia;

        /// <summary>
        /// Calls Start lazily on first access. When Start fails, this returns null and the next
        /// access tries again, because _Instancia is still null.
        /// </summary>
        public static ApplicationController Instancia => _Instancia != null || Start() ? _Instancia : null;

        public static bool Start()
        {
            ApplicationController applicationController = new ApplicationController();
            applicationController.ProjectHandler = new ProjectHandler();
            applicationController.ApiClient = new ApiHandler();

            applicationController.Client = new ClientContractController();
            if (applicationController.Client.ClientContract == null)
                return false;
            applicationController.Server = new ServerController();
            if (!applicationController.Server.IsInitialized)
                return false;

            ApplicationController._Instancia = applicationController;

            return true;
        }
    }
}
