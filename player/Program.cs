// The start program: builds the first scene, then runs the user's steps between frames and stops; without steps it
// runs frames until Ctrl+C.
//   dotnet run --project player -- [--account <name>] <steps file | step> ...
// --account: the account the platform SDK signs in with (else settings "sdk" "account"); "" signs in with none.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        List<string> steps = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--account" && i + 1 < args.Length)
            {
                SDKApi.Settings["account"] = args[++i];
            }
            else
            {
                steps.AddRange(File.Exists(args[i]) ? File.ReadAllLines(args[i]) : new string[] { args[i] });
            }
        }
        // the player's data beside it: its streaming assets (map data, bundles) and what it saves (PlayerPrefs)
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
        GameObject[] scene = FirstScene.Build();
        Steps runner = new Steps(Console.Out);
        bool ok = true;
        if (steps.Count > 0)
        {
            ok = runner.Run(steps);
        }
        else
        {
            bool stop = false;
            Console.CancelKeyPress += delegate (object sender, ConsoleCancelEventArgs e) { e.Cancel = true; stop = true; };
            while (!stop)
            {
                runner.Frames(1);
            }
        }
        Quit(scene);
        return ok ? 0 : 1;
    }

    /// <summary>Quits as the player does: each script of the scene gets OnApplicationQuit (BasicRecver closes the
    /// connection to the server).</summary>
    public static void Quit(GameObject[] scene)
    {
        foreach (GameObject root in scene)
        {
            if (root != null)
            {
                root.BroadcastMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
