// Stand-in for JsonFx.Json 1.4 (JsonReader, JsonWriter, JsonWriterSettings, JsonSerializationException): a small text JSON reader and writer over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace JsonFx.Json
{
    public class JsonSerializationException : Exception
    {
        public JsonSerializationException() { }
        public JsonSerializationException(string message, Exception inner) : base(message, inner) { }
    }

    public class JsonWriterSettings
    {
        public bool PrettyPrint;
        public string Tab = "\t";
        public string NewLine = Environment.NewLine;
    }

    /// <summary>
    /// JSON objects come back as the registered default object type, whole numbers as int when they
    /// fit, else long, other numbers as double, arrays as object[] unless the target type says otherwise.
    /// </summary>
    public static class JsonReader
    {
        static Type defaultObjectType = typeof(Dictionary<string, object>);

        public static void RegisterDefaultObjectType<T>() where T : IDictionary, new()
        {
            defaultObjectType = typeof(T);
        }

        public static object Deserialize(string value)
        {
            return Deserialize(value, typeof(object));
        }

        public static T Deserialize<T>(string value)
        {
            return (T)Deserialize(value, typeof(T));
        }

        static object Deserialize(string value, Type type)
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(value, options))
                {
                    return Convert(doc.RootElement, type);
                }
            }
            catch (JsonException e)
            {
                // Bad JSON raises JsonSerializationException itself, with System.Text.Json's
                // message; JsonFx raises its JsonDeserializationException subclass, so a catch of
                // JsonSerializationException works with both.
                throw new JsonSerializationException(e.Message, e);
            }
        }

        static object Convert(JsonElement e, Type type)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    return ConvertObject(e, type);
                case JsonValueKind.Array:
                    return ConvertArray(e, type);
                case JsonValueKind.String:
                    if (type.IsEnum) return Enum.Parse(type, e.GetString());
                    return e.GetString();
                case JsonValueKind.Number:
                    return ConvertNumber(e, Nullable.GetUnderlyingType(type) ?? type);
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        static object ConvertNumber(JsonElement e, Type type)
        {
            if (type == typeof(object))
            {
                int i;
                long l;
                if (e.TryGetInt32(out i)) return i;
                if (e.TryGetInt64(out l)) return l;
                return e.GetDouble();
            }
            if (type.IsEnum) return Enum.ToObject(type, e.GetInt64());
            if (type == typeof(double)) return e.GetDouble();
            if (type == typeof(float)) return e.GetSingle();
            decimal d;
            if (e.TryGetDecimal(out d)) return System.Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
            return System.Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
        }

        static object ConvertObject(JsonElement e, Type type)
        {
            if (type == typeof(object) || type.IsInterface || type.IsAbstract) type = defaultObjectType;
            object result = Activator.CreateInstance(type);
            IDictionary dict = result as IDictionary;
            if (dict != null)
            {
                Type valueType = typeof(object);
                Type generic = FindGeneric(type, typeof(IDictionary<,>));
                if (generic != null) valueType = generic.GetGenericArguments()[1];
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    dict[p.Name] = Convert(p.Value, valueType);
                }
                return result;
            }
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo fi = type.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (fi != null)
                {
                    fi.SetValue(result, Convert(p.Value, fi.FieldType));
                    continue;
                }
                PropertyInfo pi = type.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (pi != null && pi.CanWrite)
                {
                    pi.SetValue(result, Convert(p.Value, pi.PropertyType));
                }
            }
            return result;
        }

        static object ConvertArray(JsonElement e, Type type)
        {
            Type elementType = typeof(object);
            IList list = null;
            if (type.IsArray)
            {
                elementType = type.GetElementType();
            }
            else if (type != typeof(object) && typeof(IList).IsAssignableFrom(type) && !type.IsInterface)
            {
                list = (IList)Activator.CreateInstance(type);
                Type generic = FindGeneric(type, typeof(IList<>));
                if (generic != null) elementType = generic.GetGenericArguments()[0];
            }

            Array array = Array.CreateInstance(elementType, e.GetArrayLength());
            int index = 0;
            foreach (JsonElement item in e.EnumerateArray())
            {
                object value = Convert(item, elementType);
                if (list != null) list.Add(value);
                else array.SetValue(value, index++);
            }
            return list != null ? (object)list : array;
        }

        static Type FindGeneric(Type type, Type definition)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == definition) return type;
            foreach (Type i in type.GetInterfaces())
            {
                if (i.IsGenericType && i.GetGenericTypeDefinition() == definition) return i;
            }
            return null;
        }
    }

    public class JsonWriter
    {
        readonly StringBuilder output;
        readonly JsonWriterSettings settings;

        public JsonWriter(StringBuilder output, JsonWriterSettings settings)
        {
            this.output = output;
            this.settings = settings;
        }

        public static string Serialize(object value)
        {
            StringBuilder sb = new StringBuilder();
            new JsonWriter(sb, new JsonWriterSettings()).Write(value);
            return sb.ToString();
        }

        public void Write(object value)
        {
            var options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, SkipValidation = true };
            if (settings.PrettyPrint)
            {
                options.Indented = true;
                options.IndentSize = 1;
                options.NewLine = "\n";
            }
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, options))
                {
                    WriteValue(w, value);
                }
                string text = Encoding.UTF8.GetString(ms.ToArray());
                if (settings.PrettyPrint)
                {
                    // One space a level, no newline inside a value: each line's leading spaces are its depth.
                    string[] lines = text.Split('\n');
                    for (int i = 0; i < lines.Length; i++)
                    {
                        string line = lines[i].TrimStart(' ');
                        lines[i] = new StringBuilder().Insert(0, settings.Tab, lines[i].Length - line.Length).Append(line).ToString();
                    }
                    text = string.Join(settings.NewLine, lines);
                }
                output.Append(text);
            }
        }

        static void WriteValue(Utf8JsonWriter w, object value)
        {
            if (value == null) { w.WriteNullValue(); return; }
            if (value is string || value is char || value is Enum) { w.WriteStringValue(value.ToString()); return; }
            if (value is bool) { w.WriteBooleanValue((bool)value); return; }
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    w.WriteNumberValue(System.Convert.ToInt64(value)); return;
                case TypeCode.Byte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    w.WriteNumberValue(System.Convert.ToUInt64(value)); return;
                case TypeCode.Single:
                    w.WriteNumberValue((float)value); return;
                case TypeCode.Double:
                    w.WriteNumberValue((double)value); return;
                case TypeCode.Decimal:
                    w.WriteNumberValue((decimal)value); return;
            }
            IDictionary dict = value as IDictionary;
            if (dict != null)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry kv in dict)
                {
                    w.WritePropertyName(kv.Key.ToString());
                    WriteValue(w, kv.Value);
                }
                w.WriteEndObject();
                return;
            }
            IEnumerable list = value as IEnumerable;
            if (list != null)
            {
                w.WriteStartArray();
                foreach (object item in list) WriteValue(w, item);
                w.WriteEndArray();
                return;
            }
            // Anything not matched above, a DateTime included, goes out as an object of its public
            // readable properties and then its public fields; JsonFx itself writes a DateTime as
            // an ISO 8601 string.
            w.WriteStartObject();
            Type type = value.GetType();
            foreach (PropertyInfo pi in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!pi.CanRead || pi.GetIndexParameters().Length > 0) continue;
                w.WritePropertyName(pi.Name);
                WriteValue(w, pi.GetValue(value));
            }
            foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                w.WritePropertyName(fi.Name);
                WriteValue(w, fi.GetValue(value));
            }
            w.WriteEndObject();
        }
    }
}
