using System.Collections.Generic;
using System.IO;
using Mars.Core;
using UnityEngine;
using Xunit;

public class LocalizeTests
{
    // The editor's config files, in a new folder, for Localize to load on its next lookup.
    internal static string UseConfigs(string localize, string fontSelections)
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        EngineHost.PersistentDataPath = dir;
        EngineHost.IsEditor = true;
        GConfig.CfgsOfBinaryPath = dir + "/Cfgs/";
        Directory.CreateDirectory(dir + "/Cfgs/localize");
        Directory.CreateDirectory(dir + "/Cfgs/fontselections");
        File.WriteAllText(dir + "/Cfgs/localize/localize.json.bytes", localize);
        File.WriteAllText(dir + "/Cfgs/fontselections/fontselections.json.bytes", fontSelections);
        Localize.IsLoadResource = false;
        return dir;
    }

    [Fact]
    public void ChoosesLanguageTranslatesAndPicksFonts()
    {
        EngineHost.Clear();
        JsonFx.Json.JsonReader.RegisterDefaultObjectType<Dbase>();
        string dir = UseConfigs("{\"hi\":{\"cn\":\"你好\",\"en\":\"hello\"},\"bye\":{\"cn\":\"再见\"},\"only\":{\"fr\":\"seul\"}}",
            "{\"cn\":\"cn\",\"fr\":\"fr\"}");

        Localize.Language = null;
        EngineHost.SystemLanguage = SystemLanguage.ChineseTraditional;
        Assert.Equal("tw", Localize.Language);

        // The saved setting wins over the system language, in a later run too.
        Localize.SetLanguageSetting(" cn ");
        EngineHost.Clear();
        EngineHost.PersistentDataPath = dir;
        EngineHost.IsEditor = true;
        Localize.Language = null;
        Assert.Equal("cn", Localize.Language);

        Assert.Equal("你好", Localize.GetString("$hi"));
        Assert.Equal("plain", Localize.GetString("plain"));
        Assert.Equal("missing", Localize.GetString("$missing"));
        Localize.Language = "fr";
        Assert.Equal("hello", Localize.GetString("$hi"));
        Assert.Equal("bye", Localize.GetString("$bye"));
        Localize.Language = "en";
        Assert.Equal("only", Localize.GetString("$only"));

        var row = new Dbase();
        row.Add("text", "$hi");
        row.Add("count", 1);
        Assert.Equal("hello", Localize.Translate(row).Query("text"));
        Assert.Equal(1, Localize.Translate(new[] { row })[0].Query("count"));
        Assert.Equal("hello", Localize.Translate(new Dictionary<string, Dbase> { { "$hi", row } })["hello"].Query("text"));

        var cn = new Font { name = "MY" };
        var fr = new Font { name = "MY_fr" };
        Localize.LoadAllFont(new UnityEngine.Object[] { cn, fr, new Font { name = "Other" } });
        Assert.Same(fr, Localize.GetLanguageFont("fr"));
        Assert.Same(cn, Localize.GetLanguageFont("cn"));
        Assert.Equal("Arial", Localize.GetLanguageFont().name);
    }
}
