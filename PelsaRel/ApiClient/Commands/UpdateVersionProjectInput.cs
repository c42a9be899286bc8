/*
 * Request recording a new version for a client project on a server. The server id goes out as "id"
 * through the getter over the inherited ServerId, next to the client project id, the version and
 * its update time.
 */
using System;
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class UpdateVersionProjectInput : ServerInput
    {
        [JsonProperty("id")]
        public string? Id => ServerId;


        [JsonProperty("clientProjectId")]
        public string? ClientProject { get; private set; }


        [JsonProperty("currentVersion")]
        public string? CurrentVersion { get; private set; }


        /// <summary>
        /// Non-nullable, so if SetLastUpdate is skipped the body carries default(DateTime).
        /// </summary>
        [JsonProperty("lastUpdate")]
        public DateTime LastUpdate { get; private set; }

        public UpdateVersionProjectInput SetServerId(string value)
        {
            ServerId = value;
            return this;
        }

        public UpdateVersionProjectInput SetClientProject(string value)
        {
            ClientProject = value;
            return this;
        }

        public UpdateVersionProjectInput SetCurrentVersion(string value)
        {
            CurrentVersion = value;
            return this;
        }

        public UpdateVersionProjectInput SetLastUpdate(DateTime value)
        {
            LastUpdate = value;
            return this;
        }
    }
}
