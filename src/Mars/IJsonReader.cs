/*
 * Reading one value takes two calls: ReadType for its JSONType tag, then the untagged reader
 * matching that tag, or ReadObject given the tag.
 */
namespace Mars
{
    /// <summary>
    /// FastJson 的读取接口: ReadType 读类型标记, 其余读不带标记的值
    /// </summary>
    public interface IJsonReader
    {
        JSONType ReadType();
        bool ReadBoolean();
        sbyte ReadSByte();
        short ReadInt16();
        int ReadInt32();
        long ReadInt64();
        byte ReadByte();
        ushort ReadUInt16();
        uint ReadUInt32();
        ulong ReadUInt64();
        float ReadSingle();
        string ReadString();
        string ReadSharedString();
        object ReadObject(JSONType type);
    }
}
