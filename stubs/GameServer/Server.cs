// Stand-in for the game's server (webcache, rank server, player info): a key-value store over HTTP.
// ".../q?k=K&para=P" answers the entry kept for K and P, else K's default, else "null"; ".../i?k=K&para=P" keeps
// the posted body for K and P; any other path answers the entry named after its last part (".../playerinfo.json":
// entry "playerinfo"), or 404. It starts from a data folder: "K.json" holds K's default, "K/P.json" the entry for
// K and P; given a folder to keep what it is sent (in the same form), it reads that back on top, as a server keeps its
// data between starts. A kept JSON object with a "currTime" member answers with the server's clock there (Java
// milliseconds).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        private readonly ConcurrentDictionary<string, string> entries = new ConcurrentDictionary<string, string>();
        private readonly HttpListener listener = new HttpListener();
        private readonly string keptFolder;

        public Server(string dataFolder, string keptFolder = null)
        {
            this.keptFolder = keptFolder;
            Read(dataFolder);
            if (keptFolder != null && Directory.Exists(keptFolder))
            {
                Read(keptFolder);
            }
        }

        private void Read(string folder)
        {
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                string name = Path.GetRelativePath(folder, file).Replace('\\', '/');
                entries[Path.ChangeExtension(name, null)] = File.ReadAllText(file).Trim();
            }
        }

        // Listens on the port (0: a free one) and answers on a background thread; returns the address.
        public string Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            string address = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(address + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
            return address;
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine(context.Request.Url.PathAndQuery + " failed: " + e.Message);
                    context.Response.Abort();
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string[] path = context.Request.Url.AbsolutePath.Split('/');
            string route = path[path.Length - 1];
            string k = context.Request.QueryString["k"] ?? string.Empty;
            string para = context.Request.QueryString["para"] ?? string.Empty;
            string key = para.Length == 0 ? k : k + "/" + para;
            string answer;
            if (route == "i")
            {
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    entries[key] = reader.ReadToEnd();
                }
                if (keptFolder != null)
                {
                    string file = Path.Combine(keptFolder, key + ".json");
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllText(file, entries[key]);
                }
                answer = "ok";
            }
            else if (route == "q")
            {
                answer = Find(key) ?? Find(k) ?? "null";
            }
            else
            {
                answer = Find(Path.ChangeExtension(route, null));
            }
            Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + (answer == null ? " 404" : string.Empty));
            if (answer == null)
            {
                context.Response.StatusCode = 404;
                answer = string.Empty;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Find(string key)
        {
            string entry;
            if (!entries.TryGetValue(key, out entry))
            {
                return null;
            }
            if (entry.StartsWith("{") && entry.Contains("\"currTime\""))
            {
                JsonObject json = JsonNode.Parse(entry).AsObject();
                json["currTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
                entry = json.ToJsonString();
            }
            return entry;
        }
    }
}
