/*
 * Deserialization target for a database's backup settings, which can be turned into a
 * BackupSettings model.
 */
using PelsaRel.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelsaRel.ApiClient.Commands
{
    public class ServerBackupSettingsItemOutput
    {
        [JsonProperty("directory")]
        public string? Directory { get; set; }

        [JsonProperty("tempDirectory")]
        public string? TempDirectory { get; set; }

        [JsonProperty("schedules")]
        public List<BackupSchedule>? Schedules { get; set; }

        /// <summary>
        /// Replaces missing values before building the model: a null directory or temp directory
        /// becomes "" and null schedules become a new empty list.
        /// </summary>
        public BackupSettings GetBackupSettings() 
        {
            return new BackupSettings(Directory ?? "" , TempDirectory ?? "", Schedules ?? new List<BackupSchedule>() );
        }
    }
}
