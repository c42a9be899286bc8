/*
 * Deserialization target for one scheduled update: its id, the database id and the list of project
 * ids. ProjectsId has no initializer, so it is null when the key is missing.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelsaRel.ApiClient.Commands
{
    public class ServerScheduledUpdateItemOutput
    {
        [JsonProperty("scheduledId")]
        public string? ScheduledId { get; set; }

        [JsonProperty("databaseId")]
        public string? DatabaseId { get; set; }

        [JsonProperty("projectsId")]
        public List<string> ProjectsId { get; set; }
    }
}
