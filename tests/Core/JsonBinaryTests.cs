/*
 * Round-trips a sample Dbase through JsonBinary, with and without shared strings, and checks each
 * value's type and content after decoding. It also encodes into a caller's buffer after a header
 * and decodes from an offset or a positioned reader. Oversized containers, unknown value types and
 * undecodable bytes throw.
 */
using System;
using System.Collections.Generic;
using Mars.Core;
using Xunit;

public class JsonBinaryTests
{
    /// <summary>
    /// The sample has twenty tables with the same three keys, which gives shared strings something
    /// to save.
    /// </summary>
    static Dbase Sample()
    {
        var list = new List<object>();
        for (int i = 0; i < 20; i++) list.Add(new Dbase("attack", i, "defense", -i, "level", i));
        // Float.New(1500L) reads back with flt_value 1.5.
        return new Dbase("name", "hero", "id", 70000, "small", (short)-3, "big", -5000000000L, "ok", true,
            "rate", 2.5, "fixed", Float.New(1500L), "money", 12.5m, "ints", new int[] { 1, -2 },
            "strs", new string[] { "a", null, "" }, "units", list, "byId", new Dictionary<int, object> { { 5, "five" } },
            "empty", new Dbase(), "none", null, "emptyList", new object[0], "firstNull", new List<string> { null, "x" });
    }

    static void AssertSample(Dbase back)
    {
        Assert.Equal("hero", back["name"]);
        Assert.Equal(70000, back["id"]);
        Assert.Equal((short)-3, back["small"]);
        Assert.Equal(-5000000000L, back["big"]);
        Assert.Equal(true, back["ok"]);
        Assert.Equal(2.5, back["rate"]);
        Assert.Equal(1.5f, ((Float)back["fixed"]).flt_value);
        Assert.Equal(12.5m, back["money"]);
        Assert.Equal(new int[] { 1, -2 }, back["ints"]);
        Assert.Equal(new string[] { "a", null, "" }, back["strs"]);
        // A list of tables comes back as a Dbase[], and a list starting with null as an object[].
        var units = Assert.IsType<Dbase[]>(back["units"]);
        Assert.Equal(20, units.Length);
        Assert.Equal(-19, units[19]["defense"]);
        Assert.Equal("five", ((Dictionary<int, object>)back["byId"])[5]);
        Assert.Empty((Dbase)back["empty"]);
        Assert.Null(back["none"]);
        Assert.Empty((object[])back["emptyList"]);
        Assert.Equal(new object[] { null, "x" }, back["firstNull"]);
    }

    [Fact]
    public void DbaseRoundTripsWithAndWithoutSharedStrings()
    {
        byte[] plain = JsonBinary.Serialize(Sample(), false);
        byte[] shared = JsonBinary.Serialize(Sample(), true);

        AssertSample(JsonBinary.Deserialize<Dbase>(plain));
        AssertSample(JsonBinary.Deserialize<Dbase>(shared));
        // Sharing the repeated key strings makes the output smaller.
        Assert.True(shared.Length < plain.Length);
    }

    [Fact]
    public void BodyAfterAHeaderInACallersBufferReadsBack()
    {
        byte[] buffer = new byte[4096];
        var packer = new PacketWriter(buffer);
        packer.WriteInt32(0x01020304);
        new JsonBinaryWriter(packer).Encode(Sample(), true);
        byte[] bytes = packer.ToArray();

        // The encoder wrote straight into the caller's buffer, after the 4-byte header.
        Assert.Equal(bytes, new ArraySegment<byte>(buffer, 0, bytes.Length).ToArray());
        // Decoding starts past the header, at offset 4.
        AssertSample(JsonBinary.Deserialize<Dbase>(buffer, 4, bytes.Length - 4));
        var reader = new PacketReader(buffer, 0, bytes.Length);
        Assert.Equal(0x01020304, reader.ReadInt32());
        // A reader already past the header decodes from its current position.
        AssertSample((Dbase)new JsonBinaryReader(reader).Decode());
    }

    [Fact]
    public void RefusesOversizedContainersAndUnknownTypes()
    {
        // Ten thousand elements is too large to encode, a plain object has no encoding, and bytes
        // it cannot decode throw.
        Assert.Throws<Exception>(() => JsonBinary.Serialize(new Dbase("l", new int[10000]), false));
        Assert.Throws<Exception>(() => JsonBinary.Serialize(new Dbase("o", new object()), false));
        Assert.Throws<Exception>(() => JsonBinary.Deserialize(new byte[] { 0, 99 }));
    }
}
