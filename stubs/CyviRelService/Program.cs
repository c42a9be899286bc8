// STAND-IN for the vendor's CyviRel Windows service, only its update-queue part: the program
// (ApplicationController.AtualizarProjetosAsync) queues a request in the SQLite file
// {program folder}Data\AtualizadorDb.db and waits until the row is gone. This loop takes each
// request, updates its projects through PelsaRel's own code (download and unzip once per product,
// then ProjectHandlerFactory.UpdateAsync per project, new version saved to the management API),
// logs through LogsCyviRel and deletes the request.
// Usage: mono CyviRelServiceStandIn.exe PROGRAM_FOLDER [SECONDS]   (PROGRAM_FOLDER holds AtualizadorForm.exe)
// PelsaRel reads AppDomain.CurrentDomain.BaseDirectory (Application.config, Data\, Downloads\, Logs\),
// so the loop runs in an AppDomain whose base is the program's folder and whose config file is
// AtualizadorForm.exe.config (its ApiUrl setting); PelsaRel and its packages load from that folder.
using Microsoft.Data.Sqlite;
using PelsaRel;
using PelsaRel.Controllers;
using PelsaRel.Enums;
using PelsaRel.Functions;
using PelsaRel.Handlers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

static class Program
{
    const string DomainName = "CyviRelQueue";

    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: mono CyviRelServiceStandIn.exe PROGRAM_FOLDER [SECONDS]");
            return 2;
        }
        var dir = Path.GetFullPath(args[0]).TrimEnd('/') + "/";
        var seconds = args.Length > 1 ? int.Parse(args[1]) : 3;
        if (AppDomain.CurrentDomain.FriendlyName != DomainName)
        {
            var setup = new AppDomainSetup { ApplicationBase = dir, ConfigurationFile = dir + "AtualizadorForm.exe.config" };
            var domain = AppDomain.CreateDomain(DomainName, null, setup);
            return domain.ExecuteAssembly(typeof(Program).Assembly.Location, args);
        }
        Console.WriteLine($"CyviRel service stand-in: queue {AppDomain.CurrentDomain.BaseDirectory}Data\\AtualizadorDb.db every {seconds} s");
        while (true)
        {
            try { ProcessQueueAsync().GetAwaiter().GetResult(); }
            catch (Exception e) { LogsCyviRel.Write(LogLevels.Error, "CyviRelService", LogTypes.Error, e.Message); }
            Thread.Sleep(TimeSpan.FromSeconds(seconds));
        }
    }

    // Same connection string as SolicitacaoAtualizacaoRepositorio.
    static SqliteConnection Open()
    {
        var c = new SqliteConnection($@"Data Source={AppDomain.CurrentDomain.BaseDirectory}Data\AtualizadorDb.db;");
        c.Open();
        return c;
    }

    static List<string> Sql(SqliteConnection c, string sql, string id = null)
    {
        using (var cmd = new SqliteCommand(sql, c))
        {
            if (id != null) cmd.Parameters.AddWithValue("@Id", id);
            using (var r = cmd.ExecuteReader())
            {
                var rows = new List<string>();
                while (r.Read()) rows.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => r.GetValue(i).ToString())));
                return rows;
            }
        }
    }

    static async Task ProcessQueueAsync()
    {
        string id;
        List<string> ids;
        using (var c = Open())
        {
            // The program creates the tables on its first start.
            if (Sql(c, "SELECT name FROM sqlite_master WHERE type='table' AND name='Solicitacoes'").Count == 0) return;
            id = Sql(c, "SELECT Id FROM Solicitacoes ORDER BY SolicitadoEm LIMIT 1").FirstOrDefault();
            if (id == null) return;
            Sql(c, "UPDATE Solicitacoes SET EmProcessamento = 1 WHERE Id = @Id", id);
            ids = Sql(c, "SELECT IdProjeto FROM ProjetosSolicitacao WHERE IdSolicitacao = @Id", id);
        }
        LogsCyviRel.Write(LogLevels.Information, "CyviRelService", LogTypes.Information, $"Solicitação {id} ({ids.Count} projeto(s))");

        // A failed request is logged and still removed, so the program does not wait for ever.
        try
        {
            await UpdateProjectsAsync(ids);
        }
        catch (Exception e)
        {
            LogsCyviRel.Write(LogLevels.Error, "CyviRelService", LogTypes.Error, e.Message);
        }

        using (var c = Open())
        {
            Sql(c, "DELETE FROM ProjetosSolicitacao WHERE IdSolicitacao = @Id", id);
            Sql(c, "DELETE FROM Solicitacoes WHERE Id = @Id", id);
        }
        LogsCyviRel.Write(LogLevels.Information, "CyviRelService", LogTypes.Information, $"Solicitação {id} concluída");
    }

    // As ApplicationController.ReinstalarProjetos: each product is downloaded and unzipped once,
    // then each requested project is updated from the Downloads folder.
    static async Task UpdateProjectsAsync(List<string> clientProjectIds)
    {
        var controller = ApplicationController.Instancia;
        controller.RefreshServer(controller.GetApplicationID());
        var projects = controller.Server.Projects.Where(p => clientProjectIds.Contains(p.ClientProjectID)).ToList();

        foreach (var productId in projects.Select(p => p.ProjectID).Distinct())
        {
            LogsCyviRel.Write(LogLevels.Information, productId, LogTypes.Information, "Baixando arquivo de atualização");
            FilesController.Clean(PathTypes.DOWNLOAD, productId);
            FilesController.LimparArquivosDeAtualizacao(PathTypes.DOWNLOAD, productId);
            await FilesController.DownloadAsync(productId);
            LogsCyviRel.Write(LogLevels.Information, productId, LogTypes.Information,
                await FilesController.UnzipAsync(productId) ? "Arquivo de atualização descompactado" : "O arquivo de atualização não foi descompactado");
        }

        foreach (var project in projects)
        {
            var name = $"{project.ProjectID} ({project.DataBase})";
            try
            {
                LogsCyviRel.Write(LogLevels.Information, name, LogTypes.Information, "Iniciando processo de atualização");
                if (await new ProjectHandlerFactory(controller.Server, project).UpdateAsync() && controller.UpdateProject(project))
                    LogsCyviRel.Write(LogLevels.Information, name, LogTypes.Information, $"Atualizado para a versão {project.CurrentVersion}");
                else
                    LogsCyviRel.Write(LogLevels.Error, name, LogTypes.Error, "Atualização não concluída");
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, name, LogTypes.Error, e.Message);
            }
        }
    }
}
