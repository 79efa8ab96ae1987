// Stand-in for Unity's engine (UnityEngine.dll): prefab files. A missing prefab may have a view in the game's data folder,
// "<path>.prefab" (JSON, `//` comments allowed), holding what the game reads of it; the rest stays a blank placeholder:
//   { "components": { "<Type>": { "<field>": <value>, ... }, ... },
//     "children": [ { "name": "...", "active": false, "components": { ... }, "children": [ ... ] }, ... ] }
// A field of a GameObject or Component type takes the path of an object of the prefab ("" the root, "a/b" below it; a
// component missing there is added; an Object field takes the GameObject), a list or array a list of values, null none
// (a scene object the game sets at run time), a field of a serialized class (an EventDelegate: "mTarget" <path: its
// first script>, "mMethodName", "mParameters" [ { "obj": <path> } ]) an object of its fields, any other field its JSON
// value. Fields the view doesn't name are wired as for any new component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Prefab
    {
        private static readonly JsonDocumentOptions Options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        internal static void Build(GameObject root, string json)
        {
            List<KeyValuePair<Component, JsonElement>> made = new List<KeyValuePair<Component, JsonElement>>();
            Dictionary<Component, List<FieldInfo>> none = new Dictionary<Component, List<FieldInfo>>();
            using (JsonDocument doc = JsonDocument.Parse(json, Options))
            {
                Node(root, doc.RootElement, made);
                foreach (KeyValuePair<Component, JsonElement> m in made)
                {
                    none[m.Key] = new List<FieldInfo>();
                    foreach (JsonProperty p in m.Value.EnumerateObject())
                    {
                        FieldInfo f = Field(m.Key.GetType(), p.Name);
                        if (f == null) throw new ArgumentException("prefab " + root.name + ": " + m.Key.GetType().Name + " has no field " + p.Name);
                        if (p.Value.ValueKind == JsonValueKind.Null) none[m.Key].Add(f);
                        else f.SetValue(m.Key, Value(root, f.FieldType, p.Value));
                    }
                }
            }
            foreach (KeyValuePair<Component, List<FieldInfo>> m in none) Scene.Wire(m.Key, null, m.Value);
        }

        private static void Node(GameObject go, JsonElement node, List<KeyValuePair<Component, JsonElement>> made)
        {
            JsonElement e;
            if (node.TryGetProperty("active", out e)) go.m_Active = e.GetBoolean();
            if (node.TryGetProperty("components", out e))
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    Type type = FindType(p.Name);
                    if (type == null) throw new ArgumentException("prefab " + go.name + ": no component type " + p.Name);
                    Component c = type == typeof(Transform) ? go.transform : EngineLoop.NewComponent(type);
                    if (c != go.transform)
                    {
                        c.m_GameObject = go;
                        go.components.Add(c);
                    }
                    made.Add(new KeyValuePair<Component, JsonElement>(c, p.Value));
                }
            if (node.TryGetProperty("children", out e))
                foreach (JsonElement child in e.EnumerateArray())
                {
                    GameObject g = new GameObject(child.GetProperty("name").GetString(), true);
                    g.placeholder = true;
                    g.layer = go.layer;
                    g.transform.SetParent(go.transform, false);
                    Node(g, child, made);
                }
        }

        private static object Value(GameObject root, Type type, JsonElement v)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                Transform t = v.GetString().Length == 0 ? root.transform : root.transform.Find(v.GetString());
                if (t == null) throw new ArgumentException("prefab " + root.name + ": nothing at " + v.GetString());
                return typeof(Component).IsAssignableFrom(type) ? t.gameObject.GetComponent(type) : (object)t.gameObject;
            }
            Type item = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (item != null)
            {
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                foreach (JsonElement i in v.EnumerateArray()) list.Add(Value(root, item, i));
                if (!type.IsArray) return list;
                Array array = Array.CreateInstance(item, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (v.ValueKind == JsonValueKind.Object && type.IsClass && !typeof(IEnumerable).IsAssignableFrom(type))
            {
                object o = Activator.CreateInstance(type, true);
                foreach (JsonProperty p in v.EnumerateObject())
                {
                    FieldInfo f = Field(type, p.Name);
                    if (f == null) throw new ArgumentException("prefab " + root.name + ": " + type.Name + " has no field " + p.Name);
                    f.SetValue(o, Value(root, f.FieldType, p.Value));
                }
                return o;
            }
            return v.Deserialize(type, new JsonSerializerOptions { IncludeFields = true });
        }

        private static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        private static Type FindType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }
    }
}
