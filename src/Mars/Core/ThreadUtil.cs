/*
 * Creates named threads with a given priority, either as background threads, which do not keep the
 * process alive, or as foreground threads. The threads are returned unstarted, so callers must
 * call Start themselves. SyncRootUtil.Root is one shared object for code that needs a common lock.
 */
using System.Threading;

namespace Mars.Core
{
    public class SyncRootUtil
    {
        public static readonly object Root = new object();
    }

    public class ThreadUtil
    {
        public static Thread NewBg(string name, ParameterizedThreadStart start, ThreadPriority priority = ThreadPriority.Normal)
        {
            var thread = new Thread(start);
            thread.Priority = priority;
            thread.Name = name;
            thread.IsBackground = true;
            return thread;
        }
        public static Thread NewBg(string name, ThreadStart start, ThreadPriority priority = ThreadPriority.Normal)
        {
            var thread = new Thread(start);
            thread.Priority = priority;
            thread.Name = name;
            thread.IsBackground = true;
            return thread;
        }

        public static Thread New(string name, ParameterizedThreadStart start, ThreadPriority priority = ThreadPriority.Normal)
        {
            var thread = new Thread(start);
            thread.Priority = priority;
            thread.Name = name;
            thread.IsBackground = false;
            return thread;
        }

        public static Thread New(string name, ThreadStart start, ThreadPriority priority = ThreadPriority.Normal)
        {
            var thread = new Thread(start);
            thread.Priority = priority;
            thread.Name = name;
            thread.IsBackground = false;
            return thread;
        }

        public static void SetBg(Thread thread, bool isBg)
        {
            thread.IsBackground = isBg;
        }
    }
}
