/*
 * Request for removing a scheduled update. The scheduled id goes out as "scheduledId" and can also
 * be set directly through its public setter, while the inherited ServerId is not serialized.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class RemoveScheduledUpdateInput : ServerInput
    {
        [JsonProperty("scheduledId")]
        public string? ScheduledId { get; set; }

        public RemoveScheduledUpdateInput SetServerId(string value)
        {
            ServerId = value;
            return this;
        }

        public RemoveScheduledUpdateInput SetScheduledId(string value)
        {
            ScheduledId = value;
            return this;
        }
    }
}
