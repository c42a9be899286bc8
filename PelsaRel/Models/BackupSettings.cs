/*
 * Keeps the backup folders and the weekly schedule of one database. SetValues parses
 * comma-separated hour and day lists into BackupSchedule entries, and SchedulesToString renders
 * them grouped by day. The Clear methods and SetValues return the same instance for chaining.
 */
using PelsaRel.Functions;
using PelsaRel.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelsaRel.Models
{
    public class BackupSettings
    {
        public string Directory { get; private set; } = string.Empty;
        public string TempDirectory { get; private set; } = string.Empty;
        public BackupSettings()
        {
            BackupSchedules = new List<BackupSchedule>();
        }

        public BackupSettings(string Directory, string TempDirectory, List<BackupSchedule> BackupSchedules)
        {
            this.Directory = Directory;
            this.TempDirectory = TempDirectory;
            this.BackupSchedules = BackupSchedules;

        }

        public List<BackupSchedule> BackupSchedules { get; private set; }

        /// <summary>
        /// The schedules are replaced only when both lists are non-empty, and even then they are
        /// added to the existing entries; call ClearSchedules first to replace them.
        /// </summary>
        public BackupSettings SetValues(string Directory, string TempDirectory, string backupDay, string backupHour)
        {
            this.Directory = Directory;
            this.TempDirectory = TempDirectory;
            if (!string.IsNullOrEmpty(backupDay) && !string.IsNullOrEmpty(backupHour))
            {
                SetBackupSchedules(backupHour, backupDay);
            }

            return this;
        }
        /// <summary>
        /// Builds the cross product of hours and days: hours "8,20" with days "1,3" give four
        /// schedules.
        /// </summary>
        private void SetBackupSchedules(string backupHour, string backupDay)
        {
            string[] backupDayArray = backupDay.Split(',');
            foreach (var backupHourElement in backupHour.Split(','))
            {
                foreach (var backupDayElement in backupDayArray)
                {
                    // Every hour is placed on the same fixed base day; only its time of day
                    // matters.
                    DateTime date = new DateTime(2023, 01, 01);
                    date = date.AddHours(Convert.ToDouble(backupHourElement));

                    // The DateTime is printed and parsed in the current culture, which takes it as
                    // local time, so hour 8 becomes the Unix seconds of 08:00 local on the base
                    // day.
                    long time = DateTimeOffset.Parse(date.ToString()).ToUnixTimeSeconds();
                    // Days are DayOfWeek numbers, with 0 as Sunday; text that is not an integer
                    // throws.
                    var day = (DayOfWeek)Convert.ToInt32(backupDayElement);

                    var schedule = new BackupSchedule(day, time);
                    // A pair with the same day and time as an existing entry is skipped, so
                    // repeated values add nothing.
                    if (BackupSchedules.Find(x => x.BackupDay == schedule.BackupDay && x.BackupTime == schedule.BackupTime) == null)
                    {
                        BackupSchedules.Add(schedule);
                    }
                }
            }

        }

        /// <summary>
        /// Sorting by day keeps each day's times in insertion order. Mon 08:00, Mon 20:00 and Wed
        /// 08:00 give "SEGUNDA-FEIRA: 08:00,20:00; QUARTA-FEIRA: 08:00"; an empty list gives an
        /// empty string.
        /// </summary>
        public string SchedulesToString()
        {
            DayOfWeek Before = DayOfWeek.Sunday;
            string day = "";
            List<BackupSchedule> schedules = BackupSchedules.OrderBy(a => a.BackupDay).ToList();
            int count = 0;

            List<string> horarios = new List<string>();
            List<string> resposta = new List<string>();
            foreach (var schedule in schedules)
            {
                count++;
                if (string.IsNullOrEmpty(day))
                {
                    Before = schedule.BackupDay;
                    day = schedule.BackupDay.ToString();
                }

                if (Before == schedule.BackupDay)
                {

                    horarios.Add(schedule.GetBackupTime().ToString("HH:mm"));
                }

                // A group is written when the day changes or at the last entry. The current
                // entry's time then starts the next group.
                if (Before != schedule.BackupDay || schedules.Count == count)
                {
                    bool dayChanged = Before != schedule.BackupDay;
                    var culture = new System.Globalization.CultureInfo("pt-BR");
                    day = culture.DateTimeFormat.GetDayName(Before).ToUpper(culture);

                    var valores = day + ": " + string.Join(",", horarios);

                    horarios.Clear();
                    resposta.Add(valores);
                    Before = schedule.BackupDay;
                    horarios.Add(schedule.GetBackupTime().ToString("HH:mm"));

                    // When the last entry opens a new day, that day has no later entry to write
                    // it, so it is written here.
                    if (dayChanged && schedules.Count == count)
                    {
                        day = culture.DateTimeFormat.GetDayName(Before).ToUpper(culture);
                        resposta.Add(day + ": " + string.Join(",", horarios));
                    }
                }


            }
            return string.Join("; ", resposta);
        }

        public BackupSettings ClearSchedules()
        {
            BackupSchedules = new List<BackupSchedule>();
            return this;
        }

        public BackupSettings ClearFolders()
        {
            Directory = "";
            TempDirectory = "";
            return this;
        }

    }
}
