/*
 * Base for per-server requests; ServerId can be set only by subclasses and is never serialized
 * under this name.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class ServerInput
    {
        [JsonIgnore]
        public string? ServerId { get; protected set; }
    }
}
