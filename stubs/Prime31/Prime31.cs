// Stand-in for the shared Prime31 plug-in types (HTTPVerb, Utils, JsonExtensions, P31Error, ...).
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
    public enum HTTPVerb { GET, POST, PUT, DELETE }

    public enum FacebookSessionDefaultAudience { None, OnlyMe, Friends, Everyone }

    public class FacebookMeResult
    {
        public string id;
        public string name;
    }

    public class P31Error
    {
        public string message;

        public override string ToString() { return message; }
    }

    public static class Utils
    {
        public static void logObject(object obj)
        {
            Debug.Log(JsonSerializer.Serialize(obj));
        }
    }

    // Clears a stand-in manager's event fields, for the stand-ins' Reset().
    internal static class StandIn
    {
        internal static void ClearEvents(System.Type manager)
        {
            foreach (var f in manager.GetFields(BindingFlags.Public | BindingFlags.Static))
                if (typeof(System.Delegate).IsAssignableFrom(f.FieldType))
                    f.SetValue(null, null);
        }
    }

    public static class JsonExtensions
    {
        // Object: Dictionary<string,object>, array: List<object>, number: long or double.
        public static Dictionary<string, object> dictionaryFromJson(this string json)
        {
            return Decode(json) as Dictionary<string, object>;
        }

        internal static object Decode(string json)
        {
            if (json == null)
                return null;
            try
            {
                using (var doc = JsonDocument.Parse(json))
                    return Convert(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var d = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject())
                        d[p.Name] = Convert(p.Value);
                    return d;
                case JsonValueKind.Array:
                    var l = new List<object>();
                    foreach (var i in e.EnumerateArray())
                        l.Add(Convert(i));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long n;
                    return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
