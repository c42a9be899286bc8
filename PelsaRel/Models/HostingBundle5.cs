/*
 * Runtime for the ASP.NET Core 5.0.15 hosting bundle installer, with its download URL built from
 * the file name.
 */
namespace PelsaRel.Models
{
    public class HostingBundle5 : Runtime
    {
        public HostingBundle5()
        {
            FileName = "dotnet-hosting-5.0.15-win.exe";
            DownloadUrl = $"https://dotnetcli.azureedge.net/dotnet/aspnetcore/Runtime/5.0.15/{FileName}";
        }
    }
}
