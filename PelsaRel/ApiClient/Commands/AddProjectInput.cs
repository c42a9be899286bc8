/*
 * Request body for adding a project to a server, built fluently: each Set method writes one
 * property and returns this, so a chain such as
 * SetServerId(...).SetPort(80).SetUseSubdomain(false) fills it in any order. Only ServerId,
 * inherited from ServerInput, is kept out of the JSON. With default serializer settings every
 * other property is written, so a value never set goes out as its type default.
 */
using Newtonsoft.Json;
using System;

namespace PelsaRel.ApiClient.Commands
{
    public class AddProjectInput: ServerInput
    {
        [JsonProperty("type")]
        public string? Type { get; private set; }

        [JsonProperty("projectID")]
        public string? ProjectId { get; private set; }

        [JsonProperty("directoryPath")]
        public string? DirectoryPath { get; private set; }

        [JsonProperty("dataBase")]
        public string? Database { get; private set; }

        [JsonProperty("currentVersion")]
        public string? CurrentVersion { get; private set; }

        /// <summary>
        /// Non-nullable, so if SetLastUpdate is never called the body carries default(DateTime),
        /// not null or an absent key.
        /// </summary>
        [JsonProperty("lastUpdate")]
        public DateTime LastUpdate { get; private set; }

        [JsonProperty("siteName")]
        public string? SiteName { get; private set; }

        /// <summary>
        /// Stays 0 when SetPort is not called, and SubdomainPort behaves the same way.
        /// </summary>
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

        /// <summary>
        /// Carries no JsonProperty, so under Newtonsoft's default contract resolver it is written
        /// with its C# name MoniAddress instead of a camel-case key.
        /// </summary>
        public string? MoniAddress { get; private set; }

        public AddProjectInput SetServerId(string value)
        {
            ServerId = value;
            return this;
        }

        /// <summary>
        /// Writes the same Type property as SetProjectType; when both are called, the later call
        /// decides the value sent.
        /// </summary>
        public AddProjectInput SetTipo(string value)
        {
            Type = value;
            return this;
        }

        public AddProjectInput SetProjectId(string value)
        {
            ProjectId = value;
            return this;
        }

        public AddProjectInput SetDirectoryPath(string value)
        {
            DirectoryPath = value;
            return this;
        }

        public AddProjectInput SetDatabase(string value)
        {
            Database = value;
            return this;
        }

        public AddProjectInput SetCurrentVersion(string value)
        {
            CurrentVersion = value;
            return this;
        }

        public AddProjectInput SetLastUpdate(DateTime value)
        {
            LastUpdate = value;
            return this;
        }

        public AddProjectInput SetSiteName(string value)
        {
            SiteName = value;
            return this;
        }

        public AddProjectInput SetPort(int value)
        {
            Port = value;
            return this;
        }

        /// <summary>
        /// Only records the flag; nothing here clears SubdomainName or SubdomainPort when it is
        /// false, so those values are sent as they stand.
        /// </summary>
        public AddProjectInput SetUseSubdomain(bool value)
        {
            UseSubdomain = value;
            return this;
        }

        public AddProjectInput SetSubdomainName(string value)
        {
            SubdomainName = value;
            return this;
        }

        public AddProjectInput SetSubdomainPort(int value)
        {
            SubdomainPort = value;
            return this;
        }

        public AddProjectInput SetInstanceName(string value)
        {
            InstanceName = value;
            return this;
        }

        public AddProjectInput SetMoniAddress(string value)
        {
            MoniAddress = value;
            return this;
        }

        /// <summary>
        /// Has the same effect as SetTipo, since both assign Type.
        /// </summary>
        public AddProjectInput SetProjectType(string value)
        {
            Type = value;
            return this;
        }
    }
}
