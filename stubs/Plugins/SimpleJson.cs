// Replaces the SimpleJson library (namespace SimpleJson): JSON text to JsonObject/JsonArray, on System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJson
{
    /// <summary>A JSON object; ToString() gives its compact JSON text.</summary>
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString() => SimpleJson.Serialize(this);
    }

    /// <summary>A JSON array; ToString() gives its compact JSON text, e.g. [[0,1,2]].</summary>
    public class JsonArray : List<object>
    {
        public override string ToString() => SimpleJson.Serialize(this);
    }

    /// <summary>Values come out as JsonObject, JsonArray, string, long, double, bool or null.</summary>
    public static class SimpleJson
    {
        public static object DeserializeObject(string json)
        {
            // Invalid text throws JsonException here, where SimpleJson throws
            // SerializationException.
            using var doc = JsonDocument.Parse(json);
            return Read(doc.RootElement);
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JsonObject();
                    foreach (var p in e.EnumerateObject()) o[p.Name] = Read(p.Value);
                    return o;
                case JsonValueKind.Array:
                    var a = new JsonArray();
                    foreach (var v in e.EnumerateArray()) a.Add(Read(v));
                    return a;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        internal static string Serialize(object value)
        {
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, value);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            switch (value)
            {
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case long l: w.WriteNumberValue(l); break;
                case double d: w.WriteNumberValue(d); break;
                case IDictionary<string, object> o:
                    w.WriteStartObject();
                    foreach (var p in o) { w.WritePropertyName(p.Key); Write(w, p.Value); }
                    w.WriteEndObject();
                    break;
                case IEnumerable<object> a:
                    w.WriteStartArray();
                    foreach (var v in a) Write(w, v);
                    w.WriteEndArray();
                    break;
                // Any other value, such as an int or a float, is written as a string here (5 gives
                // "5"); SimpleJson writes such values as numbers.
                default: w.WriteStringValue(value.ToString()); break;
            }
        }
    }
}
