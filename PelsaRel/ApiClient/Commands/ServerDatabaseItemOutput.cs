/*
 * Deserialization target for one database registered on a server, including its connection user
 * and password, unit numbers, optional backup settings and a status flag.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class ServerDatabaseItemOutput
    {
        /// <summary>
        /// The string properties start as empty strings, so a key absent from the JSON leaves ""
        /// rather than null.
        /// </summary>
        [JsonProperty("databaseId")]

        public string DatabaseId { get; set; } = string.Empty;

        [JsonProperty("server")]

        public string Server { get; set; } = string.Empty;

        [JsonProperty("name")]

        public string Name { get; set; } = string.Empty;

        [JsonProperty("user")]

        public string User { get; set; } = string.Empty;

        [JsonProperty("password")]
        public string Password { get; set; } = string.Empty;

        [JsonProperty("units")]

        public int[]? Units { get; set; }

        [JsonProperty("BackupSettings")]
        public ServerBackupSettingsItemOutput? BackupSettings { get; set; }

        [JsonProperty("Status")]
        public bool Status { get; set; }
        
    }
}
