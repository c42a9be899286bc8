/*
 * Names the hosting bundle installer file and builds its download address from that name.
 */
using PelsaRel.Functions;
using Microsoft.Win32;

namespace PelsaRel.Models
{
    public class HostingBundle6 : Runtime
    {
        public HostingBundle6()
        {
            FileName = "dotnet-hosting-6.0.15-win.exe";
            DownloadUrl = $"https://dotnetcli.azureedge.net/dotnet/aspnetcore/Runtime/6.0.15/{FileName}";
        }
    }
}
