/*
 * Runs one-shot delayed callbacks on whichever thread calls Schedule. SetTimer registers a timer
 * due at its creation time plus its delay, storing it both in a dictionary by id and in a list
 * sorted by due time. Schedule runs every timer that is due, earliest first, and drops it, while
 * DeleteTimer cancels a pending one. All three lock the dictionary, and callbacks run inside that
 * lock. Every callback is timed by one shared TimeDebugger.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Threading;

namespace Mars.Core
{
    public class TimerMgr
    {
        /// <summary>
        /// Shared manager whose clock is TickMgr.Now, because no callback is given.
        /// </summary>
        public static TimerMgr Instance = new TimerMgr(null);

        /// <summary>
        /// Id 0 is never issued by BuildTimerId, so it can stand for no timer.
        /// </summary>
        public const int INVALID_TIMER = 0;

        public class IntTimer
        {
            public int timerId;
            public string timerName;
            public long crTime;
            public long delay;
            public TimerCallback onTimer;
            public object state;
            public TimeDebugger timeDebugger;
            public bool isDisposed;

            /// <summary>
            /// Due time; SetTimer rejects negative delays, so it is never before crTime.
            /// </summary>
            public long nextTime
            {
                get
                {
                    return crTime + delay;
                }
            }

            /// <summary>
            /// Exceptions from the callback are logged and swallowed, so one failing timer does not
            /// stop Schedule from running the rest.
            /// </summary>
            public void OnTimer()
            {
                if (onTimer != null)
                {
                    timeDebugger.Begin();
                    try
                    {
                        onTimer(state);
                    }
                    catch (Exception e)
                    {
                        LogMgr.Instance.Exception(e);
                    }
                    timeDebugger.End(onTimer.Method);
                }
            }
        }

        /// <summary>
        /// Orders timers by due time, then creation time, then id. The id tie-break keeps distinct
        /// timers apart, which SortedList needs because it rejects equal keys.
        /// </summary>
        private class IntComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                IntTimer a = x as IntTimer;
                IntTimer b = y as IntTimer;
                if (a == null)
                {
                    return -1;
                }

                if (b == null)
                {
                    return 1;
                }

                if (a == b)
                {
                    return 0;
                }

                // Each long difference is reduced to -1 or 1 rather than cast to int.
                var diff = a.nextTime - b.nextTime;
                if (diff != 0)
                {
                    return diff > 0 ? 1 : -1;
                }

                diff = a.crTime - b.crTime;
                if (diff != 0)
                {
                    return diff > 0 ? 1 : -1;
                }

                diff = a.timerId - b.timerId;
                if (diff != 0)
                {
                    return diff > 0 ? 1 : -1;
                }

                return 0;
            }
        }

        public int curTimerSeq;

        //默认返回系统微秒
        public Func<long> callback;
        public SortedList schedList;
        public Dictionary<long, IntTimer> timerDic = new Dictionary<long, IntTimer>();
        public TimeDebugger timerDebugger;
        public TimerMgr(Func<long> callback = null)
        {
            this.callback = callback;
            schedList = new SortedList(new IntComparer());
            timerDic = new Dictionary<long, IntTimer>();
            timerDebugger = new TimeDebugger("timer", 1000, true);
        }

        /// <summary>
        /// Virtual, so a subclass can supply another clock; a callback, when set, takes precedence
        /// over TickMgr.Now.
        /// </summary>
        public virtual long GetMicroSecond()
        {
            if (callback != null)
            {
                return callback();
            }
            return TickMgr.Now;
        }

        int BuildTimerId()
        {
            curTimerSeq = curTimerSeq + 1;
            // After int.MaxValue the increment wraps to a negative number, and this check restarts
            // the sequence at 1.
            if (curTimerSeq <= 0)
            {
                curTimerSeq = 1;//避免溢出为0
            }
            return curTimerSeq;
        }

        // public instance methods
        /// <summary>
        ///  延迟触发一次回调。
        /// </summary>
        /// <param name="_delay">微秒</param>
        /// <returns>timerId.以后调用DeleteTimer进行取消时会用到。</returns>
        public int SetTimer(string _timerName, long _delay, TimerCallback _onTimer, object _state = null)
        {
            // A delay of 0 makes the timer due at the next Schedule call.
            if (_delay < 0)
            {
                throw new ArgumentException("_delay >= 0");
            }
            if (_onTimer == null)
            {
                throw new ArgumentException("_onTimer != null");
            }
            if (string.IsNullOrEmpty(_timerName))
            {
                _timerName = "unnamed timer";
            }

            lock (timerDic)
            {
                long crTime = GetMicroSecond();
                IntTimer timer = new IntTimer()
                {
                    timerId = BuildTimerId(),
                    timerName = _timerName,
                    crTime = crTime,
                    delay = _delay,
                    isDisposed = false,
                    onTimer = _onTimer,
                    state = _state,
                    timeDebugger = this.timerDebugger,
                };

                timerDic.Add(timer.timerId, timer);
                // The timer is its own key, ordered by IntComparer.
                schedList.Add(timer, timer);
                return timer.timerId;
            }
        }

        public bool GetTimer(int timerId)
        {
            return timerDic.ContainsKey(timerId);
        }

        public void DeleteTimer(int timerId)
        {
            lock (timerDic)
            {
                IntTimer timer = null;
                if (timerDic.TryGetValue(timerId, out timer))
                {
                    timerDic.Remove(timerId);
                    // Marking the timer disposed tells Schedule not to remove it again when a
                    // callback deletes its own timer.
                    schedList.Remove(timer);
                    timer.isDisposed = true;
                }
            }
        }

        public void Schedule()
        {
            // now is read once before the loop, so a timer added by a callback runs in this pass
            // only if its due time is not after this value.
            long now = GetMicroSecond();
            lock (timerDic)
            {
                while (true)
                {
                    if (schedList.Count == 0)
                    {
                        break;
                    }

                    // Index 0 is the earliest due timer; once it is not due, none of the later
                    // ones are.
                    IntTimer timer = (IntTimer)schedList.GetByIndex(0);
                    if (timer.nextTime > now)
                    {
                        break;
                    }

                    schedList.RemoveAt(0);

                    int timerId = timer.timerId;

                    //先OnTimer再去掉timer，避免进入OnTimer之前又进入Schedule导致递归调用及nextTime被重置。
                    timer.OnTimer();
                    // If the callback called DeleteTimer on this timer, it has already left the
                    // dictionary.
                    if(!timer.isDisposed)
                    {
                        timerDic.Remove(timerId);
                    }
                }
            }
        }

        public string OutputAllTimer()
        {
            StringBuilder sb = new StringBuilder();
            lock (timerDic)
            {
                foreach (var i in timerDic)
                {
                    // nextTime is divided by 1000 before DateMgr formats it.
                    sb.Append(string.Format("{0}\t{1}\t{2}\n", i.Key, i.Value.timerName, DateMgr.Local.GetTimeDesc(i.Value.nextTime / 1000, "yyyyMMddHHmmss")));
                }
            }
            return sb.ToString();
        }
    }
}
