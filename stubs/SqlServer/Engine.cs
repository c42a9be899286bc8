// Stand-in for SQL Server (replaces its T-SQL engine for the statements the program sends):
// CREATE DATABASE and BACKUP DATABASE are done here; other statements get a few plain
// T-SQL -> SQLite rewrites and run in SQLite, their rows answered as COLMETADATA/ROW/DONE tokens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SQLitePCL;

namespace SqlServerStandIn
{
    partial class Session
    {
        enum Kind { Int, BigInt, NVarChar, VarBinary }
        const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        const string Name = @"\[?([A-Za-z0-9_\-]+)\]?";
        static readonly (Regex, string)[] Rewrites =
        {
            (new Regex(@"\bBIGINT\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)\s*PRIMARY\s+KEY", I), "INTEGER PRIMARY KEY AUTOINCREMENT"),
            (new Regex(@"\(\s*MAX\s*\)", I), ""),
            (new Regex(@"\bSCOPE_IDENTITY\s*\(\s*\)", I), "last_insert_rowid()"),
            (new Regex(@"@@VERSION\b", I), "'" + Program.VersionText + "'"),
        };

        // Runs a batch (rpc: the statement of sp_executesql); the first error ends it.
        public void Execute(string sql, Dictionary<string, object> prm, W w, bool rpc)
        {
            int status = 0;
            try
            {
                // Any error ends the whole batch here, since the exception leaves this loop. In
                // SQL Server, with XACT_ABORT off, many statement errors, such as a duplicate key,
                // end only that statement and the batch goes on.
                foreach (var statement in Split(sql))
                {
                    var one = new W();
                    Statement(statement, prm, one, rpc ? 0xFF : 0xFD);
                    w.Append(one);
                }
            }
            catch (SqlErr e) { w.Msg(true, e.Number, e.Class, e.Message); status = 2; }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is IOException || e is UnauthorizedAccessException)
            { w.Msg(true, 50000, 16, e.Message); status = 2; }
            if (rpc) { w.B(0x79); w.I32(status == 0 ? 0 : -6); }
            w.Done(rpc ? 0xFE : 0xFD, status, 0, 0);
        }

        // Splits on ';' outside quotes and brackets.
        static IEnumerable<string> Split(string sql)
        {
            char quote = '\0';
            int start = 0;
            for (int i = 0; i <= sql.Length; i++)
            {
                char c = i < sql.Length ? sql[i] : ';';
                if (quote != '\0') { if (c == quote) quote = '\0'; }
                else if (c == '\'' || c == '"') quote = c;
                else if (c == '[') quote = ']';
                else if (c == ';')
                {
                    string s = Regex.Replace(sql.Substring(start, i - start), @"^(\s*--[^\n]*(\n|$))+", "").Trim();
                    if (s.Length > 0) yield return s;
                    start = i + 1;
                }
            }
        }

        void Statement(string s, Dictionary<string, object> prm, W w, int done)
        {
            Match m;
            if ((m = Regex.Match(s, $@"^CREATE\s+DATABASE\s+{Name}$", I)).Success)
            {
                Program.CreateCatalog(m.Groups[1].Value, user);
                w.Done(done, 1, 0, 0);
            }
            else if ((m = Regex.Match(s, @"^BACKUP\s+DATABASE\s+(@\w+)\s+TO\s+DISK\s*=\s*(@\w+)", I)).Success)
                Backup(Arg(m.Groups[1].Value, prm), Arg(m.Groups[2].Value, prm), w, done);
            else
                Sqlite(Rewrites.Aggregate(s, (t, r) => r.Item1.Replace(t, r.Item2)), prm, w, done);
        }

        static string Arg(string token, Dictionary<string, object> prm) =>
            prm.TryGetValue(token, out var v) && v != null ? Convert.ToString(v, CultureInfo.InvariantCulture)
                : throw new SqlErr(137, $"Must declare the scalar variable \"{token}\".", 15);

        // A real copy of the catalog (SQLite VACUUM INTO); Windows backslashes in the path are read as '/'.
        void Backup(string name, string path, W w, int done)
        {
            path = path.Replace('\\', '/');
            string file = Program.CatalogFile(name);
            if (file == null || !Program.MayOpen(user, name))
                throw new SqlErr(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!Directory.Exists(dir))
                throw new SqlErr(3201, $"Cannot open backup device '{path}'. Operating system error 3(The system cannot find the path specified.). BACKUP DATABASE is terminating abnormally.");
            // An existing backup file is replaced. SQL Server's BACKUP defaults to NOINIT, which
            // appends a new backup set to the existing media.
            File.Delete(path);
            using (var copy = new Session(null))
            {
                copy.Open(name);
                copy.Sqlite("VACUUM INTO @path", new Dictionary<string, object> { ["@path"] = path }, new W(), done);
            }
            long pages = new FileInfo(path).Length / 8192 + 1;
            w.Msg(false, 4035, 0, $"Processed {pages} pages for database '{name}', file '{name}' on file 1.");
            w.Msg(false, 3014, 0, $"BACKUP DATABASE successfully processed {pages} pages.");
            w.Done(done, 1, 0, 0);
        }

        void Sqlite(string sql, Dictionary<string, object> prm, W w, int done)
        {
            if (sql.IndexOf("sys.", StringComparison.OrdinalIgnoreCase) >= 0) RefreshSys();
            if (Regex.IsMatch(sql, @"^CREATE\s+TABLE", I))
                sql = Regex.Replace(sql, @"\bVARCHAR\s*(\(\s*\d*\s*\))?", "$0 COLLATE NOCASE", I);
            for (string rest = sql, tail; rest.Trim().Length > 0; rest = tail)
            {
                if (raw.sqlite3_prepare_v2(db, rest, out var st, out tail) != raw.SQLITE_OK) throw Error();
                if (st == null || st.IsInvalid) continue;
                using (st)
                {
                    for (int i = 1; i <= raw.sqlite3_bind_parameter_count(st); i++)
                    {
                        string n = raw.sqlite3_bind_parameter_name(st, i).utf8_to_string();
                        if (n == null || !prm.TryGetValue(n, out var v)) throw new SqlErr(137, $"Must declare the scalar variable \"{n}\".", 15);
                        Bind(st, i, v);
                    }
                    int cols = raw.sqlite3_column_count(st);
                    var rows = new List<object[]>();
                    int rc;
                    while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
                    {
                        var row = new object[cols];
                        for (int c = 0; c < cols; c++)
                        {
                            switch (raw.sqlite3_column_type(st, c))
                            {
                                case raw.SQLITE_INTEGER: row[c] = raw.sqlite3_column_int64(st, c); break;
                                case raw.SQLITE_FLOAT: row[c] = raw.sqlite3_column_double(st, c); break;
                                case raw.SQLITE_TEXT: row[c] = raw.sqlite3_column_text(st, c).utf8_to_string(); break;
                                case raw.SQLITE_BLOB: row[c] = raw.sqlite3_column_blob(st, c).ToArray(); break;
                            }
                        }
                        rows.Add(row);
                    }
                    if (rc != raw.SQLITE_DONE) throw Error();
                    if (cols > 0)
                    {
                        var kinds = new Kind[cols];
                        // Each column is sent as one of the four Kind types. A REAL value, whether
                        // from a FLOAT-declared column or from an expression, falls through to
                        // BigInt and is rounded by Convert.ToInt64. SQL Server would return it as
                        // a float or decimal.
                        for (int c = 0; c < cols; c++) kinds[c] = KindOf(raw.sqlite3_column_decltype(st, c).utf8_to_string(), rows, c);
                        Results(w, kinds, Enumerable.Range(0, cols).Select(c => raw.sqlite3_column_name(st, c).utf8_to_string()).ToArray(), rows);
                        w.Done(done, 0x11, 0xC1, rows.Count);
                    }
                    else if (Regex.IsMatch(rest, @"^\s*(INSERT|UPDATE|DELETE)\b", I))
                        w.Done(done, 0x11, 0xC3, raw.sqlite3_changes(db));
                    else w.Done(done, 1, 0, 0);
                }
            }
        }

        void RefreshSys()
        {
            raw.sqlite3_exec(db, "DELETE FROM sys.databases; DELETE FROM sys.tables;" +
                " INSERT INTO sys.tables SELECT name, rowid FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%';");
            var names = Program.Catalogs();
            for (int i = 0; i < names.Length; i++)
                raw.sqlite3_exec(db, $"INSERT INTO sys.databases VALUES ('{names[i]}', {i + 1})");
        }

        SqlErr Error()
        {
            string msg = raw.sqlite3_errmsg(db).utf8_to_string();
            var m = Regex.Match(msg, @"^no such (table|column): (.*)$");
            if (m.Success) return m.Groups[1].Value == "table" ? new SqlErr(208, $"Invalid object name '{m.Groups[2].Value}'.") : new SqlErr(207, $"Invalid column name '{m.Groups[2].Value}'.");
            if (msg.StartsWith("UNIQUE")) return new SqlErr(2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint: " + msg, 14);
            if (msg.StartsWith("NOT NULL")) return new SqlErr(515, "Cannot insert the value NULL: " + msg);
            return new SqlErr(102, "Incorrect syntax or statement not supported by the stand-in: " + msg, 15);
        }

        static void Bind(sqlite3_stmt st, int i, object v)
        {
            switch (v)
            {
                case null: raw.sqlite3_bind_null(st, i); break;
                case string s: raw.sqlite3_bind_text(st, i, s); break;
                case byte[] b: raw.sqlite3_bind_blob(st, i, b); break;
                default: raw.sqlite3_bind_int64(st, i, Convert.ToInt64(v)); break;
            }
        }

        // SQL Server type of a column: from the declared type, else from the values (expressions).
        static Kind KindOf(string decl, List<object[]> rows, int c)
        {
            string d = (decl ?? "").ToUpperInvariant();
            if (d == "INTEGER" || d.Contains("BIGINT")) return Kind.BigInt;
            if (d.Contains("INT")) return Kind.Int;
            if (d.Contains("CHAR")) return Kind.NVarChar;
            if (d.Contains("BIN")) return Kind.VarBinary;
            var values = rows.Select(r => r[c]).Where(v => v != null).ToList();
            if (values.Count == 0 || values[0] is string) return Kind.NVarChar;
            return values.All(v => v is long l && l >= int.MinValue && l <= int.MaxValue) ? Kind.Int : Kind.BigInt;
        }

        static readonly byte[][] TypeInfo =
        {
            new byte[] { 0x26, 4 }, new byte[] { 0x26, 8 },
            new byte[] { 0xE7, 0xFF, 0xFF, 0x09, 0x04, 0xD0, 0x00, 0x34 }, new byte[] { 0xA5, 0xFF, 0xFF },
        };

        static void Results(W w, Kind[] kinds, string[] names, List<object[]> rows)
        {
            w.B(0x81); w.U16(kinds.Length);
            for (int c = 0; c < kinds.Length; c++) { w.I32(0); w.U16(1); w.Bytes(TypeInfo[(int)kinds[c]]); w.BStr(names[c] ?? ""); }
            var inv = CultureInfo.InvariantCulture;
            foreach (var row in rows)
            {
                w.B(0xD1);
                for (int c = 0; c < kinds.Length; c++)
                {
                    object v = row[c];
                    if (kinds[c] == Kind.NVarChar) { w.Plp(v == null ? null : Encoding.Unicode.GetBytes(v as string ?? Convert.ToString(v, inv))); continue; }
                    if (kinds[c] == Kind.VarBinary) { w.Plp(v == null ? null : v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, inv))); continue; }
                    if (v == null) { w.B(0); continue; }
                    switch (kinds[c])
                    {
                        case Kind.Int: w.B(4); w.I32(Convert.ToInt32(v, inv)); break;
                        case Kind.BigInt: w.B(8); w.I64(Convert.ToInt64(v, inv)); break;
                    }
                }
            }
        }
    }
}
