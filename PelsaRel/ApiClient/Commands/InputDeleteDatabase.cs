/*
 * Request for deleting a database: the database id is serialized as "id", while the server id set
 * through SetServerId is inherited as JsonIgnore and stays out of the body.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class InputDeleteDatabase : ServerInput
    {
        [JsonProperty("id")]
        public string? Id { get; private set; }

        public InputDeleteDatabase SetServerId(string value)
        {
            ServerId = value;
            return this;
        }

        public InputDeleteDatabase SetId(string value)
        {
            Id = value;
            return this;
        }
    }
}
