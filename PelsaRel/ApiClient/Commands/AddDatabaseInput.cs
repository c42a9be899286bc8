/*
 * Fluent builder for the payload sent by ApiClientHandler.AddDataBase. Each setter assigns one
 * field and returns the same instance, so calls can be chained, and the JsonProperty attributes
 * fix the JSON key names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelsaRel.ApiClient.Commands
{
    public class AddDatabaseInput : ServerInput
    {

        public AddDatabaseInput()
        {
            // The list is created here so AddUnidades can append without a null check.
            Unidades = new List<int>();
        }

        [JsonProperty("server")]
        public string Server { get; private set; }

        [JsonProperty("name")]
        public string Name { get; private set; }

        [JsonProperty("user")]
        public string User { get; private set; }

        [JsonProperty("password")]
        public string Password { get; private set; }

        [JsonProperty("units")]
        public List<int> Unidades { get; private set; }

        /// <summary>
        /// Sets the inherited ServerId, which AddDataBase also sends as the serverId header.
        /// </summary>
        public AddDatabaseInput SetServerId(string value)
        {
            this.ServerId = value;
            return this;
        }

        public AddDatabaseInput SetServer(string value)
        {
            this.Server = value;
            return this;
        }

        public AddDatabaseInput SetName(string value)
        {
            this.Name = value;
            return this;
        }

        public AddDatabaseInput SetUser(string value)
        {
            this.User = value;
            return this;
        }

        public AddDatabaseInput SetPassword(string value)
        {
            this.Password = value;
            return this;
        }

        /// <summary>
        /// Repeated calls accumulate units and keep duplicates. A null sequence makes AddRange
        /// throw.
        /// </summary>
        public AddDatabaseInput AddUnidades(IEnumerable<int> value)
        {
            this.Unidades.AddRange(value);
            return this;
        }
    }
}
