/*
 * Deserialization target for a full server record: its identity and versions, databases, projects,
 * units and scheduled updates, status flags, last check time and parallelism limits. Array
 * properties read as null when their key is missing, except ScheduledUpdates.
 */
using Newtonsoft.Json;
using System;

namespace PelsaRel.ApiClient.Commands
{
    public class ServerOutput
    {
        [JsonProperty("serverId")]

        public string ServerId { get; set; } = string.Empty;

        [JsonProperty("user")]

        public string User { get; set; } = string.Empty;

        [JsonProperty("dllVersion")]
        public string DllVersion { get; set; } = string.Empty;

        [JsonProperty("formVersion")]
        public string FormVersion { get; set; } = string.Empty;

        [JsonProperty("databases")]

        public ServerDatabaseItemOutput[]? Databases { get; set; }

        [JsonProperty("projects")]

        public ServerProjectItemOutput[]? Projects { get; set; }

        [JsonProperty("units")]

        public int[]? Units { get; set; }

        [JsonProperty("serverNickname")]
        public string ServerNickname { get; set; } = string.Empty;

        /// <summary>
        /// Starts as an empty array, so callers can iterate it without a null check when the key is
        /// absent.
        /// </summary>
        [JsonProperty("ScheduledUpdates")]
        public ServerScheduledUpdateItemOutput[] ScheduledUpdates { get; set; } = Array.Empty<ServerScheduledUpdateItemOutput>();

        /// <summary>
        /// Nullable, so a server with no check recorded reads as null instead of default(DateTime).
        /// </summary>
        [JsonProperty("lastCheck")]
        public DateTime? LastCheck { get; set; }

        [JsonProperty("updaterStatus")]
        public bool UpdaterStatus { get; set; }

        [JsonProperty("guardianStatus")]
        public bool GuardianStatus { get; set; }

        [JsonProperty("internal")]
        public bool Internal { get; set; }

        [JsonProperty("maxDegreeOfParallelism")]
        public MaxDegreeOfParallelismItemOutput? MaxDegreeOfParallelism { get; set; }
    }
}
