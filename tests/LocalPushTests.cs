using System;
using Mars.Core;
using Xunit;

public class LocalPushTests
{
    [Fact]
    public void CreateHandsTheDeviceTheIntervalOfEachUnit()
    {
        DateMgr saved = DateMgr.Game;
        DateMgr.Game = new DateMgr(8 * 3600);
        try
        {
            var calls = LocalPush.Android.calls;
            calls.Clear();
            foreach (_CalendarUnit unit in new[] { _CalendarUnit.None, _CalendarUnit.Second, _CalendarUnit.Minute, _CalendarUnit.Hour, _CalendarUnit.Day, _CalendarUnit.Week })
            {
                LocalPush.Create("msg", 100, unit);
            }
            Assert.Equal(new object[] { "Create", new object[] { "", "穿越雷区", "msg", 100000L, 0L } }, calls[0]);
            Assert.Equal(new long[] { 0, 1000, 60000, 3600000, 86400000, 604800000 }, calls.ConvertAll(c => (long)((object[])c[1])[4]));

            var e = Assert.Throws<Exception>(() => LocalPush.Create("msg", 100, _CalendarUnit.Month));
            Assert.StartsWith("Month ", e.Message);

            LocalPush.CancelAll();
            Assert.Equal("CancelAll", calls[calls.Count - 1][0]);
        }
        finally
        {
            DateMgr.Game = saved;
        }
    }
}
