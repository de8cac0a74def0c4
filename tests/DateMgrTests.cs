/*
 * Builds DateMgr instances for a fixed instant in two zone offsets, so every local-time helper has
 * a known answer, and checks the Local instance against the machine clock.
 */
using System;
using Mars.Core;
using Xunit;

public class DateMgrTests
{
    // 2024-01-01 00:30:00 at UTC+8 (a Monday), 2023-12-31 13:00:00 at UTC-3:30 (a Sunday)
    const long T = 1704040200;

    static DateMgr At(int zoneOffset)
    {
        // Both clocks, in seconds and milliseconds, are frozen at T, so results do not depend on
        // when the test runs.
        return new DateMgr(zoneOffset, () => T, () => T * 1000);
    }

    [Fact]
    public void Helpers_WorkInTheInstancesZone()
    {
        var east = At(8 * 3600);
        Assert.Equal("20240101003000", east.GetTimeDesc("yyyyMMddHHmmss"));
        Assert.Equal(T, east.GetTime("2024-01-01 00:30:00", "yyyy-MM-dd HH:mm:ss"));
        Assert.Equal(T, east.GetTime(east.GetDate(T)));
        // Local time is 00:30, so the day starts 1800 seconds earlier; it is Monday, so the week
        // starts there too.
        Assert.Equal(1704038400, east.GetDayStartTime());
        Assert.Equal(1704038400, east.GetWeekStartTime());
        Assert.Equal(T - 1800, east.GetHourStartTime(T));
        Assert.Equal(0, east.GetHourOfDay(T));
        Assert.Equal(1, east.GetDayOfWeek());
        // An hour earlier is 23:30 of the previous local day in this zone, but 12:00 of the same
        // day in the western one.
        Assert.False(east.IsSameDay(T, T - 3600));
        // Day start plus 8 h, 1 min and 1 s.
        Assert.Equal(1704038400 + 8 * 3600 + 61, east.GetTodayTime(8, 1, 1));

        var west = At(-(3 * 3600 + 1800));
        Assert.Equal("20231231130000", west.GetTimeDesc(T, "yyyyMMddHHmmss"));
        Assert.Equal(T, west.GetTime("20231231130000", "yyyyMMddHHmmss"));
        // Local time is 13:00, so the day starts at T - 13 × 3600 = 1703993400. Sunday counts as
        // 7, and the week goes back six days to Monday.
        Assert.Equal(1703993400, west.GetDayStartTime());
        Assert.Equal(1703993400 - 6 * 86400, west.GetWeekStartTime());
        Assert.Equal(T, west.GetHourStartTime(T + 3599));
        Assert.Equal(13, west.GetHourOfDay(T));
        Assert.Equal(7, west.GetDayOfWeek(T));
        Assert.True(west.IsSameDay(T, T - 3600));

        // The same instant falls on adjacent local days, and because east is already on a Monday,
        // also in adjacent weeks.
        Assert.Equal(west.GetLocalDay() + 1, east.GetLocalDay());
        Assert.Equal(west.GetLocalWeek() + 1, east.GetLocalWeek());
        Assert.Equal(east.GetLocalDay(T + 86400), east.GetLocalDay(T) + 1);
    }

    [Fact]
    public void Local_FollowsTheMachineClock()
    {
        var utcNow = DateTimeOffset.UtcNow;
        long now = DateMgr.Local.Now;
        // Now is read after utcNow, so the difference can only be zero or a small positive number.
        Assert.InRange(now - utcNow.ToUnixTimeSeconds(), 0, 60);
        Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(now).ToLocalTime().Hour, DateMgr.Local.GetHourOfDay(now));
    }
}
