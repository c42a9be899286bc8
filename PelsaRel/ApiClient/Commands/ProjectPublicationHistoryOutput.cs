/*
 * One entry in a project's publication history, read from JSON: the date, the version and the
 * user.
 */
using Newtonsoft.Json;
using System;

namespace PelsaRel.ApiClient.Commands
{
    public class ProjectPublicationHistoryOutput
    {
        [JsonProperty("date")]
        public DateTime Date { get; set; }

        [JsonProperty("version")]
        public string? Version { get; set; }

        [JsonProperty("user")]
        public string? User { get; set; }
    }
}
