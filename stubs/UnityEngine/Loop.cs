// Stand-in for Unity's engine (UnityEngine.dll): the player loop. EngineLoop.RunFrame runs one frame (Start,
// FixedUpdate, Update, Invoke timers, coroutines, LateUpdate, end of frame, destroys) and moves Time; it also calls the
// lifecycle and message methods by reflection, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Time
    {
        private static float s_TimeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0f, value); } }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Operations here finish at once.
    public class AsyncOperation : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int steppedFrame;
        internal bool done;

        internal Coroutine() { }
    }

    public static class EngineLoop
    {
        private sealed class Timer
        {
            public MonoBehaviour owner;
            public string name;
            public float at;
            public float repeat;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Timer> timers = new List<Timer>();
        private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static float fixedTime;

        /// <summary>Runs one frame of deltaTime seconds (scaled by Time.timeScale for the game clock).</summary>
        public static void RunFrame(float deltaTime = 1f / 30f)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;

            MonoBehaviour[] starting = pendingStart.ToArray();
            pendingStart.Clear();
            foreach (MonoBehaviour mb in starting)
            {
                if (mb.destroyed || !mb.live || mb.started) continue;
                mb.started = true;
                IEnumerator routine = Lifecycle(mb, "Start") as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine, null);
            }
            // FixedUpdate once for each fixed step of game time that has passed (Time.time and deltaTime are the step's)
            float time = Time.time, delta = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            while (fixedTime + Time.fixedDeltaTime <= time)
            {
                Time.time = fixedTime += Time.fixedDeltaTime;
                Each("FixedUpdate");
            }
            Time.time = time;
            Time.deltaTime = delta;
            Each("Update");

            foreach (Timer t in timers.ToArray())
            {
                if (t.at > Time.time || !timers.Contains(t)) continue;
                if (t.repeat < 0f) timers.Remove(t);
                else t.at += Math.Max(t.repeat, 1E-05f);
                if (t.owner.destroyed) { timers.Remove(t); continue; }
                MethodInfo m = Method(t.owner.GetType(), t.name, 0);
                if (m == null)
                    Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.name + " couldn't be called.");
                else
                    Call(t.owner, m, null);
            }

            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && Ready(co)) Step(co);
            Each("LateUpdate");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.wait is WaitForEndOfFrame) Step(co);
            DestroyDue();
        }

        /// <summary>Destroys what Destroy asked for that is due, as the end of a frame does (the player's after a click, whose
        /// frame ends before the user's next one).</summary>
        public static void DestroyDue()
        {
            List<KeyValuePair<Object, float>> due = destroys.FindAll(delegate (KeyValuePair<Object, float> d) { return d.Value <= Time.time; });
            destroys.RemoveAll(delegate (KeyValuePair<Object, float> d) { return d.Value <= Time.time; });
            foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
        }

        /// <summary>Destroys every object, forgets every timer, coroutine and loaded asset, and resets the clock.</summary>
        public static void Reset()
        {
            for (int round = 0; round < 10 && Objects.Count > 0; round++)
                foreach (GameObject go in Objects.ToArray())
                    if (go.transform.parent == null) DestroyNow(go);
            Objects.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            timers.Clear();
            destroys.Clear();
            Resources.ClearCache();
            Time.time = 0f;
            fixedTime = 0f;
            Time.deltaTime = 0f;
            Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
        }

        private static void Each(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && mb.started && !mb.destroyed) Lifecycle(mb, name);
        }

        // ---- components and their lifecycle ----

        internal static Component AddComponent(GameObject go, Type type, List<Type> wiring)
        {
            if (type == typeof(Transform)) return go.transform;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + type + " is not a component that can be added");
                return null;
            }
            Component c = NewComponent(type);
            c.m_GameObject = go;
            go.components.Add(c);
            if (wiring == null && !go.isAsset && !go.placeholder && go.transform.parent == null) Scene.AddedToRoot(c);
            Scene.Wire(c, wiring);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !go.isAsset)
            {
                behaviours.Add(mb);
                if (go.activeInHierarchy) Wake(mb);
            }
            return c;
        }

        // As the engine makes a script: through its parameterless constructor, else without a constructor.
        internal static Component NewComponent(Type type)
        {
            return (Component)(type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type));
        }

        internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Lifecycle(mb, "Awake");
            }
            UpdateLive(mb);
        }

        internal static void UpdateLive(MonoBehaviour mb)
        {
            bool live = !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy;
            if (live == mb.live) return;
            mb.live = live;
            if (live)
            {
                if (!mb.started && !pendingStart.Exists(delegate (MonoBehaviour p) { return ReferenceEquals(p, mb); })) pendingStart.Add(mb);
                Lifecycle(mb, "OnEnable");
            }
            else Lifecycle(mb, "OnDisable");
        }

        // Brings the lifecycle of a subtree in line with its active state (after SetActive, reparenting, cloning).
        internal static void ActiveChanged(GameObject root)
        {
            if (root.isAsset) return;
            foreach (GameObject go in Subtree(root))
            {
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed) continue;
                    if (active) Wake(mb);
                    else
                    {
                        UpdateLive(mb);
                        StopCoroutines(mb, null);
                    }
                }
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            all.Add(root);
            for (int i = 0; i < all.Count; i++)
                foreach (Transform child in all[i].transform.children) all.Add(child.gameObject);
            return all;
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (obj == null) return;
            destroys.Add(new KeyValuePair<Object, float>(obj, t > 0f ? Time.time + t : float.MinValue));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (comp is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
                return;
            }
            List<GameObject> all = go != null ? Subtree(go) : new List<GameObject>();
            List<Component> comps = new List<Component>();
            if (comp != null) comps.Add(comp);
            foreach (GameObject g in all) comps.AddRange(g.components);
            foreach (Component c in comps)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                if (mb.live) { mb.live = false; Lifecycle(mb, "OnDisable"); }
                StopCoroutines(mb, null);
                CancelInvoke(mb, null);
            }
            foreach (Component c in comps)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !mb.destroyed) Lifecycle(mb, "OnDestroy");
                c.destroyed = true;
                if (mb != null) { RemoveRef(behaviours, mb); RemoveRef(pendingStart, mb); }
            }
            if ((object)comp != null && comp.gameObject != null) RemoveRef(comp.gameObject.components, comp);
            if (go != null)
            {
                Transform parent = go.transform.parent;
                if (parent != null) RemoveRef(parent.children, go.transform);
                go.transform.m_Parent = null;
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    RemoveRef(Objects, g);
                }
            }
            obj.destroyed = true;
        }

        // Destroyed objects compare equal to each other (Unity's rule), so lists here go by reference.
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(delegate (T x) { return ReferenceEquals(x, item); });
            if (i >= 0) list.RemoveAt(i);
        }

        // ---- calling methods by name, as Unity does (public or not, on the concrete type) ----

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.ContainsGenericParameters) { found = m; break; }
            methods[key] = found;
            return found;
        }

        private static object Lifecycle(MonoBehaviour mb, string name)
        {
            MethodInfo m = Method(mb.GetType(), name, 0);
            return m != null && m.DeclaringType.Assembly != typeof(EngineLoop).Assembly ? Call(mb, m, null) : null;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // Calls a method with no parameter, or with one that takes the value (the script's own before a base class's of
        // the same name); true if one was called.
        internal static bool CallMessage(Component target, string name, object value)
        {
            MethodInfo one = Method(target.GetType(), name, 1);
            MethodInfo none = Method(target.GetType(), name, 0);
            if (one != null && (none == null || !none.DeclaringType.IsSubclassOf(one.DeclaringType)))
            {
                Type p = one.GetParameters()[0].ParameterType;
                if (value != null ? p.IsInstanceOfType(value) : (!p.IsValueType || Nullable.GetUnderlyingType(p) != null))
                {
                    Call(target, one, new object[] { value });
                    return true;
                }
            }
            if (none == null) return false;
            Call(target, none, null);
            return true;
        }

        internal static object CallByName(MonoBehaviour target, string name, object value)
        {
            if (value != null)
            {
                MethodInfo one = Method(target.GetType(), name, 1);
                if (one != null) return Call(target, one, new object[] { value });
            }
            MethodInfo none = Method(target.GetType(), name, 0);
            return none != null ? Call(target, none, null) : null;
        }

        // ---- Invoke timers (on the scaled game clock) ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
        {
            timers.Add(new Timer { owner = owner, name = name, at = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            timers.RemoveAll(delegate (Timer t) { return ReferenceEquals(t.owner, owner) && (name == null || t.name == name); });
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return timers.Exists(delegate (Timer t) { return ReferenceEquals(t.owner, owner) && (name == null || t.name == name); });
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!ReferenceEquals(co.owner, owner)) continue;
                if (methodName != null && co.methodName != methodName) continue;
                co.done = true;
                RemoveRef(coroutines, co);
            }
        }

        private static bool Ready(Coroutine co)
        {
            if (co.steppedFrame == Time.frameCount) return false;
            object w = co.wait;
            if (w is WaitForEndOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            return true;
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested, its caller going on when it ends.
        private static void Step(Coroutine co)
        {
            co.steppedFrame = Time.frameCount;
            co.wait = null;
            while (!co.done)
            {
                if (co.stack.Count == 0 || co.owner.destroyed)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    coroutines.Remove(co);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    co.stack.Push((IEnumerator)y);
                    continue;
                }
                co.wait = y;
                if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }
    }
}
