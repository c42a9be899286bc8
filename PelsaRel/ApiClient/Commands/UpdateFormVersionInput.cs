/*
 * Request reporting a server's form version. The version goes out as "formVersion", while the
 * inherited ServerId set by SetServerId is kept out of the body.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class UpdateFormVersionInput : ServerInput
    {
        [JsonProperty("formVersion")]
        public string? FormVersion { get; set; }

        public UpdateFormVersionInput SetServerId(string serverId)
        {
            ServerId = serverId;
            return this;
        }

        public UpdateFormVersionInput SetFormVersion(string formVersion)
        {
            FormVersion = formVersion;
            return this;
        }
    }
}
