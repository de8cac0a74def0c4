/*
 * Round-trips values through FastJson's binary form, both a Dbase in memory and a user class
 * through a file. Default values are skipped on the way, including a zero dictionary entry.
 * Unreadable bytes give null, and null objects, an overflowing size and unsupported types fail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mars;
using Mars.Core;
using Xunit;

public class FastJsonTests
{
    /// <summary>
    /// Fields cover strings, numbers, arrays, dictionaries, a nested Hero, a list and enums; zero
    /// stays at its default to test skipping.
    /// </summary>
    public class Hero
    {
        public string name;
        public int level;
        public int zero;
        public float[] stats;
        public Dictionary<string, int> bag;
        public Hero friend;
        public List<string> tags;
        public DayOfWeek[] days;
    }

    [Fact]
    public void DbaseRoundTripsThroughBytes()
    {
        var db = new Dbase("name", "hero", "id", 7, "ok", true, "rate", 0.5, "ints", new int[] { 1, -2 },
            "mixed", new object[] { "ab", "abc", 3 }, "child", new Dbase("owner", "me"), "none", null);

        byte[] bytes = FastJson.BinarySerialize(db, false);
        Dbase back = FastJson.BinaryDeserialize(bytes);

        // The written bytes are recognised as this format.
        Assert.True(FastJson.IsFastJson(bytes));
        Assert.Equal("hero", back["name"]);
        Assert.Equal(7, back["id"]);
        Assert.Equal(true, back["ok"]);
        // The double 0.5 reads back as the float 0.5f.
        Assert.Equal(0.5f, back["rate"]);
        Assert.Equal(new int[] { 1, -2 }, back["ints"]);
        // Mixed arrays keep their element types, while int[] stays int[].
        Assert.Equal(new object[] { "ab", "abc", 3 }, back["mixed"]);
        Assert.Equal("me", Assert.IsType<Dbase>(back["child"])["owner"]);
        Assert.Null(back["none"]);
    }

    [Fact]
    public void UserObjectRoundTripsThroughFileSkippingDefaults()
    {
        var hero = new Hero { name = "hero", level = 3, stats = new float[] { 1.5f, 2f }, bag = new Dictionary<string, int> { { "gold", 10 }, { "gem", 0 } }, friend = new Hero { name = "f" },
            tags = new List<string> { "a", "bcd" }, days = new[] { DayOfWeek.Monday, DayOfWeek.Sunday } };
        // A unique temporary file, deleted in the finally block even when an assert fails.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".fjsn");
        try
        {
            FastJson.BinarySerialize(file, hero);
            Hero back = FastJson.BinaryDeserialize<Hero>(file);

            Assert.Equal("hero", back.name);
            Assert.Equal(3, back.level);
            Assert.Equal(new float[] { 1.5f, 2f }, back.stats);
            // The zero gem entry is not written, so only gold comes back.
            Assert.Equal(new Dictionary<string, int> { { "gold", 10 } }, back.bag);
            Assert.Equal("f", back.friend.name);
            Assert.Equal(new List<string> { "a", "bcd" }, back.tags);
            Assert.Equal(new[] { DayOfWeek.Monday, DayOfWeek.Sunday }, back.days);
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void RejectsWhatItCannotReadOrHold()
    {
        // Bytes it cannot read give null rather than an exception, and serialising null gives null
        // bytes.
        Assert.Null(FastJson.BinaryDeserialize(new byte[] { 1, 2, 3, 4, 5 }));
        Assert.Null(FastJson.BinaryDeserialize<Hero>(new byte[] { 1 }));
        Assert.Null(FastJson.BinarySerialize(null));
        // Writing null to a file throws instead of returning null.
        Assert.Throws<Exception>(() => FastJson.BinarySerialize(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".fjsn"), null));
        // With a third argument of 16, a table holding ten ints throws IndexOutOfRangeException.
        Assert.Throws<IndexOutOfRangeException>(() => FastJson.BinarySerialize(new Dbase("k", new int[10]), true, 16));
        // A decimal value is refused.
        Assert.Throws<Exception>(() => FastJson.BinarySerialize(new Dbase("d", 1.5m), false));
    }
}
