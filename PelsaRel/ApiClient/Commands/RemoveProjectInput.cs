/*
 * Request for removing a project from a server. Only the client project id is serialized, under
 * "clientProjectId", while the inherited ServerId set by SetServerId stays out of the body.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class RemoveProjectInput : ServerInput
    {
        [JsonProperty("clientProjectId")]
        public string? ClientProject { get; private set; }

        public RemoveProjectInput SetServerId(string value)
        {
            ServerId = value;
            return this;
        }

        public RemoveProjectInput SetClientProject(string value)
        {
            ClientProject = value;
            return this;
        }
    }
}
