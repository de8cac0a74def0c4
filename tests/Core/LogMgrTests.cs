/*
 * Exercises LogMgr's routing with an in-memory device, and separately the engine-log device, whose
 * output is read back from Console.Out. A message goes either to the global setting or, when its
 * type has a registered setting, to that setting's own devices and level. Each device sees only
 * what its setting admits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mars.Core;
using Xunit;

public class LogMgrTests
{
    /// <summary>
    /// Records each call as text so the tests can compare exact output. Untyped calls give
    /// "LEVEL:msg", typed ones "Type/LEVEL:msg", and exceptions get an "ex:" prefix. ProfilingTests
    /// reuses it.
    /// </summary>
    internal class ListDevice : ILogDevice
    {
        public List<string> Lines = new List<string>();
        public ListDevice() : base(true) { }
        public override void Log(LogSetting setting, LogLevel level, string msg) { Lines.Add(level + ":" + msg); }
        public override void Log(string type, LogSetting setting, LogLevel level, string msg) { Lines.Add(type + "/" + level + ":" + msg); }
        public override void LogException(LogSetting setting, Exception e) { Lines.Add("ex:" + e.Message); }
        public override void LogException(string type, LogSetting setting, Exception e) { Lines.Add(type + "/ex:" + e.Message); }
    }

    [Fact]
    public void LevelsDevicesAndTypeSettingsDecideWhatIsRecorded()
    {
        var mgr = new LogMgr();
        var global = new ListDevice();
        var typed = new ListDevice();
        mgr.GSetting.BindDevice(1, global);
        var setting = new LogSetting { Level = LogLevel.DEBUG };
        setting.BindDevice(0, typed);
        mgr.RegisterSettingOfType(nameof(LogMgrTests), setting);

        // The global setting does not admit DEBUG here, so this line never reaches the global
        // device.
        mgr.Debug("hidden");
        mgr.Info("shown {0}", 1);
        // A null message is written as "(null)" rather than failing.
        mgr.Warning((object)null);
        // Goes only to the setting registered under the name LogMgrTests, whose DEBUG level lets
        // it through; the global device never sees it.
        mgr.Debug(typeof(LogMgrTests), "typed {0}", 2);
        // No setting is registered for String, so the message falls back to the global device but
        // still carries the type name as its prefix.
        mgr.Info(typeof(string), "falls back");
        mgr.Exception(new Exception("boom"));
        mgr.Exception(typeof(LogMgrTests), new Exception("typed boom"));
        mgr.Error("bad");

        Assert.Equal(new[] { "INFO:shown 1", "WARNING:(null)", "String/INFO:falls back", "ex:boom" }, global.Lines.GetRange(0, 4));
        // Errors are wrapped in the red colour codes and carry extra text naming the calling test
        // method, so only the start is compared.
        Assert.StartsWith("ERROR:" + LogColor.RED + "bad" + LogColor.NOR, global.Lines[4]);
        Assert.Contains(nameof(LevelsDevicesAndTypeSettingsDecideWhatIsRecorded), global.Lines[4]);
        Assert.Equal(new[] { "LogMgrTests/DEBUG:typed 2", "LogMgrTests/ex:typed boom" }, typed.Lines);

        // With the type unregistered, the typed error falls back to the global setting, which is
        // now disabled, so neither device gains a line.
        mgr.UnregisterSettingOfType(nameof(LogMgrTests));
        mgr.GSetting.IsEnabled = false;
        mgr.Error(typeof(LogMgrTests), "off");
        Assert.Equal(5, global.Lines.Count);
        Assert.Equal(2, typed.Lines.Count);
    }

    [Fact]
    public void UnityLoggerDeviceWritesToTheEngineLog()
    {
        var mgr = new LogMgr();
        mgr.GSetting.BindDevice(0, new UnityLoggerDevice());
        var output = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(output);
        try
        {
            // This device turns LogColor markers into rich-text colour tags.
            mgr.Info("hello " + LogColor.GREEN + "green" + LogColor.NOR);
            mgr.Warning(typeof(LogMgrTests), "careful");
            mgr.Exception(new InvalidOperationException("broken"));
        }
        finally
        {
            Console.SetOut(old);
        }

        string text = output.ToString();
        Assert.Contains("hello <color=green>green</color>", text);
        Assert.Contains("[LogMgrTests]careful", text);
        Assert.Contains("broken", text);
    }
}
