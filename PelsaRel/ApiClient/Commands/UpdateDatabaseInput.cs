/*
 * Request for changing a database entry, filled through chained Set methods that each return this.
 * It does not derive from ServerInput. Instead it carries its own ServerId and DatabaseId, both
 * JsonIgnore and publicly settable, so they stay out of the body. The remaining properties have no
 * JsonProperty, so under Newtonsoft's default contract resolver they are written under their C#
 * names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelsaRel.ApiClient.Commands
{
    public class UpdateDatabaseInput
    {
        [JsonIgnore]

        public string? ServerId { get; set; }

        [JsonIgnore]

        public string? DatabaseId { get; set; }

        public string? Server { get; set; }

        public string? Name { get; set; }

        public string? DatabaseNickName { get; set; }

        public string? User { get; set; }

        public string? Password { get; set; }

        /// <summary>
        /// SetUnits stores the caller's list reference, so changes to that list made before
        /// serialization are included in the body.
        /// </summary>
        public List<int>? Units { get; set; }

        /// <summary>
        /// Non-nullable, so false is sent when SetStatus is not called.
        /// </summary>
        public bool Status { get; set; }

        public UpdateDatabaseInput SetServerId(string value)
        {
            ServerId = value;
            return this;
        }

        public UpdateDatabaseInput SetDatabaseId(string value)
        {
            DatabaseId = value;
            return this;
        }

        public UpdateDatabaseInput SetServer(string value)
        {
            Server = value;
            return this;
        }

        public UpdateDatabaseInput SetName(string value)
        {
            Name = value;
            return this;
        }

        public UpdateDatabaseInput SetDatabaseNickName(string value)
        {
            DatabaseNickName = value;
            return this;
        }

        public UpdateDatabaseInput SetUser(string value)
        {
            User = value;
            return this;
        }

        public UpdateDatabaseInput SetPassword(string value)
        {
            Password = value;
            return this;
        }

        public UpdateDatabaseInput SetUnits(List<int> value)
        {
            Units = value;
            return this;
        }

        public UpdateDatabaseInput SetStatus(bool value)
        {
            Status = value;
            return this;
        }
    }
}
