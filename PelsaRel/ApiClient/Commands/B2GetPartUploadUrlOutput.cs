/*
 * Deserialization target for a part-upload URL, its authorization token and the file id.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class B2GetPartUploadUrlOutput
    {
        [JsonProperty("uploadUrl")]
        public string UploadUrl { get; set; }

        [JsonProperty("authorizationToken")]
        public string Token { get; set; }

        [JsonProperty("fileId")]
        public string FileId { get; set; }
    }
}
