// Stand-in for the game's server (not rebuilt): answers the client on 127.0.0.1 from a script file.
// TCP: one JSON object a line. Each connection gets the script's "onConnect" messages; each request
// {"req":..,"args":..} is printed and answered with the messages listed under "on"[req].
// HTTP: paths of the script's "http" map (a key "path?name=value" also needs that query/form field),
// else static files from the data folder, else 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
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

    public int Port { get; private set; }
    public int HttpPort { get; private set; }

    public static int Main(string[] args)
    {
        string scriptFile = null, dataDir = null;
        int port = 7100, httpPort = 7180;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--script": scriptFile = args[i + 1]; break;
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--http": httpPort = int.Parse(args[i + 1]); break;
                case "--data": dataDir = args[i + 1]; break;
            }
        }
        if (scriptFile == null)
        {
            Console.Error.WriteLine("usage: GameServer --script <file> [--port 7100] [--http 7180] [--data <folder>]");
            return 1;
        }
        GameServer server = Start(File.ReadAllText(scriptFile), port, httpPort, dataDir);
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

    public void Stop()
    {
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
            Send(writer, Member(script, "onConnect"));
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
                JsonElement? on = Member(script, "on");
                Send(writer, on.HasValue ? Member(on.Value, req.Value.GetString()) : null);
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

    // Each message of the list, compact, one a line.
    static void Send(StreamWriter writer, JsonElement? messages)
    {
        if (messages?.ValueKind != JsonValueKind.Array)
            return;
        foreach (JsonElement message in messages.Value.EnumerateArray())
            writer.WriteLine(JsonSerializer.Serialize(message, Compact));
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
            string text = answer.Value.ValueKind == JsonValueKind.String ? answer.Value.GetString() : JsonSerializer.Serialize(answer.Value, Compact);
            body = Encoding.UTF8.GetBytes(text);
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

    // A key "path?name=value&..." answers when each of its fields is in the request; a plain path otherwise.
    JsonElement? FindAnswer(string path, Dictionary<string, string> fields)
    {
        JsonElement? map = Member(script, "http");
        if (!map.HasValue)
            return null;
        foreach (JsonProperty entry in map.Value.EnumerateObject())
        {
            int q = entry.Name.IndexOf('?');
            if (q < 0 || entry.Name.Substring(0, q) != path)
                continue;
            var wanted = HttpUtility.ParseQueryString(entry.Name.Substring(q + 1));
            if (wanted.AllKeys.All(k => fields.TryGetValue(k, out string v) && v == wanted[k]))
                return entry.Value;
        }
        return Member(map.Value, path);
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
