/*
 * Request recording when a server was last checked.
 */
using Newtonsoft.Json;
using System;

namespace PelsaRel.ApiClient.Commands
{
    public class UpdateLastCheckInput : ServerInput
    {
        /// <summary>
        /// Exposes the inherited JsonIgnore ServerId so it is serialized as "id" next to lastCheck.
        /// </summary>
        [JsonProperty("id")]
        public string? Id => ServerId;

        /// <summary>
        /// Non-nullable, so without SetLastCheck it carries default(DateTime).
        /// </summary>
        [JsonProperty("lastCheck")]

        public DateTime LastCheck { get; set; }

        public UpdateLastCheckInput SetServerId(string value)
        {
            ServerId = value;
            return this;
        }

        public UpdateLastCheckInput SetLastCheck(DateTime value)
        {
            LastCheck = value;
            return this;
        }
    }
}
