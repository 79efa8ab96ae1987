// The user's steps, one a line ("#" starts a comment), run between frames at 30 frames a second:
//   press <path>          clicks the GameObject at <path> (UICamera.Notify(go, "OnClick", null)), once it is there;
//                         press, down, drag and up print that an object whose collider or UIButton is off is disabled,
//                         and reach nothing
//   down <path>           puts a finger down on it, where it is on the screen (OnPress(true) to it), for a frame;
//                         drag and up do this first when the finger isn't down
//   drag <path> <dx> <dy> moves the finger on it by dx, dy screen pixels (OnDragStart at the first move, OnDrag(delta)),
//                         for a frame; it stays down
//   up <path>             lifts it (OnDragEnd after a drag, OnPress(false) to it, OnClick if it didn't drag), for a frame
//   tap <x> <y>           a finger down and up (a frame each) at screen point x, y: pixels from the bottom left of the
//                         1280 x 720 screen, on no UI object (the map); Input's touch and mouse see it
//   key <KeyCode>         presses a key (Tab, Space, C, Alpha1, ...) for a frame
//   type <path> [<word>]  types <word> (none: empties it) into the UIInput at <path>
//   submit <path>         submits the UIInput at <path> (OnSubmit)
//   wait <n>              runs n frames
//   gone <path>           runs frames until nothing is at <path> (up to ten seconds: a window the server's answer closes)
//   copy <from> <to>      types the text the UILabel at <from> shows into the UIInput at <to> (a code the user reads)
//   print <path>          prints where the GameObject at <path> is, then the text of each active UILabel under it
//   read <path>           prints it as print does once one of those labels shows a text (waited for up to ten seconds)
// A path names the objects from a root down, "/" between them: "UI Root/Windows/loginpanel(Clone)/..."; a name may
// hold "/" itself (a friend row "0/Name"); "name[n]" is the n-th of the children of that name (a list's rows).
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
    private double mLastFrame;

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
        string[] words = arg.Split(' ');
        switch (parts[0])
        {
            case "wait":
                Frames(int.Parse(arg));
                return true;
            case "gone":
                return Until(() => Lookup(arg) == null) || Fail("still at " + arg);
            case "press":
                {
                    GameObject go = Find(arg);
                    if (go == null) return false;
                    bool disabled = Disabled(go);
                    mOut.WriteLine("> press " + arg + (disabled ? " (disabled: nothing happens)" : string.Empty));
                    if (!disabled) UICamera.Notify(go, "OnClick", null);
                    EngineLoop.DestroyDue();    // the click's frame ends (what it destroys is gone) before the next click
                    return true;
                }
            case "down":
            case "up":
            case "drag":
                {
                    string path = parts[0] == "drag" ? string.Join(" ", words, 0, Math.Max(0, words.Length - 2)) : arg;
                    GameObject go = Find(path);
                    if (go == null) return false;
                    bool disabled = Disabled(go);
                    mOut.WriteLine("> " + step + (disabled ? " (disabled: nothing happens)" : string.Empty));
                    if (disabled) return true;
                    if (!Input.GetMouseButton(0))
                    {
                        Finger(go, true, UICamera.mainCamera.WorldToScreenPoint(go.transform.position));
                    }
                    if (parts[0] == "drag")
                    {
                        Finger(go, true, (Vector2)Input.mousePosition + new Vector2(int.Parse(words[words.Length - 2]), int.Parse(words[words.Length - 1])));
                    }
                    if (parts[0] == "up")
                    {
                        Finger(go, false, Input.mousePosition);
                    }
                    return true;
                }
            case "tap":
                {
                    mOut.WriteLine("> " + step);
                    Vector2 point = new Vector2(int.Parse(words[0]), int.Parse(words[1]));
                    Finger(null, true, point);
                    Finger(null, false, point);
                    return true;
                }
            case "key":
                {
                    KeyCode key;
                    if (!Enum.TryParse(arg, out key)) return Fail("no key " + arg);
                    mOut.WriteLine("> " + step);
                    Input.Press(key);
                    Frames(1);
                    return true;
                }
            case "type":
            case "submit":
                {
                    // "type <path> <word>": the word follows the last space, unless the whole is a path
                    int space = arg.LastIndexOf(' ');
                    string path = parts[0] == "submit" || space < 0 || Lookup(arg) != null ? arg : arg.Substring(0, space);
                    GameObject go = Find(path);
                    UIInput input = go == null ? null : go.GetComponent<UIInput>();
                    if (input == null) return Fail("no UIInput at " + path);
                    if (parts[0] == "submit")
                    {
                        mOut.WriteLine("> " + step);
                        UICamera.Notify(go, "OnSubmit", null);
                    }
                    else
                    {
                        input.value = path == arg ? string.Empty : arg.Substring(space + 1);
                    }
                    return true;
                }
            case "copy":
                for (int i = arg.IndexOf(' '); i > 0; i = arg.IndexOf(' ', i + 1))
                {
                    GameObject from = Lookup(arg.Substring(0, i)), to = Lookup(arg.Substring(i + 1));
                    if (from != null && to != null && from.GetComponent<UILabel>() != null && to.GetComponent<UIInput>() != null)
                    {
                        to.GetComponent<UIInput>().value = from.GetComponent<UILabel>().text;
                        return true;
                    }
                }
                return Fail("no UILabel and UIInput at " + arg);
            case "print":
            case "read":
                {
                    GameObject go = Find(arg);
                    if (go == null) return false;
                    if (parts[0] == "read" && !Until(() => Labels(go).Count > 0)) return Fail("no text at " + arg);
                    // one write: no line of the server's falls between the print's lines
                    List<string> lines = Labels(go).ConvertAll(text => "   " + text);
                    lines.Insert(0, "== " + arg + " at " + go.transform.localPosition);
                    mOut.WriteLine(string.Join("\n", lines));
                    return true;
                }
            default:
                return Fail("unknown step: " + step);
        }
    }

    // The finger goes down, moves or lifts at a screen point, on go (or on no UI object): the device has it, NGUI sends go
    // its events, a frame runs.
    private void Finger(GameObject go, bool down, Vector2 point)
    {
        Input.Finger(down, point);
        UICamera.Touch(go, Input.GetTouch(0).phase, point);
        Frames(1);
    }

    // A user's finger doesn't reach an object whose collider or UIButton is off.
    private static bool Disabled(GameObject go)
    {
        Collider collider = go.GetComponent<Collider>();
        UIButton button = go.GetComponent<UIButton>();
        return (collider != null && !collider.enabled) || (button != null && !button.enabled);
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

    /// <summary>Runs n frames, one every FrameTime seconds of real time (the network and HTTP answer meanwhile); each
    /// frame lasts the real time since the last one, as in the player, so the game's clocks keep up with the wall clock
    /// when frames come late.</summary>
    public void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            double wait = mNextFrame - mClock.Elapsed.TotalSeconds;
            if (wait > 0)
            {
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            double now = mClock.Elapsed.TotalSeconds;
            mNextFrame = Math.Max(mNextFrame, now) + FrameTime;
            EngineLoop.RunFrame((float)(now - mLastFrame));
            mLastFrame = now;
        }
    }

    // The object at path, waited for up to ten seconds of frames (a panel opens when the server has answered).
    private GameObject Find(string path)
    {
        GameObject go = null;
        if (!Until(() => (go = Lookup(path)) != null))
        {
            Fail("nothing at " + path);
        }
        return go;
    }

    // Runs frames until done holds, up to ten seconds of them (what the server's answer brings); whether it holds.
    private bool Until(Func<bool> done)
    {
        for (int i = 0; !done() && i < 300; i++)
        {
            Frames(1);
        }
        return done();
    }

    // The active object at path: a root's name, then its children's names, each of which may hold "/".
    private static GameObject Lookup(string path)
    {
        int slash = path.IndexOf('/');
        GameObject root = GameObject.Find("/" + (slash < 0 ? path : path.Substring(0, slash)));
        return root == null ? null : Below(root.transform, slash < 0 ? string.Empty : path.Substring(slash + 1));
    }

    private static GameObject Below(Transform t, string rest)
    {
        if (rest.Length == 0)
        {
            return t.gameObject.activeInHierarchy ? t.gameObject : null;
        }
        Dictionary<string, int> seen = new Dictionary<string, int>();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            int n;
            seen[child.name] = n = (seen.TryGetValue(child.name, out n) ? n : 0) + 1;
            foreach (string name in new string[] { child.name, child.name + "[" + n + "]" })
            {
                if (rest == name || rest.StartsWith(name + "/"))
                {
                    GameObject go = Below(child, rest.Substring(Math.Min(rest.Length, name.Length + 1)));
                    if (go != null) return go;
                }
            }
        }
        return null;
    }

    private bool Fail(string message)
    {
        mOut.WriteLine("! " + message);
        return false;
    }
}
