// Stand-in for LitJson's JsonData: one JSON value (object, array, string, number or bool) as the game's scripts read it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;

namespace LitJson
{
    public class JsonData : IDictionary
    {
        // string, int, long, double, bool, List<JsonData> (array) or OrderedDictionary of JsonData (object, in document order)
        private readonly object value;

        internal JsonData(object value)
        {
            this.value = value;
        }

        public bool IsArray { get { return value is List<JsonData>; } }

        public bool IsObject { get { return value is OrderedDictionary; } }

        public int Count
        {
            get
            {
                if (IsArray) return ((List<JsonData>)value).Count;
                return Members.Count;
            }
        }

        public JsonData this[string key]
        {
            get
            {
                if (!Members.Contains(key)) throw new KeyNotFoundException("JsonData has no member \"" + key + "\"");
                return (JsonData)Members[key];
            }
        }

        public JsonData this[int index]
        {
            get
            {
                if (IsArray) return ((List<JsonData>)value)[index];
                return (JsonData)Members[index];
            }
        }

        private OrderedDictionary Members
        {
            get
            {
                OrderedDictionary members = value as OrderedDictionary;
                if (members == null) throw new InvalidOperationException("Instance of JsonData is not an object");
                return members;
            }
        }

        public static explicit operator int(JsonData data)
        {
            if (!(data.value is int)) throw new InvalidCastException("Instance of JsonData doesn't hold an int");
            return (int)data.value;
        }

        public static explicit operator string(JsonData data)
        {
            if (!(data.value is string)) throw new InvalidCastException("Instance of JsonData doesn't hold a string");
            return (string)data.value;
        }

        public override string ToString()
        {
            if (IsObject) return "JsonData object";
            if (IsArray) return "JsonData array";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        // IDictionary: the members of an object, as the scripts enumerate and test them
        bool IDictionary.IsFixedSize { get { return false; } }
        bool IDictionary.IsReadOnly { get { return Members.IsReadOnly; } }
        ICollection IDictionary.Keys { get { return Members.Keys; } }
        ICollection IDictionary.Values { get { return Members.Values; } }
        object IDictionary.this[object key] { get { return Members[key]; } set { Members[key] = value; } }
        void IDictionary.Add(object key, object value) { Members.Add(key, value); }
        void IDictionary.Clear() { Members.Clear(); }
        bool IDictionary.Contains(object key) { return Members.Contains(key); }
        IDictionaryEnumerator IDictionary.GetEnumerator() { return Members.GetEnumerator(); }
        void IDictionary.Remove(object key) { Members.Remove(key); }
        int ICollection.Count { get { return Count; } }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
        void ICollection.CopyTo(Array array, int index) { Members.CopyTo(array, index); }
        IEnumerator IEnumerable.GetEnumerator() { return IsArray ? ((List<JsonData>)value).GetEnumerator() : Members.GetEnumerator(); }
    }
}
