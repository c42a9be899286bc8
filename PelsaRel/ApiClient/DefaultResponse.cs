/*
 * Envelope shape for every ApiClientHandler response: a success flag, a message, errors and a data
 * array. The initializers keep these values empty rather than null when the JSON omits those keys.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient
{
    public class DefaultResponse<T>
    {
        [JsonProperty("success")] 
        public bool Success { get; set; }
        
        [JsonProperty("message")]
        public string Message { get; set; } = string.Empty;
        
        [JsonProperty("errors")]
        public string[] Errors { get; set; } = System.Array.Empty<string>();
        
        [JsonProperty("data")]
        public T[] Data { get; set; } = System.Array.Empty<T>();
    }

    /// <summary>
    /// Non-generic form used where only Success or Errors are read and Data is left as strings.
    /// </summary>
    public class DefaultResponse : DefaultResponse<string>
    {

    }
}
