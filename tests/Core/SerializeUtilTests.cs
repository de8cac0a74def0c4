/*
 * Checks SerializeUtil's JSON text output, both compact and indented, its typed reading of large
 * integers, and BinaryDeserialize's detection of the FastJson binary format. It then runs the
 * TestSimpleJson comparison and parses the figures it prints. Dbase's constructor takes
 * alternating keys and values, and the output keeps that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mars;
using Mars.Core;
using Xunit;

public class SerializeUtilTests
{
    [Fact]
    public void WritesPlainAndPrettyTextThatReadsBack()
    {
        var db = new Dbase("a", 1, "list", new object[] { "x", 2.5 }, "child", new Dbase("b", true));

        // Compact output; the second form indents two spaces per level.
        string plain = SerializeUtil.Serialize(db);
        string pretty = SerializeUtil.Serialize(db, 2);

        Assert.Equal("{\"a\":1,\"list\":[\"x\",2.5],\"child\":{\"b\":true}}", plain);
        Assert.Contains("\n  \"a\": 1,", pretty);
        Assert.Contains("\n    \"b\": true", pretty);
        // A string indent is repeated per level, so b at depth two gets it twice.
        Assert.Contains("\n\t \t \"b\": true", SerializeUtil.Serialize(db, "\t "));
        // Indented text reads back to the same compact form.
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
        // 9007199254740993 is one above 2^53 and cannot be held exactly by a double. The typed
        // fields must receive the exact digits, as must ulong.MaxValue.
        Ids ids = SerializeUtil.Deserialize<Ids>("{\"id\":9007199254740993,\"max\":18446744073709551615}");
        Assert.Equal(9007199254740993, ids.id);
        Assert.Equal(ulong.MaxValue, ids.max);
    }

    [Fact]
    public void BinaryDeserializeTellsFastJsonFromText()
    {
        // A Guid name keeps parallel runs from sharing the file.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bytes");
        try
        {
            SerializeUtil.BinarySerialize(file, new Dbase("key", 3));
            byte[] bytes = File.ReadAllBytes(file);

            Assert.True(FastJson.IsFastJson(bytes));
            Assert.Equal(3, SerializeUtil.BinaryDeserialize<Dbase>(bytes)["key"]);
            // Without a type argument, the result is read as a string-keyed dictionary.
            Assert.Equal(3, ((Dictionary<string, object>)SerializeUtil.BinaryDeserialize(bytes))["key"]);
            // Plain UTF-8 JSON text, which lacks the FastJson marker, is accepted too.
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
        var db = new Dbase("name", "hero", "level", 3, "items", new object[] { 1, 2 }, "tags", new object[] { "hero", "hero" });
        var output = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(output);
        try
        {
            TestSimpleJson.Test(db, 2);
        }
        finally
        {
            Console.SetOut(old);
            // TestSimpleJson leaves Dictionary as JsonFx's object type; DbaseTests need Dbase back.
            JsonFx.Json.JsonReader.RegisterDefaultObjectType<Dbase>();
        }

        var figures = new Dictionary<string, int>();
        foreach (string line in output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            // Each line is a figure name, a colon, a time in microseconds and an optional byte
            // count; -1 marks a line without a count.
            Match m = Regex.Match(line, @"^(\S+):\s+[0-9.E+-]+us\s*(\d*)");
            Assert.True(m.Success, line);
            figures[m.Groups[1].Value] = m.Groups[2].Length == 0 ? -1 : int.Parse(m.Groups[2].Value);
        }
        // Assigning by name means eight distinct figure names are expected.
        Assert.Equal(8, figures.Count);
        // Each size figure must equal the length the serializer produces on its own; the
        // deserialize lines carry no size.
        Assert.Equal(JsonBinary.Serialize(db, false).Length, figures["ser.dbase.binary"]);
        Assert.Equal(JsonBinary.Serialize(db, true).Length, figures["ser.dbase.binary.sharestring"]);
        Assert.Equal(Encoding.UTF8.GetByteCount(SerializeUtil.Serialize(db)), figures["ser.dbase.json"]);
        Assert.Equal(Encoding.UTF8.GetByteCount(new JsonTextWriter().Encode(db)), figures["ser.dbase.fastjson"]);
        Assert.Equal(-1, figures["deser.dbase.json"]);
    }
}
