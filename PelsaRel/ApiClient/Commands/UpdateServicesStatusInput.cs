/*
 * Request reporting the updater and guardian status flags for a server, with the server id sent
 * under "id" through a getter over the inherited ServerId.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class UpdateServicesStatusInput : ServerInput
    {

        [JsonProperty("id")]
        public string? Id => ServerId;

        /// <summary>
        /// Both flags are non-nullable, so a flag not set through its Set method is sent as false.
        /// </summary>
        [JsonProperty("updaterStatus")]
        public bool UpdaterStatus { get; private set; }

        [JsonProperty("guardianStatus")]
        public bool GuardianStatus { get; private set; }

        public UpdateServicesStatusInput SetServerId(string value)
        {
            ServerId = value;
            return this;
        }

        public UpdateServicesStatusInput SetUpdaterStatus(bool value)
        {
            UpdaterStatus = value;
            return this;
        }

        public UpdateServicesStatusInput SetGuardianStatus(bool value)
        {
            GuardianStatus = value;
            return this;
        }
    }
}
