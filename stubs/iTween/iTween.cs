// Stand-in for iTween (the tweening library): MoveTo, ScaleTo and RotateTo step the target's transform on the game clock;
// ShakeRotation only holds its arguments. Each tween is an iTween component on its target, as in the library.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInCubic, easeOutCubic, easeInOutExpo, easeOutBack, easeInOutBack }

    public enum LoopType { none, pingPong }

    private string kind;
    private Dictionary<string, object> args;
    private float time, delay, elapsed;
    private bool local, started, stopped;
    private EaseType ease;
    private LoopType loop;
    private Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "position", args); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotation", args); }

    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, "shake", args); }

    public static void Stop(GameObject target) { Stop(target, false); }

    public static void Stop(GameObject target, bool includechildren)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.End();
        }
        if (includechildren)
        {
            foreach (Transform child in target.transform)
            {
                Stop(child.gameObject, true);
            }
        }
    }

    static void Launch(GameObject target, string kind, Hashtable table)
    {
        // a new tween replaces a running one of the same kind on the same object
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.kind == kind) old.End();
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in table)
        {
            tween.args[e.Key.ToString()] = e.Value;
        }
        tween.time = tween.Number("time", 1f);
        tween.delay = tween.Number("delay", 0f);
        tween.local = tween.args.ContainsKey("islocal") && (bool)tween.args["islocal"];
        tween.ease = (EaseType)tween.Choice("easetype", EaseType.linear);
        tween.loop = (LoopType)tween.Choice("looptype", LoopType.none);
    }

    float Number(string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    object Choice(string key, Enum fallback)
    {
        if (!args.ContainsKey(key)) return fallback;
        object v = args[key];
        return v is string ? Enum.Parse(fallback.GetType(), (string)v, true) : v;
    }

    void End()
    {
        stopped = true;
        Destroy(this);
    }

    void Update()
    {
        if (stopped || kind == "shake") return;
        elapsed += Time.deltaTime;
        if (!started)
        {
            if (elapsed < delay) return;
            elapsed -= delay;
            started = true;
            from = Current();
            to = from;
            if (args.ContainsKey(kind)) to = (Vector3)args[kind];
            if (args.ContainsKey("x")) to.x = Number("x", 0f);
            if (args.ContainsKey("y")) to.y = Number("y", 0f);
            if (args.ContainsKey("z")) to.z = Number("z", 0f);
        }
        float t = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
        float e = Ease(t);
        if (kind == "rotation")
        {
            Apply(new Vector3(Angle(from.x, to.x, e), Angle(from.y, to.y, e), Angle(from.z, to.z, e)));
        }
        else
        {
            Apply(from + (to - from) * e);
        }
        if (t < 1f) return;
        if (loop == LoopType.none)
        {
            End();
        }
        else
        {
            // pingPong: back the other way
            elapsed = 0f;
            Vector3 turn = from;
            from = to;
            to = turn;
        }
        if (args.ContainsKey("oncomplete"))
        {
            GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
            object param = args.ContainsKey("oncompleteparams") ? args["oncompleteparams"] : null;
            receiver.SendMessage((string)args["oncomplete"], param, SendMessageOptions.DontRequireReceiver);
        }
    }

    Vector3 Current()
    {
        if (kind == "scale") return transform.localScale;
        if (kind == "rotation") return local ? transform.localEulerAngles : transform.eulerAngles;
        return local ? transform.localPosition : transform.position;
    }

    void Apply(Vector3 v)
    {
        if (kind == "scale") transform.localScale = v;
        else if (kind == "rotation" && local) transform.localEulerAngles = v;
        else if (kind == "rotation") transform.eulerAngles = v;
        else if (local) transform.localPosition = v;
        else transform.position = v;
    }

    // turns the short way round, as rotations do
    static float Angle(float a, float b, float e)
    {
        float d = ((b - a) % 360f + 540f) % 360f - 180f;
        return a + d * e;
    }

    float Ease(float t)
    {
        const float s = 1.70158f;
        switch (ease)
        {
            case EaseType.easeInCubic:
                return t * t * t;
            case EaseType.easeOutCubic:
                return 1f - (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeInOutExpo:
                if (t <= 0f || t >= 1f) return t;
                return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, 10 - 20 * t);
            case EaseType.easeOutBack:
                float u = t - 1f;
                return 1f + u * u * ((s + 1f) * u + s);
            case EaseType.easeInOutBack:
                const float s2 = s * 1.525f;
                float w = t * 2f;
                if (w < 1f) return 0.5f * w * w * ((s2 + 1f) * w - s2);
                w -= 2f;
                return 0.5f * (w * w * ((s2 + 1f) * w + s2) + 2f);
            default:
                return t;
        }
    }
}
