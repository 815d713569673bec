/*
 * Stand-in for the SimpleJson library: JsonObject and JsonArray with the typed getters the scripts
 * call, DeserializeObject (parsing handed to System.Text.Json) and ToString as JSON text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        object Value(string key)
        {
            object value;
            return TryGetValue(key, out value) ? value : null;
        }

        public string GetString(string key)
        {
            object value = Value(key);
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public int GetInt(string key)
        {
            return Convert.ToInt32(Value(key), CultureInfo.InvariantCulture);
        }

        public long GetLong(string key)
        {
            return Convert.ToInt64(Value(key), CultureInfo.InvariantCulture);
        }

        public bool GetBoolean(string key)
        {
            return Convert.ToBoolean(Value(key), CultureInfo.InvariantCulture);
        }

        public JsonArray GetJsonArray(string key)
        {
            return Value(key) as JsonArray;
        }

        public JsonObject GetJsonObject(string key)
        {
            return Value(key) as JsonObject;
        }

        public override string ToString()
        {
            return SimpleJson.SerializeObject(this);
        }
    }

    public class JsonArray : List<object>
    {
        public override string ToString()
        {
            return SimpleJson.SerializeObject(this);
        }
    }

    public static class SimpleJson
    {
        /// <summary>
        /// Only casts the parsed tree, so T must be object, JsonObject, JsonArray or the parsed
        /// value's type; real SimpleJson maps JSON onto other types through its serializer
        /// strategy.
        /// </summary>
        public static T DeserializeObject<T>(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return (T)FromElement(document.RootElement);
            }
        }

        static object FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject obj = new JsonObject();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj[property.Name] = FromElement(property.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    JsonArray array = new JsonArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Add(FromElement(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    return element.TryGetInt64(out whole) ? (object)whole : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string SerializeObject(object value)
        {
            StringBuilder builder = new StringBuilder();
            Write(builder, value);
            return builder.ToString();
        }

        static void Write(StringBuilder builder, object value)
        {
            if (value == null)
            {
                builder.Append("null");
            }
            else if (value is string || value is char)
            {
                builder.Append(JsonSerializer.Serialize(value.ToString()));
            }
            else if (value is bool flag)
            {
                builder.Append(flag ? "true" : "false");
            }
            else if (value is IDictionary<string, object> dictionary)
            {
                builder.Append('{');
                bool first = true;
                foreach (KeyValuePair<string, object> pair in dictionary)
                {
                    builder.Append(first ? "" : ",").Append(JsonSerializer.Serialize(pair.Key)).Append(':');
                    Write(builder, pair.Value);
                    first = false;
                }
                builder.Append('}');
            }
            else if (value is IList<object> list)
            {
                builder.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    builder.Append(i == 0 ? "" : ",");
                    Write(builder, list[i]);
                }
                builder.Append(']');
            }
            else
            {
                // Other objects are written as their invariant string; real SimpleJson writes a
                // plain object's public members as a JSON object.
                builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }
    }
}
