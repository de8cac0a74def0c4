/*
 * Tests ProgressBar against a fake game clock. A repeating bar shows the time left in each period
 * and calls back as periods turn over. A single-run bar calls back once at its end and keeps long
 * durations intact.
 */
using System;
using Mars.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// DateMgr.Game is process-wide: the test drives its own clock and puts it back.
public class ProgressBarTests : IDisposable
{
    const long Start = 1700000000;
    readonly DateMgr savedGame = DateMgr.Game;
    long ms;
    Image bar;
    Text text;

    public ProgressBarTests()
    {
        // Seconds are derived from the same ms field, so both clock readings always agree.
        DateMgr.Game = new DateMgr(0, () => ms / 1000, () => ms);
    }

    public void Dispose()
    {
        DateMgr.Game = savedGame;
    }

    ProgressBar Make()
    {
        EngineHost.Clear();
        var go = new GameObject("progress");
        bar = UiTest.Child(go, "Bar", typeof(Image)).GetComponent<Image>();
        text = UiTest.Child(go, "Text", typeof(Text)).GetComponent<Text>();
        return go.AddComponent<ProgressBar>();
    }

    void At(long time)
    {
        // The clock is set before the frame, so ProgressBar reads the new time during it.
        ms = time;
        EngineHost.RunFrame(0.1f);
    }

    [Fact]
    public void RepeatingBarShowsTimeLeftAndCallsBackEachPeriod()
    {
        var progress = Make();
        progress.SetData(Start, 4);
        int calls = 0;
        progress.StartWork(() => calls++);

        At(Start * 1000 + 200);
        At(Start * 1000 + 500);
        Assert.Equal(1, calls);
        At(Start * 1000 + 1500);
        // 1.5 s into a 4 s period leaves 2.5 s: fill is 2.5/4 = 0.625, and the text shows 00:03.
        Assert.Equal(0.625f, bar.fillAmount);
        Assert.Equal("00:03", text.text);
        At(Start * 1000 + 4000);
        Assert.Equal(2, calls);

        // A period that starts before StartTime, met on its first millisecond.
        At(Start * 1000 - 4000);
        Assert.Equal(1f, bar.fillAmount);
        Assert.Equal(3, calls);

        progress.StopWork();
        Assert.Equal(1f, bar.fillAmount);
        Assert.Equal("00:00", text.text);
    }

    [Fact]
    public void SingleRunBarStopsAtItsEnd()
    {
        var progress = Make();
        progress.SetData(Start, 4, false, true);
        int calls = 0;
        progress.StartWork(() => calls++);
        At(Start * 1000 + 1000);
        // 1 s into 4 gives 0.25.
        Assert.Equal(0.25f, bar.fillAmount);
        Assert.Equal(0, calls);
        At(Start * 1000 + 4000);
        Assert.Equal(1, calls);
        Assert.Equal(0f, bar.fillAmount);
        Assert.Equal("00:00", text.text);

        // Started after its end, it calls back at once.
        progress.StartWork(() => calls++);
        Assert.Equal(2, calls);

        // Durations past 24 days keep their length.
        progress.SetData(Start, 30 * 86400, false);
        progress.StartWork(() => calls++);
        At((Start + 86400) * 1000 + 500);
        Assert.Equal(29f / 30, bar.fillAmount, 5);
        // One day into 30 leaves 29 days, and 29 × 24 = 696 hours. 30 days is 2,592,000,000 ms,
        // which is more than int.MaxValue.
        Assert.Equal("696:00:00", text.text);
        Assert.Equal(2, calls);
    }
}
