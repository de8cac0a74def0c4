/*
 * Keeps a game clock aligned with the server. Each sync stores a server time and the local time it
 * arrived at; reads add local elapsed time, the shift offset and an optional speed-up. The first
 * five-argument sync creates DateMgr.Game using this class's GetTime and GetMicroSecond. The
 * one-argument sync does nothing before that.
 */
using System;

public class TimeMgr
{
    public const int ONE_SEC = 1000;
    public static TimeMgr I = new TimeMgr();
    public static int DefaultDelay = 20;
    public static int MIN_GAP = 2;

    long serverStartTick = 0;

    long clientStartTick = 0;

    Mars.Core.DateMgr LocalDateMgr = new Mars.Core.DateMgr(Mars.Core.DateMgr.Local.ZoneOffset);

    

    bool isInit = false;

    public TimeMgr()
    {
    }

    public void Init()
    {
        // Clearing the flag makes the next five-argument sync build a new DateMgr.Game.
        isInit = false;
    }

    public long GetTime()
    {
        return GetMicroSecond() / 1000;
    }

    /// <summary>
    /// ShiftTimeValue and StartTimeOfSetScale are multiplied by ONE_SEC to match this method's
    /// unit. With a scale above 1, time after the start point runs faster: at scale 2, a value 5000
    /// past the start becomes 10000 past it.
    /// </summary>
    public long GetMicroSecond()
    {
        var now = LocalDateMgr.GetMicroSecond();
        var elapsed = now - clientStartTick;
        var value = serverStartTick + elapsed + Mars.Core.DateMgr.Game.ShiftTimeValue * ONE_SEC;
        if (Mars.Core.DateMgr.Game.TimeScale <= 1)
            return value;
        if (value <= Mars.Core.DateMgr.Game.StartTimeOfSetScale * ONE_SEC)
            return value;
        return (value - Mars.Core.DateMgr.Game.StartTimeOfSetScale * ONE_SEC) * Mars.Core.DateMgr.Game.TimeScale + Mars.Core.DateMgr.Game.StartTimeOfSetScale * ONE_SEC;
    }

    /// <summary>
    /// 使用服务器发过来的时间刷新
    /// </summary>
    /// <param name="time"></param>
    public void SetServerTimeInfo(long time)
    {
        if (!isInit)
            return;

        var diff = System.Math.Abs(Mars.Core.DateMgr.Game.GetMicroSecond() - time);
        // Resyncs whose gap from the current game clock is under MIN_GAP are ignored, so tiny
        // drift does not move the clock.
        if (diff < MIN_GAP)
            return;

        // DefaultDelay is added to the server time at every sync.
        serverStartTick = time + DefaultDelay;
        clientStartTick = LocalDateMgr.GetMicroSecond();
    }

    public void SetServerTimeInfo(long time, int zoneOffset, int timeScale, long timeScaleStart,int shiftTime)
    {
        if (!isInit)
        {
            isInit = true;
            // From here on DateMgr.Game reads its time back through this instance.
            Mars.Core.DateMgr.Game = new Mars.Core.DateMgr(zoneOffset, GetTime, GetMicroSecond);
        }
        serverStartTick = time + DefaultDelay;
        clientStartTick = LocalDateMgr.GetMicroSecond();
        Mars.Core.DateMgr.Game.SetTimeScale(timeScale,timeScaleStart);
        Mars.Core.DateMgr.Game.SetShiftTimeValue(shiftTime);
    }
}
