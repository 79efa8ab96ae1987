// Runs a job in-process the way player/ runs it: the game-server stand-in on free ports from the example script (and
// an area's script on top), the client's settings file pointing at them, and player/'s own program and steps files, in
// a fresh start of the game's assemblies (their statics read that settings file).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

public static class PlayerRun
{
    /// <summary>Runs player/'s Main with args against example.json; its output (and the server's) is returned.</summary>
    public static string Run(params string[] args)
    {
        return Run(new string[0], args);
    }

    /// <summary>Runs player/'s Main with args against example.json and the scripts (repo paths) merged on top of it; the
    /// player's saved data (PlayerPrefs) is kept from the last run if keepSaved, else starts empty.</summary>
    public static string Run(string[] scripts, string[] args, bool keepSaved = false)
    {
        string temp = Path.Combine(Path.GetTempPath(), "player-run-" + Guid.NewGuid().ToString("N"));
        int port = FreePort(), http = FreePort();
        string[] texts = new[] { "stubs/GameServer/example.json" }.Concat(scripts)
            .Select(s => File.ReadAllText(Repo(s)).Replace("127.0.0.1:7180", "127.0.0.1:" + http).Replace("\"port\": \"7100\"", "\"port\": \"" + port + "\""))
            .ToArray();
        string data = Path.Combine(temp, "Resources");
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(data, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "Resources"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        string settings = Path.Combine(data, "settings.json");
        File.WriteAllText(settings, File.ReadAllText(settings).Replace("7180", http.ToString()).Replace("7100", port.ToString()));
        string saved = Path.Combine(AppContext.BaseDirectory, "persistent");
        if (!keepSaved && Directory.Exists(saved))
        {
            Directory.Delete(saved, true);
        }

        GameServer server = GameServer.Start(GameServer.Merge(texts), port, http, null);
        FreshStart start = new FreshStart();
        TextWriter console = Console.Out, errors = Console.Error;
        StringWriter output = new StringWriter { NewLine = "\n" };
        // the player's, the engine's (stderr) and the server's threads write through one lock, and the output is read under it
        TextWriter writer = TextWriter.Synchronized(output);
        string Text() { lock (writer) return output.ToString(); }
        try
        {
            start.LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityEngine.Resources").GetProperty("DataPath").SetValue(null, data);
            Console.SetOut(writer);
            Console.SetError(writer);
            // names the game resolves at run time (BinaryFormatter's types) are the fresh start's
            using AssemblyLoadContext.ContextualReflectionScope scope = start.EnterContextualReflection();
            int exit = (int)start.LoadFromAssemblyName(new AssemblyName("Player")).GetType("Program").GetMethod("Main").Invoke(null, new object[] { args });
            Assert.True(exit == 0, exit == 0 ? null : Text());
        }
        finally
        {
            Console.SetOut(console);
            Console.SetError(errors);
            server.Stop();
            start.Unload();
            Directory.Delete(temp, true);
        }
        return Text();
    }

    public static string Repo(string path)
    {
        for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            if (File.Exists(Path.Combine(d.FullName, path)))
            {
                return Path.Combine(d.FullName, path);
            }
        }
        throw new FileNotFoundException(path);
    }

    private static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}

// A fresh start of the program: its own copy of the game's, the player's and the stand-ins' assemblies, so their statics
// (config, Global, Initializer, Resources.DataPath, the engine loop) start anew.
public class FreshStart : AssemblyLoadContext
{
    public FreshStart() : base(true) { }

    protected override Assembly Load(AssemblyName name)
    {
        string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
        return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
    }
}
