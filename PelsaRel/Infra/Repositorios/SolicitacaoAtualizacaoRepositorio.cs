/*
 * Queues an update request in a local SQLite file, then waits until the request row is deleted
 * from outside this class. The constructor creates the file and both tables if they are missing,
 * then opens one connection that the instance keeps and every request reuses. A request is written
 * in a single transaction: the request row, one row per project, and the deletion of all other
 * requests and their project rows, so only the newest request remains. After the commit, the
 * method polls every five seconds until the row disappears.
 */
using PelsaRel.Dtos;

using Microsoft.Data.Sqlite;

using System;
using System.IO;
using System.Threading.Tasks;

namespace PelsaRel.Infra.Repositorios
{
    public class SolicitacaoAtualizacaoRepositorio
    {
        private static string DiretorioDB { get => AppDomain.CurrentDomain.BaseDirectory + @"Data\AtualizadorDb.db"; }
        private static string _connectionString = $@"Data Source={AppDomain.CurrentDomain.BaseDirectory}Data\AtualizadorDb.db;";

        /// <summary>
        /// Set by each insert and read by its catch block to decide on a rollback; the connection
        /// field below stays open for the life of the instance.
        /// </summary>
        private SqliteTransaction _transaction;
        private SqliteConnection _connection;

        /// <summary>
        /// The file and tables must exist before the shared connection opens, so CriarLocalDB runs
        /// first.
        /// </summary>
        public SolicitacaoAtualizacaoRepositorio()
        {
            CriarLocalDB();
            _connection = new SqliteConnection(_connectionString);
            _connection.Open();
        }

        /// <summary>
        /// Insere uma solicitacao de atualizacao como "Pendente".
        /// O Service de atualizacao buscará pelas requisicoes na base SQLite e realizará os comandos de atualizacao. 
        /// </summary>
        /// <param name="dto">Parametros para inserir em SQLite</param>
        public async Task InserirSolicitacaoAtualizacaoAsync(InserirSolicitacaoDto dto)
        {
            try
            {
                _transaction = _connection.BeginTransaction();

                using (var cmd = new SqliteCommand(InserirSolicitacaoAtualizacaoScript(), _connection, _transaction))
                {
                    // SolicitadoEm records the local time of the call.
                    cmd.Parameters.AddWithValue("@TipoSolicitacao", dto.TipoSolicitacao);
                    cmd.Parameters.AddWithValue("@SolicitadoEm", DateTime.Now);
                    cmd.Parameters.AddWithValue("@Id", dto.Id);
                    await cmd.ExecuteNonQueryAsync();
                }

                // One command serves all projects; clearing its parameters after each run lets the
                // same names be added again. An empty project list inserts nothing.
                using (var cmd = new SqliteCommand(InserirProjetoSolicitacaoAtualizacaoScript(), _connection, _transaction))
                {
                    foreach (var item in dto.Projetos)
                    {
                        cmd.Parameters.AddWithValue("@IdProjeto", item.IdProjeto);
                        cmd.Parameters.AddWithValue("@IdSolicatacao", dto.Id);
                        cmd.Parameters.AddWithValue("@Id", Guid.NewGuid().ToString());

                        await cmd.ExecuteNonQueryAsync();
                        cmd.Parameters.Clear();
                    }
                }

                // Deleting every request and project row with another Id leaves only this request
                // queued, so a newer request replaces any that is still waiting.
                using (var cmd = new SqliteCommand(RemoverSolicitacoesObsoletas(), _connection, _transaction))
                {
                    cmd.Parameters.AddWithValue("@Id", dto.Id);
                    await cmd.ExecuteNonQueryAsync();
                    cmd.Parameters.Clear();
                }

                using (var cmd = new SqliteCommand(RemoverSolicitacoesProjetosObsoletas(), _connection, _transaction))
                {
                    cmd.Parameters.AddWithValue("@Id", dto.Id);
                    await cmd.ExecuteNonQueryAsync();
                    cmd.Parameters.Clear();
                }

                // The commit must come before polling: uncommitted rows are invisible to other
                // SQLite connections, so the request could never be seen and removed elsewhere
                // while the loop waited.
                _transaction.Commit();

                // Outside the transaction, COUNT(1) is 1 while the row exists and 0 once it is
                // gone; the five-second polling has no time limit, so the task completes only
                // after the row is deleted.
                using (var cmd = new SqliteCommand(VerificaFinalizacaoAtualizacaoScript(), _connection))
                {
                    cmd.Parameters.AddWithValue("@Id", dto.Id);
                    int.TryParse(cmd.ExecuteScalar().ToString(), out int retorno);

                    while (retorno != 0)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(5));
                        int.TryParse(cmd.ExecuteScalar().ToString(), out retorno);
                    }
                }
            }
            catch
            {
                // A committed transaction has no connection left, so an exception after the commit
                // skips the rollback and keeps the original error.
                if (_transaction.Connection != null)
                    _transaction.Rollback();

                throw;
            }
        }

        /// <summary>
        /// Creates the Data folder, taken as everything before the last backslash, and an empty
        /// file when they are missing; IF NOT EXISTS leaves existing tables and their rows
        /// untouched on later runs.
        /// </summary>
        private void CriarLocalDB()
        {
            if (!File.Exists(DiretorioDB))
            {
                Directory.CreateDirectory(DiretorioDB.Substring(0, DiretorioDB.LastIndexOf('\\')));
                File.Create(DiretorioDB).Close();
            }

            using (var connection = new SqliteConnection(_connectionString))
            {
                connection.Open();

                using (var cmd = new SqliteCommand(CriarTabelaSolicitacaoScript(), connection))
                {
                    cmd.ExecuteScalar();
                }

                using (var cmd = new SqliteCommand(CriarProjetosScript(), connection))
                {
                    cmd.ExecuteScalar();
                }
            }
        }

        #region Script

        /// <summary>
        /// New requests start with EmProcessamento set to 0.
        /// </summary>
        private static string InserirSolicitacaoAtualizacaoScript() => @"INSERT INTO Solicitacoes(Id, SolicitadoEm, TipoSolicitacao, EmProcessamento)
                    VALUES(@Id, @SolicitadoEm, @TipoSolicitacao, 0);

                    SELECT last_insert_rowid();";

        private static string InserirProjetoSolicitacaoAtualizacaoScript() => @"INSERT INTO ProjetosSolicitacao(Id, IdProjeto, IdSolicitacao)
                VALUES(@Id, @IdProjeto, @IdSolicatacao)";

        private static string VerificaFinalizacaoAtualizacaoScript() => @"SELECT COUNT(1) FROM Solicitacoes WHERE Id = @Id";

        private static string CriarTabelaSolicitacaoScript() => @"CREATE TABLE IF NOT EXISTS Solicitacoes(Id VARCHAR(100) PRIMARY KEY, SolicitadoEm DATETIME, TipoSolicitacao INTEGER, EmProcessamento BOOLEAN)";

        private static string CriarProjetosScript() => @"CREATE TABLE IF NOT EXISTS ProjetosSolicitacao(
                Id VARCHAR(100) PRIMARY KEY,
                IdProjeto VARCHAR(100),
                IdSolicitacao INTEGER)";

        private static string RemoverSolicitacoesObsoletas() => "DELETE FROM Solicitacoes WHERE Id <> @Id";

        private static string RemoverSolicitacoesProjetosObsoletas() => "DELETE FROM ProjetosSolicitacao WHERE IdSolicitacao <> @Id";

        #endregion
    }
}
