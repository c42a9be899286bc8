/*
 * Deserialization target for one project on a server. It holds the same fields that
 * AddProjectInput sends, plus the client project id, the current hash and a status flag.
 */
using Newtonsoft.Json;
using System;

namespace PelsaRel.ApiClient.Commands
{
    public class ServerProjectItemOutput
    {
        /// <summary>
        /// Read from "clientProjectId", the same key that RemoveProjectInput,
        /// UpdateDatabaseProjectInput and UpdateVersionProjectInput write.
        /// </summary>
        [JsonProperty("clientProjectId")]

        public string? ClientProjectId { get; set; }

        [JsonProperty("type")]
        public string? Type { get; set; }

        [JsonProperty("projectID")]

        public string? ProjectId { get; set; }

        [JsonProperty("directoryPath")]

        public string? DirectoryPath { get; set; }

        [JsonProperty("dataBase")]
        public string? Database { get; set; }

        [JsonProperty("currentVersion")]
        public string? CurrentVersion { get; set; }

        /// <summary>
        /// Non-nullable, so a missing key leaves default(DateTime); Port and SubdomainPort likewise
        /// stay 0.
        /// </summary>
        [JsonProperty("lastUpdate")]
        public DateTime LastUpdate { get; set; }

        [JsonProperty("siteName")]
        public string? SiteName { get; set; }

        [JsonProperty("port")]
        public int Port { get; set; }

        [JsonProperty("useSubdomain")]
        public bool UseSubdomain { get; set; }

        [JsonProperty("subdomainName")]
        public string? SubdomainName { get; set; }

        [JsonProperty("subdomainPort")]
        public int SubdomainPort { get; set; }

        /// <summary>
        /// Mapped to the camel-case key "moniAddress", whereas the input classes write MoniAddress
        /// without a JsonProperty.
        /// </summary>
        [JsonProperty("moniAddress")]
        public string? MoniAddress { get; set; }

        [JsonProperty("currentHash")]
        public string? CurrentHash { get; set; }

        [JsonProperty("instanceName")]
        public string? InstanceName { get; set; }

        [JsonProperty("status")]
        public bool Status { get; set; }
    }
}
