/*
 * Decodes a byte array sequentially with one cursor shared by every read. The constructor consumes
 * the header and the whole string pool, so later calls start at the data section. Callers must
 * then call the typed reads in the same order the writer produced. Typed elements carry no marker,
 * so the caller gets the type from ReadType and passes it to ReadObject. Reading past the array
 * end throws from the indexer or the span constructor.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Text;

namespace Mars
{
    /// <summary>
    /// Reads what BinaryJsonWriter.GetBytes produces: the FourCC, the string pool (a little-endian
    /// ushort count, then each string as a 7-bit varint length and its UTF-8 bytes), then the data.
    /// All numbers are little-endian.
    /// </summary>
    public class BinaryJsonReader : IJsonReader
    {
        public BinaryJsonReader(byte[] raw)
        {
            stream = raw;
            // The FourCC is skipped by its length and not checked.
            offset = FastJson.FourCC.Length;

            // The pool count is a ushort, so at most 65535 strings can be pooled, and
            // ReadSharedString's ushort index covers that whole range.
            int count = ReadUInt16();
            stringPool = new List<string>(count);
            for (int i = 0; i < count; ++i)
            {
                int length = 0;
                int shift = 0;
                byte b;
                // This is a 7-bit varint: each byte adds its low 7 bits, shifted by 7 more than
                // the last, and continues while the high bit is set. For example, 0x85 0x01 gives
                // 5 | (1 << 7) = 133.
                do
                {
                    b = stream[offset++];
                    length |= (b & 0x7F) << shift;
                    shift += 7;
                } while ((b & 0x80) != 0);

                // The pool keeps the strings in file order, so a string's index is its position
                // here.
                stringPool.Add(Encoding.UTF8.GetString(stream, offset, length));
                offset += length;
            }
        }

        public JSONType ReadType()
        {
            // The type marker is a single byte cast to JSONType.
            return (JSONType)stream[offset++];
        }

        public bool ReadBoolean()
        {
            return stream[offset++] != 0;
        }

        public sbyte ReadSByte()
        {
            return (sbyte)stream[offset++];
        }

        public byte ReadByte()
        {
            return stream[offset++];
        }

        public short ReadInt16()
        {
            // The span requires 2 bytes from offset and throws if fewer remain. BinaryPrimitives
            // decodes them little-endian whatever the host's byte order.
            short value = BinaryPrimitives.ReadInt16LittleEndian(new ReadOnlySpan<byte>(stream, offset, 2));
            offset += 2;
            return value;
        }

        public int ReadInt32()
        {
            int value = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(stream, offset, 4));
            offset += 4;
            return value;
        }

        public long ReadInt64()
        {
            long value = BinaryPrimitives.ReadInt64LittleEndian(new ReadOnlySpan<byte>(stream, offset, 8));
            offset += 8;
            return value;
        }

        public ushort ReadUInt16()
        {
            // The unsigned reads reuse the signed bytes and reinterpret the bits: bytes FF FF give
            // -1 as a short and 65535 as a ushort.
            return (ushort)ReadInt16();
        }

        public uint ReadUInt32()
        {
            return (uint)ReadInt32();
        }

        public ulong ReadUInt64()
        {
            return (ulong)ReadInt64();
        }

        public float ReadSingle()
        {
            float value = BinaryPrimitives.ReadSingleLittleEndian(new ReadOnlySpan<byte>(stream, offset, 4));
            offset += 4;
            return value;
        }

        // 内联字符串: Int32 字节数 + utf8
        public string ReadString()
        {
            int length = ReadInt32();
            // The length is a byte count of UTF-8, not a character count, and the cursor advances
            // by that count.
            string value = Encoding.UTF8.GetString(stream, offset, length);
            offset += length;
            return value;
        }

        // 共享字符串: 字符串池下标
        public string ReadSharedString()
        {
            // Two bytes give the index into the pool built by the constructor; an index at or
            // beyond the pool size throws.
            return stringPool[ReadUInt16()];
        }

        // 读取不带类型标记的数组元素, 与 BinaryJsonWriter.WriteObject 对应
        public object ReadObject(JSONType type)
        {
            switch (type)
            {
                case JSONType.eJT_Boolean:
                    return ReadBoolean();
                case JSONType.eJT_String:
                // In untyped elements both string kinds are stored as a pool index, never inline.
                case JSONType.eJT_SharedString:
                    return ReadSharedString();
                case JSONType.eJT_UInt16:
                    return ReadUInt16();
                case JSONType.eJT_UInt32:
                    return ReadUInt32();
                case JSONType.eJT_UInt64:
                    return ReadUInt64();
                case JSONType.eJT_Int16:
                    return ReadInt16();
                case JSONType.eJT_Int32:
                    return ReadInt32();
                case JSONType.eJT_Int64:
                    return ReadInt64();
                case JSONType.eJT_SByte:
                    return ReadSByte();
                case JSONType.eJT_Byte:
                    return ReadByte();
                case JSONType.eJT_Single:
                    return ReadSingle();
                case JSONType.eJT_Double:
                    // A Double element takes 4 bytes in the stream and is read as a single, then
                    // widened, so it carries only float precision.
                    return (double)ReadSingle();
                default:
                    // An unknown marker throws instead of guessing a width, because the cursor
                    // could not be advanced correctly.
                    throw new System.Exception("[BinaryJsonReader] Invalid type! type=" + type);
            }
        }

        private byte[] stream;
        /// <summary>
        /// This is the position of the next unread byte. Every read advances it by exactly the
        /// number of bytes it consumed.
        /// </summary>
        private int offset;
        private List<string> stringPool;
    }
}
