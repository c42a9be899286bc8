/*
 * Deserialization target for a B2 upload reply, keeping the file id and the file name.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class B2UploadOutput
    {
        [JsonProperty("fileId")]
        public string? FileId { get; set; }
        [JsonProperty("fileName")]
        public string? FileName { get; set; }
    }
}
