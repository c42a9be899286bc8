/*
 * Deserialization target for a reply that carries only an id, read from "id".
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class ServerIdOutput
    {
        [JsonProperty("id")]
        public string? Id { get; set; }

    }
}
