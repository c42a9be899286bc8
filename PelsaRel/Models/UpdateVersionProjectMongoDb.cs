/*
 * Version record for one client project: its id, current version and last update time.
 */
using System;

namespace PelsaRel.Models
{
    public class UpdateVersionProjectMongoDb
    {
        public string ClientProjectId { get; set; }

        public string CurrentVersion { get; set; }

        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// Sets all three fields in one call.
        /// </summary>
        public void SetVersion(string clientProject, string currentVersion, DateTime lastUpdate)
        {
            ClientProjectId = clientProject;
            CurrentVersion = currentVersion;
            LastUpdate = lastUpdate;
        }
    }
}
