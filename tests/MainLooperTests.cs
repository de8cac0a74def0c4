using System;
using System.Collections.Generic;
using System.Threading;
using Mars.Core;
using Mars.Core.Network;
using Xunit;

public class MainLooperTests
{
    class CaptureDevice : ILogDevice
    {
        public List<Exception> Exceptions = new List<Exception>();
        public CaptureDevice() : base(false) { }
        public override void LogException(string type, LogSetting setting, Exception e) { Exceptions.Add(e); }
        public override void LogException(LogSetting setting, Exception e) { Exceptions.Add(e); }
        public override void Log(string type, LogSetting setting, LogLevel level, string msg) { }
        public override void Log(LogSetting setting, LogLevel level, string msg) { }
    }

    [Fact]
    public void ActionsQueuedOnAnotherThread_RunOnNextFrameInOrder()
    {
        MainLooper.OnFrame();
        var ran = new List<int>();
        var t = new Thread(() => { for (int i = 0; i < 3; i++) { int n = i; MainLooper.Execute(() => ran.Add(n)); } });
        t.Start();
        t.Join();
        Assert.Empty(ran);

        MainLooper.OnFrame();
        Assert.Equal(new[] { 0, 1, 2 }, ran);
        MainLooper.OnFrame();
        Assert.Equal(3, ran.Count);
    }

    [Fact]
    public void ThrowingAction_IsLoggedAndTheRestRun()
    {
        MainLooper.OnFrame();
        var device = new CaptureDevice();
        LogMgr.Instance.GSetting.BindDevice(1, device);
        try
        {
            bool after = false;
            MainLooper.Execute(() => { throw new InvalidOperationException("boom"); });
            MainLooper.Execute(null);
            MainLooper.Execute(() => after = true);
            MainLooper.OnFrame();
            Assert.True(after);
            Assert.Equal("boom", Assert.Single(device.Exceptions).Message);
        }
        finally
        {
            LogMgr.Instance.GSetting.UnbindDevice(1);
        }
    }

    [Fact]
    public void Schedulerex_HandsNetworkCallbacksToTheLooper()
    {
        MainLooper.OnFrame();
        var saved = Scheduler.I;
        Scheduler.I = new MainLooper.Schedulerex();
        try
        {
            bool ran = false;
            Scheduler.DoAction(() => ran = true);
            Assert.False(ran);
            MainLooper.OnFrame();
            Assert.True(ran);
        }
        finally
        {
            Scheduler.I = saved;
        }
    }
}
