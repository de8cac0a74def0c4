/*
 * Serializes values into a growing in-memory buffer in big-endian byte order, to be read back with
 * ToArray. Fixed-width integers are range-checked at 8 and 16 bits, and floats are byte-swapped on
 * little-endian hosts. Strings go out as UTF-8 through length-prefixed buffer writers with 1-, 2-,
 * 4-byte or variable-length prefixes. Every buffer writer adds a marker byte after a zero length,
 * so null (0) and empty (1) stay distinguishable.
 */
using System;

public class MemoryWriter
{
	protected System.IO.MemoryStream Stream;

	public MemoryWriter()
	{
		Stream = new System.IO.MemoryStream();
	}

	public byte[] ToArray()
	{
		return Stream.ToArray();
	}

	/// <summary>
	/// The private writers emit the most significant byte first, so the short 0x1234 is written as
	/// 12 34.
	/// </summary>
	void Write(byte x) { Stream.WriteByte(x); }
	void Write(short x) { Stream.WriteByte((byte)(x >> 8)); Stream.WriteByte((byte)x); }
	void Write(int x) { Stream.WriteByte((byte)(x >> 24)); Stream.WriteByte((byte)(x >> 16)); Stream.WriteByte((byte)(x >> 8)); Stream.WriteByte((byte)(x)); }
	void Write(uint x) { Stream.WriteByte((byte)(x >> 24)); Stream.WriteByte((byte)(x >> 16)); Stream.WriteByte((byte)(x >> 8)); Stream.WriteByte((byte)(x)); }
	void Write(long x) { Stream.WriteByte((byte)(x >> 56)); Stream.WriteByte((byte)(x >> 48)); Stream.WriteByte((byte)(x >> 40)); Stream.WriteByte((byte)(x >> 32)); Stream.WriteByte((byte)(x >> 24)); Stream.WriteByte((byte)(x >> 16)); Stream.WriteByte((byte)(x >> 8)); Stream.WriteByte((byte)(x)); }
	void Write(ulong x) { Stream.WriteByte((byte)(x >> 56)); Stream.WriteByte((byte)(x >> 48)); Stream.WriteByte((byte)(x >> 40)); Stream.WriteByte((byte)(x >> 32)); Stream.WriteByte((byte)(x >> 24)); Stream.WriteByte((byte)(x >> 16)); Stream.WriteByte((byte)(x >> 8)); Stream.WriteByte((byte)(x)); }
	void Write(byte[] bs, int offset, int len) { Stream.Write(bs, offset, len); }

	//写8位带符号整数
	public void WriteInt8(int x)
	{
		if (x > sbyte.MaxValue || x < sbyte.MinValue)
			throw new Exception(string.Format("Int8的有限范围为[{0:d},{1:d}]", sbyte.MinValue, sbyte.MaxValue));
		// The cast keeps the two's-complement low byte, so -1 is written as FF.
		Write((byte)x);
	}


	//写8位无符号整数
	public void WriteUint8(uint x)
	{
		if (x > byte.MaxValue)
			throw new Exception(string.Format("Uint8的有限范围为[{0:d},{1:d}]", 0, byte.MaxValue));
		Write((byte)x);
	}


	//写16位带符号整数
	public void WriteInt16(int x)
	{
		if (x > short.MaxValue || x < short.MinValue)
			throw new Exception(string.Format("int16的有限范围为[{0:d},{1:d}]", short.MinValue, short.MaxValue));
		Write((short)x);
	}


	//写16位无符号整数
	public void WriteUint16(uint x)
	{
		if (x > ushort.MaxValue)
			throw new Exception(string.Format("Uint16的有限范围为[{0:d},{1:d}]", 0, ushort.MaxValue));
		// Values up to 65535 pass the check, and the cast to short keeps their bit pattern, so
		// 65535 is written as FF FF.
		Write((short)x);
	}


	//写32位带符号整数
	public void WriteInt32(int x)
	{
		Write(x);
	}


	//写32位无符号整数
	public void WriteUint32(uint x)
	{
		Write(x);
	}


	//写64位带符号整数
	public void WriteInt64(long x)
	{
		Write(x);
	}


	//写64位无符号整数
	public void WriteUint64(ulong x)
	{
		Write(x);
	}


	//写8位布尔值
	public void WriteBool(bool x)
	{
		if (x)
			WriteInt8(1);
		else
			WriteInt8(0);
	}


	//写单精度浮点
	public void WriteFloat(float x)
	{
		byte[] xArray = BitConverter.GetBytes(x);
		// BitConverter returns bytes in host order; reversing them on little-endian hosts makes
		// the output big-endian like the integer writers.
		if (BitConverter.IsLittleEndian)
		{
			Write(xArray[3]);
			Write(xArray[2]);
			Write(xArray[1]);
			Write(xArray[0]);
		}
		else
		{
			Write(xArray[0]);
			Write(xArray[1]);
			Write(xArray[2]);
			Write(xArray[3]);
		}
	}

	public void WriteFixedFloat(Float x)
	{
		// Goes through whichever private Write overload matches the type of internal_value.
		Write(x.internal_value);
	}


	//写双精度浮点
	public void WriteDouble(double x)
	{
		byte[] xArray = BitConverter.GetBytes(x);
		if (BitConverter.IsLittleEndian)
		{
			Write(xArray[7]);
			Write(xArray[6]);
			Write(xArray[5]);
			Write(xArray[4]);
			Write(xArray[3]);
			Write(xArray[2]);
			Write(xArray[1]);
			Write(xArray[0]);
		}
		else
		{
			Write(xArray[0]);
			Write(xArray[1]);
			Write(xArray[2]);
			Write(xArray[3]);
			Write(xArray[4]);
			Write(xArray[5]);
			Write(xArray[6]);
			Write(xArray[7]);
		}
	}


	//写十进制浮点
	public void WriteDecimal(decimal x)
	{
		// Stored as an 8-byte double, so the decimal is rounded to double precision.
		WriteDouble(decimal.ToDouble(x));
	}

	//写1字节长度模式字符串
	public void WriteString(string x)
	{
		if (null == x)
		{
			WriteBuffer(null);
			return;
		}
		WriteBuffer(System.Text.Encoding.UTF8.GetBytes(x));
	}


	//写2字节长度模式字符串
	public void WriteString2(string x)
	{
		if (null == x)
		{
			WriteBuffer2(null);
			return;
		}
		WriteBuffer2(System.Text.Encoding.UTF8.GetBytes(x));
	}


	//写4字节长度模式字符串
	public void WriteString4(string x)
	{
		if (null == x)
		{
			WriteBuffer4(null);
			return;
		}
		WriteBuffer4(System.Text.Encoding.UTF8.GetBytes(x));
	}


	//写buffer
	public void WriteBuffer(byte[] bs)
	{
		// The layout is a one-byte length followed by the bytes: "ab" gives 02 61 62, an empty
		// array gives 00 01 and null gives 00 00.
		if (null == bs)
		{
			WriteUint8(0);
			WriteInt8(0);
			return;
		}
		// The limit applies to the UTF-8 byte count, not to characters.
		if (bs.Length > byte.MaxValue)
			throw new Exception("发送字符串失败（字符串长度超过255个字节）");
		WriteUint8((uint)bs.Length);
		if (bs.Length > 0)
			Write(bs, 0, bs.Length);
		else
			WriteInt8(1);
	}


	//写buffer
	public void WriteBuffer2(byte[] bs, int offset, int count)
	{
		if (null == bs)
		{
			WriteUint16(0);
			WriteInt8(0);
			return;
		}
		if (count > ushort.MaxValue)
			throw new Exception("发送字符串失败（字符串长度超过65535个字节）");
		// A two-byte big-endian length, then the bytes or the 0/1 marker.
		WriteUint16((uint)count);
		if (count > 0)
			Write(bs, offset, count);
		else
			WriteInt8(1);
	}
	//写buffer
	public void WriteBuffer2(byte[] bs)
	{
		if (null == bs)
		{
			WriteUint16(0);
			WriteInt8(0);
			return;
		}
		WriteBuffer2(bs, 0, bs.Length);
	}


	//写buffer
	public void WriteBuffer4(byte[] bs)
	{
		if (null == bs)
		{
			WriteUint32(0);
			WriteInt8(0);
			return;
		}
		// Same layout with a four-byte length, so an empty array gives 00 00 00 00 01.
		WriteUint32((uint)bs.Length);
		if (bs.Length > 0)
			Write(bs, 0, bs.Length);
		else
			WriteInt8(1);
	}


	//写可变字节长整数
	public void WriteVarLenInt32(int x)
	{
		// Negative values are written as their unsigned bit pattern, so -1 takes five bytes.
		WriteVarLenUint32((uint)x);
	}


	//写可变字节长整数
	public void WriteVarLenUint32(uint x)
	{
		// Seven bits per byte, low groups first, with the high bit set on every byte but the last:
		// 300 (0x12C) gives AC 02.
		while (true)
		{
			// Stops once nothing remains above the low seven bits.
			if ((x & (~(ulong)0x7f)) == 0)
			{
				Stream.WriteByte((byte)(x));
				break;
			}
			else
			{
				Stream.WriteByte((byte)((x & (0x7f)) | 0x80));
				x >>= 7;
			}
		}
	}
	//写可变字节长整数
	public void WriteVarLenInt64(long x)
	{
		// Negative values use the unsigned bit pattern, so -1 takes ten bytes.
		WriteVarLenUint64((ulong)x);
	}


	//写可变字节长整数
	public void WriteVarLenUint64(ulong x)
	{
		while (true)
		{
			if ((x & (~(ulong)0x7f)) == 0)
			{
				Stream.WriteByte((byte)(x));
				break;
			}
			else
			{
				Stream.WriteByte((byte)((x & (0x7f)) | 0x80));
				x >>= 7;
			}
		}
	}

	public void WriteVarLenString(string x)
	{
		if (null == x)
		{
			WriteVarLenBuffer(null);
			return;
		}
		WriteVarLenBuffer(System.Text.Encoding.UTF8.GetBytes(x));
	}


	public void WriteVarLenBuffer(byte[] bs)
	{
		if (null == bs)
		{
			// A zero varint length followed by the 0 marker for null, or the 1 marker for empty,
			// as in the fixed-prefix writers.
			WriteVarLenUint32(0);
			WriteInt8(0);
			return;
		}
		WriteVarLenUint32((uint)bs.Length);
		if (bs.Length > 0)
			Write(bs, 0, bs.Length);
		else
			WriteInt8(1);
	}
}
