/*
 * Request body recording a backup, filled through chained Set methods that each return this. It
 * does not derive from ServerInput but declares its own publicly settable ServerId marked
 * JsonIgnore. As a result, only the database id, execution time, executor and file path are
 * serialized.
 */
using Newtonsoft.Json;
using System;

namespace PelsaRel.ApiClient.Commands
{
    public class NewBackupInput
    {
        [JsonIgnore]
        public string? ServerId { get; set; }

        [JsonProperty("databaseId")]
        public string? DataBaseId { get; private set; }

        /// <summary>
        /// Non-nullable, so without SetExecutedAt the body carries default(DateTime).
        /// </summary>
        [JsonProperty("executedAt")]
        public DateTime ExecutedAt { get; private set; }

        [JsonProperty("executedBy")]
        public string? ExecutedBy { get; private set; }

        [JsonProperty("filePath")]
        public string? FilePath { get; private set; }

        public NewBackupInput SetServerId(string value)
        {
            ServerId = value;
            return this;
        }

        public NewBackupInput SetDataBaseId(string value)
        {
            DataBaseId = value;
            return this;
        }

        public NewBackupInput SetExecutedAt(DateTime value)
        {
            ExecutedAt = value;
            return this;
        }

        public NewBackupInput SetExecutedBy(string? value)
        {
            ExecutedBy = value;
            return this;
        }

        public NewBackupInput SetFilePath(string? value)
        {
            FilePath = value;
            return this;
        }
    }
}
