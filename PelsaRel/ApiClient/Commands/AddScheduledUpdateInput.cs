/*
 * Fluent builder for the scheduled-update payload. Each method assigns one field and returns the
 * same instance; AddScheduledUpdate sends ScheduledId and ServerId as headers as well as in the
 * body.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class AddScheduledUpdateInput : ServerInput
    {
        [JsonProperty("scheduledId")]
        public string ScheduledId { get; private set; }

        [JsonProperty("databaseId")]
        public string DatabaseId { get; private set; }

        [JsonProperty("projectIds")]
        public List<string> ProjectIds { get; private set; }

        public AddScheduledUpdateInput SetServerId(string value)
        {
            this.ServerId = value;
            return this;
        }

        public AddScheduledUpdateInput AddDatabaseId(string databaseId)
        {
            this.DatabaseId = databaseId;
            return this;
        }

        /// <summary>
        /// Stores the caller's list reference, so later changes to that list appear in the payload.
        /// Without this call ProjectIds stays null.
        /// </summary>
        public AddScheduledUpdateInput AddProjectIds(List<string> projectIds)
        {
            this.ProjectIds = projectIds;
            return this;
        }

        public AddScheduledUpdateInput AddScheduledId(string scheduledId)
        {
            this.ScheduledId = scheduledId;
            return this;
        }
    }
}
