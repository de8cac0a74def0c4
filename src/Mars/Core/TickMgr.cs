/*
 * Both properties read one Stopwatch started when the type is initialized, so they measure time
 * since then, not since boot or any calendar epoch.
 */
using System.Diagnostics;

namespace Mars.Core
{
    /// <summary>
    /// 单调递增的时钟, 不受系统时间调整影响
    /// </summary>
    public static class TickMgr
    {
        static readonly Stopwatch watch = Stopwatch.StartNew();

        /// <summary>
        /// 毫秒
        /// </summary>
        public static long Now
        {
            get { return watch.ElapsedMilliseconds; }
        }

        /// <summary>
        /// 秒
        /// </summary>
        public static int NowInSecs
        {
            // Integer division truncates, so 1999 ms gives 1 second.
            get { return (int)(watch.ElapsedMilliseconds / 1000); }
        }
    }
}
