// Stand-in: replaces the vendor's management service (api.updates-host.example and
// api.updates.example) and Backblaze B2 (api.backblazeb2.com) with one small local HTTP server on
// 127.0.0.1. It is not the vendor's product: it keeps servers, databases, projects, scheduled
// updates, backups and B2 uploads in a JSON state file and serves packages built from the folders
// under packages/ beside the exe. Usage: mono ManagementApiStandIn.exe [--port 5080] [--state FILE]
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace ManagementApiStandIn
{
    class HttpError : Exception
    {
        public int Code;
        public string B2Code;
        public HttpError(int code, string message, string b2Code = "bad_request") : base(message) { Code = code; B2Code = b2Code; }
    }

    static class Program
    {
        const string PfxPassword = "PFX_PASSWORD_PLACEHOLDER";
        // Packages the callers save as-is (not unzipped): the updater's setup and the SSL certificate.
        static readonly string[] Raw = { "CyviRelForm", "CertificadoSSL" };
        static readonly string[] ProjectFields = { "type", "projectID", "directoryPath", "dataBase", "currentVersion", "lastUpdate", "siteName", "port", "useSubdomain", "subdomainName", "subdomainPort", "instanceName", "moniAddress", "status" };
        static readonly string[] DatabaseFields = { "server", "name", "user", "password", "units", "Status", "databaseNickName" };

        static string Base, StatePath, B2Dir, PkgDir;
        static JObject S;
        static readonly object Lock = new object();
        static readonly HashSet<string> Tokens = new HashSet<string>();

        static int Main(string[] args)
        {
            int port = 5080;
            string state = "managementapi-state.json";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--state") state = args[i + 1];
                else { Console.Error.WriteLine("usage: ManagementApiStandIn.exe [--port N] [--state FILE]"); return 2; }
            }
            Base = "http://127.0.0.1:" + port;
            StatePath = Path.GetFullPath(state);
            B2Dir = Path.Combine(Path.GetDirectoryName(StatePath), Path.GetFileNameWithoutExtension(StatePath) + "-b2");
            PkgDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "packages");
            Directory.CreateDirectory(B2Dir);
            lock (Lock) { Load(); Save(); }

            var listener = new HttpListener();
            listener.Prefixes.Add(Base + "/");
            listener.Start();
            Console.WriteLine($"Management API stand-in on {Base}/  state: {StatePath}  packages: {PkgDir}");
            while (true)
            {
                var ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        // ---------- state ----------

        static JToken Parse(string text)
        {
            using (var r = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
                return JToken.ReadFrom(r);
        }

        // The file is read again on every request, so edits made while the server runs take effect.
        static void Load()
        {
            S = File.Exists(StatePath) ? (JObject)Parse(File.ReadAllText(StatePath)) : new JObject();
            foreach (var k in new[] { "servers", "backups", "b2Files" })
                if (!(S[k] is JArray)) S[k] = new JArray();
            if (!(S["largeFiles"] is JObject)) S["largeFiles"] = new JObject();
            if (!(S["versions"] is JObject))
                S["versions"] = new JObject { ["CyviRelForm"] = "1.0.0.0", ["PelsaRel"] = "2.3.0", ["GRDesktop"] = "1.0.0.0", ["ServiceNFSe"] = "1.0.0.0" };
            if (!(S["bucket"] is JObject)) S["bucket"] = new JObject { ["bucketId"] = NewId(), ["bucketName"] = "backups" };
        }

        static void Save()
        {
            var tmp = StatePath + ".tmp";
            File.WriteAllText(tmp, S.ToString(Formatting.Indented));
            if (File.Exists(StatePath)) File.Delete(StatePath);
            File.Move(tmp, StatePath);
        }

        static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 24);

        // ---------- request plumbing ----------

        static void Handle(HttpListenerContext c)
        {
            var q = c.Request;
            int code = 200;
            byte[] bytes;
            string type = "application/json; charset=utf-8";
            string path = q.Url.AbsolutePath;
            bool b2 = path.StartsWith("/b2api/", StringComparison.OrdinalIgnoreCase);
            try
            {
                bytes = q.HttpMethod == "GET" && path.StartsWith("/packages/", StringComparison.OrdinalIgnoreCase)
                    ? Package(Uri.UnescapeDataString(path.Substring("/packages/".Length)), out type)
                    : Encoding.UTF8.GetBytes((b2 ? B2(q, path) : Api(q, path)).ToString(Formatting.None));
            }
            catch (Exception e)
            {
                var h = e as HttpError ?? new HttpError(400, e.Message);
                code = h.Code;
                type = "application/json; charset=utf-8";
                var answer = b2
                    ? new JObject { ["status"] = code, ["code"] = h.B2Code, ["message"] = h.Message }
                    : new JObject { ["success"] = false, ["message"] = h.Message, ["errors"] = new JArray(h.Message), ["data"] = new JArray() };
                bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            }
            Console.WriteLine($"{q.HttpMethod} {q.Url.PathAndQuery} -> {code}");
            try
            {
                c.Response.StatusCode = code;
                c.Response.ContentType = type;
                c.Response.ContentLength64 = bytes.Length;
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
            catch (Exception e) { Console.WriteLine("write failed: " + e.Message); }
        }

        static JObject Body(HttpListenerRequest q)
        {
            using (var r = new StreamReader(q.InputStream, Encoding.UTF8)) return (JObject)Parse(r.ReadToEnd());
        }

        // Field names are matched ignoring case: RestSharp's own serializer (bodies passed to
        // AddJsonBody as objects) and inputs without JsonProperty names send PascalCase names.
        static JToken Get(JObject o, string name) => o.GetValue(name, StringComparison.OrdinalIgnoreCase);

        static string Str(JObject o, string name)
        {
            var t = Get(o, name);
            return t == null || t.Type == JTokenType.Null ? null : t.ToString();
        }

        static void Copy(JObject from, JObject to, IEnumerable<string> fields)
        {
            foreach (var f in fields)
            {
                var t = Get(from, f);
                if (t != null) to[f] = t.DeepClone();
            }
        }

        // Fills nulls the client reads into non-nullable members (bool, int, DateTime).
        static void Default(JObject o, params object[] pairs)
        {
            for (int i = 0; i < pairs.Length; i += 2)
            {
                var k = (string)pairs[i];
                if (o[k] == null || o[k].Type == JTokenType.Null) o[k] = pairs[i + 1] == null ? JValue.CreateNull() : JToken.FromObject(pairs[i + 1]);
            }
        }

        static JObject Ok(params JToken[] data) =>
            new JObject { ["success"] = true, ["message"] = "", ["errors"] = new JArray(), ["data"] = new JArray(data) };

        static JObject Server(string id)
        {
            var s = ((JArray)S["servers"]).OfType<JObject>().FirstOrDefault(x => (string)x["serverId"] == id);
            return s ?? throw new HttpError(400, $"Servidor '{id}' não encontrado.");
        }

        static JObject Find(JObject server, string list, string key, string id, string what)
        {
            var o = ((JArray)server[list]).OfType<JObject>().FirstOrDefault(x => (string)x[key] == id);
            return o ?? throw new HttpError(400, $"{what} '{id}' não existe neste servidor.");
        }

        static void MergeUnits(JObject server, JToken units)
        {
            var all = ((JArray)server["units"]).Select(x => (int)x).ToList();
            foreach (var u in units.Select(x => (int)x))
                if (!all.Contains(u)) all.Add(u);
            server["units"] = new JArray(all);
        }

        static void RequireDatabase(JObject server, string databaseId)
        {
            if (!string.IsNullOrEmpty(databaseId)) Find(server, "databases", "databaseId", databaseId, "Banco de dados");
        }

        // ---------- management API ----------

        static JToken Api(HttpListenerRequest q, string path)
        {
            var m = q.HttpMethod;
            var seg = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            if (seg.Length < 3 || seg[0] != "api" || seg[1] != "v1") throw new HttpError(404, "Recurso não encontrado: " + path);
            var route = m + " " + string.Join("/", seg.Skip(2)).ToLowerInvariant();
            var body = m == "GET" ? new JObject() : Body(q);
            var sid = q.Headers["serverId"];

            // Routes carrying ids in the URL: servers/{0}/updateproject/{1}, servers/{0}/updatedatabase/{1}, servers/{0}/update-ip
            if (seg.Length >= 5 && seg[2] == "servers" && m == "PUT")
            {
                var action = seg[4];
                if (seg.Length == 6 && (action == "updateproject" || action == "updatedatabase") || seg.Length == 5 && action == "update-ip")
                {
                    route = "PUT servers/{id}/" + action + (seg.Length == 6 ? "/{id}" : "");
                    sid = seg[3];
                }
            }

            lock (Lock)
            {
                Load();
                var result = Route(route, q, body, sid, seg);
                if (m != "GET") Save();
                return result;
            }
        }

        static JToken Route(string route, HttpListenerRequest q, JObject b, string sid, string[] seg)
        {
            var servers = (JArray)S["servers"];
            JObject s, o;
            switch (route)
            {
                case "GET healthcheck/checkhealth":
                    return Ok("Healthy");

                case "GET projects/projectlist":
                    var list = q.QueryString.GetValues("projectIds").Select(Project).Where(x => x != null);
                    return Ok(new JArray(list));

                case "GET servers/getcurrentserver":
                    s = servers.OfType<JObject>().FirstOrDefault(x => (string)x["serverId"] == sid);
                    return s != null ? Ok(s) : throw new HttpError(404, $"Servidor '{sid}' não encontrado.");

                case "GET servers/recoverserverid":
                    var units = (q.QueryString.GetValues("Units") ?? new string[0]).Select(int.Parse).ToList();
                    var user = q.QueryString["User"];
                    if (units.Count == 0 && string.IsNullOrEmpty(user)) throw new HttpError(400, "Informe Units ou User.");
                    s = servers.OfType<JObject>().FirstOrDefault(x => units.Count > 0
                        ? ((JArray)x["units"]).Any(u => units.Contains((int)u))
                        : string.Equals((string)x["user"], user, StringComparison.OrdinalIgnoreCase));
                    return s != null ? Ok(new JObject { ["id"] = s["serverId"] }) : throw new HttpError(404, "Nenhum servidor encontrado.");

                case "POST servers/newserver":
                    s = new JObject
                    {
                        ["serverId"] = NewId(), ["user"] = Str(b, "user") ?? "", ["internal"] = (bool)Get(b, "internal"),
                        ["units"] = new JArray(), ["dllVersion"] = Str(b, "dllVersion"), ["formVersion"] = "", ["serverNickname"] = "", ["lastCheck"] = null,
                        ["updaterStatus"] = false, ["guardianStatus"] = false, ["maxDegreeOfParallelism"] = new JObject { ["task"] = 1, ["projectUpdate"] = 1 },
                        ["ip"] = null, ["databases"] = new JArray(), ["projects"] = new JArray(), ["ScheduledUpdates"] = new JArray(),
                    };
                    MergeUnits(s, Get(b, "units"));
                    servers.Add(s);
                    return Ok(new JObject { ["id"] = s["serverId"] });

                case "PUT servers/updatelastcheck":
                    Server(sid)["lastCheck"] = Get(b, "lastCheck").DeepClone();
                    return Ok();

                case "PUT servers/updateservicesstatus":
                    s = Server(sid);
                    s["updaterStatus"] = (bool)Get(b, "updaterStatus");
                    s["guardianStatus"] = (bool)Get(b, "guardianStatus");
                    return Ok();

                case "PUT servers/updateservernickname":
                    Server(sid)["serverNickname"] = Str(b, "nickname");
                    return Ok();

                case "PUT servers/updatemaxdegreeofparallelism":
                    Server(sid)["maxDegreeOfParallelism"] = new JObject
                    {
                        ["task"] = Get(b, "maxDegreeOfParallelismTask").DeepClone(),
                        ["projectUpdate"] = Get(b, "maxDegreeOfParallelismProject").DeepClone(),
                    };
                    return Ok();

                case "PUT servers/updateformversion":
                    Server(sid)["formVersion"] = Str(b, "formVersion");
                    return Ok();

                case "PUT servers/{id}/update-ip":
                    Server(sid)["ip"] = Str(b, "ip");
                    return Ok();

                case "PUT servers/adddatabase":
                    s = Server(sid);
                    o = new JObject { ["databaseId"] = NewId() };
                    Copy(b, o, DatabaseFields.Take(5));
                    Default(o, "BackupSettings", null, "Status", true);
                    ((JArray)s["databases"]).Add(o);
                    MergeUnits(s, o["units"]);
                    return Ok(o["databaseId"]);

                case "PUT servers/{id}/updatedatabase/{id}":
                    s = Server(sid);
                    o = Find(s, "databases", "databaseId", seg[5], "Banco de dados");
                    Copy(b, o, DatabaseFields);
                    MergeUnits(s, o["units"]);
                    return Ok();

                case "DELETE servers/removedatabase":
                    s = Server(sid);
                    Find(s, "databases", "databaseId", Str(b, "id"), "Banco de dados").Remove();
                    return Ok();

                case "PUT servers/savebackupconfig":
                    s = Server(sid);
                    o = Find(s, "databases", "databaseId", q.Headers["databaseId"], "Banco de dados");
                    o["BackupSettings"] = new JObject
                    {
                        ["directory"] = Str(b, "directory"),
                        ["tempDirectory"] = Str(b, "tempDirectory"),
                        ["schedules"] = Get(b, "schedules").DeepClone(),
                    };
                    return Ok();

                case "POST backup/newbackup":
                    s = Server(sid);
                    RequireDatabase(s, Str(b, "databaseId"));
                    o = new JObject { ["backupId"] = NewId(), ["serverId"] = sid };
                    Copy(b, o, new[] { "databaseId", "executedAt", "executedBy", "filePath" });
                    ((JArray)S["backups"]).Add(o);
                    return Ok(o["backupId"]);

                case "PUT servers/addproject":
                    s = Server(sid);
                    RequireDatabase(s, Str(b, "dataBase"));
                    o = new JObject { ["clientProjectId"] = NewId() };
                    Copy(b, o, ProjectFields);
                    Default(o, "status", true, "currentHash", null);
                    ((JArray)s["projects"]).Add(o);
                    return Ok(o["clientProjectId"]);

                case "PUT servers/{id}/updateproject/{id}":
                    s = Server(sid);
                    o = Find(s, "projects", "clientProjectId", seg[5], "Projeto");
                    RequireDatabase(s, Str(b, "dataBase"));
                    Copy(b, o, ProjectFields);
                    return Ok();

                case "PUT servers/updateversionproject":
                    s = Server(sid);
                    o = Find(s, "projects", "clientProjectId", Str(b, "clientProjectId"), "Projeto");
                    Copy(b, o, new[] { "currentVersion", "lastUpdate" });
                    return Ok();

                case "PUT servers/updatedatabaseproject":
                    s = Server(sid);
                    o = Find(s, "projects", "clientProjectId", Str(b, "clientProjectId"), "Projeto");
                    RequireDatabase(s, Str(b, "database"));
                    o["dataBase"] = Str(b, "database");
                    return Ok();

                case "DELETE servers/removeproject":
                    s = Server(sid);
                    Find(s, "projects", "clientProjectId", Str(b, "clientProjectId"), "Projeto").Remove();
                    return Ok();

                case "PUT servers/addscheduledupdate":
                    s = Server(sid);
                    var scheduledId = q.Headers["scheduledId"];
                    RequireDatabase(s, Str(b, "databaseId"));
                    ((JArray)s["ScheduledUpdates"]).Add(new JObject
                    {
                        ["scheduledId"] = scheduledId,
                        ["databaseId"] = Str(b, "databaseId"),
                        ["projectsId"] = Get(b, "projectIds").DeepClone(),
                    });
                    return Ok(scheduledId);

                // The completed project ids leave the entry; the entry itself goes on removal.
                case "PUT servers/updatescheduledupdates":
                    s = Server(sid);
                    o = Find(s, "ScheduledUpdates", "scheduledId", Str(b, "scheduledId"), "Atualização agendada");
                    var done = Get(b, "completedUpdates").Select(x => x.ToString()).ToList();
                    var left = o["projectsId"].Where(x => !done.Contains(x.ToString())).ToList();
                    o["projectsId"] = new JArray(left);
                    return Ok();

                case "DELETE servers/removescheduledupdate":
                    s = Server(sid);
                    Find(s, "ScheduledUpdates", "scheduledId", Str(b, "scheduledId"), "Atualização agendada").Remove();
                    return Ok();
            }
            throw new HttpError(404, "Recurso não encontrado: " + route);
        }

        // ---------- packages ----------

        static bool IsVersionFile(string f) => Path.GetFileName(f).EndsWith("Version.txt", StringComparison.OrdinalIgnoreCase);

        // Published version: the state's "versions" entry if there is one, else the first line of
        // the package's *Version.txt. The certificate's version is its thumbprint.
        static string Published(string id, string dir)
        {
            var v = (string)S["versions"][id];
            if (v != null) return v.Trim();
            return File.ReadLines(Directory.GetFiles(dir).First(IsVersionFile)).First().Trim();
        }

        static JObject Project(string id)
        {
            var dir = Path.Combine(PkgDir, id);
            if (string.IsNullOrEmpty(id) || id.IndexOfAny(new[] { '/', '\\' }) >= 0 || id.Contains("..") || !Directory.Exists(dir)) return null;
            string version, url;
            if (Raw.Contains(id))
            {
                var file = Directory.GetFiles(dir).OrderBy(x => x).First();
                url = $"{Base}/packages/{Uri.EscapeDataString(id)}/{Uri.EscapeDataString(Path.GetFileName(file))}";
                version = file.EndsWith(".pfx", StringComparison.OrdinalIgnoreCase)
                    ? new X509Certificate2(File.ReadAllBytes(file), PfxPassword).Thumbprint.ToUpperInvariant()
                    : Published(id, dir);
            }
            else
            {
                url = $"{Base}/packages/{Uri.EscapeDataString(id)}.zip";
                version = Published(id, dir);
            }
            return new JObject { ["projectId"] = id, ["version"] = version, ["ftpPath"] = url };
        }

        // X.zip: the folder packages/X zipped now (entries relative to it; its *Version.txt carries
        // the published version). X/FILE: that file of a raw package, as it is.
        static byte[] Package(string name, out string type)
        {
            type = "application/octet-stream";
            lock (Lock)
            {
                Load();
                var parts = name.Split('/');
                if (parts.Length == 2 && Raw.Contains(parts[0]) && Path.GetFileName(parts[1]) == parts[1] && File.Exists(Path.Combine(PkgDir, parts[0], parts[1])))
                    return File.ReadAllBytes(Path.Combine(PkgDir, parts[0], parts[1]));
                var id = parts.Length == 1 && name.EndsWith(".zip") ? name.Substring(0, name.Length - 4) : null;
                if (id != null && !Raw.Contains(id) && Project(id) != null)
                {
                    var dir = Path.Combine(PkgDir, id);
                    var ms = new MemoryStream();
                    using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                        foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(x => x))
                        {
                            var rel = f.Substring(dir.Length + 1).Replace('\\', '/');
                            using (var e = zip.CreateEntry(rel).Open())
                            {
                                var data = rel.IndexOf('/') < 0 && IsVersionFile(f)
                                    ? Encoding.ASCII.GetBytes(Published(id, dir) + "\r\n")
                                    : File.ReadAllBytes(f);
                                e.Write(data, 0, data.Length);
                            }
                        }
                    type = "application/zip";
                    return ms.ToArray();
                }
                throw new HttpError(404, "Pacote não encontrado: " + name);
            }
        }

        // ---------- Backblaze B2 ----------

        static string NewToken()
        {
            var t = "4_" + Guid.NewGuid().ToString("N");
            lock (Tokens) Tokens.Add(t);
            return t;
        }

        /// <summary>
        /// Any token this process has handed out passes for every B2 call, and none expires. The
        /// set lives only in memory, so all tokens are lost when the server restarts. In B2,
        /// account tokens expire after at most 24 hours, and an upload token works only on the
        /// upload URL it was issued with.
        /// </summary>
        static void Authorize(HttpListenerRequest q)
        {
            lock (Tokens)
                if (!Tokens.Contains(q.Headers["Authorization"]))
                    throw new HttpError(401, "Invalid authorization token", "bad_auth_token");
        }

        static JToken B2(HttpListenerRequest q, string path)
        {
            var seg = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var op = seg[2];
            if (op == "b2_authorize_account")
            {
                var auth = q.Headers["Authorization"] ?? "";
                string cred = "";
                try { cred = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(auth.StartsWith("Basic ") ? 6 : auth.Length))); } catch (FormatException) { }
                var i = cred.IndexOf(':');
                // The key is never checked: any non-empty keyId:key pair is accepted, and the
                // keyId is sent back as accountId. B2 rejects unknown keys with 401 and returns
                // the account's own id, which differs from the key id.
                if (i <= 0 || i == cred.Length - 1) throw new HttpError(401, "Missing or malformed Basic credentials", "unauthorized");
                lock (Lock)
                {
                    Load();
                    // B2's reply also carries recommendedPartSize, absoluteMinimumPartSize and the
                    // key's capabilities inside allowed. This reply omits them, so a client that
                    // sizes its parts from them finds no value here.
                    return new JObject
                    {
                        ["accountId"] = cred.Substring(0, i),
                        ["authorizationToken"] = NewToken(),
                        ["apiUrl"] = Base,
                        ["downloadUrl"] = Base,
                        ["allowed"] = new JObject { ["bucketId"] = S["bucket"]["bucketId"], ["bucketName"] = S["bucket"]["bucketName"] },
                    };
                }
            }
            if (q.HttpMethod != "POST") throw new HttpError(405, "Method not allowed", "method_not_allowed");
            Authorize(q);

            if (op == "b2_upload_file" || op == "b2_upload_part")
            {
                // The body goes to a file first (it may be large), hashed on the way.
                var tmp = Path.Combine(B2Dir, "incoming-" + Guid.NewGuid().ToString("N"));
                string sha1;
                long length = 0;
                using (var hash = SHA1.Create())
                using (var outFile = File.Create(tmp))
                {
                    var buf = new byte[81920];
                    int n;
                    while ((n = q.InputStream.Read(buf, 0, buf.Length)) > 0)
                    {
                        hash.TransformBlock(buf, 0, n, null, 0);
                        outFile.Write(buf, 0, n);
                        length += n;
                    }
                    hash.TransformFinalBlock(buf, 0, 0);
                    sha1 = BitConverter.ToString(hash.Hash).Replace("-", "").ToLowerInvariant();
                }
                try { return Store(q, seg, op, tmp, sha1, length); }
                finally { if (File.Exists(tmp)) File.Delete(tmp); }
            }

            var b = Body(q);
            lock (Lock)
            {
                Load();
                var bucket = S["bucket"];
                var large = (JObject)S["largeFiles"];
                JObject result;
                switch (op)
                {
                    case "b2_get_upload_url":
                        if (Str(b, "bucketId") != (string)bucket["bucketId"]) throw new HttpError(400, "Invalid bucketId");
                        return new JObject { ["bucketId"] = bucket["bucketId"], ["uploadUrl"] = $"{Base}/b2api/v2/b2_upload_file/{bucket["bucketId"]}", ["authorizationToken"] = NewToken() };

                    case "b2_start_large_file":
                        if (Str(b, "bucketId") != (string)bucket["bucketId"]) throw new HttpError(400, "Invalid bucketId");
                        if (string.IsNullOrEmpty(Str(b, "fileName"))) throw new HttpError(400, "fileName is required");
                        result = new JObject { ["fileId"] = NewId(), ["fileName"] = Str(b, "fileName"), ["bucketId"] = bucket["bucketId"], ["contentType"] = Str(b, "contentType"), ["action"] = "start" };
                        large[(string)result["fileId"]] = new JObject { ["file"] = result.DeepClone(), ["parts"] = new JObject() };
                        Save();
                        return result;

                    case "b2_get_upload_part_url":
                        var fileId = Str(b, "fileId");
                        if (fileId == null || large[fileId] == null) throw new HttpError(400, "Unknown large file: " + fileId);
                        return new JObject { ["fileId"] = fileId, ["uploadUrl"] = $"{Base}/b2api/v2/b2_upload_part/{fileId}", ["authorizationToken"] = NewToken() };

                    case "b2_finish_large_file":
                        fileId = Str(b, "fileId");
                        if (fileId == null || !(large[fileId] is JObject lf)) throw new HttpError(400, "Unknown large file: " + fileId);
                        var sent = Get(b, "partSha1Array").Select(x => x.ToString()).ToList();
                        var parts = (JObject)lf["parts"];
                        // Part sizes are not checked. B2 refuses to finish a large file whose
                        // parts, other than the last, are smaller than its 5 MB minimum.
                        if (sent.Count == 0 || sent.Count != parts.Count) throw new HttpError(400, $"Expected {parts.Count} part hashes, got {sent.Count}");
                        for (int n = 1; n <= sent.Count; n++)
                            if ((string)parts[n.ToString()]?["contentSha1"] != sent[n - 1]) throw new HttpError(400, $"Part {n} is missing or its sha1 does not match");
                        var target = Path.Combine(B2Dir, fileId);
                        using (var outFile = File.Create(target))
                            for (int n = 1; n <= sent.Count; n++)
                                using (var p = File.OpenRead(target + ".part" + n)) p.CopyTo(outFile);
                        for (int n = 1; n <= sent.Count; n++) File.Delete(target + ".part" + n);
                        result = (JObject)lf["file"];
                        result["action"] = "upload";
                        result["contentSha1"] = "none";
                        result["contentLength"] = new FileInfo(target).Length;
                        result["uploadTimestamp"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                        result["path"] = target;
                        ((JArray)S["b2Files"]).Add(result);
                        lf.Parent.Remove();
                        Save();
                        return result;
                }
            }
            throw new HttpError(404, "Unknown B2 operation: " + op, "not_found");
        }

        static JObject Store(HttpListenerRequest q, string[] seg, string op, string tmp, string sha1, long length)
        {
            var expected = q.Headers["X-Bz-Content-Sha1"];
            // Only the exact lowercase hex SHA-1 of the body passes. B2 also accepts do_not_verify
            // and hex_digits_at_end in this header, and this comparison rejects both with 400.
            if (expected != sha1) throw new HttpError(400, $"Sha1 did not match data received (header {expected}, data {sha1})");
            var id = seg[3];
            lock (Lock)
            {
                Load();
                JObject result;
                if (op == "b2_upload_file")
                {
                    if (id != (string)S["bucket"]["bucketId"]) throw new HttpError(400, "Invalid bucketId");
                    var name = Uri.UnescapeDataString(q.Headers["X-Bz-File-Name"]);
                    if (name == "") throw new HttpError(400, "X-Bz-File-Name is required");
                    result = new JObject
                    {
                        ["action"] = "upload", ["fileId"] = NewId(), ["fileName"] = name, ["bucketId"] = id,
                        ["contentSha1"] = sha1, ["contentLength"] = length, ["contentType"] = q.ContentType,
                        ["uploadTimestamp"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    };
                    result["path"] = Path.Combine(B2Dir, (string)result["fileId"]);
                    File.Move(tmp, (string)result["path"]);
                    ((JArray)S["b2Files"]).Add(result);
                }
                else
                {
                    if (!(S["largeFiles"][id] is JObject lf)) throw new HttpError(400, "Unknown large file: " + id);
                    if (!int.TryParse(q.Headers["X-Bz-Part-Number"], out var n) || n < 1 || n > 10000) throw new HttpError(400, "Invalid X-Bz-Part-Number");
                    var partPath = Path.Combine(B2Dir, id + ".part" + n);
                    File.Move(tmp, partPath);
                    result = new JObject { ["fileId"] = id, ["partNumber"] = n, ["contentLength"] = length, ["contentSha1"] = sha1 };
                    lf["parts"][n.ToString()] = result;
                }
                Save();
                return result;
            }
        }
    }
}
