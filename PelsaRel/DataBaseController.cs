/*
 * Builds SQL Server connection strings from server, catalog and login, then uses them to probe a
 * server, check that a database exists and list unit codes; the backup method uses the connection
 * string carried by the DataBase it receives instead. Each method opens and disposes its own
 * connection, so no state is shared between calls. The probe and the existence check turn every
 * failure into false, while the listing and the backup let exceptions reach the caller.
 */
using PelsaRel.Models;

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace PelsaRel
{
    public class DataBaseController
    {
        /// <summary>
        /// Every builder-based connection gets a connect timeout of two minutes, converted to 120
        /// seconds, and has multiple active result sets enabled.
        /// </summary>
        private static string ObterStringConexao(string dataSource, string initialCatalog, string userId, string password)
        {
            var connectionStringBuilder = new SqlConnectionStringBuilder
            {
                DataSource = dataSource,
                InitialCatalog = initialCatalog,
                UserID = userId,
                Password = password,
                ConnectTimeout = (int)TimeSpan.FromMinutes(2).TotalSeconds,
                MultipleActiveResultSets = true
            };

            return connectionStringBuilder.ToString();
        }

        /// <summary>
        /// True only when the login works and Unidades has at least one row; an empty or missing
        /// table, a refused login and an unreachable server all return the same false.
        /// </summary>
        public static bool TestaConnection(string dataSource, string initialCatalog, string userId, string password)
        {
            var connectionString = ObterStringConexao(dataSource, initialCatalog, userId, password);

            try
            {
                using (var con = new SqlConnection(connectionString))
                {
                    con.Open();
                    using (var cmd = new SqlCommand("SELECT COUNT(1) FROM Unidades", con))
                    {
                        cmd.CommandTimeout = (int)TimeSpan.FromMinutes(2).TotalSeconds;
                        return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Connects to master instead of the requested catalog, so a database that does not exist
        /// can still be looked up; ExecuteScalar gives null when sys.databases has no such name,
        /// and Convert.ToInt32 turns that null into 0, hence false.
        /// </summary>
        public static bool ValidaExistenciaDatabase(string dataSource, string initialCatalog, string userId, string password)
        {
            var connectionString = ObterStringConexao(dataSource, "master", userId, password);

            try
            {
                using (var con = new SqlConnection(connectionString))
                {
                    con.Open();
                    using (var cmd = new SqlCommand("SELECT 1 FROM sys.databases where name = @name", con))
                    {
                        // A null catalog is sent as an empty string so the parameter always
                        // carries a value; no database has an empty name, so the answer is false.
                        cmd.Parameters.AddWithValue("@name", initialCatalog ?? string.Empty);
                        return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Copies all codes into a list before the reader and connection close, so the caller
        /// enumerates no open resources; an empty table gives an empty list, and a NULL code makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public static IEnumerable<int> ObterListaUnidades(string dataSource, string initialCatalog, string userId, string password)
        {
            var connectionString = ObterStringConexao(dataSource, initialCatalog, userId, password);

            using (var con = new SqlConnection(connectionString))
            {
                con.Open();
                using (var cmd = new SqlCommand("SELECT CodUnidade FROM Unidades", con))
                {
                    cmd.CommandTimeout = (int)TimeSpan.FromMinutes(2).TotalSeconds;
                    using (var dataReader = cmd.ExecuteReader())
                    {
                        var read = new List<int>();
                        while (dataReader.Read())
                        {
                            read.Add(Convert.ToInt32(dataReader[0]));
                        }
                        return read;
                    }
                }
            }
        }

        /// <summary>
        /// Returns only the file name, not the path, of a backup that SQL Server writes to
        /// BackupSettings.Directory on its own machine.
        /// </summary>
        public static string Backup(DataBase dataBase, string ServerId)
        {
            string version = "";
            //Nomear o arquivo com a data e hora atual
            string arquivoBackupDT = DateTime.Now.ToString("dd-MM-yyyy") + "_" + DateTime.Now.ToString("HH") + "hrs" + DateTime.Now.ToString("mm") + "min";

            // Example: Id 7 and ServerId S1 at 14:05 give 7_S1_dd-MM-yyyy_14hrs05min.inside with
            // the current day; with minute precision, two backups in the same minute share a name,
            // and WITH INIT then overwrites the first.
            string nomeDoArquivoBackup = dataBase.Id + "_" + ServerId + "_" + arquivoBackupDT + ".inside";

            using (var sqlConnection = new SqlConnection(dataBase.ConnectionString))
            {
                try
                {
                    sqlConnection.Open();
                    using (var versionCommand = new SqlCommand("SELECT @@VERSION", sqlConnection))
                    {
                        versionCommand.CommandTimeout = (int)TimeSpan.FromMinutes(2).TotalSeconds;
                        using (var dataReader = versionCommand.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                version = dataReader[0].ToString();
                            }
                        }
                    }
                    // Express editions do not support backup compression, so they get the plain
                    // command; every other version text, including an empty one, adds COMPRESSION.
                    if (version.Contains("Express"))
                    {
                        using (SqlCommand cmd = new SqlCommand("", sqlConnection))
                        {
                            // A backup can run long, so this command waits up to 150 minutes (9000
                            // seconds) instead of the 120 seconds used for queries.
                            cmd.CommandTimeout = (int)TimeSpan.FromMinutes(150).TotalSeconds;
                            cmd.CommandText = "BACKUP DATABASE @databaseName TO  DISK = @backupPath WITH INIT, SKIP";
                            cmd.Parameters.AddWithValue("@databaseName", dataBase.ToShow().Name);
                            cmd.Parameters.AddWithValue("@backupPath", dataBase.BackupSettings.Directory + "\\" + nomeDoArquivoBackup);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        using (SqlCommand cmd = new SqlCommand("", sqlConnection))
                        {
                            cmd.CommandTimeout = (int)TimeSpan.FromMinutes(150).TotalSeconds;
                            cmd.CommandText = "BACKUP DATABASE @databaseName TO  DISK = @backupPath WITH INIT, SKIP, COMPRESSION";
                            cmd.Parameters.AddWithValue("@databaseName", dataBase.ToShow().Name);
                            cmd.Parameters.AddWithValue("@backupPath", dataBase.BackupSettings.Directory + "\\" + nomeDoArquivoBackup);
                            cmd.ExecuteNonQuery();
                        }
                    }

                    return nomeDoArquivoBackup;
                }
                catch (Exception ex)
                {
                    // Failures reach the caller, and leaving the using block still disposes the
                    // connection.
                    throw ex;
                }
            }
        }
    }
}
