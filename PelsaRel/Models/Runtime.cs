/*
 * Base for downloadable runtimes: derived classes set the file and download address, and
 * IsInstalled checks the registry.
 */
using PelsaRel.Controllers;
using PelsaRel.Enums;
using Microsoft.Win32;

#pragma warning disable IDE1006
namespace PelsaRel.Models
{
    public abstract class Runtime
    {

        public bool IsInstalled { get => IsInstalledVersion(); }

        public string FileName { get; protected set; }
        public string DownloadUrl { get; protected set; }
        public string DownloadPath { get => FilesController.GetPath(PathTypes.DOWNLOAD, "DotNetHosting") + "\\" + FileName; }
        public string RegistryPath { get; protected set; } = "SOFTWARE\\dotnet\\Setup\\InstalledVersions\\x86\\sharedhost";
        /// <summary>
        /// Installed means only that the HKLM key at RegistryPath exists; the version is not read.
        /// Neither bundle class changes this path, so both check the same key.
        /// </summary>
        public virtual bool IsInstalledVersion()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryPath))
            {
                return key != null;
            }
        }

    }
}
