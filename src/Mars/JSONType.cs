/*
 * Tags are the implicit values 0 to 17 in declaration order, so inserting or reordering a member
 * changes the byte written and misreads data already encoded.
 */
namespace Mars
{
    /// <summary>
    /// FastJson 二进制格式中每个值前的类型标记(1字节)
    /// </summary>
    public enum JSONType : byte
    {
        eJT_Null,
        eJT_Boolean,
        eJT_SByte,
        eJT_Int16,
        eJT_Int32,
        eJT_Int64,
        eJT_Byte,
        eJT_UInt16,
        eJT_UInt32,
        eJT_UInt64,
        eJT_Single,
        eJT_Double,
        eJT_String,
        eJT_SharedString,
        eJT_Array,
        eJT_Dictionary,
        eJT_UserObject,
        eJT_Enum,
    }
}
