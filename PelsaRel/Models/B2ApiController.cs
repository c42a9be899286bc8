/*
 * Exposes one shared B2ClientHandler through a lazily created singleton whose constructor is
 * protected.
 */
using Newtonsoft.Json;
using System.IO.Compression;

namespace PelsaRel.Models
{
    public class B2ApiController
    {
        public ApiClient.B2ClientHandler B2Client { get; }

        private static B2ApiController instance;
        public static B2ApiController Instance => instance ?? (instance = new B2ApiController());

        protected B2ApiController()
        {
            B2Client = new ApiClient.B2ClientHandler();

        }
    }
}
