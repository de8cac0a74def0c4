/*
 * Reads typed values from a byte window (an array, a start offset and a length) with one read
 * cursor that every Read method advances by the bytes it consumes. Fixed-width integers and floats
 * are big-endian; variable-length integers use 7-bit groups, low group first. Strings, buffers and
 * Dbase values carry a length prefix, and a zero length is followed by one marker byte that tells
 * empty (1) from null (any other value). Values must be read in the same order and with the same
 * methods as they were written, because nothing in the bytes marks a value's type.
 */
using System;
using System.Text;

namespace Mars.Core
{
	/// <summary>
	/// 封包读取
	/// </summary>
	public class PacketReader
	{
        /// <summary>
        /// 当前指针(相对当前array的指针)
        /// </summary>
        int seek;

        /// <summary>
        /// 内容buffer
        /// </summary>
        byte[] content;

        /// <summary>
        /// 起始位置偏移量
        /// </summary>
        int offset;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="bs">Bytes.</param>
        public PacketReader(byte[] bs)
          : this(
            bs,
            0,
            bs.Length
          )
        {
        }
		 
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="bs">Bytes.</param>
		/// <param name="offset">Offset.</param>
		/// <param name="len">Length.</param>
		public PacketReader(byte[] bs, int offset, int len)
		{

			if(bs == null)
            { 
                throw new Exception("输入流不能为空");
			}
			
			if( offset < 0 || len < 0 )
            { 
                throw new Exception( "offset && len 不能为负" );
			}
			
			if( offset + len > bs.Length) 
			{ 
                throw new Exception( "允许访问的下标可能会超出buffer数组" );
			}
			
			this.content = bs;
			this.offset = offset;
			// The cursor is an absolute index into content, not an index relative to offset, so it
			// starts at offset and the window ends at offset + Length.
			this.seek = this.offset;
			this.Length = len;
		}
		
		/// <summary>
		/// 获取长度
		/// </summary>
        public int Length { get; private set; }
		
		/// <summary>
		/// 获取包内容
		/// </summary>
		/// <returns>The array.</returns>
        public byte[] GetArray()
        {
          // Returns the whole backing array, including any bytes outside the window given to the
          // constructor.
          return  this.content;
		}

		/// <summary>
		/// 检查读取长度是否在剩余内容范围内
		/// </summary>
		private void CheckRemaining(int len)
		{
			// Remaining bytes are offset + Length - seek; for example, offset 4, Length 10 and
			// seek 8 leave 6, so a request for 7 throws. A negative len, which can come from a
			// large unsigned prefix cast to int, also throws.
			if (len < 0 || len > this.offset + this.Length - this.seek)
			{
				throw new Exception("读取长度超出包内容");
			}
		}
		

		/// <summary>
		/// 读Int8
		/// </summary>
		public int ReadInt8() 
		{ 
			// The sbyte cast sign-extends, so the byte 0xFF returns -1.
			return ( sbyte )this.content[this.seek++];
		}
		/// <summary>
		/// 读Uint8
		/// </summary>
		public uint ReadUint8() 
		{ 
			return this.content[this.seek++];
		}
		
		/// <summary>
		/// 读取16位整形
		/// </summary>
        public int ReadInt16()
		{ 
			// Casting the high byte to sbyte sign-extends it, and the left operand is evaluated
			// first, so it takes the earlier byte; for example, 0xFF 0xFE gives -256 | 0xFE = -2.
			return ( sbyte )this.content[this.seek++] << 8 | this.content[this.seek++]&0xff; 
		}
		
		/// <summary>
		/// 读取16位整形
		/// </summary>
        public uint ReadUint16()
		{ 
			// The first byte is the high byte; for example, 0x12 0x34 gives 0x1234.
			return ( uint )this.content[this.seek++] << 8 | this.content[this.seek++]&0xFFu; 
		}
		
		/// <summary>
		/// 读取32位整形
		/// </summary>
        public int ReadInt32()
		{ 
			// Only the first byte is sign-extended, and the other three are masked to 0..255
			// before shifting.
			return ( sbyte )this.content[this.seek++] <<24 | ( this.content[this.seek++]&0xFF ) << 16 
				 | ( this.content[this.seek++]&0xFF ) <<  8 | ( this.content[this.seek++]&0xff );
		}
		
		/// <summary>
		/// 读取32位整形
		/// </summary>
        public uint ReadUint32()
		{ 
			return ( uint )this.content[this.seek++] <<24 | ( this.content[this.seek++]&0xFFu ) << 16 
				 | ( this.content[this.seek++]&0xFFu ) <<  8 | this.content[this.seek++]&0xFFu;
		}
		
		/// <summary>
		/// 读取64 位整形
		/// </summary>
        public long ReadInt64()
		{ 
			// The first byte is sign-extended to long before the shift by 56, and the rest are
			// masked with 0xFFL so they stay positive.
			return ( long )( sbyte )this.content[this.seek++] <<56 | ( this.content[this.seek++]&0xFFL ) << 48 
				 | ( this.content[this.seek++]&0xFFL ) << 40 | ( this.content[this.seek++]&0xFFL ) << 32
				 | ( this.content[this.seek++]&0xFFL ) << 24 | ( this.content[this.seek++]&0xFFL ) << 16
				 | ( this.content[this.seek++]&0xFFL ) <<  8 | this.content[this.seek++]&0xFFL;
		}
		
		/// <summary>
		/// 读取64位整形
		/// </summary>
        public ulong ReadUint64()
		{ 
			return ( ulong )this.content[this.seek++] <<56 | ( this.content[this.seek++]&0xFFUL ) << 48 
				 | ( this.content[this.seek++]&0xFFUL ) << 40 | ( this.content[this.seek++]&0xFFUL ) << 32
				 | ( this.content[this.seek++]&0xFFUL ) << 24 | ( this.content[this.seek++]&0xFFUL ) << 16
				 | ( this.content[this.seek++]&0xFFUL ) <<  8 | this.content[this.seek++]&0xFFUL;
		}

		/// <summary>
		/// 读取一个定点数
		/// </summary>
		public Float ReadFixedFloat()
		{
			long i64 = this.ReadInt64();
			// Eight signed big-endian bytes are passed as they are to Float.New.
			return Float.New(i64);
		}
		
		/// <summary>
		/// 读取bool
		/// </summary>
        public bool ReadBool()
		{ 
			int i8 = this.ReadInt8();
			// Any nonzero byte counts as true, not only 1.
			return i8 == 0 ? false : true;
		}
		
		/// <summary>
		/// 读取float
		/// </summary>
		public float ReadFloat()
		{
			byte[] bt32 = new byte[4] {0,0,0,0};
			
			// The wire order is big-endian, so on a little-endian host the four bytes are stored
			// in reverse for BitConverter. The cast to byte gives back the same bit pattern that
			// ReadInt8 read.
			if( BitConverter.IsLittleEndian ){
				bt32[ 3 ] = ( byte )this.ReadInt8();
				bt32[ 2 ] = ( byte )this.ReadInt8();
				bt32[ 1 ] = ( byte )this.ReadInt8();
				bt32[ 0 ] = ( byte )this.ReadInt8();
			}
			else{
				bt32[ 0 ] = ( byte )this.ReadInt8();
				bt32[ 1 ] = ( byte )this.ReadInt8();
				bt32[ 2 ] = ( byte )this.ReadInt8();
				bt32[ 3 ] = ( byte )this.ReadInt8();
			}
			
			return BitConverter.ToSingle( bt32, 0 );
		}

		
		/// <summary>
		/// 读取decimal
		/// </summary>
		/// <returns>The decimal.</returns>
		public decimal ReadDecimal() 
		{
			double d = this.ReadDouble();
			// The value goes through double, so it keeps only double precision, and
			// Convert.ToDecimal throws OverflowException for NaN, infinities or values outside the
			// decimal range.
			return Convert.ToDecimal(d);
		}
		
		/// <summary>
		/// 读取double
		/// </summary>
		public double ReadDouble()
		{
			byte[] bt64 = new byte[8]{ 0, 0, 0, 0, 0, 0, 0, 0};
			// This uses the same byte reversal as ReadFloat, over eight bytes.
			if( BitConverter.IsLittleEndian ){
				bt64[7] = ( byte )this.ReadInt8();
				bt64[6] = ( byte )this.ReadInt8();
				bt64[5] = ( byte )this.ReadInt8();
				bt64[4] = ( byte )this.ReadInt8();
				bt64[3] = ( byte )this.ReadInt8();
				bt64[2] = ( byte )this.ReadInt8();
				bt64[1] = ( byte )this.ReadInt8();
				bt64[0] = ( byte )this.ReadInt8();
			}
			else{
				bt64[0] = ( byte )this.ReadInt8();
				bt64[1] = ( byte )this.ReadInt8();
				bt64[2] = ( byte )this.ReadInt8();
				bt64[3] = ( byte )this.ReadInt8();
				bt64[4] = ( byte )this.ReadInt8();
				bt64[5] = ( byte )this.ReadInt8();
				bt64[6] = ( byte )this.ReadInt8();
				bt64[7] = ( byte )this.ReadInt8();
			}

		    return BitConverter.ToDouble(bt64, 0);
		}
		
		/// <summary>
		/// 读取字符串 0至255个字符串
		/// </summary>
        public string ReadString()
		{ 
			// The one-byte prefix limits the length to 255 bytes of UTF-8, not 255 characters.
			int length = ( int )this.ReadUint8();
			
			if( length == 0 )
            { 
                // A zero length reads one more byte: 00 01 gives "", and 00 00 gives null.
                return this.ReadInt8() == 1 ? string.Empty : null;
			}
			
			this.CheckRemaining(length);

			try
			{
				// The finally block moves the cursor past the string bytes even if decoding
				// throws, so the next read starts at the following value. For example, 03 'a' 'b'
				// 'c' gives "abc" and moves the cursor 4 bytes in total.
				return Encoding.UTF8.GetString( this.content, this.seek, length);
			}
			finally
			{
				this.seek += length;
			}
		}
		
		/// <summary>
		/// 读取字符串 0至65535个字符串
		/// </summary>
        public string ReadString2()
		{ 
			// This uses a two-byte big-endian length prefix, up to 65535 bytes.
			int length = ( int )this.ReadUint16();
			
			if( length == 0 )
            { 
                return this.ReadInt8() == 1 ? string.Empty : null;
			}
			
			this.CheckRemaining(length);

			try
			{
				return Encoding.UTF8.GetString( this.content, this.seek, length );
			}
			finally
			{
				this.seek += length;
			}
		}

		/// <summary>
		/// 读取字符串 长度为32位
		/// </summary>
		public string ReadString4()
		{
			// Prefixes of 2^31 or more become negative after the cast, and CheckRemaining then
			// rejects them.
			int length = (int)this.ReadUint32();

			if (length == 0)
			{
				return this.ReadInt8() == 1 ? string.Empty : null;
			}

			this.CheckRemaining(length);

			try
			{
				return Encoding.UTF8.GetString(this.content, this.seek, length);
			}
			finally
			{
				this.seek += length;
			}
		}

		/// <summary>
		/// ☆ readBuffer
		/// </summary>
        public byte[] ReadBuffer()
		{ 
			int len = ( int )this.ReadUint8();
			
			//长度为0 判断是否为NULL
			if( len == 0 )
            { 
                // The empty and null markers work as in ReadString, but the result is a new
                // zero-length array or null.
                return this.ReadInt8() == 1 ? new byte[0] : null;
			}
			
			//以包头 长度为标志读取一个buffer
			this.CheckRemaining( len );
			byte[] buffer = new byte[ len ];
			// The bytes are copied into a new array, so the result does not share storage with
			// content.
			Buffer.BlockCopy( this.content, this.seek, buffer, 0, len );
			this.seek += len;
			return buffer;
		}

		/// <summary>
		/// ☆ readBuffer
		/// </summary>
        public byte[] ReadBuffer2()
		{ 
			// This uses a two-byte big-endian length prefix, and otherwise works like ReadBuffer.
			int len = ( int )this.ReadUint16();
			
			//长度为0 判断是否为NULL
			if( len == 0 ){ 
                return this.ReadInt8()==1 ? new byte[0] : null;
			}
			this.CheckRemaining( len );
			
			//以包头 长度为标志读取一个buffer
			byte[] buffer = new byte[ len ];
			Buffer.BlockCopy( this.content, this.seek, buffer, 0, len );
			
			this.seek += len;
			return buffer;
		}

		/// <summary>
		/// ☆ readBuffer
		/// </summary>
		public byte[] ReadBuffer4()
		{
			// This uses a four-byte big-endian prefix; a negative value after the cast is rejected
			// by CheckRemaining.
			int len = (int)this.ReadUint32();

			//长度为0 判断是否为NULL
			if (len == 0)
			{
				return this.ReadInt8() == 1 ? new byte[0] : null;
			}

			//以包头 长度为标志读取一个buffer
			this.CheckRemaining(len);
			byte[] buffer = new byte[len];
			Buffer.BlockCopy(this.content, this.seek, buffer, 0, len);

			this.seek += len;
			return buffer;
		}

    /// <summary>
    /// Seek.
    /// </summary>
    /// <value>The seek.</value>
    public int Seek
    {
      get { return this.seek; }
      // The setter takes an absolute array index, not an index relative to offset, and does not
      // check it.
      set { this.seek = value; }
    }

		/// <summary>
		/// 读LenInt32
		/// </summary>
        public int ReadVarLenInt32()
        {

          // The unsigned bits are reinterpreted as they are, with no zigzag decoding, so a
          // negative int takes the full five-byte encoding.
          return ( int )this.ReadVarLenUint32();
        }

		/// <summary>
		/// 读LenUint32
		/// </summary>
        public uint ReadVarLenUint32()
        {
          var shift = 0; var result = 0u;
          for (; shift < 32; shift += 7)
          {
            var b = this.content[this.seek++];
            // Each byte adds its low 7 bits at the next shift, and a clear high bit ends the
            // value; for example, 0xAC 0x02 gives 0x2C + (2 << 7) = 300.
            result |= (uint)(b & 0x7f) << shift;
            if ((b & 0x80) == 0) return result;
          }
          // The shifts 0, 7, 14, 21 and 28 allow at most five bytes, so a fifth byte with its high
          // bit still set throws.
          throw new  Exception("读取Uint32出错");
		}

		/// <summary>
		/// 读LenInt64
		/// </summary>
        public long ReadVarLenInt64()
        {
          return (long)this.ReadVarLenUint64();
        }

		/// <summary>
		/// 读LenUint64
		/// </summary>
        public ulong ReadVarLenUint64()
        {
          var shift = 0; var result = 0UL;
          // The shifts run from 0 to 63 in steps of 7, allowing at most ten bytes before the
          // exception.
          for (; shift < 64; shift += 7)
          {
            var b = this.content[this.seek++];
            result |= (UInt64)(b & 0x7f) << shift;
            if ((b & 0x80) == 0) return result;
          }
          throw new Exception("读取Uint64出错");
        }

		/// <summary>
		/// 读LenString
		/// </summary>
        public string ReadVarLenString()
        {
          // This uses a varint length prefix, with the same zero-length marker and cursor rules as
          // ReadString.
          var len = (int)this.ReadVarLenUint32();
          if (len == 0)
          {
            return this.ReadInt8() == 1 ? string.Empty : null;
          }

          this.CheckRemaining(len);

          try { return Encoding.UTF8.GetString(this.content, this.seek, len); }
          finally { this.seek += len; }
        }

		/// <summary>
		/// 读LenBuffer
		/// </summary>
        public byte[] ReadVarLenBuffer()
        {
          // This uses a varint length prefix, and then copies the bytes out like ReadBuffer.
          int len = ( int )this.ReadVarLenUint32();

          if (len == 0)
          {
            return this.ReadInt8() == 1 ? new byte[0] : null;
          }

          this.CheckRemaining(len);
          var buffer = new byte[len];
          System.Buffer.BlockCopy(this.content, this.seek, buffer, 0, len);
          this.seek += len;
          return buffer;
        }

		/// <summary>
		/// 读取Dbase
		/// </summary>
		/// <returns>The dbase.</returns>
      public Dbase ReadDbase()
      {
        int len = ( int )this.ReadUint16();
        if (len == 0)
        {
          // A zero length with marker 1 gives a newly constructed Dbase, and any other marker
          // gives null.
          return this.ReadInt8() == 1 ? new Dbase() : null;
        }
        this.CheckRemaining(len);
        // JsonBinary deserializes only the len bytes at the cursor. The cursor advances only after
        // that call returns, so it does not move if deserialization throws.
        Dbase dbase = JsonBinary.Deserialize<Dbase>(this.content, this.seek, len);
          this.seek += len;
          return dbase;
      }
  }
}
