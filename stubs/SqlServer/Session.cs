// Stand-in for SQL Server (replaces one SQL Server client session): prelogin, login7, SQL batches,
// RPC sp_executesql, run against the SQLite file of the current catalog.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using SQLitePCL;

namespace SqlServerStandIn
{
    partial class Session : IDisposable
    {
        // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, flags, sort id 52 (code page 1252).
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        readonly TcpClient tcp;
        Framing io;
        string user, catalog;
        sqlite3 db;

        public Session(TcpClient client) { tcp = client; }

        public void Run()
        {
            try
            {
                io = new Framing(tcp.GetStream());
                while (true)
                {
                    var data = io.Read(out int type, out int status);
                    if (data == null) return;
                    var w = new W();
                    switch (type)
                    {
                        case 0x12: PreLogin(w); break;
                        case 0x10: if (!Login(data, w)) { io.Send(4, w); return; } break;
                        default:
                            if ((status & 0x08) != 0) ResetConnection(w);
                            if (type == 0x01) Batch(data, w);
                            else if (type == 0x03) Rpc(data, w);
                            else { w.Msg(true, 4002, 16, $"The incoming tabular data stream (TDS) message type {type} is not supported."); w.Done(0xFD, 2, 0, 0); }
                            break;
                    }
                    io.Send(4, w);
                }
            }
            catch (IOException) { }
            catch (Exception e) { Console.Error.WriteLine("session ended: " + e); }
            finally { Dispose(); tcp.Close(); }
        }

        public void Dispose() { db?.Dispose(); db = null; }

        // Encryption is not supported (ENCRYPT_NOT_SUP), and MARS is answered off.
        void PreLogin(W w)
        {
            byte[][] options = { new byte[] { 16, 0, 0, 1, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            int[] ids = { 0, 1, 2, 4 };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                w.B(ids[i]); w.B(offset >> 8); w.B(offset); w.B(0); w.B(options[i].Length);
                offset += options[i].Length;
            }
            w.B(0xFF);
            foreach (var o in options) w.Bytes(o);
        }

        bool Login(byte[] d, W w)
        {
            var r = new R(d);
            string Field(int at) { r.P = at + 2; int n = r.U16(); r.P = d[at] | d[at + 1] << 8; return r.Chars(n); }
            int size = BitConverter.ToInt32(d, 8);
            user = Field(40);
            // Password: each byte had its nibbles swapped and was XORed with 0xA5.
            var pw = Encoding.Unicode.GetBytes(Field(44)).Select(b => (byte)((b ^ 0xA5) << 4 & 0xF0 | (b ^ 0xA5) >> 4)).ToArray();
            string password = Encoding.Unicode.GetString(pw), wanted = Field(68);
            // An empty catalog always becomes master here, whereas SQL Server would open the
            // login's own default database.
            if (wanted == "") wanted = "master";
            if (!Program.CheckLogin(user, password))
            {
                Console.WriteLine($"login refused: user '{user}', wrong user or password");
                w.Msg(true, 18456, 14, $"Login failed for user '{user}'.");
                w.Done(0xFD, 2, 0, 0);
                return false;
            }
            try { Open(wanted); }
            catch (SqlErr)
            {
                Console.WriteLine($"login refused: user '{user}', catalog '{wanted}' absent or not allowed");
                w.Msg(true, 4060, 11, $"Cannot open database \"{wanted}\" requested by the login. The login failed.");
                w.Msg(true, 18456, 14, $"Login failed for user '{user}'.");
                w.Done(0xFD, 2, 0, 0);
                return false;
            }
            io.PacketSize = size >= 512 && size <= 32767 ? size : 4096;
            w.EnvChange(1, catalog, "master");
            w.Msg(false, 5701, 0, $"Changed database context to '{catalog}'.");
            w.EnvChange(7, Collation, new byte[0]);
            w.Token(0xAD, () =>
            {
                w.B(1); w.Bytes(new byte[] { 0x74, 0, 0, 4 });
                w.BStr("Microsoft SQL Server"); w.Bytes(new byte[] { 16, 0, 0x10, 0 });
            });
            w.EnvChange(4, io.PacketSize.ToString(), "4096");
            w.Done(0xFD, 0, 0, 0);
            return true;
        }

        // Opens the catalog's SQLite file for this session; sys.databases and sys.tables live in an attached memory schema.
        public void Open(string name)
        {
            string file = Program.CatalogFile(name);
            if (file == null || (user != null && !Program.MayOpen(user, name)))
                throw new SqlErr(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");
            if (raw.sqlite3_open_v2(file, out var next, raw.SQLITE_OPEN_READWRITE, null) != raw.SQLITE_OK)
                throw new SqlErr(911, $"Database '{name}' cannot be opened: " + raw.sqlite3_errmsg(next).utf8_to_string());
            raw.sqlite3_busy_timeout(next, 30000);
            raw.sqlite3_exec(next, "ATTACH ':memory:' AS sys; CREATE TABLE sys.databases(name TEXT COLLATE NOCASE, database_id INT);" +
                " CREATE TABLE sys.tables(name TEXT COLLATE NOCASE, object_id INT);");
            Dispose();
            db = next;
            catalog = Path.GetFileNameWithoutExtension(file);
        }

        /// <summary>
        /// This only acknowledges the reset with ENVCHANGE type 18. SQL Server also discards the
        /// session's state, such as temporary tables, SET options and open transactions; this stub
        /// keeps the same SQLite connection unchanged.
        /// </summary>
        void ResetConnection(W w)
        {
            w.EnvChange(18, new byte[0], new byte[0]);
        }

        // ALL_HEADERS (total length first) precede the request body in batches and RPCs.
        static int SkipHeaders(byte[] d) => BitConverter.ToInt32(d, 0);

        void Batch(byte[] d, W w)
        {
            int p = SkipHeaders(d);
            Execute(Encoding.Unicode.GetString(d, p, d.Length - p), new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), w, false);
        }

        // sp_executesql (proc id 10): statement, parameter declarations, then the named parameters.
        void Rpc(byte[] d, W w)
        {
            var r = new R(d, SkipHeaders(d));
            int len = r.U16();
            string proc = len == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : r.Chars(len);
            r.U16();
            var values = new List<KeyValuePair<string, object>>();
            while (!r.End && r.D[r.P] != 0x80 && r.D[r.P] != 0xFF)
            {
                string name = r.BStr();
                r.U8();
                values.Add(new KeyValuePair<string, object>(name, Value(r)));
            }
            // Any procedure other than sp_executesql gets error 2812 here, where SQL Server would
            // run an existing stored procedure.
            if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || values.Count == 0 || !(values[0].Value is string sql))
            {
                w.Msg(true, 2812, 16, $"Could not find stored procedure '{proc}'.");
                w.Done(0xFE, 2, 0, 0);
                return;
            }
            var prm = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var kv in values.Skip(2)) prm[kv.Key.StartsWith("@") ? kv.Key : "@" + kv.Key] = kv.Value;
            Execute(sql, prm, w, true);
        }

        // One parameter value: TYPE_INFO then data, for the types the callers send (long, string, byte[]).
        static object Value(R r)
        {
            int type = r.U8();
            switch (type)
            {
                case 0x26:
                {
                    r.U8();
                    int n = r.U8();
                    if (n == 0) return null;
                    return BitConverter.ToInt64(r.Bytes(n), 0);
                }
                case 0xE7: case 0xA5:
                {
                    bool text = type == 0xE7;
                    int max = r.U16();
                    if (text) r.Bytes(5);
                    byte[] b;
                    if (max == 0xFFFF) b = r.Plp();
                    else { int n = r.U16(); b = n == 0xFFFF ? null : r.Bytes(n); }
                    return b == null || !text ? (object)b : Encoding.Unicode.GetString(b);
                }
                default: throw new SqlErr(8016, $"The parameter data type 0x{type:X2} is not supported by this stand-in.");
            }
        }
    }
}
