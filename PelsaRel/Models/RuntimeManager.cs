/*
 * Downloads a runtime installer to its download path and runs it silently, blocking the calling
 * thread throughout.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Threading;

namespace PelsaRel.Models
{
    public static class RuntimeManager
    {
        public static void DownloadAndInstall(Runtime hostingBundle)
        {
            Download(hostingBundle.DownloadUrl, hostingBundle.DownloadPath);
            // Install starts only after DownloadFile has returned, so the file is complete before
            // it runs.
            Install(hostingBundle.DownloadPath);
        }

        private static void Download(string downloadAdress, string destinationPath)
        {
            // The no-cache header asks caches along the way to supply a fresh copy of the
            // installer.
            using (var web = new WebClient { Headers = { { HttpRequestHeader.CacheControl, "no-cache" } } })
            {
                web.DownloadFile(new Uri(downloadAdress), destinationPath);
            }
        }

        /// <summary>
        /// Runs the file with /quiet and checks once a second until the process exits. There is no
        /// time limit, so a hung installer blocks here.
        /// </summary>
        private static void Install(string fileName)
        {
            var process = new Process();
            process.StartInfo.FileName = fileName;
            process.StartInfo.Arguments = "/quiet";
            process.Start();
            while (!process.HasExited)
            {
                Thread.Sleep(1000);
            }
        }
    }
}
