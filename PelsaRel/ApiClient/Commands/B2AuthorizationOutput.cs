/*
 * Deserialization target for a B2 authorization response: the API and download base URLs, the
 * authorization token, and the nested allowed bucket data.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class B2AuthorizationOutput
    {
        [JsonProperty("apiUrl")]
        public string? ApiUrl { get; set; }
        [JsonProperty("authorizationToken")]
        public string? Token { get; set; }
        [JsonProperty("downloadUrl")]
        public string? DownloadUrl { get; set; }
        [JsonProperty("allowed")]
        public B2AllowedAuthorizationOutput? AllowedProperties { get; set; }
    }
}
