/*
 * Collects timing statistics around calls. Begin stores the current TickMgr.Now. End measures the
 * elapsed value and adds it to an overall count, total and maximum, and logs a warning when one
 * call reaches the threshold. When detail tracking is on, End also keeps the same figures per
 * type-and-method name. The report methods sort the per-method entries by one statistic and print
 * the top rows in fixed-width columns, and Merge sums several debuggers into a new one. Only one
 * interval is open at a time, so Begin and End must pair up without nesting.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Linq;

namespace Mars.Core
{
    public class TimeDebugger
    {
        /// <summary>
        /// Count, sum and largest of the measured intervals for one key.
        /// </summary>
        public class StatInfo
        {
            public long max;
            public long times;
            public long total;
            public string key;
            public double aver
            {
                get
                {
                    // Mean interval, or 0 with no samples; a total of 30 over 4 calls gives 7.5,
                    // printed as 7.500.
                    return times == 0 ? 0 : (1.0 * total / times);
                }
            }

            public static string GetTitle()
            {
                // Every column is 10 characters wide and left-aligned, matching ToString; a longer
                // value pushes the later columns to the right.
                return string.Format("{0,-10}{1,-10}{2,-10}{3,-10}{4,-10}", "max", "total", "times", "aver", "key");
            }

            public override string ToString()
            {
                return string.Format("{0,-10}{1,-10}{2,-10}{3,-10}{4}", max.ToString(), total.ToString(), times.ToString(), aver.ToString("f3"), key);
            }
        }
        public string name;
        public long start;
        public long threshold;
        public bool isEnable;
        public bool isDetailEnable;
        public StatInfo statInfo;
        public Dictionary<string, StatInfo> details;
        public TimeDebugger(string name, long threshold, bool isEnable)
        {
            this.name = name;
            this.threshold = threshold;
            statInfo = new StatInfo();
            statInfo.key = "g";
            details = new Dictionary<string, StatInfo>();
            
            // -1 means no interval is open, and End ignores calls while start is -1.
            start = -1;

            this.isEnable = isEnable;
            isDetailEnable = false;
        }
        public void Begin()
        {
            if (!isEnable)
            {
                return;
            }
            start = TickMgr.Now;
        }
        public void End(MethodInfo method)
        {
            if (!isEnable)
            {
                return;
            }
            if (start == -1)
            {
                return;
            }
            var elapsed = (TickMgr.Now - start);
            // Clearing start makes a second End without a new Begin a no-op.
            start = -1;

            // A negative interval is dropped without being counted.
            if (elapsed < 0)
            {
                return;
            }

            if (statInfo.max < elapsed)
            {
                statInfo.max = elapsed;
            }

            statInfo.total += elapsed;

            statInfo.times += 1;

            // Entries are grouped by the type name without its namespace, so same-named types in
            // different namespaces share a row.
            string fullMethodName = method.DeclaringType.Name + "." + method.Name;

            if (elapsed >= threshold)
            {
                LogMgr.Instance.Warning("[TimeDebugger:{0}]The Execution time is too long(methodName:{1}, spend:{2}).", name, fullMethodName, elapsed);
            }

            // The overall statistics and the warning above are kept even when per-method detail is
            // off.
            if (!isDetailEnable)
            {
                return;
            }

            StatInfo info;

            if (!details.TryGetValue(fullMethodName, out info))
            {
                info = new StatInfo();
                info.key = fullMethodName;
                details.Add(fullMethodName, info);
            }

            info.times += 1;

            if (info.max < elapsed)
            {
                info.max = elapsed;
            }

            info.total += elapsed;
        }

        public string GetSimpleDesc()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(StatInfo.GetTitle());
            sb.Append("\n");
            sb.Append(statInfo.ToString());
            return sb.ToString();
        }

        private string BuildDetailDesc(StatInfo[] all, int top)
        {
            StringBuilder sb = new StringBuilder(1024 * 10);
            sb.Append(StatInfo.GetTitle());
            sb.Append("\n");
            // A top of zero or less means 10 rows.
            if(top <= 0)
            {
                top = 10;
            }
            int count = 0;
            foreach(var i in all)
            {
                if (count >= top)
                {
                    break;
                }

                sb.Append(i.ToString());
                sb.Append("\n");
                ++count;
            }
            return sb.ToString();
        }

        public string GetDetailDescByAver(int top = -1)
        {
            var all = details.Values.ToArray();
            // Comparing r to l sorts in descending order, so the largest averages come first.
            Array.Sort(all, (l, r) => r.aver.CompareTo(l.aver));

            return BuildDetailDesc(all, top);
        }

        public string GetDetailDescByTimes(int top = -1)
        {
            var all = details.Values.ToArray();
            Array.Sort(all, (l, r) => r.times.CompareTo(l.times));

            return BuildDetailDesc(all, top);
        }

        public string GetDetailDescByTotal(int top = -1)
        {
            var all = details.Values.ToArray();
            Array.Sort(all, (l, r) => r.total.CompareTo(l.total));

            return BuildDetailDesc(all, top);
        }

        public string GetDetailDescByMax(int top = -1)
        {
            var all = details.Values.ToArray();
            Array.Sort(all, (l, r) => r.max.CompareTo(l.max));

            return BuildDetailDesc(all, top);
        }

        /// <summary>
        /// Builds a fresh, enabled debugger. Maxima take the largest value, totals and counts add
        /// up, and per-method entries with the same key are combined. The overall key is taken from
        /// the last input, and the inputs are not changed.
        /// </summary>
        public static TimeDebugger Merge(TimeDebugger[] tds)
        {
            TimeDebugger td = new TimeDebugger("tmp", 1000000, true);

            foreach (var i in tds)
            {
                if (td.statInfo.max < i.statInfo.max)
                {
                    td.statInfo.max = i.statInfo.max;
                }

                td.statInfo.total += i.statInfo.total;

                td.statInfo.times += i.statInfo.times;

                td.statInfo.key = i.statInfo.key;

                var allKeys = i.details.Keys.ToArray();

                foreach (var j in allKeys)
                {
                    var item = i.details[j];
                    StatInfo dst;

                    if(!td.details.TryGetValue(j, out dst))
                    {
                        dst = new StatInfo();
                        td.details.Add(j, dst);
                    }

                    if (dst.max < item.max)
                    {
                        dst.max = item.max;
                    }
                    dst.total += item.total;
                    dst.times += item.times;
                    dst.key = item.key;
                }
            }

            return td;
        }
    }
}
