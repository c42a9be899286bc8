/*
 * Like the other bundle, it differs only in file name and download address.
 */
namespace PelsaRel.Models
{
    public class HostingBundle7 : Runtime
    {
        public HostingBundle7()
        {
            FileName = "dotnet-hosting-7.0.14-win.exe";
            DownloadUrl = $"https://dotnetcli.azureedge.net/dotnet/aspnetcore/Runtime/7.0.14/{FileName}";
        }
    }
}
