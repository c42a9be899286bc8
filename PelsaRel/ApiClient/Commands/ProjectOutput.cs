/*
 * Deserialization target for a project returned by the API: its id read from "projectId", its
 * version, its FTP path and an optional publication history array.
 */
using Newtonsoft.Json;
using System;

namespace PelsaRel.ApiClient.Commands
{
    public class ProjectOutput
    {
        [JsonProperty("projectId")]
        public string? Id { get; set; }

        [JsonProperty("version")]
        public string? Version { get; set; }

        [JsonProperty("ftpPath")]
        public string? FtpPath { get; set; }

        [JsonProperty("publicationHistory")]
        public ProjectPublicationHistoryOutput[]? PublicationHistory { get; set; }
    }
}
