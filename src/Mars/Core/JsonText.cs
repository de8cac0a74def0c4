/*
 * Text JSON goes through SerializeUtil. The static constructor makes JsonFx read JSON objects as
 * Dbase before any serialize or deserialize call runs. The writer and reader classes are thin
 * wrappers over these static calls.
 */
namespace Mars.Core
{
    /// <summary>
    /// 文本JSON: 经 SerializeUtil(JsonFx) 读写, JSON对象读出为 Dbase
    /// </summary>
    public static class JsonText
    {
        static JsonText()
        {
            // This registration runs once, before the first use of any JsonText member, so even
            // the first Deserialize returns Dbase for objects.
            JsonFx.Json.JsonReader.RegisterDefaultObjectType<Dbase>();
        }

        public static string Serialize(object o)
        {
            return SerializeUtil.Serialize(o);
        }

        public static object Deserialize(string txt)
        {
            return SerializeUtil.Deserialize(txt);
        }

        public static T Deserialize<T>(string txt)
        {
            return SerializeUtil.Deserialize<T>(txt);
        }
    }

    public class JsonTextWriter
    {
        public string Encode(object o)
        {
            return JsonText.Serialize(o);
        }
    }

    public class JsonTextReader
    {
        private string txt;

        public JsonTextReader(string txt)
        {
            this.txt = txt;
        }

        public object Decode()
        {
            // The text is kept as given, so each Decode call parses it again and returns a new
            // result.
            return JsonText.Deserialize(txt);
        }
    }
}
