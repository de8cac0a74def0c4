/*
 * Converts RpcConnection message bodies between Dbase and JsonBinary bytes.
 */
namespace Mars.Core
{
    /// <summary>
    /// RpcConnection 消息体的序列化, JsonBinary 格式
    /// </summary>
    public static class MsgSerializeHandler
    {
        public static byte[] Serialize(ushort msgId, Dbase args)
        {
            return JsonBinary.Serialize(args, true);
        }

        public static Dbase Deserialize(ushort msgId, byte[] bs, int offset, int len)
        {
            // Reads only the len bytes starting at offset, so a body can be parsed where it sits
            // inside a larger packet buffer.
            return JsonBinary.Deserialize<Dbase>(bs, offset, len);
        }
    }
}
