// Stands in for the game's web server: on 127.0.0.1 at a free port it serves the server time,
// the dungeon list and each dungeon from a JSON data file (dungeons.json beside the assembly).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    public class Server
    {
        static readonly string[] ListFields = { "id", "name", "description", "level", "duration" };
        static readonly string[] DungeonFields = { "id", "level", "min_enemy_room", "max_enemy_room", "min_item_room", "max_item_room", "floor_list" };

        readonly HttpListener listener = new HttpListener();
        readonly JsonArray dungeons;

        public string BaseUrl { get; private set; }

        /// <summary>When true every request gets an error answer.</summary>
        public bool Failing { get; set; }

        Server()
        {
            dungeons = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "dungeons.json")))["dungeons"].AsArray();
        }

        public static Server Start()
        {
            Server server = new Server();
            server.BaseUrl = FreeUrl();
            server.listener.Prefixes.Add(server.BaseUrl);
            server.listener.Start();
            Task.Run(server.Serve);
            return server;
        }

        /// <summary>An address on 127.0.0.1 at a port that nothing listens on.</summary>
        public static string FreeUrl()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                try { Answer(context); }
                catch (HttpListenerException) { } // the client went away
            }
        }

        void Answer(HttpListenerContext context)
        {
            int status = 200;
            JsonNode body;
            string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            string token = context.Request.QueryString["token"];
            int id;
            JsonNode dungeon = path.Length == 2 && path[0] == "dungeons" && int.TryParse(path[1], out id)
                ? dungeons.FirstOrDefault(d => (int)d["id"] == id && d["floor_list"] != null) : null;
            if (Failing)
            {
                status = 503;
                body = Error("server unavailable");
            }
            else if (path.Length == 1 && path[0] == "time")
            {
                body = new JsonObject { ["time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
            }
            else if (path[0] == "dungeons" && string.IsNullOrEmpty(token))
            {
                status = 401;
                body = Error("token required");
            }
            else if (path.Length == 1 && path[0] == "dungeons")
            {
                body = new JsonObject { ["dungeon_list"] = new JsonArray(dungeons.Select(d => Pick(d, ListFields)).ToArray()) };
            }
            else if (dungeon != null)
            {
                body = Pick(dungeon, DungeonFields); // the dojo (no floors) is in the list only
            }
            else
            {
                status = 404;
                body = Error("not found: " + context.Request.Url.AbsolutePath);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body.ToJsonString());
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static JsonNode Pick(JsonNode source, string[] fields)
        {
            JsonObject result = new JsonObject();
            foreach (string field in fields)
            {
                result[field] = source[field].DeepClone();
            }
            return result;
        }

        static JsonNode Error(string message)
        {
            return new JsonObject { ["error"] = message };
        }
    }
}
