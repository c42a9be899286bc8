/*
 * Deserialization target for the allowed block of a B2 authorization response, holding a bucket id
 * and bucket name.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class B2AllowedAuthorizationOutput
    {
        [JsonProperty("bucketId")]
        public string? BucketId { get; set; }
        [JsonProperty("bucketName")]
        public string? BucketName { get; set; }
    }
}
