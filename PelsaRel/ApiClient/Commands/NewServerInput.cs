/*
 * Request body for registering a new server, built with chained methods that return this. The
 * constructor gives Units an empty list, Internal null and User an empty string, so none of these
 * three is null unless set so later. DllVersion stays null until SetDllVersion is called.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelsaRel.ApiClient.Commands
{
    public class NewServerInput
    {
        public NewServerInput()
        {
            Units = new List<int>();
            Internal = default;
            User = string.Empty;
        }

        [JsonProperty("units")]

        public List<int> Units { get; private set; }

        [JsonProperty("internal")]
        public bool? Internal { get; private set; }

        [JsonProperty("user")]
        public string User { get; private set; }

        [JsonProperty("dllVersion")]
        public string? DllVersion { get; private set; }

        /// <summary>
        /// Appends rather than replaces, so repeated calls accumulate units and keep duplicates.
        /// List.AddRange throws ArgumentNullException on a null collection.
        /// </summary>
        public NewServerInput AddUnits(IEnumerable<int> collection)
        {
            Units.AddRange(collection);
            return this;
        }

        public NewServerInput SetInternal(bool? value)
        {
            Internal = value;
            return this;
        }

        public NewServerInput SetUser(string value)
        {
            User = value;
            return this;
        }

        public NewServerInput SetDllVersion(string dllVersion)
        {
            DllVersion = dllVersion;
            return this;
        }
    }
}
