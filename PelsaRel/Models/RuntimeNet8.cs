/*
 * Runtime check that reads the x86 shared host version from the local machine registry.
 */
using Microsoft.Win32;

namespace PelsaRel.Models
{
    public class RuntimeNet8 : Runtime
    {
        public RuntimeNet8()
        {
            RegistryPath = @"SOFTWARE\dotnet\Setup\InstalledVersions\x86\sharedhost";
        }

        /// <summary>
        /// A missing key or Version value gives false. Otherwise the version must start with 8,
        /// e.g. 8.0.2 gives true and 6.0.25 gives false.
        /// </summary>
        public override bool IsInstalledVersion()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(RegistryPath))
            {
                return key?.GetValue("Version")?.ToString().StartsWith("8") == true;
            }
        }
    }
}
