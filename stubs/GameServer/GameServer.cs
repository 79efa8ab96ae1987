// Stand-in for the game's server (not rebuilt): answers the client on 127.0.0.1 from a script file.
// TCP: one JSON object a line. Each connection gets the script's "onConnect" messages; each request
// {"req":..,"args":..} is printed and answered with the messages listed under the most specific key of "on" that it
// matches: "req", or "req a b" for a request whose leading arguments are a and b (a string's value, else its JSON text).
// A message may carry "after": seconds (sent that much later) or be {"close": seconds} (the connection is closed and
// the server takes no connection for that long, as a server that goes away).
// HTTP: paths of the script's "http" map (a key "path?name=value" also needs that query/form field; an answer
// {"zlib": value} is sent zlib-compressed), else static files from the data folder, else 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public class GameServer
{
    static readonly JsonSerializerOptions Compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    JsonElement script; // read-only, shared by all connections
    string dataDir;
    TcpListener tcp;
    HttpListener http;
    readonly List<TcpClient> clients = new List<TcpClient>();
    bool stopped;

    public int Port { get; private set; }
    public int HttpPort { get; private set; }

    public static int Main(string[] args)
    {
        List<string> scripts = new List<string>();
        string dataDir = null;
        int port = 7100, httpPort = 7180;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--script": scripts.Add(File.ReadAllText(args[i + 1])); break;
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--http": httpPort = int.Parse(args[i + 1]); break;
                case "--data": dataDir = args[i + 1]; break;
            }
        }
        if (scripts.Count == 0)
        {
            Console.Error.WriteLine("usage: GameServer --script <file> [--script <file> ...] [--port 7100] [--http 7180] [--data <folder>]");
            return 1;
        }
        GameServer server = Start(Merge(scripts.ToArray()), port, httpPort, dataDir);
        Console.WriteLine("game server on 127.0.0.1:" + server.Port + ", http on 127.0.0.1:" + server.HttpPort);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    // Starts both listeners on 127.0.0.1; a port of 0 takes a free one (see Port and HttpPort).
    public static GameServer Start(string scriptJson, int port, int httpPort, string dataDir)
    {
        GameServer server = new GameServer();
        server.script = JsonDocument.Parse(scriptJson, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }).RootElement;
        server.dataDir = dataDir;
        server.tcp = new TcpListener(IPAddress.Loopback, port);
        server.tcp.Start();
        server.Port = ((IPEndPoint)server.tcp.LocalEndpoint).Port;
        server.HttpPort = httpPort != 0 ? httpPort : FreePort();
        server.http = new HttpListener();
        server.http.Prefixes.Add("http://127.0.0.1:" + server.HttpPort + "/");
        server.http.Start();
        System.Threading.Tasks.Task.Run(server.AcceptClients);
        System.Threading.Tasks.Task.Run(server.AcceptHttp);
        return server;
    }

    // One script of several: a later script's "onConnect" and its entries of "on" and "http" replace the earlier ones'.
    public static string Merge(params string[] scripts)
    {
        JsonObject merged = new JsonObject();
        foreach (string text in scripts)
        {
            JsonObject one = JsonNode.Parse(text, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }).AsObject();
            foreach (KeyValuePair<string, JsonNode> part in one.ToList())
            {
                one.Remove(part.Key);
                if (part.Value is JsonObject map && merged[part.Key] is JsonObject into)
                    foreach (KeyValuePair<string, JsonNode> entry in map.ToList())
                    {
                        map.Remove(entry.Key);
                        into[entry.Key] = entry.Value;
                    }
                else
                    merged[part.Key] = part.Value;
            }
        }
        return merged.ToJsonString();
    }

    public void Stop()
    {
        stopped = true;
        tcp.Stop();
        http.Close();
        lock (clients)
        {
            foreach (TcpClient client in clients)
                client.Close();
            clients.Clear();
        }
    }

    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    async System.Threading.Tasks.Task AcceptClients()
    {
        try
        {
            while (true)
            {
                TcpClient client = await tcp.AcceptTcpClientAsync();
                lock (clients)
                    clients.Add(client);
                _ = System.Threading.Tasks.Task.Run(() => Serve(client));
            }
        }
        catch (Exception) { } // listener stopped
    }

    void Serve(TcpClient client)
    {
        Console.WriteLine("client connected " + client.Client.RemoteEndPoint);
        try
        {
            NetworkStream stream = client.GetStream();
            StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            Send(client, writer, Member(script, "onConnect"));
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                JsonElement request;
                try
                {
                    request = JsonDocument.Parse(line).RootElement;
                }
                catch (JsonException)
                {
                    Console.WriteLine("bad line " + line);
                    continue;
                }
                JsonElement? req = Member(request, "req");
                JsonElement? args = Member(request, "args");
                if (req?.ValueKind != JsonValueKind.String)
                {
                    Console.WriteLine("bad line " + line);
                    continue;
                }
                Console.WriteLine("request " + req.Value.GetString() + " " + (args.HasValue ? JsonSerializer.Serialize(args.Value, Compact) : "[]"));
                if (!Send(client, writer, Answer(req.Value.GetString(), args)))
                    break;
            }
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException) { }
        lock (clients)
            clients.Remove(client);
        client.Close();
        Console.WriteLine("client closed");
    }

    static JsonElement? Member(JsonElement obj, string name)
    {
        return obj.ValueKind == JsonValueKind.Object && obj.TryGetProperty(name, out JsonElement value) ? value : null;
    }

    // The answer under the key of "on" that names the request and the most of its leading arguments.
    JsonElement? Answer(string req, JsonElement? args)
    {
        JsonElement? on = Member(script, "on");
        if (!on.HasValue)
            return null;
        string[] given = args?.ValueKind == JsonValueKind.Array
            ? args.Value.EnumerateArray().Select(a => a.ValueKind == JsonValueKind.String ? a.GetString() : a.GetRawText()).ToArray()
            : new string[0];
        JsonElement? best = null;
        int bestLength = 0;
        foreach (JsonProperty entry in on.Value.EnumerateObject())
        {
            string[] words = entry.Name.Split(' ');
            if (words[0] != req || words.Length <= bestLength || words.Length - 1 > given.Length)
                continue;
            if (Enumerable.Range(1, words.Length - 1).All(i => words[i] == given[i - 1]))
            {
                best = entry.Value;
                bestLength = words.Length;
            }
        }
        return best;
    }

    // Each message of the list, compact, one a line, in the list's order, each no sooner than its "after" (seconds from
    // now); false once a "close" has closed the connection.
    bool Send(TcpClient client, StreamWriter writer, JsonElement? messages)
    {
        if (messages?.ValueKind != JsonValueKind.Array)
            return true;
        DateTime start = DateTime.UtcNow;
        System.Threading.Tasks.Task later = null; // the messages waiting so far; the next one goes after them
        foreach (JsonElement message in messages.Value.EnumerateArray())
        {
            JsonElement? close = Member(message, "close");
            if (close.HasValue)
            {
                GoAway(client, close.Value.GetDouble());
                return false;
            }
            JsonElement? after = Member(message, "after");
            if (!after.HasValue && later == null)
            {
                lock (writer)
                    writer.WriteLine(JsonSerializer.Serialize(message, Compact));
                continue;
            }
            string line = JsonSerializer.Serialize(new JsonObject { ["event"] = JsonNode.Parse(message.GetProperty("event").GetRawText()), ["data"] = JsonNode.Parse(Member(message, "data")?.GetRawText() ?? "null") }, Compact);
            DateTime due = start.AddSeconds(after?.GetDouble() ?? 0);
            System.Threading.Tasks.Task before = later ?? System.Threading.Tasks.Task.CompletedTask;
            later = System.Threading.Tasks.Task.Run(async () =>
            {
                await before;
                TimeSpan wait = due - DateTime.UtcNow;
                if (wait > TimeSpan.Zero)
                    await System.Threading.Tasks.Task.Delay(wait);
                try
                {
                    lock (writer)
                        writer.WriteLine(line);
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
            });
        }
        return true;
    }

    // Closes the connection and takes no new one for the given seconds.
    void GoAway(TcpClient client, double seconds)
    {
        Console.WriteLine("closing the connection; no connections for " + seconds + " s");
        if (seconds > 0)
            tcp.Stop();
        client.Close();
        if (seconds <= 0)
            return;
        System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(t =>
        {
            if (stopped)
                return;
            tcp.Start();
            System.Threading.Tasks.Task.Run(AcceptClients);
        });
    }

    async System.Threading.Tasks.Task AcceptHttp()
    {
        try
        {
            while (true)
            {
                HttpListenerContext context = await http.GetContextAsync();
                _ = System.Threading.Tasks.Task.Run(() => Answer(context));
            }
        }
        catch (Exception) { } // listener closed
    }

    void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        Dictionary<string, string> fields = ReadFields(request);
        Console.WriteLine("http " + request.HttpMethod + " " + path + (fields.Count > 0 ? "?" : "") + string.Join("&", fields.Select(f => f.Key + "=" + f.Value)));
        byte[] body = null;
        JsonElement? answer = FindAnswer(path, fields);
        if (answer.HasValue)
        {
            JsonElement? zlib = Member(answer.Value, "zlib");
            JsonElement value = zlib ?? answer.Value;
            string text = value.ValueKind == JsonValueKind.String ? value.GetString() : JsonSerializer.Serialize(value, Compact);
            body = Encoding.UTF8.GetBytes(text);
            if (zlib.HasValue)
                body = Deflate(body);
        }
        else if (dataDir != null)
        {
            string root = Path.GetFullPath(dataDir);
            string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/')));
            if (file.StartsWith(root) && File.Exists(file))
                body = File.ReadAllBytes(file);
        }
        HttpListenerResponse response = context.Response;
        try
        {
            if (body == null)
            {
                response.StatusCode = 404;
                body = Encoding.UTF8.GetBytes("not found");
            }
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
        catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) { }
    }

    // zlib, as the game's ByteArray.ZOutput inflates it
    static byte[] Deflate(byte[] data)
    {
        using MemoryStream output = new MemoryStream();
        using (System.IO.Compression.ZLibStream z = new System.IO.Compression.ZLibStream(output, System.IO.Compression.CompressionLevel.Optimal))
            z.Write(data, 0, data.Length);
        return output.ToArray();
    }

    // A key "path?name=value&..." answers when each of its fields is in the request (the one naming the most of them); a
    // plain path otherwise.
    JsonElement? FindAnswer(string path, Dictionary<string, string> fields)
    {
        JsonElement? map = Member(script, "http");
        if (!map.HasValue)
            return null;
        JsonElement? best = null;
        int bestCount = 0;
        foreach (JsonProperty entry in map.Value.EnumerateObject())
        {
            int q = entry.Name.IndexOf('?');
            if (q < 0 || entry.Name.Substring(0, q) != path)
                continue;
            var wanted = HttpUtility.ParseQueryString(entry.Name.Substring(q + 1));
            if (wanted.Count > bestCount && wanted.AllKeys.All(k => fields.TryGetValue(k, out string v) && v == wanted[k]))
            {
                best = entry.Value;
                bestCount = wanted.Count;
            }
        }
        return best ?? Member(map.Value, path);
    }

    // The query string's fields and, for a POST, the form's (urlencoded, as WWWForm sends it).
    static Dictionary<string, string> ReadFields(HttpListenerRequest request)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        foreach (string key in request.QueryString.AllKeys)
            if (key != null)
                fields[key] = request.QueryString[key];
        if (!request.HasEntityBody)
            return fields;
        string body;
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            body = reader.ReadToEnd();
        var form = HttpUtility.ParseQueryString(body);
        foreach (string key in form.AllKeys)
            if (key != null)
                fields[key] = form[key];
        return fields;
    }
}
