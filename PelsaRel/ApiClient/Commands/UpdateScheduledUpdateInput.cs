/*
 * Request carrying a scheduled update id and the ids of its completed updates; the inherited
 * ServerId stays out of the body.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelsaRel.ApiClient.Commands
{
    public class UpdateScheduledUpdateInput : ServerInput
    {
        /// <summary>
        /// Written under "scheduledUpdateId", not the "scheduledId" key used by
        /// RemoveScheduledUpdateInput and ServerScheduledUpdateItemOutput.
        /// </summary>
        [JsonProperty("scheduledUpdateId")]

        public string? ScheduledId { get; set; }
        [JsonProperty("completedUpdates")]

        public List<string>? CompletedUpdates { get; set; }

        public UpdateScheduledUpdateInput SetServerId(string serverId)
        {
            ServerId = serverId;
            return this;
        }

        public UpdateScheduledUpdateInput SetScheduledId(string scheduledId)
        {
            ScheduledId = scheduledId;
            return this;
        }

        /// <summary>
        /// Keeps the caller's list reference rather than a copy.
        /// </summary>
        public UpdateScheduledUpdateInput SetCompletedUpdates(List<string> completedUpdates)
        {
            CompletedUpdates = completedUpdates;
            return this;
        }
    }
}
