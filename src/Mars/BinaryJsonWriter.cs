/*
 * Encodes values into a fixed-size byte buffer as records that each begin with a one-byte JSONType
 * tag, followed by a little-endian payload, and then assembles the final blob. Each public Write
 * method emits the tag and calls a private overload that stores the payload at offset and advances
 * it. WriteArray, WriteDictionary and WriteUserObject write only a header with a count, so the
 * caller must write the child records right after. WriteObject writes the elements of a typed
 * array as bare payloads, because the array header already holds their type. Strings in the shared
 * pool are replaced by a two-byte index, and GetBytes, called after all writes, places the FourCC
 * and the pool text ahead of the body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Mars;

namespace Mars
{
    /// <summary>
    /// Neither offset nor stringPool is ever reset, so each GetBytes call returns everything
    /// written since construction.
    /// </summary>
    public class BinaryJsonWriter : IJsonWriter
    {
        /// <summary>
        /// The buffer never grows: a write past the end of capacity bytes throws
        /// IndexOutOfRangeException, or ArgumentException from Array.Copy in WriteBytes. The
        /// default 0x20000 is 131072 bytes.
        /// </summary>
        public BinaryJsonWriter(int capacity = 0x20000)
        {
            stream = new byte[capacity];
        }

        // 写入Boolean类型
        public void WriteBoolean(bool value)
        {
            Write((byte)JSONType.eJT_Boolean);
            Write(value);
        }

        // 写入SByte类型
        public void WriteSByte(sbyte value)
        {
            Write((byte)JSONType.eJT_SByte);
            Write(value);
        }

        // 写入Int16类型
        public void WriteInt16(short value)
        {
            Write((byte)JSONType.eJT_Int16);
            Write(value);
        }

        // 写入Int32类型
        public void WriteInt32(Int32 value)
        {
            Write((byte)JSONType.eJT_Int32);
            Write(value);
        }

        // 写入Int64类型
        public void WriteInt64(long value)
        {
            Write((byte)JSONType.eJT_Int64);
            Write(value);
        }

        // 写入Byte类型
        public void WriteByte(byte value)
        {
            Write((byte)JSONType.eJT_Byte);
            Write(value);
        }

        // 写入UInt16类型
        public void WriteUInt16(ushort value)
        {
            Write((byte)JSONType.eJT_UInt16);
            Write(value);
        }

        // 写入UInt32类型
        public void WriteUInt32(uint value)
        {
            Write((byte)JSONType.eJT_UInt32);
            Write(value);
        }

        // 写入UInt64类型
        public void WriteUInt64(ulong value)
        {
            Write((byte)JSONType.eJT_UInt64);
            Write(value);
        }

        // 写入Single类型
        public void WriteSingle(Single value)
        {
            Write((byte)JSONType.eJT_Single);
            Write(value);
        }

        // 写入Double类型
        public void WriteDouble(Double value)
        {
            // The double is narrowed to a float and tagged eJT_Single, so it takes 4 payload bytes
            // and a reader sees a single, not a double.
            WriteSingle((float)value);
        }

        // 写入null值
        public void WriteNull(object value)
        {
            // Only the tag is written; the argument is ignored.
            this.Write((byte)JSONType.eJT_Null);
        }

        // 写入String类型
        public void WriteString(string value)
        {
            Write((byte)JSONType.eJT_String);
            // Inline form: a 4-byte UTF-8 byte count, then the bytes, so "ab" costs 1 + 4 + 2 = 7
            // bytes.
            Write(value, false);
        }

        // 写入String类型(共享字符串)
        public void WriteSharedString(string value)
        {
            Write((byte)JSONType.eJT_SharedString);
            // Only a two-byte pool index goes into the body; the text itself is emitted once by
            // GetBytes.
            Write(value, true);
        }

        // 写入Enum枚举类型
        public void WriteEnum(Int32 value)
        {
            Write((byte)JSONType.eJT_Enum);
            // Same 4-byte payload as WriteInt32; only the tag differs.
            Write(value);
        }

        // 写入Dictionary类型
        public void WriteDictionary(int count)
        {
            Write((byte)JSONType.eJT_Dictionary);
            // Header only: the caller must follow it with count key records and value records,
            // alternating.
            Write(count);
        }

        // 写入各种类型
        public void WriteObject(JSONType type, object value)
        {
            // 特殊处理float(Float)类型. 因为它是用户自定义类型
            if (value is Float)
            {
                // This check runs before the switch, so a Float element is written as its
                // flt_value with no tag of its own, whatever type the array header declared.
                Float flt = (Float)value;
                Write(flt.flt_value);
                return;
            }

            // Payload only, with no tag, because these are elements of a typed array whose element
            // type is already in the header.
            switch (type)
            {
                case JSONType.eJT_Boolean:
                {
                    this.Write((bool)value);
                }
                break;
                case JSONType.eJT_String:
                case JSONType.eJT_SharedString:
                {
                    // Both string kinds go to the pool here, so every string element of a typed
                    // array becomes a two-byte index, whatever its length.
                    this.Write((System.String)value, true);
                }
                break;
                case JSONType.eJT_UInt16:
                {
                    this.Write((ushort)value);
                }
                break;
                case JSONType.eJT_UInt32:
                {
                    this.Write((uint)value);
                }
                break;
                case JSONType.eJT_UInt64:
                {
                    this.Write((ulong)value);
                }
                break;
                case JSONType.eJT_Int16:
                {
                    this.Write((short)value);
                }
                break;
                case JSONType.eJT_Int32:
                {
                    this.Write((int)value);
                }
                break;
                case JSONType.eJT_Int64:
                {
                    this.Write((long)value);
                }
                break;
                case JSONType.eJT_SByte:
                {
                    this.Write((sbyte)value);
                }
                break;
                case JSONType.eJT_Byte:
                {
                    this.Write((byte)value);
                }
                break;
                case JSONType.eJT_Single:
                {
                    this.Write((System.Single)value);
                }
                break;
                case JSONType.eJT_Double:
                {
                    // Double elements are narrowed to 4-byte floats, matching WriteDouble.
                    this.Write((System.Single)((System.Double)value));
                }
                break;
                default:
                    // Any tag without a bare payload form, such as eJT_UserObject or eJT_Null,
                    // throws here.
                    throw new System.Exception("[BinaryJsonWriter] Invalid type! type=" + type);
            }
        }

        // 写入带类型数组
        public void WriteArray(JSONType elemType, int count)
        {
            // Header: array tag, element type byte, then a 4-byte count, 6 bytes in all; the
            // elements follow.
            Write((byte)JSONType.eJT_Array);
            Write((byte)elemType);
            Write(count);
        }

        /// <summary>
        /// Produces the same bytes as the other overload; only the argument order differs.
        /// </summary>
        public void WriteArray(int count, JSONType elemType)
        {
            Write((byte)JSONType.eJT_Array);
            Write((byte)elemType);
            Write(count);
        }

        // 写入用户自定义类型
        public void WriteUserObject(int count)
        {
            // Header only: count field-name records and value records must follow.
            Write((byte)JSONType.eJT_UserObject);
            Write(count);
        }

        // 写入"数据块"
        public void WriteBytes(byte[] bytes)
        {
            // Copies raw bytes with no tag or length prefix.
            Array.Copy(bytes, 0, this.stream, this.offset, bytes.Length);
            this.offset += bytes.Length;
        }

        // 返回带 HEAD 的数据块
        public byte[] GetBytes()
        {
            // 字符串共享池大小
            MemoryStream strPoolStream = new MemoryStream();
            // The pool count is cut to 16 bits and written low byte first.
            ushort strPoolCount = (ushort)stringPool.Count;     
            strPoolStream.WriteByte((byte)strPoolCount);
            strPoolStream.WriteByte((byte)(strPoolCount>>8));
            
            // 字符串长度按每字节7位的变长方式编码
            foreach (var str in stringPool)
            {
                // utf8编码
                var utf8 = Encoding.UTF8.GetBytes(str);
                int length = utf8.Length;
                // Seven bits per byte, low group first, with the high bit meaning "more follows".
                // Example: length 300 (0x12C) gives 0xAC, then 0x02.
                while ((length & ~0x7Fu) != 0)
                {
                    strPoolStream.WriteByte((byte)((length & 0x7Fu) | 0x80u));
                    length >>= 7;
                }     

                // 这里是字符串长度
                strPoolStream.WriteByte((byte)(length));
                strPoolStream.Write(utf8, 0, utf8.Length);
            }
            
            // 获得 buffer
            var strBuf = strPoolStream.GetBuffer();
            // GetBuffer returns the whole internal array, which may be longer than the data. The
            // seek to the end gives the real length, and only that many bytes are copied.
            var poolLength = (int)strPoolStream.Seek(0L, SeekOrigin.End);
            
            // The strBuf array stays usable after Close. The final layout is the 4-byte FourCC,
            // then the pool, then the body written so far.
            strPoolStream.Close();
            
            // 创建最终的buffer
            var buffer = new byte[4+poolLength+this.offset];
            
            // FourCC
            Array.Copy(FastJson.FourCC, 0, buffer, 0, 4);
            
            // 字符串共享池
            Array.Copy(strBuf, 0, buffer, 4, poolLength);
            
            // 其他数据
            Array.Copy(this.stream, 0, buffer, poolLength+4, this.offset);
            
            // return
            return buffer;
        }

        #region internal serialize functions
        private void Write(bool value)
        {
            // A bool takes one byte, 1 or 0.
            if (value)
            {
                Write((byte) 1);
            }
            else
            {
                Write((byte) 0);
            }
        }

        private void Write(sbyte value)
        {
            stream[offset++] = (byte) value;
        }

        private void Write(Int16 value)
        {
            // Low byte first: 0x1234 becomes 34 12.
            stream[offset++] = (byte) ((value) & 0xFF);
            stream[offset++] = (byte) ((value >> 8) & 0xFF);
        }

        private void Write(Int32 value)
        {
            // Example: 300 becomes 2C 01 00 00.
            stream[offset++] = (byte) ((value) & 0xFF);
            stream[offset++] = (byte) ((value >> 8) & 0xFF);
            stream[offset++] = (byte) ((value >> 16) & 0xFF);
            stream[offset++] = (byte) ((value >> 24) & 0xFF);
        }

        private void Write(Int64 value)
        {
            // The same low-byte-first order over 8 bytes.
            stream[offset++] = (byte) ((value) & 0xFF);
            stream[offset++] = (byte) ((value >> 8) & 0xFF);
            stream[offset++] = (byte) ((value >> 16) & 0xFF);
            stream[offset++] = (byte) ((value >> 24) & 0xFF);
            stream[offset++] = (byte) ((value >> 32) & 0xFF);
            stream[offset++] = (byte) ((value >> 40) & 0xFF);
            stream[offset++] = (byte) ((value >> 48) & 0xFF);
            stream[offset++] = (byte) ((value >> 56) & 0xFF);
        }

        private void Write(byte value)
        {
            stream[offset++] = value;
        }

        private void Write(ushort value)
        {
            stream[offset++] = (byte) ((value) & 0xFF);
            stream[offset++] = (byte) ((value >> 8) & 0xFF);
        }

        private void Write(uint value)
        {
            stream[offset++] = (byte) ((value) & 0xFF);
            stream[offset++] = (byte) ((value >> 8) & 0xFF);
            stream[offset++] = (byte) ((value >> 16) & 0xFF);
            stream[offset++] = (byte) ((value >> 24) & 0xFF);
        }

        private void Write(ulong value)
        {
            stream[offset++] = (byte) ((value) & 0xFF);
            stream[offset++] = (byte) ((value >> 8) & 0xFF);
            stream[offset++] = (byte) ((value >> 16) & 0xFF);
            stream[offset++] = (byte) ((value >> 24) & 0xFF);
            stream[offset++] = (byte) ((value >> 32) & 0xFF);
            stream[offset++] = (byte) ((value >> 40) & 0xFF);
            stream[offset++] = (byte) ((value >> 48) & 0xFF);
            stream[offset++] = (byte) ((value >> 56) & 0xFF);
        }

        private void Write(float value)
        {
            byte[] temp = BitConverter.GetBytes(value);
            // BitConverter gives machine byte order, so on big-endian hosts the bytes are
            // reversed, making floats little-endian like the integer writers.
            if (!BitConverter.IsLittleEndian)
                Array.Reverse(temp);
            WriteBytes(temp);
        }

        private void Write(double value)
        {
            byte[] temp = BitConverter.GetBytes(value);
            if (!BitConverter.IsLittleEndian)
                Array.Reverse(temp);
            WriteBytes(temp);
        }

        private void Write(string value, bool shared)
        {
            if (shared)
            {
                // A linear search, so equal strings share one index. Writing "abc", "xyz", "abc"
                // emits indexes 0, 1, 0. The cost grows with the pool size.
                int pos = 0;
                for (; pos < stringPool.Count; ++pos)
                {
                    if (stringPool[pos].Equals(value))
                        break;
                }

                // When nothing matches, pos equals the old count, which is exactly the index the
                // new entry receives.
                if (pos >= stringPool.Count)
                {
                    stringPool.Add(value);
                }

                // The index must fit in 16 bits; a position above 65535 throws.
                if (pos>ushort.MaxValue)
                {
                    throw new System.Exception("[BinaryJsonWriter] Failed to write shared string, index must less than 0xffff(maxsimum short)");
                }
                
                Write((ushort)pos);
            }
            else
            {
                // write utf8 length
                byte[] utf8 = System.Text.Encoding.UTF8.GetBytes(value);
                // The prefix is the UTF-8 byte count, not the character count, so multi-byte
                // characters make it larger than value.Length.
                Write(utf8.Length);
                WriteBytes(utf8);
            }
        }

        /// <summary>
        /// The fixed output buffer; offset is the next write position and also the number of body
        /// bytes written.
        /// </summary>
        private byte[] stream;
        private Int32 offset;
        
        /// <summary>
        /// Order in this list defines each string's index, and GetBytes writes the pool in this
        /// same order.
        /// </summary>
        private List<string>    stringPool = new List<string>();
        #endregion
    }
}
