// The user's steps, one a line ("#" starts a comment), run between frames at 30 frames a second:
//   press <path>          clicks the GameObject at <path> (UICamera.Notify(go, "OnClick", null)), once it is there
//   type <path> <word>    types <word> into the UIInput at <path>
//   wait <n>              runs n frames
//   print <path>          prints where the GameObject at <path> is, then the text of each active UILabel under it
// A path is GameObject.Find's: "UI Root/Windows/loginpanel(Clone)/...".
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;

public class Steps
{
    public const float FrameTime = 1f / 30f;

    private readonly TextWriter mOut;
    private readonly Stopwatch mClock = Stopwatch.StartNew();
    private double mNextFrame;

    public Steps(TextWriter output)
    {
        mOut = output;
    }

    /// <summary>Runs the steps in order; false at the first one that can't be done.</summary>
    public bool Run(IEnumerable<string> steps)
    {
        foreach (string line in steps)
        {
            string step = line.Trim();
            if (step.Length == 0 || step.StartsWith("#"))
            {
                continue;
            }
            if (!Run(step))
            {
                return false;
            }
        }
        return true;
    }

    public bool Run(string step)
    {
        string[] parts = step.Split(new char[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        switch (parts[0])
        {
            case "wait":
                Frames(int.Parse(arg));
                return true;
            case "press":
                {
                    GameObject go = Find(arg);
                    if (go == null) return false;
                    mOut.WriteLine("> press " + arg);
                    UICamera.Notify(go, "OnClick", null);
                    return true;
                }
            case "type":
                {
                    int space = arg.LastIndexOf(' ');
                    string path = space < 0 ? arg : arg.Substring(0, space);
                    GameObject go = Find(path);
                    UIInput input = go == null ? null : go.GetComponent<UIInput>();
                    if (input == null) return Fail("no UIInput at " + path);
                    input.value = space < 0 ? string.Empty : arg.Substring(space + 1);
                    return true;
                }
            case "print":
                {
                    GameObject go = Find(arg);
                    if (go == null) return false;
                    mOut.WriteLine("== " + arg + " at " + go.transform.localPosition);
                    foreach (string text in Labels(go))
                    {
                        mOut.WriteLine("   " + text);
                    }
                    return true;
                }
            default:
                return Fail("unknown step: " + step);
        }
    }

    /// <summary>Texts of the active UILabels under go (not empty).</summary>
    public static List<string> Labels(GameObject go)
    {
        List<string> texts = new List<string>();
        foreach (UILabel label in go.GetComponentsInChildren<UILabel>())
        {
            if (!string.IsNullOrEmpty(label.text))
            {
                texts.Add(label.text.Replace("\n", " "));
            }
        }
        return texts;
    }

    /// <summary>Runs n frames, one every FrameTime seconds of real time (the network and HTTP answer meanwhile).</summary>
    public void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            double wait = mNextFrame - mClock.Elapsed.TotalSeconds;
            if (wait > 0)
            {
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            mNextFrame = Math.Max(mNextFrame, mClock.Elapsed.TotalSeconds) + FrameTime;
            EngineLoop.RunFrame(FrameTime);
        }
    }

    // The object at path, waited for up to ten seconds of frames (a panel opens when the server has answered).
    private GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        for (int i = 0; go == null && i < 300; i++)
        {
            Frames(1);
            go = GameObject.Find(path);
        }
        if (go == null)
        {
            Fail("nothing at " + path);
        }
        return go;
    }

    private bool Fail(string message)
    {
        mOut.WriteLine("! " + message);
        return false;
    }
}
