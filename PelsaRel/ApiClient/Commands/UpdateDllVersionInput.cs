/*
 * Request reporting a server's DLL version. The version goes out as "dllVersion", and the
 * inherited ServerId set by SetServerId is not serialized.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class UpdateDllVersionInput : ServerInput
    {
        [JsonProperty("dllVersion")]
        public string? DllVersion { get; set; }

        public UpdateDllVersionInput SetServerId(string serverId)
        {
            ServerId = serverId;
            return this;
        }

        public UpdateDllVersionInput SetDllVersion(string dllVersion)
        {
            DllVersion = dllVersion;
            return this;
        }
    }
}
