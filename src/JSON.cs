// JSON for the save data and Facebook's answers, through System.Text.Json.
// Decoding gives a Hashtable for an object, an ArrayList for an array, long or double for a number,
// string, bool or null; a text that is not JSON decodes to null.
using System.Collections;
using System.IO;
using System.Text.Json;

namespace GalsafenUtils
{
    /// <summary>
    /// Encode and decode do not round-trip types: an int, float or decimal written here comes back
    /// as a long or double, and any IDictionary comes back as a Hashtable.
    /// </summary>
    public static class JSON
    {
        public static object JsonDecode(string json)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            try
            {
                // ToObject copies the tree out before the using disposes the document, after which
                // its elements can no longer be read.
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return ToObject(doc.RootElement);
            }
            catch (JsonException)
            {
                // Malformed text gives null, the same result as empty input or the literal null.
                return null;
            }
        }

        public static string JsonEncode(Hashtable table)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Disposing the writer flushes its buffered bytes into the stream, so ToArray must
                // come after this using ends.
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                    Write(writer, table);
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Hashtable table = new Hashtable();
                    foreach (JsonProperty p in e.EnumerateObject())
                        table[p.Name] = ToObject(p.Value);
                    return table;
                case JsonValueKind.Array:
                    ArrayList list = new ArrayList();
                    foreach (JsonElement item in e.EnumerateArray())
                        list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    // Whole numbers within long range stay long: 42 gives 42L, while 3.5 or 1e30
                    // fall through to double.
                    if (e.TryGetInt64(out l))
                        return l;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            // String and Hashtable are both enumerable, so they are tested before the IEnumerable
            // branch, which would write a string as an array of one-letter strings.
            if (value == null)
                w.WriteNullValue();
            else if (value is string)
                w.WriteStringValue((string)value);
            else if (value is bool)
                w.WriteBooleanValue((bool)value);
            else if (value is int || value is long || value is short || value is byte || value is uint)
                w.WriteNumberValue(System.Convert.ToInt64(value));
            else if (value is float || value is double || value is decimal)
                w.WriteNumberValue(System.Convert.ToDouble(value));
            else if (value is IDictionary)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    w.WritePropertyName(entry.Key.ToString());
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
            }
            else if (value is IEnumerable)
            {
                w.WriteStartArray();
                foreach (object item in (IEnumerable)value)
                    Write(w, item);
                w.WriteEndArray();
            }
            else
                w.WriteStringValue(value.ToString());
        }
    }
}
