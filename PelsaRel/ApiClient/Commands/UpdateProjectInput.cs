/*
 * Request body for changing a project on a server. It is built like AddProjectInput but also
 * carries the client project id and a status flag. Each Set method assigns one property and
 * returns this, so calls chain in any order and a later call overwrites an earlier one. The
 * inherited ServerId stays out of the JSON. With default serializer settings every other property
 * is written, so anything not set goes out as its type default.
 */
using Newtonsoft.Json;
using System;

namespace PelsaRel.ApiClient.Commands
{
    public class UpdateProjectInput : ServerInput
    {
        [JsonProperty("type")]
        public string? Type { get; private set; }

        /// <summary>
        /// Serialized under "clientProjectID" with a capital ID, which differs from the
        /// "clientProjectId" key that the other project requests write.
        /// </summary>
        [JsonProperty("clientProjectID")]
        public string? ClientProjectId { get; private set; }

        [JsonProperty("projectID")]
        public string? ProjectId { get; private set; }

        [JsonProperty("directoryPath")]
        public string? DirectoryPath { get; private set; }

        [JsonProperty("dataBase")]
        public string? Database { get; private set; }

        [JsonProperty("currentVersion")]
        public string? CurrentVersion { get; private set; }

        /// <summary>
        /// Non-nullable, so without SetLastUpdate the body carries default(DateTime) rather than
        /// omitting the key; Port, SubdomainPort, UseSubdomain and Status likewise fall back to 0
        /// or false.
        /// </summary>
        [JsonProperty("lastUpdate")]
        public DateTime LastUpdate { get; private set; }

        [JsonProperty("siteName")]
        public string? SiteName { get; private set; }

        [JsonProperty("port")]
        public int Port { get; private set; }

        [JsonProperty("useSubdomain")]
        public bool UseSubdomain { get; private set; }

        [JsonProperty("subdomainName")]
        public string? SubdomainName { get; private set; }

        [JsonProperty("subdomainPort")]
        public int SubdomainPort { get; private set; }

        [JsonProperty("instanceName")]
        public string? InstanceName { get; private set; }

        [JsonProperty("status")]
        public bool Status { get; private set; }

        /// <summary>
        /// Has no JsonProperty, so under Newtonsoft's default contract resolver it is written as
        /// "MoniAddress", not in camel case.
        /// </summary>
        public string? MoniAddress { get; private set; }

        public UpdateProjectInput SetServerId(string value)
        {
            ServerId = value;
            return this;
        }

        /// <summary>
        /// Assigns Type just as SetType does; if both are called, the later one wins.
        /// </summary>
        public UpdateProjectInput SetTipo(string value)
        {
            Type = value;
            return this;
        }

        public UpdateProjectInput SetClientProjectId(string value)
        {
            ClientProjectId = value;
            return this;
        }

        public UpdateProjectInput SetProjectId(string value)
        {
            ProjectId = value;
            return this;
        }

        public UpdateProjectInput SetDirectoryPath(string value)
        {
            DirectoryPath = value;
            return this;
        }

        public UpdateProjectInput SetDatabase(string value)
        {
            Database = value;
            return this;
        }

        public UpdateProjectInput SetCurrentVersion(string value)
        {
            CurrentVersion = value;
            return this;
        }

        public UpdateProjectInput SetLastUpdate(DateTime value)
        {
            LastUpdate = value;
            return this;
        }

        public UpdateProjectInput SetSiteName(string value)
        {
            SiteName = value;
            return this;
        }

        public UpdateProjectInput SetPort(int value)
        {
            Port = value;
            return this;
        }

        /// <summary>
        /// Only sets the flag; SubdomainName and SubdomainPort keep whatever they were given, or
        /// their defaults.
        /// </summary>
        public UpdateProjectInput SetUseSubdomain(bool value)
        {
            UseSubdomain = value;
            return this;
        }

        public UpdateProjectInput SetSubdomainName(string value)
        {
            SubdomainName = value;
            return this;
        }

        public UpdateProjectInput SetSubdomainPort(int value)
        {
            SubdomainPort = value;
            return this;
        }

        public UpdateProjectInput SetInstanceName(string value)
        {
            InstanceName = value;
            return this;
        }

        /// <summary>
        /// Status is serialized on every request, so leaving this call out sends false.
        /// </summary>
        public UpdateProjectInput SetStatus(bool value)
        {
            Status = value;
            return this;
        }

        public UpdateProjectInput SetMoniAddress(string value)
        {
            MoniAddress = value;
            return this;
        }

        /// <summary>
        /// Makes the same assignment as SetTipo.
        /// </summary>
        public UpdateProjectInput SetType(string value)
        {
            Type = value;
            return this;
        }
    }
}
