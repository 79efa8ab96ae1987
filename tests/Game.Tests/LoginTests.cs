// The login job, run in-process the way player/ runs it: the game-server stand-in on free ports from the example script,
// the client's settings file pointing at them, and player/'s own program and steps files, in a fresh start of the game's
// assemblies (their statics read that settings file).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[Collection("EngineLoop")]
public class LoginTests : IDisposable
{
    private readonly string temp = Path.Combine(Path.GetTempPath(), "login-tests-" + Guid.NewGuid().ToString("N"));

    public LoginTests()
    {
        EngineLoop.Reset();
        Directory.CreateDirectory(temp);
    }

    public void Dispose()
    {
        Directory.Delete(temp, true);
    }

    [Fact]
    public void Login_ShowsBothCharactersThenEntersTheSentMapAtTheSentPosition()
    {
        string output = RunPlayer(Repo("player/login.steps"));

        Assert.Contains("== UI Root/Windows/characterpanel(Clone)/SelectObj at (0.0, 0.0, 0.0)\n   Alice\n   Lv.30\n   Bob\n   Lv.12\n", output);
        Assert.Contains("request EnterGame [\"Alice\"]", output);
        Assert.Contains("== UI Root/littleMap at (0.0, 0.0, 0.0)\n   新手村\n", output);
        // cell (60, 60) of 48 x 32 pixels
        Assert.Contains("== Game/Hero(Clone) at (2880.0, -1920.0, -19.2)\n   Alice\n", output);
    }

    [Fact]
    public void Login_EmptyAccount_IsRefusedByTheLoginPanel()
    {
        string output = RunPlayer("--account", "", Repo("player/empty-account.steps"));

        Assert.Contains("== UI Root/Windows/loginpanel(Clone)/TipsPanel at (0.0, 0.0, 0.0)\n   账号不能为空  请重新输入!\n", output);
        Assert.DoesNotContain("request Authenticate", output);
    }

    // Starts the server from the example script on free ports, writes the settings file with those ports, and runs
    // player/'s Main with args; its output (and the server's) is returned.
    private string RunPlayer(params string[] args)
    {
        int port = FreePort(), http = FreePort();
        string script = File.ReadAllText(Repo("stubs/GameServer/example.json"))
            .Replace("127.0.0.1:7180", "127.0.0.1:" + http).Replace("\"port\": \"7100\"", "\"port\": \"" + port + "\"");
        string data = Path.Combine(temp, "Resources");
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(data, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "Resources"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        string settings = Path.Combine(data, "settings.json");
        File.WriteAllText(settings, File.ReadAllText(settings).Replace("7180", http.ToString()).Replace("7100", port.ToString()));

        GameServer server = GameServer.Start(script, port, http, null);
        FreshStart start = new FreshStart();
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter { NewLine = "\n" };
        try
        {
            start.LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityEngine.Resources").GetProperty("DataPath").SetValue(null, data);
            Console.SetOut(output);
            int exit = (int)start.LoadFromAssemblyName(new AssemblyName("Player")).GetType("Program").GetMethod("Main").Invoke(null, new object[] { args });
            Assert.Equal(0, exit);
        }
        finally
        {
            Console.SetOut(console);
            server.Stop();
            start.Unload();
        }
        return output.ToString();
    }

    private static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private static string Repo(string path)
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

    // A fresh start of the program: its own copy of the game's, the player's and the stand-ins' assemblies.
    private class FreshStart : AssemblyLoadContext
    {
        public FreshStart() : base(true) { }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }
}
