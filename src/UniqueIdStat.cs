/*
 * Gives each instance of a subclass a sequential id and, while IsEnabled is set, counts live
 * instances per concrete type: the constructor adds one and the finalizer subtracts one. Output
 * writes those counts to a file and to the log, sorted from lowest to highest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UniqueIdStat
    {
        private static object synObj = new object();
        public  static int gUniqueID = 0;

        public int UniqueID { get; private set; }
        public UniqueIdStat()
        {
            // The lock keeps concurrent constructors from reading the same counter value; ids
            // start at 0.
            lock (synObj)
            {
                UniqueID = gUniqueID++;
            }

            if (UniqueIdStatUtil.IsEnabled) UniqueIdStatUtil.NewObject(this);
        }

        /// <summary>
        /// Counts stay balanced only if IsEnabled has the same value when an object is built and
        /// when it is finalized.
        /// </summary>
        ~UniqueIdStat()
        {
            if (UniqueIdStatUtil.IsEnabled) UniqueIdStatUtil.DeleteObject(this);
        }
    }

    public static class UniqueIdStatUtil
    {
        public static bool IsEnabled = false;

        private static Dictionary<System.Type, int> dic = new Dictionary<System.Type, int>();

        internal static void NewObject(UniqueIdStat ob)
        {
            System.Type t = ob.GetType();

            int count;
            lock (dic)
            {
                if (!dic.TryGetValue(t, out count))
                {
                    dic.Add(t, 1);
                }
                else
                {
                    dic[t] = count + 1;
                }
            }
        }

        internal static void DeleteObject(UniqueIdStat ob)
        {
            System.Type t = ob.GetType();

            int count;
            lock (dic)
            {
                // A type with no recorded construction is left out rather than going negative.
                if (!dic.TryGetValue(t, out count)) return;

                dic[t] = count - 1;
            }
        }

        public static void Output(string fileName)
        {
            // Forces a collection first so unreachable instances become due for finalization.
            GC.Collect();
            lock (dic)
            {
                List<System.Type> list = new List<System.Type>(dic.Keys);
                list.Sort((Type a, Type b) =>
                {
                    int ai = dic[a];
                    int bi = dic[b];
                    return ai.CompareTo(bi);
                 } );
                
                List<string> lines = new List<string>();
                foreach (var t in list)
                {
                    Mars.Core.LogMgr.Instance.Info("{0} {1}",t,dic[t]);
                    lines.Add(string.Format("{0} {1}", t, dic[t]));
                }
                System.IO.File.WriteAllLines(fileName, lines);
            }
        }
    }
