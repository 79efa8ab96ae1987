// Stand-in for LitJson's JsonMapper: reads a JSON text into a JsonData tree; System.Text.Json does the parsing.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.Json;

namespace LitJson
{
    public class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return Read(doc.RootElement);
            }
        }

        static JsonData Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    OrderedDictionary members = new OrderedDictionary();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        members[p.Name] = Read(p.Value);
                    }
                    return new JsonData(members);
                case JsonValueKind.Array:
                    List<JsonData> items = new List<JsonData>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        items.Add(Read(item));
                    }
                    return new JsonData(items);
                case JsonValueKind.String:
                    return new JsonData(e.GetString());
                case JsonValueKind.Number:
                    string raw = e.GetRawText();
                    int i;
                    long l;
                    if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0)
                    {
                        if (e.TryGetInt32(out i)) return new JsonData(i);
                        if (e.TryGetInt64(out l)) return new JsonData(l);
                    }
                    return new JsonData(e.GetDouble());
                case JsonValueKind.True:
                    return new JsonData(true);
                case JsonValueKind.False:
                    return new JsonData(false);
                default:
                    return null;
            }
        }
    }
}
