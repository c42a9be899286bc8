/*
 * Request body for adding a backup configuration to a server. Each Set method assigns one property
 * and returns the same instance, so calls chain in any order and a repeated call overwrites the
 * earlier value. ServerId comes from ServerInput and stays out of the JSON, while the other
 * properties are serialized.
 */
using PelsaRel.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelsaRel.ApiClient.Commands
{
    public class AddBackupConfigInput : ServerInput
    {
        /// <summary>
        /// Has no JsonProperty, so under Newtonsoft's default contract resolver it is written under
        /// its C# name.
        /// </summary>
        public string? DataBaseId { get; set; }

        [JsonProperty("directory")]
        public string? Directory { get; private set; }

        [JsonProperty("tempDirectory")]
        public string? TempDirectory { get; private set; }

        [JsonProperty("schedules")]
        public List<BackupSchedule>? Schedules { get; private set; }

        public AddBackupConfigInput SetServerId(string value)
        {
            ServerId = value;
            return this;
        }

        public AddBackupConfigInput SetIdDataBase(string value)
        {
            DataBaseId = value;
            return this;
        }

        public AddBackupConfigInput SetBackupFolder(string value)
        {
            Directory = value;
            return this;
        }

        public AddBackupConfigInput SetFileFolder(string value)
        {
            TempDirectory = value;
            return this;
        }

        public AddBackupConfigInput SetBackupSchedule(List<BackupSchedule> value)
        {
            Schedules = value;
            return this;
        }
    }
}
