/*
 * Queues actions from any thread and runs them later, in arrival order, on whichever thread calls
 * OnFrame. Schedulerex plugs this queue into the network layer's scheduler.
 */
using System;
using System.Collections.Generic;

public static class MainLooper
{
    static Queue<Action> actionList = new Queue<Action>();

    public static void OnFrame()
    {
        if (actionList.Count == 0)
            return;
        // Actions run while the lock is held. Execute calls from other threads wait until the
        // queue is drained, and actions queued by a running action on this thread run in the same
        // pass.
        lock (actionList)
        {
            while (actionList.Count > 0)
            {
                var action = actionList.Dequeue();
                // Null entries are skipped rather than invoked.
                if (action == null)
                    continue;
                // An exception is logged, and the remaining actions still run.
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Mars.Core.LogMgr.Instance.Exception(e);
                }
            }
        }
    }

    public static void Execute(Action action)
    {
        lock (actionList)
        {
            actionList.Enqueue(action);
        }
    }
    /// <summary>
    /// Routes the network scheduler's work onto the queue so that it runs at the next OnFrame.
    /// </summary>
    public class Schedulerex : Mars.Core.Network.Scheduler {
            public override void Do (Action a)
            {
                MainLooper.Execute(a);
            }
    }
}
