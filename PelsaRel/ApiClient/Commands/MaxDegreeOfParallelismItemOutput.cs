/*
 * Deserialization target for per-server parallelism limits; both values are nullable ints, so a
 * missing key reads as null rather than 0.
 */
using Newtonsoft.Json;

namespace PelsaRel.ApiClient.Commands
{
    public class MaxDegreeOfParallelismItemOutput
    {

        [JsonProperty("projectUpdate")]
        public int? ProjectUpdate { get; set; }

        [JsonProperty("task")]
        public int? Task { get; set; }
    }
}
