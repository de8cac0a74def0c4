/*
 * Tests TimeMgr building DateMgr.Game from server time info. Reflection swaps in the local clock
 * that TimeMgr measures elapsed time with, so the tests can move it. The tests cover the default
 * delay added to server time, timers run by Schedule, time scale and shift, and the short resync
 * that ignores small gaps.
 */
using System;
using System.Reflection;
using Mars.Core;
using Xunit;

// DateMgr.Game is process-wide: each test puts back what it found.
public class TimeMgrTests : IDisposable
{
    /// <summary>
    /// Server time in milliseconds; the first test's formatted assertion depends on it together
    /// with the 8-hour offset.
    /// </summary>
    const long T = 1704040200000;
    readonly DateMgr savedGame = DateMgr.Game;
    readonly TimeMgr tm = new TimeMgr();
    long local = 5000;

    public TimeMgrTests()
    {
        // the local clock that TimeMgr measures elapsed time with, driven by the test
        typeof(TimeMgr).GetField("LocalDateMgr", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(tm, new DateMgr(0, null, () => local));
    }

    public void Dispose()
    {
        DateMgr.Game = savedGame;
    }

    [Fact]
    public void Game_FollowsServerTimeAsLocalClockMoves_AndRunsTimers()
    {
        // Right after the sync no local time has passed, so the game clock reads server time plus
        // TimeMgr.DefaultDelay.
        tm.SetServerTimeInfo(T, 8 * 3600, 1, 0, 0);
        var game = DateMgr.Game;
        Assert.Equal(T + TimeMgr.DefaultDelay, game.GetMicroSecond());

        bool fired = false;
        game.SetTimer("t", 3000, s => fired = true);
        // Game timers run on the game clock, which moves with the local one: at 2999 ms the timer
        // is not yet due, and at 3000 it fires.
        local += 2999;
        game.Schedule();
        Assert.False(fired);
        local += 1;
        game.Schedule();
        Assert.True(fired);

        // Now is game time in whole seconds.
        Assert.Equal((T + TimeMgr.DefaultDelay + 3000) / 1000, game.Now);
        Assert.Equal("20240101003003", game.GetTimeDesc("yyyyMMddHHmmss"));
    }

    [Fact]
    public void ScaleAndShift_ApplyFromScaleStart()
    {
        tm.SetServerTimeInfo(T, 0, 1, 0, 0);
        var game = DateMgr.Game;
        // Calling again with scale 10, a start of T/1000 seconds and a shift of 60 seconds keeps
        // the same DateMgr.Game, multiplies delay, shift and elapsed local time by 10, and so adds
        // 10000 ms per local second.
        tm.SetServerTimeInfo(T, 0, 10, T / 1000, 60);
        Assert.Same(game, DateMgr.Game);
        Assert.Equal(T + (TimeMgr.DefaultDelay + 60000) * 10, game.GetMicroSecond());
        local += 1000;
        Assert.Equal(T + (TimeMgr.DefaultDelay + 61000) * 10, game.GetMicroSecond());

        // before the scale's start time the clock runs unscaled
        tm.SetServerTimeInfo(T, 0, 10, T / 1000 + 3600, 0);
        Assert.Equal(T + TimeMgr.DefaultDelay, game.GetMicroSecond());
    }

    [Fact]
    public void ShortSync_DoesNothingBeforeInitAndIgnoresSmallGaps()
    {
        // The short form only resyncs an existing game clock; when there is none, it creates none.
        DateMgr.Game = null;
        tm.SetServerTimeInfo(T);
        Assert.Null(DateMgr.Game);

        tm.SetServerTimeInfo(T, 0, 1, 0, 0);
        long g = DateMgr.Game.GetMicroSecond();
        // A gap just under TimeMgr.MIN_GAP is ignored, while a 500 ms gap is taken, with the delay
        // added again.
        tm.SetServerTimeInfo(g + TimeMgr.MIN_GAP - 1);
        Assert.Equal(g, DateMgr.Game.GetMicroSecond());
        tm.SetServerTimeInfo(g + 500);
        Assert.Equal(g + 500 + TimeMgr.DefaultDelay, DateMgr.Game.GetMicroSecond());
    }
}
