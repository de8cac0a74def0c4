/*
 * Reads big-endian fixed-width integers and floats, base-128 variable-length integers, and
 * length-prefixed strings and byte arrays from a window of a byte array. A single cursor, seek,
 * starts at the given offset, and every read advances it by the bytes consumed. Values must
 * therefore be read in the order they were written. A length-prefixed value of length zero carries
 * one extra byte that tells empty apart from null. Only the byte-array readers check lengths
 * against the window end; other reads are limited by the array itself.
 */
using System;
using System.Text;

/// <summary>
/// 基于内存块的读取类
/// </summary>
public class MemoryReader
{
    /// <summary>
    /// The array is held by reference. offset is the window start, seek is the next byte to read,
    /// and end is one past the last readable byte.
    /// </summary>
    byte[] content;
    int offset;
    int seek;
    int end;
    /// <param name="bs">输入流</param>
    /// <param name="offset">偏移量</param>
    /// <param name="len">要读取长度</param>
    public MemoryReader(Byte[] bs, int offset, int len)
    {
        // Rejects null input, negative arguments and windows that extend past the array; a len of
        // zero is allowed.
        if (bs == null) throw new Exception("输入流不能为空");
        if (offset < 0 || len < 0) throw new Exception("offset && len 不能为负");
        if (offset + len > bs.Length) throw new Exception("允许访问的下标可能会超出buffer数组");
        this.content = bs;
        this.offset = offset;
        this.seek = this.offset;
        this.end = offset + len;
    }
    /// <summary>
    /// 读取有符整数 8
    /// </summary>
    public int ReadInt8()
    {
        // The cast to sbyte sign-extends, so 0xFF reads as -1.
        return (sbyte)content[seek++];
    }
    /// <summary>
    /// 读取无符整数 8
    /// </summary>
    public uint ReadUint8()
    {
        return content[seek++];
    }
    /// <summary>
    /// 读取有符整数 16
    /// </summary>
    public int ReadInt16()
    {
        // Operands are evaluated left to right, so the first byte read is the high byte. For
        // example, bytes FF FE give (-1 << 8) | 254 = -2.
        return (sbyte)content[seek++] << 8 | content[seek++] & 0xff;
    }
    /// <summary>
    /// 读取无符整数 16
    /// </summary>
    public uint ReadUint16()
    {
        return ((uint)(content[seek++] << 8)) | (content[seek++] & (uint)0xff);
    }
    /// <summary>
    /// 读取有符整数 32
    /// </summary>
    public int ReadInt32()
    {
        return (sbyte)content[seek++] << 24 | (content[seek++] & 0xff) << 16 | (content[seek++] & 0xff) << 8 | content[seek++] & 0xff;
    }
    /// <summary>
    /// 读取无符整数 32
    /// </summary>
    public uint ReadUint32()
    {
        return ((uint)(content[seek++] << 24) | (uint)(content[seek++] & 0xff) << 16 | (uint)(content[seek++] & 0xff) << 8) | (uint)content[seek++] & 0xff;
    }
    /// <summary>
    /// 读取有符整数64
    /// </summary>
    public Int64 ReadInt64()
    {
        // Only the first byte is sign-extended and the rest are masked, which builds a
        // two's-complement value from the most significant byte first.
        return (long)(sbyte)content[seek++] << 56 | (long)(content[seek++] & 0xff) << 48 | (long)(content[seek++] & 0xff) << 40 | (long)(content[seek++] & 0xff) << 32 | (long)(content[seek++] & 0xff) << 24 | (long)(content[seek++] & 0xff) << 16 | (long)(content[seek++] & 0xff) << 8 | (long)content[seek++] & 0xff;
    }
    /// <summary>
    /// 读取无符整数 64
    /// </summary>
    public UInt64 ReadUint64()
    {
        return (UInt64)content[seek++] << 56 | (UInt64)(content[seek++] & 0xff) << 48 | (UInt64)(content[seek++] & 0xff) << 40 | (UInt64)(content[seek++] & 0xff) << 32 | (UInt64)(content[seek++] & 0xff) << 24 | (UInt64)(content[seek++] & 0xff) << 16 | (UInt64)(content[seek++] & 0xff) << 8 | (UInt64)content[seek++] & 0xff;
    }

    public Float ReadFixedFloat()
    {
        Int64 val = ReadInt64();
        // The raw 64-bit integer is passed to Float.New unchanged.
        return Float.New(val);
    }

    public bool ReadBool()
    {
        int val = ReadInt8();
        // Any nonzero byte reads as true.
        return val != 0 ? true : false;
    }

    public float ReadFloat()
    {
        Byte[] bytes = new byte[4];
        // The data is big-endian, so on little-endian hosts the bytes are stored reversed to give
        // BitConverter native order; bytes 3F 80 00 00 read as 1.0f.
        if (BitConverter.IsLittleEndian)
        {
            bytes[3] = (byte)this.ReadInt8();
            bytes[2] = (byte)this.ReadInt8();
            bytes[1] = (byte)this.ReadInt8();
            bytes[0] = (byte)this.ReadInt8();
        }
        else
        {
            bytes[0] = (byte)this.ReadInt8();
            bytes[1] = (byte)this.ReadInt8();
            bytes[2] = (byte)this.ReadInt8();
            bytes[3] = (byte)this.ReadInt8();
        }
        return BitConverter.ToSingle(bytes, 0);
    }
    public decimal ReadDecimal()
    {
        // The value passes through a double, and Convert.ToDecimal throws OverflowException for
        // doubles outside the decimal range.
        double val = ReadDouble();
        return Convert.ToDecimal(val);
    }
    public double ReadDouble()
    {
        Byte[] bytes = new byte[8];
        if (BitConverter.IsLittleEndian)
        {
            bytes[7] = (byte)this.ReadInt8();
            bytes[6] = (byte)this.ReadInt8();
            bytes[5] = (byte)this.ReadInt8();
            bytes[4] = (byte)this.ReadInt8();
            bytes[3] = (byte)this.ReadInt8();
            bytes[2] = (byte)this.ReadInt8();
            bytes[1] = (byte)this.ReadInt8();
            bytes[0] = (byte)this.ReadInt8();
        }
        else
        {
            bytes[0] = (byte)this.ReadInt8();
            bytes[1] = (byte)this.ReadInt8();
            bytes[2] = (byte)this.ReadInt8();
            bytes[3] = (byte)this.ReadInt8();
            bytes[4] = (byte)this.ReadInt8();
            bytes[5] = (byte)this.ReadInt8();
            bytes[6] = (byte)this.ReadInt8();
            bytes[7] = (byte)this.ReadInt8();
        }
        return BitConverter.ToDouble(bytes, 0);
    }
    /// <summary>
    /// 读取字符串 ForV8
    /// </summary>
    public string ReadString()
    {
        // The one-byte prefix counts UTF-8 bytes, not characters, which caps strings at 255 bytes.
        int len = (int)ReadUint8();
        // A zero length is followed by a marker byte: 1 means an empty string and any other value
        // means null, so both cases take two bytes.
        if (len == 0)
            return (ReadInt8() == 1) ? string.Empty : null;

        try
        {
            return Encoding.UTF8.GetString(content, seek, len);
        }
        finally
        {
            // The finally block advances seek past the string bytes even if decoding throws.
            seek += len;
        }
    }
    public string ReadString2()
    {
        // Same layout as ReadString, but with a two-byte big-endian length of up to 65535 bytes.
        int len = (int)ReadUint16();
        if (len == 0)
            return (ReadInt8() == 1) ? string.Empty : null;

        try
        {
            return Encoding.UTF8.GetString(content, seek, len);
        }
        finally
        {
            seek += len;
        }
    }
    public string ReadString4()
    {
        // Same layout again, with a four-byte big-endian length.
        int len = (int)ReadUint32();
        if (len == 0)
            return (ReadInt8() == 1) ? string.Empty : null;

        try
        {
            return Encoding.UTF8.GetString(content, seek, len);
        }
        finally
        {
            seek += len;
        }
    }
    private void CheckReadLength(int len)
    {
        // Compares against end, the window limit, rather than the array length.
        if (len < 0 || len > end - seek) throw new Exception("读取长度超出buffer范围");
    }

    public byte[] ReadBuffer()
    {
        int len = (int)this.ReadUint8();
        // Uses the same empty/null marker, returning a new zero-length array for empty.
        if (len == 0) return (ReadInt8() == 1) ? new Byte[0] : null;

        CheckReadLength(len);
        Byte[] rbuffer = new Byte[len];
        Buffer.BlockCopy(this.content, seek, rbuffer, 0, len);
        seek += len;
        return rbuffer;
    }
    public byte[] ReadBuffer2()
    {
        int len = (int)this.ReadUint16();
        if (len == 0) return (ReadInt8() == 1) ? new Byte[0] : null;

        CheckReadLength(len);
        Byte[] rbuffer = new Byte[len];
        Buffer.BlockCopy(this.content, seek, rbuffer, 0, len);
        seek += len;
        return rbuffer;
    }
    public byte[] ReadBuffer4()
    {
        int len = (int)this.ReadUint32();
        if (len == 0) return (ReadInt8() == 1) ? new Byte[0] : null;

        CheckReadLength(len);
        Byte[] rbuffer = new Byte[len];
        Buffer.BlockCopy(this.content, seek, rbuffer, 0, len);
        seek += len;
        return rbuffer;
    }

    /// <summary>
    /// The setter does not validate; a moved cursor is caught only by CheckReadLength or by array
    /// bounds.
    /// </summary>
    public int Seek { get { return seek; } set { seek = value; } }

    /// <summary>
    /// Reinterprets the bits without zigzag decoding, so negative numbers take all five bytes: FF
    /// FF FF FF 0F reads as -1.
    /// </summary>
    public int ReadVarLenInt32() { return unchecked((int)ReadVarLenUint32()); }

    public uint ReadVarLenUint32()
    {
        int shift = 0;
        uint result = 0;
        // Little-endian base-128: each byte supplies its low seven bits, least significant group
        // first, and a set high bit means another byte follows. For example, bytes AC 02 give 0x2C
        // | (2 << 7) = 300. Shifts run from 0 to 28, so at most five bytes are read, and a fifth
        // byte with its high bit set throws.
        while (shift < 32)
        {
            byte b = this.content[seek++];
            result |= (uint)(b & 0x7F) << shift;
            if ((b & 0x80) == 0)
            {
                return result;
            }
            shift += 7;
        }
        throw new Exception("读取Uint32出错");
    }
    public Int64 ReadVarLenInt64() { return unchecked((Int64)ReadVarLenUint64()); }

    public UInt64 ReadVarLenUint64()
    {
        int shift = 0;
        ulong result = 0;
        // Up to ten bytes, with shifts 0 to 63; bits pushed beyond 64 by the last shift are
        // dropped.
        while (shift < 64)
        {
            byte b = this.content[seek++];
            result |= (ulong)(b & 0x7F) << shift;
            if ((b & 0x80) == 0)
            {
                return result;
            }
            shift += 7;
        }
        throw new Exception("读取Uint64出错");
    }

    public string ReadVarLenString()
    {
        // Reads a variable-length byte count, then follows the same empty/null marker rule as
        // ReadString.
        int len = (int)ReadVarLenUint32();
        if (len == 0)
            return (ReadInt8() == 1) ? string.Empty : null;

        try
        {
            return Encoding.UTF8.GetString(content, seek, len);
        }
        finally
        {
            seek += len;
        }
    }

    public byte[] ReadVarLenBuffer()
    {
        int len = (int)ReadVarLenUint32();
        if (len == 0) return (ReadInt8() == 1) ? new Byte[0] : null;

        CheckReadLength(len);
        Byte[] rbuffer = new Byte[len];
        Buffer.BlockCopy(this.content, seek, rbuffer, 0, len);
        seek += len;
        return rbuffer;
    }
}
