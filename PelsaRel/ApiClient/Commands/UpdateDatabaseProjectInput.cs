/*
 * Request that sets the database value for a client project on a server, sending the server id,
 * the client project id and the database.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class UpdateDatabaseProjectInput : ServerInput
    {
        /// <summary>
        /// Getter over the inherited JsonIgnore ServerId; through it the server id reaches the body
        /// as "id".
        /// </summary>
        [JsonProperty("id")]
        public string? Id => ServerId;

        [JsonProperty("clientProjectId")]
        public string? ClientProject { get; private set; }

        [JsonProperty("database")]
        public string? Database { get; set; }

        public UpdateDatabaseProjectInput SetServerId(string value)
        {
            ServerId = value;
            return this;
        }

        public UpdateDatabaseProjectInput SetClientProject(string value)
        {
            ClientProject = value;
            return this;
        }

        public UpdateDatabaseProjectInput SetDatabase(string value)
        {
            Database = value;
            return this;
        }

    }
}
