/*
 * Deserialization target for an upload URL, its authorization token and the bucket id.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class B2GetUploadUrlOutput
    {
        [JsonProperty("uploadUrl")]
        public string UploadUrl { get; set; }

        [JsonProperty("authorizationToken")]
        public string Token { get; set; }

        [JsonProperty("bucketId")]
        public string BucketId { get; set; }
    }
}
