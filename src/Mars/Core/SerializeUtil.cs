/*
 * Converts objects to and from JSON text through JsonFx, and to and from a binary form through
 * FastJson. Byte input is checked with FastJson.IsFastJson: buffers it recognises go to the
 * FastJson binary decoder, and anything else is read as UTF-8 JSON text. Null or empty input gives
 * null or default(T) without reaching either library.
 */
using System.Collections.Generic;
using System.IO;

namespace Mars.Core
{
    public class SerializeUtil
    {
        public static object BinaryDeserialize(byte[] rawBytes)
        {

            if (rawBytes == null)
            {
                return null;
            }

            // The non-generic path asks FastJson for a Dictionary<string, object>, while the text
            // fallback returns whatever shape JsonFx builds.
            if (FastJson.IsFastJson(rawBytes))
            {
                return FastJson.BinaryDeserialize<Dictionary<string, object>>(rawBytes);
            }
            // Bytes that IsFastJson rejects are treated as UTF-8 JSON text.
            string txt = System.Text.Encoding.UTF8.GetString(rawBytes);
            return JsonFx.Json.JsonReader.Deserialize(txt);
        }

        public static T BinaryDeserialize<T>(byte[] rawBytes)
        {

            if (rawBytes == null)
            {
                return default(T);
            }

            if (FastJson.IsFastJson(rawBytes))
            {
                return FastJson.BinaryDeserialize<T>(rawBytes);
            }
            string txt = System.Text.Encoding.UTF8.GetString(rawBytes);
            return JsonFx.Json.JsonReader.Deserialize<T>(txt);
        }
        public static void BinarySerialize(string filepath, object rawOb)
        {

            // Nothing is written when the object is null, when the path is null or empty, or when
            // FastJson returns null. Otherwise File.WriteAllBytes creates the file or overwrites
            // it.
            if (rawOb == null || string.IsNullOrEmpty(filepath))
            {
                return;
            }
            else
            {
                byte[] output = FastJson.BinarySerialize(rawOb, true, 1024 * 1024);
                if (output != null)
                {
                    File.WriteAllBytes(filepath, output);
                }
            }
        }
        public static object Deserialize(string txt)
        {
            // Only null and empty strings are short-circuited, so whitespace-only text still goes
            // to JsonFx.
            if (string.IsNullOrEmpty(txt))
            {
                return null;
            }
            return JsonFx.Json.JsonReader.Deserialize(txt);
        }
        public static T Deserialize<T>(string txt)
        {
            if (string.IsNullOrEmpty(txt))
            {
                return default(T);
            }
            return JsonFx.Json.JsonReader.Deserialize<T>(txt);
        }
        public static string Serialize(object o)
        {
            return JsonFx.Json.JsonWriter.Serialize(o);
        }

        public static string Serialize(object o, int indent)
        {
            // Builds the indent from that many spaces, so 4 gives four spaces and zero or a
            // negative count gives an empty Tab.
            string indentString = string.Empty;
            for (int i = 0; i < indent; i++)
            {
                indentString += " ";
            }
            return Serialize(o, indentString);
        }

        public static string Serialize(object o, string indent)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            var settings = new JsonFx.Json.JsonWriterSettings();
            settings.PrettyPrint = true;
            settings.Tab = indent;
            // Line breaks are always \n, whatever the platform.
            settings.NewLine = "\n";
            var w = new JsonFx.Json.JsonWriter(result, settings);
            w.Write(o);
            return result.ToString();
        }
    }
}
