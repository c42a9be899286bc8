// STAND-IN for the vendor's CyviRel updater setup (CyviRelSetup.exe, served by the management API
// stand-in as project CyviRelForm); not the vendor's installer. It is a managed exe, which Mono starts
// as the program downloaded it (a downloaded file has no execute permission, which a script would
// need). It installs nothing: it appends its arguments to $STUBS_STATE/setup.log (default
// /tmp/atualizador-stubs), where the other stand-ins keep their state, and prints them.
using System;
using System.IO;

internal static class Program
{
    private static void Main(string[] args)
    {
        var dir = Environment.GetEnvironmentVariable("STUBS_STATE");
        dir = string.IsNullOrEmpty(dir) ? "/tmp/atualizador-stubs" : dir;
        Directory.CreateDirectory(dir);
        var line = "CyviRelSetup stand-in: " + string.Join(" ", args);
        File.AppendAllText(Path.Combine(dir, "setup.log"), line + Environment.NewLine);
        Console.WriteLine(line);
    }
}
