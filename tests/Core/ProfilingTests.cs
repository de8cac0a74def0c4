/*
 * Covers the timing helpers: TimeProfiler's name-keyed span counts, TimeDebugger's per-method
 * totals with a warning threshold, QueryPerformance's stopwatch reading and UniqueIdStat's
 * live-instance counting. TimeProfiler and UniqueIdStatUtil hold static state, so each test
 * switches them on itself and relies on them being off beforehand. TimeDebugger warnings travel
 * through LogMgr.Instance to a capture device that is bound only for the test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Mars.Core;
using Xunit;

public class ProfilingTests
{
    [Fact]
    public void TimeProfilerCountsNamedSpansOnlyWhileActive()
    {
        // Ignored, because the profiler is not active yet; "off" never appears in the result.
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
            // Writes the report to the file and returns the same text. Afterwards the profiler is
            // inactive and its entries are gone, so LogToConsole prints only the header.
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
    public void TimeDebuggerSumsCallsPerMethodWarnsPastItsThresholdAndMerges()
    {
        var warnings = new LogMgrTests.ListDevice();
        // Slot 1 of the shared global setting is borrowed for the capture device and freed in the
        // finally block, so other tests' logs do not collect here.
        LogMgr.Instance.GSetting.BindDevice(1, warnings);
        // A threshold of 0 lets every timed call of a warn, while quiet's threshold of
        // long.MaxValue keeps it silent.
        var a = new TimeDebugger("a", 0, true) { isDetailEnable = true };
        var quiet = new TimeDebugger("quiet", long.MaxValue, true);
        var method = typeof(ProfilingTests).GetMethod(nameof(TimeDebuggerSumsCallsPerMethodWarnsPastItsThresholdAndMerges));
        try
        {
            for (int i = 0; i < 3; i++)
            {
                a.Begin();
                a.End(method);
            }
            // An End with no matching Begin is not counted, so times stays at 3.
            a.End(method);
            quiet.Begin();
            quiet.End(method);
        }
        finally
        {
            LogMgr.Instance.GSetting.UnbindDevice(1);
        }
        // A disabled debugger records nothing between Begin and End.
        var off = new TimeDebugger("off", 0, false);
        off.Begin();
        off.End(method);

        Assert.Equal(3, warnings.Lines.Count);
        Assert.StartsWith("WARNING:[TimeDebugger:a]", warnings.Lines[0]);
        Assert.Contains("ProfilingTests." + method.Name, warnings.Lines[0]);
        Assert.Equal(3, a.statInfo.times);
        Assert.Contains("ProfilingTests." + method.Name, a.GetDetailDescByTimes());
        Assert.StartsWith("max", a.GetSimpleDesc());
        Assert.Equal(0, off.statInfo.times);
        // Merge sums the counts: 3 from a, 0 from off and 1 from quiet.
        Assert.Equal(4, TimeDebugger.Merge(new[] { a, off, quiet }).statInfo.times);
    }

    [Fact]
    public void QueryPerformanceMeasuresMillisecondsUntilStopped()
    {
        var outer = Stopwatch.StartNew();
        var timer = new QueryPerformance();
        timer.Start();
        Thread.Sleep(20);
        timer.Stop();
        double elapsed = outer.Elapsed.TotalMilliseconds;

        // The outer stopwatch starts before the timer and is read after it, so it bounds TasteTime
        // from above; the 20 ms sleep bounds it from below.
        Assert.InRange(timer.TasteTime, 20, elapsed);
        Assert.Equal(timer.TasteTime, timer.TasteTime);
    }
}

public class UniqueIdStatTests
{
    class Counted : UniqueIdStat { }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static void Drop() { new Counted(); }

    [Fact]
    public void CountsLiveObjectsByTypeAndWritesTheList()
    {
        UniqueIdStatUtil.IsEnabled = true;
        string file = Path.GetTempFileName();
        try
        {
            var a = new Counted();
            var b = new Counted();
            Drop();
            // Collecting and waiting for finalizers removes the dropped instance from the count:
            // three were made, two are reported.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            UniqueIdStatUtil.Output(file);

            Assert.Equal(a.UniqueID + 1, b.UniqueID);
            // Output writes one line per type: the type's full name, a space and the live count.
            Assert.Equal(new[] { typeof(Counted) + " 2" }, File.ReadAllLines(file));
            // a and b must stay reachable until after Output, or they could be counted out too.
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
