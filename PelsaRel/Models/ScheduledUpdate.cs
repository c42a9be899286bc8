/*
 * Scheduled update linking a schedule id and a database id to the ids of the projects it covers.
 */
using System.Collections.Generic;

namespace PelsaRel.Models
{
    public class ScheduledUpdate
    {
        public string ScheduledId { get; set; }

        public string DatabaseId { get; set; }

        public List<string> ProjectsId { get; set; }
    }
}
