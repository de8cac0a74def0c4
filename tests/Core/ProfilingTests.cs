using System;
using System.IO;
using Mars.Core;
using Xunit;

public class ProfilingTests
{
    [Fact]
    public void TimeProfilerCountsNamedSpansOnlyWhileActive()
    {
        TimeProfiler.BeginProfile("off");
        TimeProfiler.EndProfile("off");
        TimeProfiler.SetActiveFlag(true);
        for (int i = 0; i < 2; i++)
        {
            TimeProfiler.BeginProfile("load");
            TimeProfiler.EndProfile("load");
        }
        string file = Path.GetTempFileName();
        try
        {
            string result = TimeProfiler.LogProfileResult(file);

            Assert.Contains("name: load, count: 2", result);
            Assert.DoesNotContain("off", result);
            Assert.Equal(result, File.ReadAllText(file));
            Assert.False(TimeProfiler.IsActive());
            Assert.Equal("time profile\n", TimeProfiler.LogToConsole());
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void TimeDebuggerSumsCallsPerMethodAndMerges()
    {
        var a = new TimeDebugger("a", 1000000, true) { isDetailEnable = true };
        var method = typeof(ProfilingTests).GetMethod(nameof(TimeDebuggerSumsCallsPerMethodAndMerges));
        for (int i = 0; i < 3; i++)
        {
            a.Begin();
            a.End(method);
        }
        a.End(method);
        var off = new TimeDebugger("off", 0, false);
        off.Begin();
        off.End(method);

        Assert.Equal(3, a.statInfo.times);
        Assert.Contains("ProfilingTests." + nameof(TimeDebuggerSumsCallsPerMethodAndMerges), a.GetDetailDescByTimes());
        Assert.StartsWith("max", a.GetSimpleDesc());
        Assert.Equal(0, off.statInfo.times);
        Assert.Equal(3, TimeDebugger.Merge(new[] { a, off }).statInfo.times);

        var timer = new QueryPerformance();
        timer.Start();
        double first = timer.TasteTime;
        Assert.True(timer.TasteTime >= first && first >= 0);
        timer.Stop();
        Assert.Equal(timer.TasteTime, timer.TasteTime);
    }
}

public class UniqueIdStatTests
{
    class Counted : UniqueIdStat { }

    [Fact]
    public void CountsLiveObjectsByTypeAndWritesTheList()
    {
        UniqueIdStatUtil.IsEnabled = true;
        string file = Path.GetTempFileName();
        try
        {
            var a = new Counted();
            var b = new Counted();
            UniqueIdStatUtil.Output(file);

            Assert.Equal(a.UniqueID + 1, b.UniqueID);
            Assert.Contains(typeof(Counted) + " 2", File.ReadAllText(file));
            GC.KeepAlive(a);
            GC.KeepAlive(b);
        }
        finally
        {
            UniqueIdStatUtil.IsEnabled = false;
            File.Delete(file);
        }
    }
}
