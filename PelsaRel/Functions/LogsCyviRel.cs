/*
 * Writes application log lines through one lazily created Serilog logger that sends each entry
 * both to the console and to a dated text file in a Logs folder beside the executable. The public
 * Write overloads turn a service event or a process event plus a prefix into fixed Portuguese text
 * and append any arguments. They then pass it to a private Write that picks the Serilog level.
 * Delete prunes old .txt files from the same folder.
 */
using PelsaRel.Functions;
using Serilog;
using Serilog.Core;
using System;
using System.IO;

namespace PelsaRel.Functions
{
    public static class LogsCyviRel
    {
        /// <summary>
        /// GetDirectoryName drops the trailing separator of the base directory, so the result is
        /// that directory itself with \Logs appended.
        /// </summary>
        private static readonly string LogPath = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory) + "\\Logs";

        /// <summary>
        /// Stays null until ConfigLog runs; the private Write calls ConfigLog on first use, so
        /// callers need not configure the logger first.
        /// </summary>
        private static Logger log = null;

        public static void ConfigLog()
        {
            // The file is named by the yyyyMMdd date at the moment this runs, so later days keep
            // writing to that same file until ConfigLog is called again.
            log = new LoggerConfiguration()
               .WriteTo.Console()
               .WriteTo.File($@"{LogPath}\{DateTime.Now:yyyyMMdd}.txt")
               .CreateLogger();
        }

        public static void Write(LogLevels logLevel, string prefix, LogTypesService type, string[] args = null)
        {
            Write(logLevel, prefix, GetLogText(prefix, type), args);
        }

        public static void Write(LogLevels logLevel, string prefix, LogTypes type, string[] args = null)
        {
            Write(logLevel, prefix, GetLogText(prefix, type), args);
        }

        /// <summary>
        /// A single argument is wrapped into a one-element array so it is appended like any other
        /// argument list.
        /// </summary>
        public static void Write(LogLevels logLevel, string prefix, LogTypesService type, string arg)
        {
            Write(logLevel, prefix, GetLogText(prefix, type), new[] { arg });
        }

        public static void Write(LogLevels logLevel, string prefix, LogTypes type, string arg)
        {
            Write(logLevel, prefix, GetLogText(prefix, type), new[] { arg });
        }

        private static void Write(LogLevels logLevel, string prefix, string text, string[] args = null)
        {
            // Blank text is dropped silently, before the prefix is even checked.
            if (string.IsNullOrWhiteSpace(text))
                return;

            // A null prefix throws only here; GetLogText has already formatted it as empty
            // parentheses by this point.
            if (prefix == null)
                throw new ArgumentNullException(nameof(prefix));

            try
            {
                if (log == null)
                    ConfigLog();

                args = args ?? new string[] { };

                // Arguments are joined with "; " after one space, e.g. text T with args {"a","b"}
                // gives "T a; b"; with no args the line ends in a trailing space.
                string textToLog = $"{text} " + string.Join("; ", args);

                // A level outside these four cases writes nothing.
                switch (logLevel)
                {
                    case LogLevels.Error:
                        log.Error(textToLog);
                        break;
                    case LogLevels.Information:
                        log.Information(textToLog);
                        break;
                    case LogLevels.Debug:
                        log.Debug(textToLog);
                        break;
                    case LogLevels.Warning:
                        log.Warning(textToLog);
                        break;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Maps a service event to its Portuguese message and stamps local time, e.g. Start with
        /// prefix P gives "dd/MM/yyyy HH:mm:ss | Serviço iniciado (P)"; an unmapped value falls
        /// back to its enum name.
        /// </summary>
        private static string GetLogText(string prefix, LogTypesService type)
        {
            string logTextType;
            switch (type)
            {
                case LogTypesService.Create:
                    logTextType = "Criado arquivo de log";
                    break;
                case LogTypesService.Start:
                    logTextType = "Serviço iniciado";
                    break;
                case LogTypesService.StartError:
                    logTextType = "Não foi possível iniciar o serviço";
                    break;
                case LogTypesService.Stop:
                    logTextType = "Serviço pausado";
                    break;
                case LogTypesService.StopError:
                    logTextType = "Não foi possível parar o serviço";
                    break;
                case LogTypesService.ServiceStopped:
                    logTextType = "Identificado serviço parado";
                    break;
                case LogTypesService.Install:
                    logTextType = "Serviço Instalado automaticamente";
                    break;
                case LogTypesService.Connect:
                    logTextType = "Erro conexão com mongo";
                    break;
                case LogTypesService.NotFound:
                    logTextType = "Não encontrado";
                    break;
                case LogTypesService.Config:
                    logTextType = "Não foi possível alterar as configurações do site";
                    break;
                default:
                    logTextType = type.ToString();
                    break;
            }
            return $"{DateTime.Now:dd/MM/yyyy HH:mm:ss} | {logTextType} ({prefix})";
        }

        /// <summary>
        /// Same mapping for process events but without a timestamp, e.g. Outdated with prefix P
        /// gives "Produto Desatualizado (P)".
        /// </summary>
        private static string GetLogText(string prefix, LogTypes type)
        {
            string logTextType;
            switch (type)
            {
                case LogTypes.Information:
                    logTextType = "Processo";
                    break;
                case LogTypes.Outdated:
                    logTextType = "Produto Desatualizado";
                    break;
                case LogTypes.Error:
                    logTextType = "Um erro impediu a sequencia do processo:";
                    break;
                case LogTypes.VersionError:
                    logTextType = "Erro ao buscar ultima versão";
                    break;
                default:
                    logTextType = type.ToString();
                    break;
            }
            return $"{logTextType} ({prefix})";
        }

        /// <summary>
        /// Removes .txt files in the log folder created 30 or more days before now;
        /// Directory.GetFiles throws if the Logs folder does not exist yet.
        /// </summary>
        public static void Delete()
        {
            foreach (var file in Directory.GetFiles(LogPath, "*.txt"))
            {
                FileInfo fileInfo = new FileInfo(file);

                if (fileInfo.CreationTime <= DateTime.Now.AddDays(-30))
                    File.Delete(file);
            }
        }
    }
}
