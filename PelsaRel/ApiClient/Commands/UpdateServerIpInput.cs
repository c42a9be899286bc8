/*
 * Request updating a server's IP address, in which only "ip" is serialized.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class UpdateServerIpInput : ServerInput
    {
        /// <summary>
        /// Also JsonIgnore, unlike the Id getters in sibling requests, so the server id never
        /// enters this body.
        /// </summary>
        [JsonIgnore]
        public string? Id => ServerId;


        [JsonProperty("ip")]
        public string? Ip { get; private set; }


        public UpdateServerIpInput SetServerId(string value)
        {
            ServerId = value;
            return this;
        }

        public UpdateServerIpInput SetServerIp(string value)
        {
            Ip = value;
            return this;
        }
    }
}
