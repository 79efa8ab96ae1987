using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace InterMsg
{
    // The JSON encoding of the game protocol: public fields by their C# names; an untyped value
    // (object) becomes int (long / double when it does not fit), string, bool, null,
    // List<object> or Dictionary<object, object>; a key of an object-keyed dictionary that reads as
    // a whole number becomes an int (item positions, ids), else stays a string.
    public static class InterJson
    {
        public static readonly JsonSerializerOptions Options = Make();

        static JsonSerializerOptions Make()
        {
            // text goes out as UTF-8 (not \uXXXX) so the server's log shows names and chat as written
            JsonSerializerOptions o = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            o.Converters.Add(new ObjectKeyDictionaryConverter());
            o.Converters.Add(new UntypedConverter());
            return o;
        }

        public static object To(JsonElement e, Type t)
        {
            if (e.ValueKind == JsonValueKind.Undefined || e.ValueKind == JsonValueKind.Null)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            return JsonSerializer.Deserialize(e, t, Options);
        }

        public static T To<T>(JsonElement e) { return (T)To(e, typeof(T)); }

        public static object Untyped(JsonElement e) { return To(e, typeof(object)); }

        public static object Key(string k)
        {
            int i;
            return int.TryParse(k, out i) && i.ToString() == k ? (object)i : k;
        }

        // Sets the public fields of target named by the JSON object's properties; others keep their value.
        public static void Populate(object target, JsonElement e)
        {
            if (target == null || e.ValueKind != JsonValueKind.Object)
                return;
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = target.GetType().GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (f != null && !f.IsInitOnly)
                    f.SetValue(target, To(p.Value, f.FieldType));
            }
        }

        public static string Write(object value)
        {
            return JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType(), Options);
        }

        class UntypedConverter : JsonConverter<object>
        {
            public override object Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o)
            {
                switch (r.TokenType)
                {
                    case JsonTokenType.Null: return null;
                    case JsonTokenType.True: return true;
                    case JsonTokenType.False: return false;
                    case JsonTokenType.String: return r.GetString();
                    case JsonTokenType.Number:
                        int i; long l;
                        if (r.TryGetInt32(out i)) return i;
                        if (r.TryGetInt64(out l)) return l;
                        return r.GetDouble();
                    case JsonTokenType.StartArray:
                        List<object> list = new List<object>();
                        while (r.Read() && r.TokenType != JsonTokenType.EndArray)
                            list.Add(Read(ref r, t, o));
                        return list;
                    case JsonTokenType.StartObject:
                        Dictionary<object, object> d = new Dictionary<object, object>();
                        while (r.Read() && r.TokenType != JsonTokenType.EndObject)
                        {
                            object k = Key(r.GetString());
                            r.Read();
                            d[k] = Read(ref r, t, o);
                        }
                        return d;
                }
                throw new JsonException("unexpected " + r.TokenType);
            }

            public override void Write(Utf8JsonWriter w, object v, JsonSerializerOptions o)
            {
                if (v == null || v.GetType() == typeof(object))
                    w.WriteNullValue();
                else
                    JsonSerializer.Serialize(w, v, v.GetType(), o);
            }
        }

        // Dictionary<object, V> and the types derived from it (InterTable<T> holds T).
        class ObjectKeyDictionaryConverter : JsonConverterFactory
        {
            public override bool CanConvert(Type t) { return ValueType(t) != null; }

            static Type ValueType(Type t)
            {
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(InterTable<>))
                        return b.GetGenericArguments()[0];
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Dictionary<,>) && b.GetGenericArguments()[0] == typeof(object))
                        return b.GetGenericArguments()[1];
                return null;
            }

            public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o)
            {
                return (JsonConverter)Activator.CreateInstance(typeof(Conv<,>).MakeGenericType(t, ValueType(t)));
            }

            class Conv<TDict, TValue> : JsonConverter<TDict> where TDict : IDictionary, new()
            {
                public override TDict Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o)
                {
                    if (r.TokenType == JsonTokenType.Null)
                        return default(TDict);
                    if (r.TokenType != JsonTokenType.StartObject)
                        throw new JsonException("object expected for " + typeof(TDict).Name);
                    TDict d = new TDict();
                    while (r.Read() && r.TokenType != JsonTokenType.EndObject)
                    {
                        object k = Key(r.GetString());
                        r.Read();
                        d[k] = JsonSerializer.Deserialize<TValue>(ref r, o);
                    }
                    return d;
                }

                public override void Write(Utf8JsonWriter w, TDict v, JsonSerializerOptions o)
                {
                    w.WriteStartObject();
                    foreach (DictionaryEntry de in v)
                    {
                        w.WritePropertyName(de.Key.ToString());
                        JsonSerializer.Serialize(w, (TValue)de.Value, o);
                    }
                    w.WriteEndObject();
                }
            }
        }
    }
}
