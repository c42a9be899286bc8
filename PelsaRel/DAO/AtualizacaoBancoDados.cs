/*
 * Mirrors a desktop program's files into an updater catalog on the client's SQL Server and keeps
 * that copy in step with the project. Every public method resolves the project's database by id,
 * derives the catalog name from it, opens a connection, and runs parameterised SQL through
 * Consultar or Executar. The catalog must exist before any other method connects to it, since only
 * CreateDatabase connects through master. Its two tables must exist before ProcessaAtualizacao,
 * GetVersaoPrograma or ProgramaIsAvaiable query them. Programs are matched by Nome, which holds
 * the project's ProjectID.
 */
using PelsaRel.Controllers;
using PelsaRel.Functions;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

namespace PelsaRel.DAO
{
    /// <summary>
    /// Keeps a desktop application (GRDesktop, ServiceNFSe) in an updater catalog beside the
    /// client's SQL Server database, named after it with the suffix "_Atualizador", so that the
    /// client stations can take the program from there. Each program is a row in Programas and each
    /// of its files, gzip-compressed, a row in Arquivos.
    /// </summary>
    public class AtualizacaoBancoDados
    {
        /// <summary>
        /// Appended to the database's shown name, e.g. "Loja" gives the catalog "Loja_Atualizador".
        /// </summary>
        private const string SufixoCatalogo = "_Atualizador";

        /// <summary>
        /// Connects to master because the catalog may not exist yet. Calling this again when the
        /// catalog is already there does nothing.
        /// </summary>
        public void CreateDatabase(Server server, DesktopApplicationProject project)
        {
            var dataBase = ObterBancoDados(server, project.DataBase);
            var catalogo = NomeCatalogo(dataBase);
            using (var con = Conectar(dataBase, "master"))
            {
                // The existence check passes the name as a parameter. Only the CREATE statement
                // has to embed the name in the SQL.
                if (Consultar(con, "SELECT 1 FROM sys.databases WHERE name = @name", ("@name", catalogo)) == null)
                {
                    // A database name can't be a parameter; it is bracketed with ] doubled.
                    Executar(con, $"CREATE DATABASE [{catalogo.Replace("]", "]]")}]");
                }
            }
        }

        public void CreateTables(Server server, DesktopApplicationProject project)
        {
            var dataBase = ObterBancoDados(server, project.DataBase);
            using (var con = Conectar(dataBase, NomeCatalogo(dataBase)))
            {
                // Each table is created only when sys.tables lacks it, so the method can be
                // repeated. Existing tables are never altered.
                if (Consultar(con, "SELECT 1 FROM sys.tables WHERE name = @name", ("@name", "Programas")) == null)
                {
                    Executar(con, "CREATE TABLE Programas (Id BIGINT IDENTITY(1,1) PRIMARY KEY, Nome VARCHAR(100) NOT NULL, Versao VARCHAR(50))");
                }
                if (Consultar(con, "SELECT 1 FROM sys.tables WHERE name = @name", ("@name", "Arquivos")) == null)
                {
                    Executar(con, "CREATE TABLE Arquivos (Id BIGINT IDENTITY(1,1) PRIMARY KEY, IdPrograma BIGINT NOT NULL, NomeCompleto VARCHAR(400), Diretorio VARCHAR(400), Versao VARCHAR(50), HashArquivo VARCHAR(100), Arquivo VARBINARY(MAX))");
                }
            }
        }

        /// <summary>
        /// Replaces the stored files of the program with the files now in its folder, all under the
        /// version published for the project.
        /// </summary>
        public void ProcessaAtualizacao(Server server, DesktopApplicationProject project)
        {
            var dataBase = ObterBancoDados(server, project.DataBase);
            var pasta = project.DirectoryPath.Replace("%TEMP%\\", Path.GetTempPath()).TrimEnd('/', '\\');
            // The stored version comes from the controller's project handler, not from the project
            // record. Every file row of this run carries the same version.
            var versao = ApplicationController.Instancia.ProjectHandler.GetLastVersion(project.ProjectID);

            using (var con = Conectar(dataBase, NomeCatalogo(dataBase)))
            {
                var idPrograma = ObterIdPrograma(con, project.ProjectID);
                if (idPrograma == null)
                {
                    // SCOPE_IDENTITY returns a decimal, hence the conversion to long for the new
                    // program's id.
                    idPrograma = Convert.ToInt64(Consultar(con, "INSERT INTO Programas (Nome, Versao) VALUES (@nome, @versao); SELECT SCOPE_IDENTITY()",
                        ("@nome", project.ProjectID), ("@versao", versao)));
                }
                else
                {
                    // For a known program, the version is overwritten and all its file rows are
                    // dropped; the folder's files are then inserted anew. Each statement commits
                    // on its own, so an exception partway through leaves the rows written up to
                    // that point.
                    Executar(con, "UPDATE Programas SET Versao = @versao WHERE Id = @id", ("@versao", versao), ("@id", idPrograma));
                    Executar(con, "DELETE FROM Arquivos WHERE IdPrograma = @id", ("@id", idPrograma));
                }

                // Walks every subfolder. An empty folder yields no file rows, which
                // ProgramaIsAvaiable then reports as false.
                foreach (var arquivo in Directory.GetFiles(pasta, "*", SearchOption.AllDirectories))
                {
                    var conteudo = File.ReadAllBytes(arquivo);
                    // The path is made relative to the trimmed root. For example, pasta "C:\T\App"
                    // and file "C:\T\App\bin\x.dll" give "C:\T\App\bin", then "\bin", then "bin".
                    // A file directly in the root gives an empty directory.
                    var diretorio = Path.GetDirectoryName(arquivo).Substring(pasta.Length).Trim('/', '\\');
                    // The SHA-1 is taken from the uncompressed bytes, while the stored blob is the
                    // compressed stream. The id 0 is not sent, because the table assigns Id.
                    var info = new InfoArquivo(0, idPrograma.Value, Path.GetFileName(arquivo), diretorio, versao,
                        ComputeHash.GetSHA1Hash(conteudo), FilesController.ZipToStream(new MemoryStream(conteudo)));

                    Executar(con, "INSERT INTO Arquivos (IdPrograma, NomeCompleto, Diretorio, Versao, HashArquivo, Arquivo) VALUES (@idPrograma, @nomeCompleto, @diretorio, @versao, @hashArquivo, @arquivo)",
                        ("@idPrograma", info.IdPrograma), ("@nomeCompleto", info.NomeCompleto), ("@diretorio", info.Diretorio),
                        ("@versao", info.Versao), ("@hashArquivo", info.HashArquivo), ("@arquivo", info.Arquivo.ToArray()));
                }
            }
        }

        /// <summary>
        /// The stored version, or an empty string when the program is not in the catalog.
        /// </summary>
        public string GetVersaoPrograma(Server server, DesktopApplicationProject project)
        {
            var dataBase = ObterBancoDados(server, project.DataBase);
            using (var con = Conectar(dataBase, NomeCatalogo(dataBase)))
            {
                // A program with no row, or with a NULL Versao, both come back as an empty string.
                return Consultar(con, "SELECT Versao FROM Programas WHERE Nome = @nome", ("@nome", project.ProjectID))?.ToString() ?? string.Empty;
            }
        }

        public void DeletePrograma(Server server, DesktopApplicationProject project)
        {
            DeletePrograma(ObterBancoDados(server, project.DataBase), project.ProjectID);
        }

        /// <summary>
        /// After an edit that moved the project to another database, removes the program from the
        /// updater catalog of the database it was in before.
        /// </summary>
        public void DeleteDatabaseAtualizador(Server server, DesktopApplicationProject project)
        {
            // With no OriginalState, or no previous database, nothing is removed.
            var anterior = project.OriginalState?.DataBase;
            if (!string.IsNullOrEmpty(anterior) && anterior != project.DataBase)
            {
                DeletePrograma(ObterBancoDados(server, anterior), project.ProjectID);
            }
        }

        public bool ProgramaIsAvaiable(Server server, DesktopApplicationProject project)
        {
            var dataBase = ObterBancoDados(server, project.DataBase);
            using (var con = Conectar(dataBase, NomeCatalogo(dataBase)))
            {
                // Counts file rows joined to the program by name. A program row with no files, or
                // no program row at all, gives false.
                return Convert.ToInt32(Consultar(con, "SELECT COUNT(1) FROM Arquivos a INNER JOIN Programas p ON p.Id = a.IdPrograma WHERE p.Nome = @nome",
                    ("@nome", project.ProjectID))) > 0;
            }
        }

        /// <summary>
        /// File rows are removed before their program row. An unknown name returns without changes,
        /// but the catalog itself must exist for the connection to open.
        /// </summary>
        private void DeletePrograma(DataBase dataBase, string nome)
        {
            using (var con = Conectar(dataBase, NomeCatalogo(dataBase)))
            {
                var idPrograma = ObterIdPrograma(con, nome);
                if (idPrograma == null)
                {
                    return;
                }
                Executar(con, "DELETE FROM Arquivos WHERE IdPrograma = @id", ("@id", idPrograma));
                Executar(con, "DELETE FROM Programas WHERE Id = @id", ("@id", idPrograma));
            }
        }

        private static long? ObterIdPrograma(SqlConnection con, string nome)
        {
            var id = Consultar(con, "SELECT Id FROM Programas WHERE Nome = @nome", ("@nome", nome));
            // Id is BIGINT, and the conversion keeps null for "not found" separate from a real id.
            return id == null ? (long?)null : Convert.ToInt64(id);
        }

        private static DataBase ObterBancoDados(Server server, string dataBaseId)
        {
            // An unknown database id stops every public method before any connection is made.
            return server.DataBases.Find(x => x.Id == dataBaseId)
                ?? throw new Exception($"Banco de dados {dataBaseId} não encontrado no servidor.");
        }

        private static string NomeCatalogo(DataBase dataBase) => dataBase.ToShow().Name + SufixoCatalogo;

        private static SqlConnection Conectar(DataBase dataBase, string catalogo)
        {
            // Keeps the server, credentials and options of the stored connection string and
            // replaces only the initial catalog.
            var con = new SqlConnection(new SqlConnectionStringBuilder(dataBase.ConnectionString) { InitialCatalog = catalogo }.ToString());
            // Returned already open; each caller disposes it through its using block.
            con.Open();
            return con;
        }

        private static SqlCommand Comando(SqlConnection con, string sql, (string Nome, object Valor)[] parametros)
        {
            var cmd = new SqlCommand(sql, con);
            foreach (var parametro in parametros)
            {
                // A C# null is sent as DBNull, since a null parameter value would leave the
                // parameter unsupplied.
                cmd.Parameters.AddWithValue(parametro.Nome, parametro.Valor ?? DBNull.Value);
            }
            return cmd;
        }

        /// <summary>
        /// First column of the first row, or null when there is no row.
        /// </summary>
        private static object Consultar(SqlConnection con, string sql, params (string Nome, object Valor)[] parametros)
        {
            using (var cmd = Comando(con, sql, parametros))
            {
                var valor = cmd.ExecuteScalar();
                // A NULL column is turned into null, the same as when there is no row. Callers
                // therefore test only for null.
                return valor is DBNull ? null : valor;
            }
        }

        private static void Executar(SqlConnection con, string sql, params (string Nome, object Valor)[] parametros)
        {
            using (var cmd = Comando(con, sql, parametros))
            {
                cmd.ExecuteNonQuery();
            }
        }
    }
}
