using PelsaRel.ApiClient;
using PelsaRel.Constantes;
using PelsaRel.Functions;
using System.Configuration;

namespace PelsaRel.Models
{
    /// <summary>
    /// Lazily created singleton that points the API client at development or production, depending
    /// on the access environment. The "ApiUrl" setting of the program's config replaces both.
    /// </summary>
    public class ApiController
    {

        private static ApiController instance;
        public ApiClientHandler ApiClient { get; }

        #region :: Links ::

        // Endpoint PRODUÇÃO
        private const string prodUrl = "https://api.updates-host.example";

        // Endpoint - Desenvolvimento
        private const string devUrl = "http://api.dev.updates-host.example";
        #endregion

        protected ApiController()
        {
            // DESENVOLVIMENTO
            if (AmbienteAcesso.ValidarAmbienteAcessoInterno())
            {
                ApiClient = new ApiClientHandler(ConfigurationManager.AppSettings["ApiUrl"] ?? devUrl, "");
                return;
            }

            ApiClient = new ApiClientHandler(ConfigurationManager.AppSettings["ApiUrl"] ?? prodUrl, "");
        }

        public static ApiController Instance 
        { 
            get
            {
                // Not synchronized, so concurrent first calls may create more than one instance.
                // The last one assigned wins.
                var newInstance = instance ?? new ApiController();
                instance = newInstance;
                return newInstance;
            } 
        }

        public string GetStatus()
        {
            return ApiClient.ApiEstaOnline() ? ApiStatus.Online : ApiStatus.Offline;
        }
    }
}
