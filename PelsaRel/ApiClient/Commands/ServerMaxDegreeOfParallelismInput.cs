/*
 * Builds the JSON body for setting a server's task and project parallelism limits. Each Set method
 * assigns one value and returns the same instance, so calls can be chained.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class ServerMaxDegreeOfParallelismInput : ServerInput
    {
        /// <summary>
        /// Exposes the inherited ServerId under "serverId". It has no setter, so only SetServerId
        /// changes it.
        /// </summary>
        [JsonProperty("serverId")]
        public string Id { get { return this.ServerId; } }

        /// <summary>
        /// Both limits are non-nullable ints, so a limit that is never set is serialized as 0.
        /// </summary>
        [JsonProperty("maxDegreeOfParallelismTask")]
        public int MaxDegreeOfParallelismTask { get; set; }

        [JsonProperty("maxDegreeOfParallelismProject")]
        public int MaxDegreeOfParallelismProject { get; set; }

        public ServerMaxDegreeOfParallelismInput SetServerId(string value)
        {
            this.ServerId = value;
            return this;
        }

        public ServerMaxDegreeOfParallelismInput SetMaxDegreeOfParallelismTask(int value)
        {
            this.MaxDegreeOfParallelismTask = value;
            return this;
        }

        public ServerMaxDegreeOfParallelismInput SetMaxDegreeOfParallelismProject(int value)
        {
            this.MaxDegreeOfParallelismProject = value;
            return this;
        }
    }
}
