/*
 * Tests TimerMgr against a clock the test moves by hand. Due timers fire on Schedule in deadline
 * order, a deleted timer never fires, a throwing callback does not stop the others, and
 * OutputAllTimer lists what is still pending.
 */
using System;
using System.Collections.Generic;
using Mars.Core;
using Xunit;

public class TimerMgrTests
{
    long now = 1704040200000;
    List<string> fired = new List<string>();

    TimerMgr NewMgr()
    {
        return new TimerMgr(() => now);
    }

    int Set(TimerMgr mgr, string name, long delay)
    {
        // Each timer passes its own name as state, so fired records the order the timers ran in.
        return mgr.SetTimer(name, delay, s => fired.Add((string)s), name);
    }

    [Fact]
    public void Schedule_FiresDueTimersInOrderAndNotBefore()
    {
        var mgr = NewMgr();
        Set(mgr, "b", 200);
        Set(mgr, "a", 100);
        Set(mgr, "c", 100);

        now += 99;
        mgr.Schedule();
        Assert.Empty(fired);

        now += 1;
        mgr.Schedule();
        // a and c share a deadline and fire in the order they were set.
        Assert.Equal(new[] { "a", "c" }, fired);

        now += 100;
        mgr.Schedule();
        Assert.Equal(new[] { "a", "c", "b" }, fired);
        Assert.Equal("", mgr.OutputAllTimer());
    }

    [Fact]
    public void DeletedTimerNeverFires_ThrowingTimerDoesNotStopOthers_PendingAreListed()
    {
        var mgr = NewMgr();
        int deleted = Set(mgr, "deleted", 10);
        mgr.SetTimer("throws", 10, s => { throw new InvalidOperationException("timer"); });
        int pending = Set(mgr, "pending", 1000);
        Set(mgr, "after", 20);
        mgr.DeleteTimer(deleted);
        Assert.False(mgr.GetTimer(deleted));

        now += 20;
        mgr.Schedule();
        Assert.Equal(new[] { "after" }, fired);

        // The pending line is id, name and due time (start plus 1000 ms, in seconds, formatted by
        // the local clock), tab-separated.
        string desc = DateMgr.Local.GetTimeDesc((now - 20 + 1000) / 1000, "yyyyMMddHHmmss");
        Assert.Equal(pending + "\tpending\t" + desc + "\n", mgr.OutputAllTimer());
        // A negative delay is rejected with ArgumentException.
        Assert.Throws<ArgumentException>(() => mgr.SetTimer("negative", -1, s => { }));
    }
}
