/*
 * Keeps static named stopwatches for rough profiling. When active, BeginProfile creates a
 * ProfileData on the first use of a name and restarts its timer. EndProfile adds the elapsed
 * milliseconds to that name's total, count and worst case. The two report methods format one line
 * per name, switch profiling off and clear all data, writing either to a file or to the console.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Mars.Core
{
    /// <summary>
    /// 耗时分析
    /// name:耗时的阶段的名称
    /// count:总共的测试次数
    /// time:整段阶段的耗时
    /// worstTime:测试中出现的最高的耗时
    /// </summary>
    public class ProfileData
    {
        public float worstTime;//最复杂的时间
        public float time;//总共耗时
        public int count;//总次数
        public QueryPerformance timer;

        /// <summary>
        /// 初始化
        /// </summary>
        public ProfileData()
        {
            // Starting at -1 makes the first measured time always become the worst case.
            worstTime = -1.0f;
            count = 0;
            time = 0.0f;
            timer = new QueryPerformance();
        }
    }


    /// <summary>
    /// 分析数据表
    /// </summary>
    public static class TimeProfiler
    {
        static Dictionary<string, ProfileData> profileMap = new Dictionary<string, ProfileData>();

        static bool actFlag = false;//是否已经启动分析
        /// <summary>
        /// 是否启动标记
        /// </summary>
        /// <param name="f"></param>
        public static void SetActiveFlag(bool f)
        {
            actFlag = f;
        }
        /// <summary>
        /// 目前是否启动状态
        /// </summary>
        /// <returns></returns>
        public static bool IsActive()
        {
            return actFlag;
        }
        /// <summary>
        /// 开始计时
        /// </summary>
        /// <param name="name"></param>
        public static void BeginProfile(string name)
        {
            if (!actFlag)
            {
                return;
            }

            ProfileData d = null;
            // Each name has one timer. Because Start resets it, a second Begin before End discards
            // the earlier interval.
            if (!profileMap.TryGetValue(name, out d))
            {
                d = new ProfileData();
                profileMap.Add(name, d);
            }

            //计时器启动
            d.timer.Start();
        }
        /// <summary>
        /// 结束计时
        /// </summary>
        /// <param name="name"></param>
        public static void EndProfile(string name)
        {
            if (!actFlag)
            {
                return;
            }

            ProfileData d = null;
            // An End for a name that was never begun is ignored.
            if (!profileMap.TryGetValue(name, out d))
            {
                return;
            }

            //计时结束
            float time = (float)d.timer.TasteTime;
            // The time added below is in milliseconds, taken from QueryPerformance.TasteTime
            // before the timer stops.
            d.timer.Stop();

            d.time += time;
            d.count++;
            if (time > d.worstTime)
            {
                d.worstTime = time;
            }
            profileMap[name] = d;
        }

        public static String LogProfileResult(String fileName)
        {
            String value = "time profile\n";
            foreach (KeyValuePair<string, ProfileData> pair in profileMap)
            {
                value = value + "name: " + pair.Key + ", count: " + pair.Value.count + ", time: " + pair.Value.time + ", worstTime: " + pair.Value.worstTime + "\n";

            }
            // Reporting ends the session, so SetActiveFlag(true) must be called again before new
            // data is collected.
            actFlag = false;
            System.IO.File.WriteAllText(fileName, value);
            LogMgr.Instance.Debug("finish profile!");
            // Data is cleared only after WriteAllText returns; if the write throws, the map is
            // kept but profiling stays off.
            profileMap.Clear();
            return value;
        }


        public static String LogToConsole()
        {
            String value = "time profile\n";
            foreach (KeyValuePair<string, ProfileData> pair in profileMap)
            {
                value = value + "name: " + pair.Key + ", count: " + pair.Value.count + ", time: " + pair.Value.time + ", worstTime: " + pair.Value.worstTime + "\n";

            }
            actFlag = false;
            Console.WriteLine(value);
            profileMap.Clear();
            return value;
        }

    }

}
