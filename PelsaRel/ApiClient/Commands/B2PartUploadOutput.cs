/*
 * Deserialization target for the reply to one uploaded part of a B2 large file; every field,
 * including length and part number, is held as a nullable string.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class B2PartUploadOutput
    {
        [JsonProperty("contentLength")]
        public string? ContentLenght { get; set; }
        [JsonProperty("contentSha1")]
        public string? ContentSha1 { get; set; }
        [JsonProperty("fileId")]
        public string? FileId { get; set; }
        [JsonProperty("partNumber")]
        public string? PartNumber { get; set; }
    }
}
