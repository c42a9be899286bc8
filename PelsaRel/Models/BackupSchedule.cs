/*
 * Holds one weekly backup slot, a day of the week plus a time kept as Unix seconds, which
 * GetBackupTime turns back into local time.
 */
using System;

namespace PelsaRel.Models
{
    public class BackupSchedule
    {
        public DayOfWeek BackupDay { get; private set; }
        public long BackupTime { get; private set; }

        protected BackupSchedule() { } // ------- Construtor OBRIGATÓRIO -------

        public BackupSchedule(DayOfWeek BackupDay, long BackupTime)
        {
            this.BackupDay = BackupDay;
            this.BackupTime = BackupTime;
        }

        public DateTime GetBackupTime()
        {
            // DateTime's ToLocalTime treats this unspecified-kind value as UTC, so the stored
            // seconds return to the local clock time they were built from.
            System.DateTime dtDateTime = new DateTime(1970, 1, 1);
            dtDateTime = dtDateTime.AddSeconds(BackupTime);
            return dtDateTime.ToLocalTime();
        }

    }
}
