/*
 * Wraps a Stopwatch to measure elapsed time in milliseconds. Start resets the watch by default and
 * then runs it, Stop freezes it, and TasteTime converts elapsed ticks using the tick frequency
 * captured at construction.
 */
using System.Diagnostics;

namespace Mars.Core
{
    /// <summary>
    ///一个基于quaryPerformance的计时器
    /// </summary>
    public class QueryPerformance
    {
        Stopwatch stopwatch = null;

        long frequency = 0;
        public QueryPerformance()
        {
            stopwatch = new Stopwatch();
            frequency = Stopwatch.Frequency;
        }
        /// <summary>
        ///每秒的计时周期数
        /// </summary>
        public long Frequency
        {
            get
            {
                return frequency;
            }
        }



        /// <summary>
        ///开始计时
        /// </summary>
        public void Start()
        {
            Start(true);
        }


        /// <summary>
        ///开始计时
        /// </summary>
        public void Start(bool reset)
        {
            if (reset)
            {
                stopwatch.Reset();
            }
            stopwatch.Start();
        }
        /// <summary>
        ///结束计时
        /// </summary>
        public void Stop()
        {
            stopwatch.Stop();
        }
        /// <summary>
        ///返回从开始到现在的时间,(毫秒)如果到现在还没有Stop，那么现在时间即是当前时间
        /// </summary>
        public double TasteTime
        {
            get
            {
                // Ticks divided by ticks per second, times 1000; a frequency of 10,000,000 and
                // 25,000 ticks gives 2.5 ms.
                return (stopwatch.ElapsedTicks / (double)frequency) * 1000;
            }
        }
    };
}
