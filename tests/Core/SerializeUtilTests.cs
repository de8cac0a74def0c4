using System;
using System.Collections.Generic;
using System.IO;
using Mars;
using Mars.Core;
using Xunit;

public class SerializeUtilTests
{
    [Fact]
    public void WritesPlainAndPrettyTextThatReadsBack()
    {
        var db = new Dbase("a", 1, "list", new object[] { "x", 2.5 }, "child", new Dbase("b", true));

        string plain = SerializeUtil.Serialize(db);
        string pretty = SerializeUtil.Serialize(db, 2);

        Assert.Equal("{\"a\":1,\"list\":[\"x\",2.5],\"child\":{\"b\":true}}", plain);
        Assert.Contains("\n  \"a\": 1,", pretty);
        Assert.Contains("\n    \"b\": true", pretty);
        Assert.Contains("\n\t \t \"b\": true", SerializeUtil.Serialize(db, "\t "));
        Assert.Equal(plain, SerializeUtil.Serialize(SerializeUtil.Deserialize<Dbase>(pretty)));
        Assert.Null(SerializeUtil.Deserialize(""));
        Assert.Null(SerializeUtil.Deserialize<Dbase>(null));
    }

    class Ids
    {
        public long id;
        public ulong max;
    }

    [Fact]
    public void TypedNumbersKeepTheirDigits()
    {
        Ids ids = SerializeUtil.Deserialize<Ids>("{\"id\":9007199254740993,\"max\":18446744073709551615}");
        Assert.Equal(9007199254740993, ids.id);
        Assert.Equal(ulong.MaxValue, ids.max);
    }

    [Fact]
    public void BinaryDeserializeTellsFastJsonFromText()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bytes");
        try
        {
            SerializeUtil.BinarySerialize(file, new Dbase("key", 3));
            byte[] bytes = File.ReadAllBytes(file);

            Assert.True(FastJson.IsFastJson(bytes));
            Assert.Equal(3, SerializeUtil.BinaryDeserialize<Dbase>(bytes)["key"]);
            Assert.Equal(3, ((Dictionary<string, object>)SerializeUtil.BinaryDeserialize(bytes))["key"]);
            Assert.Equal(4, SerializeUtil.BinaryDeserialize<Dbase>(System.Text.Encoding.UTF8.GetBytes("{\"key\":4}"))["key"]);
            Assert.Null(SerializeUtil.BinaryDeserialize(null));
        }
        finally
        {
            File.Delete(file);
        }
    }
}

public class TestSimpleJsonTests
{
    [Fact]
    public void ComparesTheCodecsAndPrintsTheFigures()
    {
        var output = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(output);
        try
        {
            TestSimpleJson.Test(new Dbase("name", "hero", "level", 3, "items", new object[] { 1, 2 }), 2);
        }
        finally
        {
            Console.SetOut(old);
            JsonFx.Json.JsonReader.RegisterDefaultObjectType<Dbase>();
        }

        string text = output.ToString();
        foreach (string label in new[] { "ser.dbase.binary:", "ser.dbase.binary.sharestring:", "ser.dbase.json:", "ser.dbase.fastjson:",
            "deser.dbase.binary:", "deser.dbase.binary.sharestring:", "deser.dbase.json:", "deser.dbase.fastjson:" })
        {
            Assert.Contains(label, text);
        }
        Assert.Contains("us", text);
    }
}
