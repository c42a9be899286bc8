using PelsaRel;
using PelsaRel.Controllers;
using PelsaRel.Enums;
using PelsaRel.Functions;
using PelsaRel.Handlers;
using PelsaRel.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

// Example of the calls PelsaRel's other caller, the CyviRel service, makes: a database backup
// sent to B2 and recorded (L1), a scheduled update added, completed and removed (L2), the
// self-update of the DLL (L3), and the log cleanup and service check (L4).
// Usage: mono PelsaRelExample.exe SERVER_ID   (a server registered by the program, with a database)
internal static class Program
{
    private static async Task Main(string[] args)
    {
        var controller = ApplicationController.Instancia;
        controller.RefreshServer(args[0]);
        var server = controller.Server;
        var dataBase = server.DataBases.First();

        // L1: backup into the database's backup folder, moved to the temporary folder, zipped,
        // uploaded to B2 (small and large upload) and recorded on the server.
        var pastaBackup = dataBase.BackupSettings.Directory;
        var pastaTemporaria = dataBase.BackupSettings.TempDirectory;
        Directory.CreateDirectory(pastaBackup);
        Directory.CreateDirectory(pastaTemporaria);
        var nomeBackup = DataBaseController.Backup(dataBase, server.Id);
        FilesController.MoveBackup(pastaBackup, pastaTemporaria, nomeBackup);
        var arquivoZip = pastaTemporaria + "\\" + nomeBackup + ".zip";
        FilesController.CompressFile(pastaTemporaria + "\\" + nomeBackup, arquivoZip);
        var enviado = await controller.ServerController.UploadFile(nomeBackup + ".zip", arquivoZip);
        var enviadoGrande = await controller.ServerController.UploadLargeFile(nomeBackup + ".zip", arquivoZip);
        controller.ServerController.NewBackup(dataBase.Id, DateTime.Now, "PelsaRelExample", nomeBackup + ".zip", server.Id);
        Console.WriteLine($"L1 backup {nomeBackup}.zip enviado: {enviado.FileId} / {enviadoGrande.FileId}");

        // L2: a scheduled update of the server's projects, completed, then removed.
        var agendamento = new ScheduledUpdate
        {
            ScheduledId = Guid.NewGuid().ToString(),
            DatabaseId = dataBase.Id,
            ProjectsId = server.Projects.Select(p => p.ClientProjectID).ToList()
        };
        controller.AddScheduleUpdate(agendamento);
        Console.WriteLine($"L2 agendamentos: {controller.Server.ScheduledUpdates.Count}");
        controller.UpdateScheduleUpdate(agendamento.ScheduledId, new List<string>(agendamento.ProjectsId));
        controller.RemoverScheduleUpdate(agendamento.ScheduledId);
        Console.WriteLine($"L2 agendamentos após concluir e remover: {controller.Server.ScheduledUpdates.Count}");

        // L3: self-update of the DLL: download, stop the service, replace, start.
        try
        {
            await controller.ProjectHandler.UpdateAsync("PelsaRel", ProjectTypes.DLL);
            Console.WriteLine("L3 DLL atualizada");
        }
        catch (Exception ex)
        {
            Console.WriteLine("L3 " + ex.Message);
        }

        // L4: logs older than 30 days are deleted, and the updater service is checked.
        LogsCyviRel.Write(LogLevels.Information, "PelsaRelExample", LogTypes.Information, "exemplo concluído");
        LogsCyviRel.Delete();
        try
        {
            ServicesController.VerifyStatusService("CyviRel_Service");
        }
        catch (Exception ex)
        {
            Console.WriteLine("L4 " + ex.Message);
        }
        Console.WriteLine("L4 estado do serviço: " + ServicesController.GetServiceState("CyviRel_Service").GetServiceStateString());
    }
}
