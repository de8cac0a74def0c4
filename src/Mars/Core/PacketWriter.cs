using System;

namespace Mars.Core
{
	/// <summary>
	/// 封包写入, PacketReader 的对应写法(大端). 编码全部沿用 MemoryWriter
	/// </summary>
	public class PacketWriter : MemoryWriter
	{
		[ThreadStatic]
		static PacketWriter curWriter;

		/// <summary>
		/// 当前线程共用的写入器, 每次获取时清空
		/// </summary>
		public static PacketWriter CurWriter
		{
			get
			{
				if (curWriter == null)
				{
					curWriter = new PacketWriter();
				}
				curWriter.Stream.SetLength(0);
				return curWriter;
			}
		}

		public PacketWriter()
		{
		}

		/// <summary>
		/// 直接写入调用者给出的buffer(不扩容)
		/// </summary>
		public PacketWriter(byte[] buffer)
		{
			Stream = new System.IO.MemoryStream(buffer);
			Stream.SetLength(0);
		}

		/// <summary>
		/// 写入位置; ToArray 返回写到过的最远位置之前的全部内容
		/// </summary>
		public int Seek
		{
			get { return (int)Stream.Position; }
			set { Stream.Position = value; }
		}

		/// <summary>
		/// 写入原始字节, 不带长度; bs 为 null 时(无消息体)不写
		/// </summary>
		public void WritePureBuffer(byte[] bs, int offset, int count)
		{
			if (bs != null)
				Stream.Write(bs, offset, count);
		}
	}
}
