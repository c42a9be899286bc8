/*
 * Deserialization target for the reply that starts a B2 large file, keeping only its fileId.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class B2StartLargFileOutput
    {
        [JsonProperty("fileId")]
        public string? FileId { get; set; }
    }
}
