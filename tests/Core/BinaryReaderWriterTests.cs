/*
 * Round-trips every value type through MemoryWriter/MemoryReader and PacketWriter/PacketReader.
 * One shared write sequence and one shared read sequence must match in order, type for type. Other
 * tests check the byte layout, range checks on writing, seeking back to patch a packet, reuse of
 * the shared CurWriter and refused reader arguments.
 */
using System;
using Mars.Core;
using Xunit;

public class BinaryReaderWriterTests
{
    /// <summary>
    /// Writes each type at its limits, plus null, empty and non-ASCII strings, 2- and 4-byte length
    /// forms, and null and empty buffers; ReadAll must read them back in this exact order.
    /// </summary>
    static void WriteAll(MemoryWriter w)
    {
        w.WriteInt8(-128); w.WriteUint8(255); w.WriteInt16(-2); w.WriteUint16(65535);
        w.WriteInt32(int.MinValue); w.WriteUint32(uint.MaxValue); w.WriteInt64(long.MinValue); w.WriteUint64(ulong.MaxValue);
        w.WriteBool(true); w.WriteFloat(1.25f); w.WriteDouble(-3.5); w.WriteDecimal(7.75m); w.WriteFixedFloat(Float.New(3));
        w.WriteString(null); w.WriteString(""); w.WriteString("中文"); w.WriteString2("two"); w.WriteString4("four");
        w.WriteBuffer(new byte[] { 1, 2 }); w.WriteBuffer2(null); w.WriteBuffer4(new byte[0]);
        w.WriteVarLenInt32(-1); w.WriteVarLenUint32(300); w.WriteVarLenInt64(-2); w.WriteVarLenUint64(1UL << 63);
        w.WriteVarLenString(null); w.WriteVarLenString("var");
    }

    // MemoryReader and PacketReader have the same reading members but no common type.
    static void ReadAll(dynamic r)
    {
        // The results are dynamic, so each is cast to make Assert.Equal compare values of the same
        // type.
        Assert.Equal(-128, (int)r.ReadInt8()); Assert.Equal(255u, (uint)r.ReadUint8()); Assert.Equal(-2, (int)r.ReadInt16()); Assert.Equal(65535u, (uint)r.ReadUint16());
        Assert.Equal(int.MinValue, (int)r.ReadInt32()); Assert.Equal(uint.MaxValue, (uint)r.ReadUint32()); Assert.Equal(long.MinValue, (long)r.ReadInt64()); Assert.Equal(ulong.MaxValue, (ulong)r.ReadUint64());
        Assert.True((bool)r.ReadBool()); Assert.Equal(1.25f, (float)r.ReadFloat()); Assert.Equal(-3.5, (double)r.ReadDouble()); Assert.Equal(7.75m, (decimal)r.ReadDecimal()); Assert.Equal(3f, ((Float)r.ReadFixedFloat()).flt_value);
        // Null and empty strings come back apart, as do the null and empty buffers below.
        Assert.Null((string)r.ReadString()); Assert.Equal("", (string)r.ReadString()); Assert.Equal("中文", (string)r.ReadString()); Assert.Equal("two", (string)r.ReadString2()); Assert.Equal("four", (string)r.ReadString4());
        Assert.Equal(new byte[] { 1, 2 }, (byte[])r.ReadBuffer()); Assert.Null((byte[])r.ReadBuffer2()); Assert.Empty((byte[])r.ReadBuffer4());
        Assert.Equal(-1, (int)r.ReadVarLenInt32()); Assert.Equal(300u, (uint)r.ReadVarLenUint32()); Assert.Equal(-2L, (long)r.ReadVarLenInt64()); Assert.Equal(1UL << 63, (ulong)r.ReadVarLenUint64());
        Assert.Null((string)r.ReadVarLenString()); Assert.Equal("var", (string)r.ReadVarLenString());
    }

    [Fact]
    public void MemoryReaderReadsEveryMemoryWriterType()
    {
        var w = new MemoryWriter();
        WriteAll(w);
        // One extra field after the shared sequence, read back after ReadAll.
        w.WriteVarLenBuffer(new byte[] { 9 });
        byte[] bs = w.ToArray();
        var r = new MemoryReader(bs, 0, bs.Length);

        ReadAll(r);
        Assert.Equal(new byte[] { 9 }, r.ReadVarLenBuffer());
        // The reader's position at the array length shows every written byte was consumed.
        Assert.Equal(bs.Length, r.Seek);
    }

    [Fact]
    public void PacketReaderReadsEveryPacketWriterType()
    {
        var w = new PacketWriter();
        WriteAll(w);
        // Writes the 2 bytes from offset 1 with no length prefix: the reader gets 8 and 9 as plain
        // bytes and ends at the array length.
        w.WritePureBuffer(new byte[] { 7, 8, 9 }, 1, 2);
        byte[] bs = w.ToArray();
        var r = new PacketReader(bs);

        ReadAll(r);
        Assert.Equal(8, r.ReadInt8()); Assert.Equal(9, r.ReadInt8());
        Assert.Equal(bs.Length, r.Seek);
    }

    [Fact]
    public void WritesBigEndianAndRefusesValuesOutOfRange()
    {
        var w = new MemoryWriter();
        w.WriteInt16(0x1234); w.WriteInt32(0x01020304); w.WriteVarLenUint32(300);
        // Big-endian ints; 300 as a var-length uint is 0xAC 0x02: the low seven bits 0x2C with the
        // continuation bit set, then 300 >> 7 = 2.
        Assert.Equal(new byte[] { 0x12, 0x34, 1, 2, 3, 4, 0xAC, 0x02 }, w.ToArray());

        // Each integer just past its type's range is refused, as is a string of 100 of that
        // character.
        Assert.Throws<Exception>(() => w.WriteInt8(128));
        Assert.Throws<Exception>(() => w.WriteUint8(256));
        Assert.Throws<Exception>(() => w.WriteInt16(-32769));
        Assert.Throws<Exception>(() => w.WriteUint16(65536));
        Assert.Throws<Exception>(() => w.WriteString(new string('中', 100)));
    }

    [Fact]
    public void PacketWriterSeekPatchesAndCurWriterComesBackEmpty()
    {
        // CurWriter is a shared instance, so this test must leave it at its end position.
        var w = PacketWriter.CurWriter;
        w.WriteInt32(0); w.WriteInt8(5); w.WriteInt8(6);
        int end = w.Seek;
        // Seeking back and writing overwrites the placeholder in place: the array keeps all 6
        // bytes and the position stops at 4.
        w.Seek = 0;
        w.WriteInt32(2);
        Assert.Equal(new byte[] { 0, 0, 0, 2, 5, 6 }, w.ToArray());
        Assert.Equal(4, w.Seek);
        w.Seek = end;

        // Asking for CurWriter again returns the same object, emptied and at position 0, so
        // anything written must be taken out before the next call.
        Assert.Same(w, PacketWriter.CurWriter);
        Assert.Empty(w.ToArray());
        Assert.Equal(0, w.Seek);
    }

    [Fact]
    public void ReadersRefuseBadArgumentsAndOverruns()
    {
        // Null arrays, negative offsets and an offset plus count beyond the array (1 + 2 > 2)
        // throw on construction.
        Assert.Throws<Exception>(() => new PacketReader(null, 0, 0));
        Assert.Throws<Exception>(() => new PacketReader(new byte[2], -1, 1));
        Assert.Throws<Exception>(() => new PacketReader(new byte[2], 1, 2));
        Assert.Throws<Exception>(() => new MemoryReader(new byte[2], 1, 2));
        // A length prefix larger than the bytes left throws: 5 with only 2 bytes after it, or a
        // 4-byte prefix of 9 with only 1.
        Assert.Throws<Exception>(() => new PacketReader(new byte[] { 5, 1, 2 }).ReadBuffer());
        Assert.Throws<Exception>(() => new PacketReader(new byte[] { 0, 0, 0, 9, 1 }).ReadString4());
        Assert.Throws<Exception>(() => new MemoryReader(new byte[] { 5, 1, 2 }, 0, 3).ReadBuffer());
    }
}
