/*
 * Manages update packages on local disk. It downloads project zips and certificates with WebClient
 * into a Downloads folder under the application base directory, extracts them, and copies the
 * extracted tree into a project's target folder. ReplaceFiles first copies the target into a
 * Backup folder, then applies the download while honouring an ignore list; on failure RevertFiles
 * copies the backup back. GetPath is the shared path builder, and for every non-local type it
 * creates the folder it returns, so the listing helpers get empty arrays instead of a missing
 * directory. Errors are mostly logged through LogsCyviRel, then either rethrown as a plain
 * Exception carrying only the message or turned into a false result.
 */
using PelsaRel.Constantes;
using PelsaRel.Enums;
using PelsaRel.Functions;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace PelsaRel.Controllers
{
    public class FilesController
    {
        // Download
        public static string GetPath(PathTypes pathType = PathTypes.LOCAL, string projectName = null)
        {
            // GetDirectoryName strips the base directory's trailing separator and one backslash is
            // added back. For example, base "C:\App\" gives "C:\App\" for LOCAL, and DOWNLOAD with
            // projectName "X" gives "C:\App\Downloads\X\". LOCAL returns before any folder is
            // created; an unlisted type throws ArgumentOutOfRangeException.
            var path = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory) + "\\";
            if (pathType == PathTypes.LOCAL)
                return path;

            string caminho;

            switch (pathType)
            {
                case PathTypes.BACKUP:
                    caminho = "Backup";
                    break;
                case PathTypes.DOWNLOAD:
                    caminho = "Downloads";
                    break;
                case PathTypes.UPDATE:
                    caminho = "Update";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("pathType", pathType, null);
            }

            // A null projectName yields the type folder itself, for example "C:\App\Backup\".
            path += caminho + "\\" + (projectName != null ? projectName + "\\" : "");

            // Creating the folder here lets callers list or write into it straight away; Clean
            // calls this and then deletes what was just created.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            return path;
        }

        /// <summary>
        /// Starts a non-blocking download of the project's zip to Downloads\&lt;projectName&gt;.zip
        /// and returns at once; completion, including failure, arrives through
        /// completedDownloadEvent. The WebClient is not disposed here because it must stay alive
        /// until the transfer ends. The catch only sees errors raised while setting up, such as
        /// GetFtpPath failing or Instancia being null.
        /// </summary>
        public static void Download(string projectName, AsyncCompletedEventHandler completedDownloadEvent,
            Action<int> progress = null)
        {
            try
            {
                // The no-cache request header keeps a cache from serving an older package under
                // the same URL.
                var webClient = new WebClient
                {
                    Headers =
                    {
                        {"Cache-Control", "no-cache"}
                    }
                };

                webClient.DownloadProgressChanged += delegate(object s, DownloadProgressChangedEventArgs t)
                {
                    // progress is optional in this overload; the null-conditional call skips
                    // reporting when none is given.
                    progress?.Invoke(t.ProgressPercentage);
                };

                webClient.DownloadFileCompleted += completedDownloadEvent;
                webClient.DownloadFileAsync(
                    new Uri(ApplicationController.Instancia.ProjectHandler.GetFtpPath(projectName)),
                    GetPath(PathTypes.DOWNLOAD) + projectName + ".zip");
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, projectName, LogTypes.Error,
                    "DOWNLOAD ERROR: " + e.Message);
                // After logging under the project name, callers get a plain Exception holding only
                // the message; the original exception type and stack trace are not carried over.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Blocking variant: it returns only after the zip is fully written, and the using block
        /// disposes the client on success and on failure.
        /// </summary>
        public static void Download(string projectName)
        {
            try
            {
                using (var webClient = new WebClient
                {
                    Headers =
                    {
                        {"Cache-Control", "no-cache"}
                    }
                })
                {
                    webClient.DownloadFile(
                        new Uri(ApplicationController.Instancia.ProjectHandler.GetFtpPath(projectName)),
                        GetPath(PathTypes.DOWNLOAD) + projectName + ".zip");
                }
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, projectName, LogTypes.Error,
                    "DOWNLOAD ERROR: " + e.Message);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Awaitable variant that writes to the same file as the other overloads through
        /// GetDowloadFilePath; the client is disposed once the await completes or throws.
        /// </summary>
        public static async Task DownloadAsync(string projectName)
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    webClient.Headers.Add("Cache-Control", "no-cache");

                    var url = ApplicationController.Instancia.ProjectHandler.GetFtpPath(projectName);

                    await webClient.DownloadFileTaskAsync(new Uri(url), GetDowloadFilePath(projectName));
                }
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, projectName, LogTypes.Error,
                    "DOWNLOAD ERROR: " + e.Message);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// For example, projectName "X" gives "&lt;base&gt;\Downloads\X.zip". The zip sits beside
        /// the Downloads\X folder that Unzip extracts into, not inside it.
        /// </summary>
        private static string GetDowloadFilePath(string projectName)
        {
            return GetPath(PathTypes.DOWNLOAD) + projectName + ".zip";
        }

        /// <summary>
        /// Fetches the installer under the fixed project name "CyviRelForm" into
        /// Downloads\CyviRelForm\CyviRelSetup.exe. Unlike Download, setup failures are not thrown.
        /// They are logged and passed to completedDownloadEvent as an AsyncCompletedEventArgs
        /// carrying the exception, with a null sender, so the handler is where both kinds of
        /// outcome arrive.
        /// </summary>
        public static void DownloadForm(AsyncCompletedEventHandler completedDownloadEvent, Action<int> progress)
        {
            try
            {
                var url = ApplicationController.Instancia.ProjectHandler.GetFtpPath("CyviRelForm");
                var webClient = new WebClient
                {
                    Headers =
                    {
                        {"Cache-Control", "no-cache"}
                    }
                };

                webClient.DownloadProgressChanged += delegate(object s, DownloadProgressChangedEventArgs t)
                {
                    progress(t.ProgressPercentage);
                };
                webClient.DownloadFileCompleted += completedDownloadEvent;

                webClient.DownloadFileAsync(new Uri(url),
                    GetPath(PathTypes.DOWNLOAD, "CyviRelForm") + "CyviRelSetup.exe");
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, "CyviRelForm", LogTypes.Error,
                    "DOWNLOAD ERROR: " + e.Message);
                completedDownloadEvent(null, new AsyncCompletedEventArgs(e, false, null));
            }
        }

        /// <summary>
        /// Blocking download into Downloads\certificados\&lt;nomeCertificado&gt;. The URL comes
        /// from nomeProjeto, while nomeCertificado only names the local file.
        /// </summary>
        public static void DownloadCertificate(string nomeProjeto, string nomeCertificado)
        {
            try
            {
                var url = ApplicationController.Instancia.ProjectHandler.GetFtpPath(nomeProjeto);
                using (var webClient = new WebClient
                {
                    Headers =
                    {
                        {"Cache-Control", "no-cache"}
                    }
                })
                {
                    webClient.DownloadFile(new Uri(url),
                        GetPath(PathTypes.DOWNLOAD, "certificados") + nomeCertificado);
                }
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, "CERTIFICATE SSL", LogTypes.Error,
                    "DOWNLOAD ERROR: " + e.Message);
                throw new Exception(e.Message);
            }
        }

        public static async Task DownloadCertificateAsync(string nomeProjeto, string nomeCertificado)
        {
            try
            {
                var url = ApplicationController.Instancia.ProjectHandler.GetFtpPath(nomeProjeto);
                var webClient = new WebClient
                {
                    Headers =
                    {
                        {"Cache-Control", "no-cache"}
                    }
                };
                // The completion handler disposes the client and logs success; the await below
                // still surfaces download errors to the catch.
                webClient.DownloadFileCompleted += (sender, eventArgs) =>
                {
                    (sender as WebClient).Dispose();
                    LogsCyviRel.Write(LogLevels.Information, "CertificadoSSL", LogTypes.Information,
                        "Download CertificadoSSL completo. WebClient DISPOSED");
                };
                await webClient.DownloadFileTaskAsync(new Uri(url),
                    GetPath(PathTypes.DOWNLOAD, "certificados") + nomeCertificado);
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, "CERTIFICATE SSL", LogTypes.Error,
                    "DOWNLOAD ERROR: " + e.Message);
                throw new Exception(e.Message);
            }
        }

        // Unzip Methods
        public static bool Unzip(string projectName)
        {
            try
            {
                // Downloads\<projectName> is removed first because ExtractToDirectory throws when
                // a file it would write already exists. A new extraction therefore replaces the
                // previous one rather than merging with it.
                Clean(PathTypes.DOWNLOAD, projectName);

                var path = GetPath(PathTypes.DOWNLOAD);
                ZipFile.ExtractToDirectory(path + "\\" + projectName + ".zip", path + projectName);

                return true;
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, projectName, LogTypes.Error,
                    "UNZIP ERROR: " + e.Message);
                // Any failure, including a missing zip, is logged and reported as false rather
                // than thrown.
                return false;
            }
        }

        /// <summary>
        /// Runs the extraction synchronously on the calling thread and wraps the outcome in an
        /// already completed task. It does not clear the target folder first, so files left by an
        /// earlier extraction make ExtractToDirectory throw and the result is false.
        /// </summary>
        public static Task<bool> UnzipAsync(string projectName)
        {
            try
            {
                var path = GetPath(PathTypes.DOWNLOAD);
                ZipFile.ExtractToDirectory(path + "\\" + projectName + ".zip", path + projectName);

                return Task.FromResult(true);
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, projectName, LogTypes.Error,
                    "UnzipAsync: " + e.Message);
                return Task.FromResult(false);
            }
        }

        // Files Methods
        public static bool ReplaceFiles(string projectName, string destPath, List<string> ignoredFiles)
        {
            // Applies the extracted package in Downloads\<projectName> to destPath. The steps run
            // in this order: copy destPath into the backup folder, copy the top-level files, copy
            // each subfolder, and finally delete the backup. Any exception is logged and triggers
            // RevertFiles, which copies the backup back over destPath, and the method returns
            // false. The backup is deleted only on the success path.
            try
            {
                // A null list is treated as empty, so the Contains and Any checks below need no
                // null guard.
                if (ignoredFiles == null)
                    ignoredFiles = new List<string>();

                // BackupFiles reports failure only through its return value and its log; the
                // copying below runs in either case.
                BackupFiles(projectName, destPath);

                var files = GetFilesPath(PathTypes.DOWNLOAD, projectName);
                if (!Directory.Exists(destPath))
                    Directory.CreateDirectory(destPath);

                var directories = GetDirectoriesPath(PathTypes.DOWNLOAD, projectName);

                foreach (var file in files)
                {
                    var fileName = Path.GetFileName(file);
                    // Top-level files are matched by exact file name, for example "Web.config". An
                    // ignored file keeps its current copy in destPath.
                    if (!ignoredFiles.Contains(fileName))
                        File.Copy(GetPath(PathTypes.DOWNLOAD, projectName) + "\\" + fileName,
                            destPath + "\\" + fileName, true);
                }
                
                foreach (var directory in directories)
                {
                    var dirName = Path.GetFileName(directory);
                    // An entry of the form "\dirName" skips the whole subfolder, leaving
                    // destPath's version untouched.
                    if (ignoredFiles.Any(igf => igf == "\\" + dirName)) continue;
                    // Entries containing "\dirName\" protect single files by deleting their last
                    // path segment from the downloaded copy, so MoveDirectory cannot overwrite
                    // them. For example, "\bin\app.config" with dirName "bin" removes app.config
                    // from the downloaded bin folder. Only the final segment is used, so the file
                    // is looked for directly under dirName.
                    if (ignoredFiles.Any(igf => igf.Contains("\\" + dirName + "\\")))
                        ignoredFiles.Where(igf => igf.Contains("\\" + dirName + "\\")).ToList().ForEach(i =>
                        {
                            var path = GetPath(PathTypes.DOWNLOAD, projectName) + "\\" + dirName + "\\" +
                                       i.Substring(i.LastIndexOf("\\") + 1);

                            if (File.Exists(path))
                                File.Delete(path);
                        });

                    // MoveDirectory copies recursively with overwrite, so files in destPath that
                    // the package lacks are kept.
                    MoveDirectory(GetPath(PathTypes.DOWNLOAD, projectName) + "\\" + dirName,
                        destPath + "\\" + dirName);
                }

                // The backup folder is named after destPath's last segment, the same name
                // BackupFiles used. It is removed only after every copy has succeeded, so a
                // failure above still leaves it for RevertFiles.
                Directory.Delete(GetPath(PathTypes.BACKUP, destPath.Substring(destPath.LastIndexOf("\\") + 1)) ?? "",
                    true);

                return true;
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, projectName, LogTypes.Error, e.Message);
                RevertFiles(projectName, destPath);
                return false;
            }
        }

        /// <summary>
        /// Overload that updates the application's own base folder.
        /// </summary>
        public static bool ReplaceFiles(string projectName, List<string> ignoredFiles = null)
        {
            return ReplaceFiles(projectName, GetPath(), ignoredFiles);
        }

        // Files Methods
        public static bool MoveFilesWithoutBackup(string projectName, string destPath,
            List<string> ignoredFiles = null)
        {
            // Replaces destPath's content without taking a backup. A failure part-way is only
            // logged and returns false, leaving whatever was already deleted or copied. The
            // downloaded files are copied with no ignore check, so a downloaded file with an
            // ignored name still overwrites the local one.
            try
            {
                if (ignoredFiles == null)
                    ignoredFiles = new List<string>();

                var destDir = new DirectoryInfo(destPath);
                if (!destDir.Exists)
                    Directory.CreateDirectory(destPath);

                // Top-level files are deleted unless their exact name is ignored. The subfolder
                // condition reads (not PORTAL and not PORTAL_NEW) or no ignore match. For any
                // other project every subfolder is deleted; for the two portal projects a folder
                // is kept when an entry equals its name or contains "\" plus its name.
                foreach (var file in destDir.GetFiles())
                    if (!ignoredFiles.Contains(file.Name))
                        file.Delete();

                // Deleta todos arquivos e subdiretorios que não existem na lista de ignoredfiles
                foreach (var dir in destDir.GetDirectories())
                    if ((projectName != ClientProjectsTypes.PORTAL.Id)
                        && (projectName != ClientProjectsTypes.PORTAL_NEW.Id)
                      || !ignoredFiles.Any(x => x.Contains("\\" + Path.GetFileName(dir.Name))
                        || x.Equals(Path.GetFileName(dir.Name))))
                        dir.Delete(true);

                // The sources are listed after the cleanup. GetPath creates
                // Downloads\<projectName> if it is absent, so a missing extraction copies nothing
                // instead of throwing.
                var files = GetFilesPath(PathTypes.DOWNLOAD, projectName);
                var directories = GetDirectoriesPath(PathTypes.DOWNLOAD, projectName);


                // Move os arquivos da pasta download para a pasta local
                for (var i = 0; i < files.Length; i++)
                {
                    var fileName = Path.GetFileName(files[i]);

                    File.Copy(GetPath(PathTypes.DOWNLOAD, projectName) + "\\" + fileName,
                        destPath + "\\" + fileName, true);
                }

                for (var i = 0; i < directories.Length; i++)
                {
                    var dirName = Path.GetFileName(directories[i]);
                    MoveDirectory(GetPath(PathTypes.DOWNLOAD, projectName) + "\\" + dirName, destPath + "\\" + dirName);
                }

                return true;
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, projectName, LogTypes.Error,
                    "MOVER ARQUIVOS: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// GZip-compresses the whole source stream into a new MemoryStream that the caller owns.
        /// The source is rewound first, so it must support seeking. leaveOpen is true so that
        /// disposing the GZipStream, which writes the final compressed block, does not close
        /// output. Output is then rewound so it can be read from the start.
        /// </summary>
        public static MemoryStream ZipToStream(Stream stream)
        {
            var output = new MemoryStream();
            using (var compressor = new GZipStream(output, CompressionMode.Compress, true))
            {
                stream.Seek(0, SeekOrigin.Begin);
                stream.CopyTo(compressor);
            }

            output.Position = 0;

            return output;
        }

        /// <summary>
        /// Copies the folder at path into Backup\&lt;last segment of path&gt;, after deleting any
        /// older backup with that name. For example, path "C:\sites\cliente1" is backed up into
        /// "&lt;base&gt;\Backup\cliente1\". MoveDirectory copies, so path itself stays in place for
        /// the update to overwrite. Errors are logged and turned into false.
        /// </summary>
        private static bool BackupFiles(string projectName, string path)
        {
            try
            {
                var clientName = path.Substring(path.LastIndexOf("\\") + 1);

                Clean(PathTypes.BACKUP, clientName);

                var files = GetFilesPath(PathTypes.DOWNLOAD, projectName);
                var directories = GetDirectoriesPath(PathTypes.DOWNLOAD, projectName);

                MoveDirectory(path ?? "", GetPath(PathTypes.BACKUP, clientName) ?? "");

                return true;
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, projectName, LogTypes.Error,
                    "UNZIP ERROR: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Restores path from the backup made by BackupFiles, found through the same last-segment
        /// folder name. Each backed-up subfolder in path is deleted first and then copied back, so
        /// files the failed update added inside it disappear; top-level files missing from the
        /// backup are left alone. Failure is logged and returns false.
        /// </summary>
        private static bool RevertFiles(string projectName, string path)
        {
            try
            {
                var clientName = path.Substring(path.LastIndexOf("\\") + 1);

                var files = GetFilesPath(PathTypes.BACKUP, clientName);
                var directories = GetDirectoriesPath(PathTypes.BACKUP, clientName);

                for (var i = 0; i < files.Length; i++)
                {
                    var fileName = Path.GetFileName(files[i]);
                    File.Delete(path + fileName);
                    File.Copy(GetPath(PathTypes.BACKUP, clientName) + fileName, path + "\\" + fileName, true);
                }

                for (var i = 0; i < directories.Length; i++)
                {
                    var dirName = Path.GetFileName(directories[i]);
                    Directory.Delete(path + "\\" + dirName, true);
                    MoveDirectory(GetPath(PathTypes.BACKUP, clientName) + "\\" + dirName, path + "\\" + dirName);
                }

                return true;
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, projectName, LogTypes.Error,
                    "Reverter Arquivos: " + e.Message);
                return false;
            }
        }

        //Deleting Methods

        public static void DeleteProject(ClientProject project)
        {
            // Removes the project folder with all its contents; a folder that is already gone is
            // not an error.
            if (Directory.Exists(project.DirectoryPath))
                Directory.Delete(project.DirectoryPath, true);
        }

        /// <summary>
        /// Deletes top-level files whose exact name is not in ignoredFiles, and subfolders that no
        /// entry matches. A subfolder is kept when an entry equals its name or contains "\" plus
        /// its name as a substring: "\bin", "\bin\x.dll" and also "\binaries\y" all keep "bin".
        /// Kept subfolders are not looked into. The project folder must exist, because
        /// Directory.GetFiles throws otherwise.
        /// </summary>
        public static void DeleteProject(ClientProject project, IEnumerable<string> ignoredFiles)
        {
            var files = Directory.GetFiles(project.DirectoryPath);

            // Deleta os arquivos da pasta que não estão na lista ignoredFiles (lista de arquivos que não serao deletados na atualizacao)
            foreach (var arquivo in files)
                if (!ignoredFiles.Any(x =>
                    x.Equals(Path.GetFileName(arquivo)) || x.Equals(Path.GetFileName(arquivo))))
                    File.Delete(arquivo);

            // Deleta todos arquivos e subdiretorios que não existem na lista de ignoredfiles
            var directories = Directory.GetDirectories(project.DirectoryPath);

            foreach (var directory in directories)
                if (!ignoredFiles.Any(x => x.Contains("\\" + Path.GetFileName(directory))
                    || x.Equals(Path.GetFileName(directory))))
                    Directory.Delete(directory, true);
        }

        /// <summary>
        /// Counts only files directly in path; subfolders are not searched, and a missing path
        /// throws.
        /// </summary>
        public static bool ContainsFiles(string path)
        {
            return Directory.GetFiles(path).Length > 0;
        }


        /// <summary>
        /// Both listing helpers go through GetPath, so for non-local types the folder is created if
        /// missing and an empty array comes back.
        /// </summary>
        private static string[] GetFilesPath(PathTypes pathType, string projectName = null)
        {
            return Directory.GetFiles(GetPath(pathType, projectName));
        }

        private static string[] GetDirectoriesPath(PathTypes pathType, string projectName = null)
        {
            return Directory.GetDirectories(GetPath(pathType, projectName));
        }

        /// <summary>
        /// Recursively deletes the type's folder, or the project's subfolder inside it. LOCAL
        /// returns early, so the application base folder is never removed, and the GetPath call
        /// above has no side effect for LOCAL. For other types GetPath first creates the folder and
        /// it is then deleted, so it does not exist on return.
        /// </summary>
        public static void Clean(PathTypes pathType, string projectName)
        {
            var path = GetPath(pathType, projectName) ?? "";

            if (pathType == PathTypes.LOCAL) return;

            if (Directory.Exists(path))
                Directory.Delete(path, true);
        }

        /// <summary>
        /// Deletes only Downloads\&lt;projectName&gt;.zip, the file the download methods write; the
        /// extracted folder is left in place.
        /// </summary>
        public static void LimparArquivosDeAtualizacao(PathTypes pathType, string projectName)
        {
            var fileZipPath = GetDowloadFilePath(projectName);

            if (File.Exists(fileZipPath))
                File.Delete(fileZipPath);
        }

        /// <summary>
        /// Copies rather than moves. Every file under origin is copied into dest with overwrite,
        /// subfolders are handled recursively, and origin is left as it was. Files in dest that
        /// origin lacks are kept. The destination folder is created first because File.Copy does
        /// not create directories. Errors are logged with the origin path and rethrown as a
        /// message-only Exception, which reaches ReplaceFiles's catch and starts a revert.
        /// </summary>
        private static void MoveDirectory(string origin, string dest)
        {
            try
            {
                var files = Directory.GetFiles(origin);
                var directories = Directory.GetDirectories(origin);

                if (!Directory.Exists(dest))
                    Directory.CreateDirectory(dest);

                for (var i = 0; i < files.Length; i++)
                {
                    var fileName = Path.GetFileName(files[i]);
                    File.Copy(origin + "\\" + fileName, dest + "\\" + fileName, true);
                }

                for (var i = 0; i < directories.Length; i++)
                {
                    var dirName = Path.GetFileName(directories[i]);
                    MoveDirectory(origin + "\\" + dirName, dest + "\\" + dirName);
                }
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, origin, LogTypes.Error, "Move Directory: " + e.Message);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Acts only for the two project ids, compared case-insensitively; any other id returns
        /// true without touching the disk. For those two, each listed folder under basePath is
        /// deleted with its contents and recreated empty, while files directly in basePath stay. A
        /// failure is logged and returns false, and folders handled before it remain emptied.
        /// </summary>
        public static bool CleanDirIxverenService(string projectId, string basePath)
        {
            try
            {
                if (!(projectId.ToLower().Equals("ixverenservicewebapi") ||
                    projectId.ToLower().Equals("ixverenserviceatualizador"))) return true;

                var folders = new List<string>()
                {
                    "AceiteDigital",
                    "Areas",
                    "bin",
                    "Content",
                    "PesquisaSatisfacao",
                    "Service References",
                    "Views",
                    "TempFiles",
                    "TempRelatorios"
                };
                
                folders.ForEach(dir =>
                {
                    if (Directory.Exists(basePath + "\\" + dir))
                        Directory.Delete(basePath + "\\" + dir, true);

                    Directory.CreateDirectory(basePath + "\\" + dir);
                });

                return true;
            }
            catch (Exception ex)
            {
                LogsCyviRel.Write(LogLevels.Information, projectId, LogTypes.Error,
                    "CleanDirIxverenService " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// True only when the zip path exists and its creation date equals today's local date; the
        /// time of day is ignored. File.GetCreationTime does not throw for a missing file, which is
        /// why it can be read before the existence check.
        /// </summary>
        public static bool IsDownloadedAndAtualized(string projectName)
        {
            var dateTime = File.GetCreationTime(GetPath(PathTypes.DOWNLOAD, projectName) + ".zip");
            var fileExists = File.Exists(GetPath(PathTypes.DOWNLOAD, projectName) + ".zip");
            var result = false;

            if (fileExists)
                result = dateTime.Date == DateTime.Now.Date;

            return result;
        }

        /// <summary>
        /// Reads each top-level file in Downloads\&lt;ProjectID&gt; whose name ends in
        /// "version.txt" and compares its content with version. The last two characters are dropped
        /// before parsing, so "2.1.0\r\n" becomes "2.1.0"; compared with "2.0.5" that gives
        /// CompareTo 1, so the result is true. Each file overwrites the result, so only the last
        /// one enumerated decides, and with no match the result is false. Content that does not
        /// parse as a Version throws.
        /// </summary>
        public static bool IsPreparedToUpdate(ClientProject projeto, string version)
        {
            var result = false;
            var dir = new DirectoryInfo(GetPath(PathTypes.DOWNLOAD, projeto.ProjectID));

            foreach (var fileInfo in dir.GetFiles("*version.txt", SearchOption.TopDirectoryOnly))
            {
                var fileContent = File.ReadAllText(fileInfo.FullName);
                result = new Version(fileContent.Substring(0, fileContent.Length - 2)).CompareTo(new Version(version)) >= 0;
            }

            return result;
        }

        /// <summary>
        /// True when the extracted folder Downloads\&lt;projectName&gt; exists and was created
        /// today or later by local date. The path is built by hand instead of through GetPath(type,
        /// name), which would create the folder and make the existence check pass.
        /// </summary>
        public static bool IsExtractedAndAtualized(string projectName)
        {
            if (!Directory.Exists(GetPath(PathTypes.DOWNLOAD) + projectName))
                return false;

            var dateTime = Directory.GetCreationTime(GetPath(PathTypes.DOWNLOAD) + projectName);

            if (dateTime.Date < DateTime.Now.Date)
                return false;

            return true;
        }

        /// <summary>
        /// Deletes the project's zip if present. File.Exists is false for a directory, so the first
        /// check does not remove the extracted folder.
        /// </summary>
        public static bool ClearOldDownloadFiles(string projectName)
        {
            try
            {
                var downloadPath = GetPath(PathTypes.DOWNLOAD, projectName);

                if (File.Exists(downloadPath))
                    File.Delete(downloadPath);

                if (File.Exists(downloadPath + ".zip"))
                    File.Delete(downloadPath + ".zip");

                return true;
            }
            catch (Exception e)
            {
                LogsCyviRel.Write(LogLevels.Error, projectName, LogTypes.Error,
                    "Limpar downloads: " + e.Message);
                return false;
            }
        }

        #region GESTAOSERVIDOR
        /// <summary>
        /// Moves the named file between two folders; File.Move throws if the source is missing or
        /// the destination file already exists.
        /// </summary>
        public static void MoveBackup(string backupDirectory, string tempDirectory, string backupName)
        {
            File.Move(backupDirectory + "\\" + backupName, tempDirectory + "\\" + backupName);
        }
        /// <summary>
        /// Zips one file into a new archive whose file path is destinationDirectory, then deletes
        /// the source file. Any existing archive is deleted first, because ZipArchiveMode.Create
        /// fails when the file exists. The entry name is the last backslash-separated segment, so
        /// "C:\bk\db.bak" is stored as entry "db.bak".
        /// </summary>
        public static void CompressFile(string fileDirectory, string destinationDirectory)
        {
            if (File.Exists(destinationDirectory)) File.Delete(destinationDirectory);

            using (ZipArchive archive = ZipFile.Open(destinationDirectory, ZipArchiveMode.Create))
            {
                archive.CreateEntryFromFile(fileDirectory, fileDirectory.Split('\\')[fileDirectory.Split('\\').Length - 1

                ], CompressionLevel.Fastest);
            }

            // The source is deleted only after the using block has closed the archive, so a failed
            // compression throws before this line and keeps the original.
            File.Delete(fileDirectory);
        }
        #endregion
    }
}
