/*
 * Gives a clock for one time zone on top of TimerMgr. The current time comes from the getTime
 * delegate if one is given, otherwise from the millisecond clock. Calendar helpers shift Unix
 * seconds by ZoneOffset so that day, week and hour boundaries fall at local midnight and on the
 * hour. Local is fixed when the class initialises, using the machine's offset at that moment. Game
 * starts null until another caller assigns it.
 */
using System;
using System.Globalization;

namespace Mars.Core
{
    /// <summary>
    /// 某个时区的时钟, 同时按这个时钟调度定时器。
    /// 时间单位为秒(GetMicroSecond 为毫秒), ZoneOffset 为相对 UTC 的秒数(东八区为 28800)。
    /// </summary>
    public class DateMgr : TimerMgr
    {
        public const int ONE_DAY = 24 * 3600;
        /// <summary>
        /// Dates built here hold zone-shifted wall-clock values, so EPOCH has Unspecified kind.
        /// DateTime subtraction ignores Kind in any case.
        /// </summary>
        static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);

        // 本机时钟
        public static DateMgr Local = new DateMgr((int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds);
        // 服务器同步的游戏时钟, 由 TimeMgr.SetServerTimeInfo 创建
        public static DateMgr Game;

        Func<long> getTime;

        public int ZoneOffset { get; private set; }
        public int ShiftTimeValue { get; private set; }
        public int TimeScale { get; private set; }
        public long StartTimeOfSetScale { get; private set; }

        public DateMgr(int zoneOffset) : this(zoneOffset, null, null)
        {
        }

        public DateMgr(int zoneOffset, Func<long> getTime, Func<long> getMicroSecond) : base(getMicroSecond)
        {
            ZoneOffset = zoneOffset;
            this.getTime = getTime;
            // TimeScale starts at 1, and only SetTimeScale changes it.
            TimeScale = 1;
        }

        /// <summary>
        /// 毫秒
        /// </summary>
        public override long GetMicroSecond()
        {
            if (callback != null)
            {
                return callback();
            }
            // Without a callback, this falls back to Unix milliseconds from the UTC system clock.
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// 秒
        /// </summary>
        public long Now
        {
            get
            {
                if (getTime != null)
                {
                    return getTime();
                }
                // Integer division truncates the milliseconds, so 1999 ms gives second 1.
                return GetMicroSecond() / 1000;
            }
        }

        public void SetShiftTimeValue(int shift)
        {
            ShiftTimeValue = shift;
        }

        public void SetTimeScale(int scale, long startTime)
        {
            TimeScale = scale;
            StartTimeOfSetScale = startTime;
        }

        // 本时区的日期(Kind 为 Unspecified)
        public DateTime GetDate(long time)
        {
            // For example, time 0 with ZoneOffset 28800 gives 1970-01-01 08:00.
            return EPOCH.AddSeconds(time + ZoneOffset);
        }

        // date 视为本时区的日期
        public long GetTime(DateTime date)
        {
            // This is the inverse of GetDate: the offset is removed, so a local 08:00 on
            // 1970-01-01 with offset 28800 gives 0.
            return (long)(date - EPOCH).TotalSeconds - ZoneOffset;
        }

        public long GetTime(string text, string timeFormat)
        {
            return GetTime(DateTime.ParseExact(text, timeFormat, CultureInfo.InvariantCulture));
        }

        public string GetTimeDesc(long time, string timeFormat)
        {
            return GetDate(time).ToString(timeFormat, CultureInfo.InvariantCulture);
        }

        public string GetTimeDesc(string timeFormat)
        {
            return GetTimeDesc(Now, timeFormat);
        }

        // 自 1970-01-01 起的第几天
        public int GetLocalDay(long time)
        {
            // Floor over a double keeps negative local times on the previous day: -1 second with
            // offset 0 gives day -1, where integer division would give 0.
            return (int)Math.Floor((time + ZoneOffset) / (double)ONE_DAY);
        }

        public int GetLocalDay()
        {
            return GetLocalDay(Now);
        }

        // 自 1970-01-01 那一周起的第几周, 每周从周一开始
        public int GetLocalWeek()
        {
            // Day 0 was a Thursday, so adding 3 puts Mondays on multiples of 7. Day 4 (a Monday)
            // gives 7 / 7 = 1, while days 0 to 3 fall in week 0.
            return (GetLocalDay() + 3) / 7;
        }

        public bool IsSameDay(long time1, long time2)
        {
            return GetLocalDay(time1) == GetLocalDay(time2);
        }

        public long GetHourStartTime(long time)
        {
            // This subtracts the seconds already past the local hour. With offset 28800 and time
            // 3700, the local seconds are 32500 and 32500 % 3600 = 100, so the result is 3600,
            // which is 09:00 local.
            return time - (time + ZoneOffset - (long)GetLocalDay(time) * ONE_DAY) % 3600;
        }

        public int GetHourOfDay(long time)
        {
            return GetDate(time).Hour;
        }

        public long GetDayStartTime()
        {
            // This returns today's local midnight as a Unix second: local day times 86400, with
            // the zone offset removed.
            return (long)GetLocalDay() * ONE_DAY - ZoneOffset;
        }

        public long GetTodayTime(int hour, int minute, int second)
        {
            // The parts are not range-checked, so hour 25 lands at 01:00 on the next day.
            return GetDayStartTime() + hour * 3600 + minute * 60 + second;
        }

        // 周一为 1 ... 周日为 7
        public int GetDayOfWeek(long time)
        {
            int day = (int)GetDate(time).DayOfWeek;
            // DayOfWeek numbers Sunday as 0, and this remaps it to 7 so that Monday through Sunday
            // run from 1 to 7.
            return day == 0 ? 7 : day;
        }

        public int GetDayOfWeek()
        {
            return GetDayOfWeek(Now);
        }

        // 本周一 0 点
        public long GetWeekStartTime()
        {
            int day = GetLocalDay();
            // (day + 3) % 7 is the number of days since Monday. For day 6, a Wednesday, that is 2,
            // so the week starts at day 4.
            return (long)(day - (day + 3) % 7) * ONE_DAY - ZoneOffset;
        }
    }
}
