/*
 * Request body that sets a server's nickname.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class ServerNicknameInput : ServerInput
    {
        /// <summary>
        /// Read-only mirror of the inherited ServerId, which is JsonIgnore; this getter is what
        /// puts the server id into the body, under the key "serverId".
        /// </summary>
        [JsonProperty("serverId")]
        public string? Id => ServerId;

        [JsonProperty("nickname")]

        public string? Nickname { get; set; }

        public ServerNicknameInput SetServerId(string value)
        {
            ServerId = value;
            return this;
        }
        public ServerNicknameInput SetNickname(string value)
        {
            Nickname = value;
            return this;
        }
    }
}
