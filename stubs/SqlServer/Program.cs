// Stand-in for SQL Server (replaces the SQL Server instance the program talks to).
// A TDS listener on 127.0.0.1 that keeps each catalog in a SQLite file DATA/<catalog>.db and the
// logins in DATA/users.txt; both are made from the SQL text files and users.txt under seed/ on first start.
// Usage: mono SqlServerStandIn.exe [--port 14330] [--data DIR] [--seed DIR]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        public const string VersionText = "Microsoft SQL Server stand-in (Express Edition) 16.0 - TDS 7.4 over SQLite";
        public static string DataDir = "data", SeedDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed");
        static readonly object Gate = new object();

        static int Main(string[] args)
        {
            int port = 14330;
            for (int i = 0; i < args.Length; i++)
            {
                string v = i + 1 < args.Length ? args[i + 1] : null;
                if (args[i] == "--port" && v != null) { port = int.Parse(v); i++; }
                else if (args[i] == "--data" && v != null) { DataDir = v; i++; }
                else if (args[i] == "--seed" && v != null) { SeedDir = v; i++; }
                else { Console.Error.WriteLine("usage: SqlServerStandIn.exe [--port 14330] [--data DIR] [--seed DIR]"); return 2; }
            }
            SQLitePCL.Batteries_V2.Init();
            DataDir = Path.GetFullPath(DataDir);
            Seed();
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, data in {DataDir}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => new Session(client).Run()) { IsBackground = true }.Start();
            }
        }

        // First start (no users.txt in the data directory): logins copied, one catalog per seed/*.sql.
        static void Seed()
        {
            Directory.CreateDirectory(DataDir);
            if (!File.Exists(UsersFile))
            {
                foreach (var sql in Directory.GetFiles(SeedDir, "*.sql"))
                {
                    string name = Path.GetFileNameWithoutExtension(sql);
                    if (CatalogFile(name) != null) continue;
                    File.WriteAllBytes(Path.Combine(DataDir, name + ".db"), new byte[0]);
                    using (var s = new Session(null))
                    {
                        s.Open(name);
                        s.Execute(File.ReadAllText(sql), new Dictionary<string, object>(), new W(), false);
                    }
                    Console.WriteLine($"seeded catalog {name} from {sql}");
                }
                File.Copy(Path.Combine(SeedDir, "users.txt"), UsersFile);
            }
            if (CatalogFile("master") == null) File.WriteAllBytes(Path.Combine(DataDir, "master.db"), new byte[0]);
        }

        static string UsersFile => Path.Combine(DataDir, "users.txt");

        // File of a catalog, name matched without case as SQL Server does; null when absent.
        public static string CatalogFile(string name) =>
            Directory.GetFiles(DataDir, "*.db").FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));

        public static string[] Catalogs() => Directory.GetFiles(DataDir, "*.db").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToArray();

        public static string CreateCatalog(string name, string owner)
        {
            if (!Regex.IsMatch(name, @"^[A-Za-z0-9_\-]{1,100}$")) throw new SqlErr(102, $"Incorrect database name '{name}'.");
            lock (Gate)
            {
                if (CatalogFile(name) != null) throw new SqlErr(1801, $"Database '{name}' already exists. Choose a different database name.");
                File.WriteAllBytes(Path.Combine(DataDir, name + ".db"), new byte[0]);
                // The creator owns the new catalog: it is added to the login's list.
                var lines = File.ReadAllLines(UsersFile).Select(l =>
                {
                    var f = Fields(l);
                    return f != null && f[0].Equals(owner, StringComparison.OrdinalIgnoreCase) && !MayOpen(owner, name) ? l.TrimEnd() + "," + name : l;
                });
                File.WriteAllLines(UsersFile, lines.ToArray());
            }
            return name;
        }

        static string[] Fields(string line)
        {
            var f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            return f.Length == 3 && !f[0].StartsWith("#") ? f : null;
        }

        // users.txt lines: "user password catalogs", catalogs a comma list or *; master is open to every login.
        public static bool CheckLogin(string user, string password) =>
            File.ReadAllLines(UsersFile).Select(Fields).Any(f => f != null && f[0].Equals(user, StringComparison.OrdinalIgnoreCase) && f[1] == password);

        public static bool MayOpen(string user, string catalog) =>
            catalog.Equals("master", StringComparison.OrdinalIgnoreCase) ||
            File.ReadAllLines(UsersFile).Select(Fields).Any(f => f != null && f[0].Equals(user, StringComparison.OrdinalIgnoreCase) &&
                (f[2] == "*" || f[2].Split(',').Any(c => c.Equals(catalog, StringComparison.OrdinalIgnoreCase))));
    }

    class SqlErr : Exception
    {
        public readonly int Number, Class;
        public SqlErr(int number, string message, int cls = 16) : base(message) { Number = number; Class = cls; }
    }
}
