/*
 * Each scalar is one call that emits its tag and payload; a container is a header call carrying
 * its count, followed by calls for its items.
 */
namespace Mars
{
    /// <summary>
    /// FastJson 的写入接口: 每个 Write* 写出类型标记和值, WriteObject 只写数组元素的值
    /// </summary>
    public interface IJsonWriter
    {
        void WriteNull(object value);
        void WriteEnum(int value);
        void WriteBoolean(bool value);
        void WriteByte(byte value);
        void WriteSByte(sbyte value);
        void WriteInt16(short value);
        void WriteInt32(int value);
        void WriteInt64(long value);
        void WriteUInt16(ushort value);
        void WriteUInt32(uint value);
        void WriteUInt64(ulong value);
        void WriteSingle(float value);
        void WriteDouble(double value);
        void WriteString(string value);
        void WriteSharedString(string value);
        void WriteDictionary(int count);
        /// <summary>
        /// Every element shares the one elemType given here, which is why the elements are then
        /// written through WriteObject without tags of their own.
        /// </summary>
        void WriteArray(JSONType elemType, int count);
        void WriteObject(JSONType type, object value);
        void WriteUserObject(int count);
    }
}
