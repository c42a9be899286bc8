/*
 * Optional parallelism limits for project updates and tasks; Server.SetMaxDegree replaces null
 * with 1.
 */
namespace PelsaRel.Models
{
    public class MaxDegreeOfParallelism
    {
        public int? ProjectUpdate { get; set; }

        public int? Task { get; set; }
    }
}
