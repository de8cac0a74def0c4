/*
 * Builds a Properties chained to a defaults instance, loads it from properties-style text and from
 * a -D command line, and checks lookup, escapes, separators and type conversions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mars.Core;
using Xunit;

public class PropertiesTests
{
    [Fact]
    public void ReadsSettingsFromTextAndCommandLine()
    {
        var defaults = new Properties();
        defaults.SetProperty("host", "localhost");
        defaults.SetProperty("port", "1");
        var props = new Properties(defaults);

        props.LoadFromText(new StringReader("# comment\n\nPort = 8080\nname:\\u0041\\tB\nflag true\nkey\\=x=v\nsep=\\\n"));
        var extra = new List<string>();
        // Only the first '=' splits, so level gets "3=4". "plain" is not a -D argument and goes to
        // the callback, and flag is overwritten with false.
        props.LoadFromCommandLine("-Dlevel=3=4 plain -Dflag=false", (string[] args, ref int i) => extra.Add(args[i]));

        // Key lookup ignores case and falls through to the defaults.
        Assert.Equal("localhost", props.GetProperty("HOST", null));
        Assert.Equal(8080, props.GetPropertyInt("port", 0));
        Assert.Equal("A\tB", props.GetProperty("name", null));
        Assert.Equal("v", props.GetProperty("key=x", null));
        Assert.Equal("\\", props.GetProperty("sep", null));
        Assert.Equal("3=4", props.GetProperty("level", null));
        Assert.False(props.GetPropertyBoolean("flag", true));
        Assert.Equal(new[] { "plain" }, extra);
        Assert.Equal(7, props.GetPropertyInt("missing", 7));
        Assert.False(props.Contains("missing"));
        // SetProperty returns the value it replaced.
        Assert.Equal("false", props.SetProperty("flag", "true"));
        Assert.Throws<FormatException>(() => props.LoadFromCommandLine("-Dnovalue"));
    }
}
