// Stand-in for Unity's engine (UnityEngine.dll): what scenes and prefabs would have done. Auto-wiring of the
// serialized fields of a new component (each null GameObject/Component field gets a child object named after it)
// and Object.Instantiate's deep clone (serialized fields copied, references inside the original remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Scene
    {
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Assembly Engine = typeof(Object).Assembly;

        private static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        private static bool IsObjectType(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        // The scripts the scene's root objects carry (added to a root object of the scene, not by wiring or a prefab).
        private static readonly List<Component> rootScripts = new List<Component>();

        internal static void AddedToRoot(Component c) { if (c.GetType().Assembly != Engine) rootScripts.Add(c); }

        // The scene's one root script of a type, which a field of that type points at as the scene links it; null where
        // the scene's roots carry none or several.
        private static Component RootScript(Type type)
        {
            rootScripts.RemoveAll(r => r.destroyed);
            Component one = null;
            foreach (Component r in rootScripts)
            {
                if (r.GetType() != type) continue;
                if (one != null) return null;
                one = r;
            }
            return one;
        }

        // Fills each null serialized GameObject/Component field (not [HideInInspector]) with a new child object named
        // after the field, or with the scene's one root script of its type; arrays and lists of those get an empty one.
        // Types being wired higher up stay null, and so do the fields a prefab's view leaves null.
        internal static void Wire(Component c, List<Type> wiring, ICollection<FieldInfo> keepNull = null)
        {
            Type type = c.GetType();
            if (type.Assembly == Engine) return;
            List<Type> chain = wiring != null ? new List<Type>(wiring) : new List<Type>();
            chain.Add(type);
            for (Type t = type; t != null && t.Assembly != Engine; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector), false) || f.GetValue(c) != null) continue;
                    if (keepNull != null && keepNull.Contains(f)) continue;
                    Type ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(GameObject))
                        value = NewChild(c, f.Name);
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        value = RootScript(ft);
                        if (ReferenceEquals(value, c)) value = null;
                        if (value == null)
                        {
                            if (ft.IsAbstract || chain.Contains(ft)) continue;
                            value = EngineLoop.AddComponent(NewChild(c, f.Name), ft, chain);
                        }
                    }
                    else if (ft.IsArray && ft.GetArrayRank() == 1 && IsObjectType(ft.GetElementType()))
                        value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsObjectType(ft.GetGenericArguments()[0]))
                        value = Activator.CreateInstance(ft);
                    if (value != null) f.SetValue(c, value);
                }
            }
        }

        private static GameObject NewChild(Component owner, string name)
        {
            GameObject go = new GameObject(name, owner.gameObject.isAsset);
            go.layer = owner.gameObject.layer;
            go.transform.SetParent(owner.transform, false);
            return go;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, KeyValuePair<Vector3, Quaternion>? at)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (source == null && original is Component) source = ((Component)original).gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            root.name = source.name + "(Clone)";
            if (at.HasValue)
            {
                root.transform.position = at.Value.Key;
                root.transform.rotation = at.Value.Value;
            }
            foreach (GameObject go in EngineLoop.Subtree(root))
                foreach (Component c in go.components)
                    if (c is MonoBehaviour) EngineLoop.Register((MonoBehaviour)c);
            EngineLoop.ActiveChanged(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false);
            go.layer = source.layer;
            go.tag = source.tag;
            go.m_Active = source.m_Active;
            go.placeholder = source.placeholder;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = EngineLoop.NewComponent(c.GetType());
                copy.m_GameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.m_Parent = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        // Copies what Unity serializes: the engine's own state, and the public or [SerializeField] fields of
        // serializable types of the game's components (private fields keep what the constructor gave them).
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == Engine;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engine && (!IsSerialized(f) || !Serializable(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
            }
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            if (t.Assembly == Engine) return t.IsValueType;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            Object o = value as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : value;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && t.Assembly == Engine)) return value;
            if (depth > 7) return null;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (!Serializable(t)) return null;
            object fresh = t.IsValueType || t.GetConstructor(Type.EmptyTypes) == null
                ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(Fields))
                    if (IsSerialized(f) && Serializable(f.FieldType))
                        f.SetValue(fresh, CopyValue(f.GetValue(value), map, depth + 1));
            return fresh;
        }
    }
}
