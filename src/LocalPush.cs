/*
 * Schedules and cancels local notifications through a static Java class reached over Unity's
 * Android bridge, which is loaded lazily on first use. Create converts a repeat unit into seconds
 * and passes both times to Java as milliseconds.
 */
using System;
using UnityEngine;
using Mars.Core;

public class LocalPush
{
    static AndroidJavaObject android;
    /// <summary>
    /// The bridge object is created once and cached in android, and every later call reuses it.
    /// </summary>
    public static AndroidJavaObject Android
    {
        get
        {
            if (android == null)
            {
                android = new AndroidJavaClass("com.dorlero.localPush.LocalPush");
            }
            return android;
        }
    }

    /// <summary>
    /// Returns the repeat period in seconds, with 0 for None. Any other unit throws because it has
    /// no fixed length. Example: Day gives 86400.
    /// </summary>
    private static int ConvertCalendarUnit(_CalendarUnit interval)
    {
        switch (interval)
        {
            case _CalendarUnit.None:
                return 0;
            case _CalendarUnit.Second:
                return 1;
            case _CalendarUnit.Minute:
                return 60 * 1;
            case _CalendarUnit.Hour:
                return 60 * 60;
            case _CalendarUnit.Day:
                return 60 * 60 * 24;
            case _CalendarUnit.Week:
                return 60 * 60 * 24 * 7;
            default:
                throw new Exception(string.Format("{0} 无法转换成周期性的固定时间，请上层自行拆解成多个周期性的时间解决", interval));
        }
    }

    public static void Init()
    {
    }


    /// <summary>
    /// 推送一个推送信息，time单位为秒
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="time"></param>
    public static void Create(string msg, int time, _CalendarUnit interval = default(_CalendarUnit))
    {
        // This runs before the try, so an unsupported unit throws to the caller instead of being
        // logged.
        var intervalSec = ConvertCalendarUnit(interval);
        LogMgr.Instance.Info("Create localPush(msg:{0},time:{1},interval={2}, interval={3})",msg,DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss"),interval,intervalSec);
        try
        {
            const string title = "穿越雷区";
            var pkgName = string.Empty;
            // The values are widened to long before being multiplied by 1000, so a time of
            // 1,700,000,000 seconds becomes 1,700,000,000,000 ms without int overflow.
            Android.CallStatic("Create", pkgName, title, msg, time * 1000L, intervalSec * 1000L);
        }
        catch (Exception e)
        {
            LogMgr.Instance.Warning(e);
        }
    }

    public static void CancelAll()
    {
        LogMgr.Instance.Info("Cancel All LocalPush");
        // There is no try here, so a failure in the bridge call propagates to the caller.
        Android.CallStatic("CancelAll");
    }
}
