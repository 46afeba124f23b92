// Stand-in for the game's web server (ajax/server.interface.php): a plain local stand-in, not the real server.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace Server
{
    public class SavedScore
    {
        public int stage;
        public int points;
        public List<string> badges;
        public string sessionID;
    }

    public class GameServer
    {
        class Entry { public int id; public int provinces_id; public string name; }

        static readonly string[] UserFields = {
            "firstName", "lastName", "email", "province", "phone", "country", "postalCode",
            "birthdate", "gender", "association", "store", "optIn", "canadian" };
        static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        static readonly byte[] DesKey = Encoding.ASCII.GetBytes("CHANGEME");

        public readonly List<SavedScore> Scores = new List<SavedScore>();

        readonly int port;
        readonly List<Entry> regions = new List<Entry>();
        readonly List<Entry> stores = new List<Entry>();
        readonly List<Entry> associations = new List<Entry>();
        readonly Dictionary<string, string> sessions = new Dictionary<string, string>(); // sid -> uid
        readonly Dictionary<string, long> users = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase); // email -> id
        long nextUserId = 100000000001;
        HttpListener listener;
        Thread thread;

        public GameServer(int port, string dataFile)
        {
            this.port = port;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(dataFile)))
            {
                JsonElement root = doc.RootElement;
                foreach (JsonElement r in root.GetProperty("regions").EnumerateArray())
                    regions.Add(new Entry { id = r.GetProperty("id").GetInt32(), name = r.GetProperty("province").GetString() });
                ReadEntries(root, "stores", stores);
                ReadEntries(root, "associations", associations);
            }
        }

        static void ReadEntries(JsonElement root, string name, List<Entry> into)
        {
            if (!root.TryGetProperty(name, out JsonElement arr)) return;
            foreach (JsonElement e in arr.EnumerateArray())
                into.Add(new Entry {
                    id = e.GetProperty("id").GetInt32(),
                    provinces_id = e.GetProperty("provinces_id").GetInt32(),
                    name = e.GetProperty("name").GetString() });
        }

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/ajax/server.interface.php/");
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            thread.Start();
        }

        public void Stop()
        {
            HttpListener l = listener;
            listener = null;
            if (l != null) l.Close();
            if (thread != null && thread != Thread.CurrentThread) thread.Join(2000);
            thread = null;
        }

        void Loop()
        {
            HttpListener l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); }
                catch (Exception) { break; } // listener stopped
                try { Handle(ctx); }
                catch (Exception e) { Console.WriteLine("request failed: " + e.Message); }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            NameValueCollection fields = HttpUtility.ParseQueryString(ctx.Request.Url.Query);
            if (ctx.Request.HasEntityBody)
            {
                string body;
                using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                fields.Add(HttpUtility.ParseQueryString(body));
            }
            string service = fields["service"] ?? "";
            string operation = fields["operation"] ?? "";
            Console.WriteLine("request: " + service + "/" + operation);

            string results = Dispatch(service, operation, fields);
            byte[] bytes = Encoding.UTF8.GetBytes(
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<sharpshooter><results>" + results + "</results></sharpshooter>");
            ctx.Response.StatusCode = 200;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.OutputStream.Close();
        }

        string Dispatch(string service, string operation, NameValueCollection f)
        {
            switch (service + "/" + operation)
            {
                case "session/createSession": return CreateSession(f["uid"] ?? "");
                case "session/validateSession":
                    string uid;
                    bool valid = sessions.TryGetValue(f["sid"] ?? "", out uid) && uid == (f["uid"] ?? "");
                    return "<session valid=\"" + (valid ? "true" : "false") + "\"/>";
                case "score/saveScore": return SaveScore(f["data"]);
                case "register/getRegions":
                    StringBuilder sb = new StringBuilder("<regions>");
                    foreach (Entry r in regions)
                        sb.Append("<region><id>").Append(r.id).Append("</id><province>").Append(Esc(r.name)).Append("</province></region>");
                    return sb.Append("</regions>").ToString();
                case "register/getStores": return List("stores", "store", stores, f["region"]);
                case "register/getAssociations": return List("associations", "association", associations, f["region"]);
                case "register/createUser": return CreateUser(f);
                default: return "<error>unknown operation</error>";
            }
        }

        string CreateSession(string uid)
        {
            string sid = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            sessions[sid] = uid;
            return "<session id=\"" + sid + "\"/>";
        }

        string SaveScore(string data)
        {
            SavedScore score;
            try
            {
                // '+' in unencoded form data arrives as ' '; put it back before decoding.
                byte[] cipher = Convert.FromBase64String((data ?? "").Replace(' ', '+'));
                byte[] plain;
                using (DES des = DES.Create())
                {
                    des.Key = DesKey;
                    plain = des.DecryptEcb(cipher, PaddingMode.PKCS7);
                }
                using (JsonDocument doc = JsonDocument.Parse(plain))
                {
                    JsonElement root = doc.RootElement;
                    score = new SavedScore {
                        stage = root.GetProperty("stage").GetInt32(),
                        points = root.GetProperty("points").GetInt32(),
                        badges = new List<string>(),
                        sessionID = root.GetProperty("sessionID").GetString() ?? "" };
                    if (root.TryGetProperty("badges", out JsonElement badges) && badges.ValueKind == JsonValueKind.Array)
                        foreach (JsonElement b in badges.EnumerateArray()) score.badges.Add(b.ToString());
                }
            }
            catch (Exception)
            {
                return "<error>bad data</error>";
            }
            if (!sessions.ContainsKey(score.sessionID))
            {
                Console.WriteLine("refused score: unknown session " + score.sessionID);
                return "<score saved=\"false\"/>";
            }
            lock (Scores) Scores.Add(score);
            Console.WriteLine("saved score: stage " + score.stage + " points " + score.points
                + " badges " + string.Join(",", score.badges) + " session " + score.sessionID);
            return "<score saved=\"true\"/>";
        }

        static string List(string outer, string inner, List<Entry> entries, string region)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Entry e in entries)
                if (e.provinces_id.ToString() == (region ?? "").Trim())
                    sb.Append("<").Append(inner).Append("><id>").Append(e.id).Append("</id><provinces_id>").Append(e.provinces_id)
                      .Append("</provinces_id><").Append(inner).Append(">").Append(Esc(e.name)).Append("</").Append(inner)
                      .Append("></").Append(inner).Append(">");
            return sb.Length == 0 ? "<" + outer + "/>" : "<" + outer + ">" + sb + "</" + outer + ">";
        }

        string CreateUser(NameValueCollection f)
        {
            List<string> bad = new List<string>();
            foreach (string name in UserFields)
                if (string.IsNullOrWhiteSpace(f[name])) bad.Add(name);
            string email = (f["email"] ?? "").Trim();
            if (!bad.Contains("email") && (!EmailPattern.IsMatch(email) || users.ContainsKey(email)))
                bad.Add("email");
            if (bad.Count > 0)
            {
                StringBuilder sb = new StringBuilder("<errors>");
                foreach (string name in bad) sb.Append("<error field=\"").Append(name).Append("\"/>");
                return sb.Append("</errors>").ToString();
            }
            long id = nextUserId++;
            users[email] = id;
            Console.WriteLine("created user " + id + " " + email);
            return "<user id=\"" + id + "\"/>";
        }

        static string Esc(string s) { return SecurityElement.Escape(s ?? ""); }
    }
}
