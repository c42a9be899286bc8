/*
 * Pairs a database with the name of its backup.
 */
namespace PelsaRel.Models
{
    public class BackupTask
    {
        public DataBase Database { get; set; }

        public string BackupName { get; set; }


    }
}
