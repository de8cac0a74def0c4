// Stand-in for UnityEngine.MonoBehaviour and Coroutine: script components with delayed calls by method name and coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Coroutine
    {
        internal readonly IEnumerator routine;

        internal Coroutine(IEnumerator routine) { this.routine = routine; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal class Invocation
        {
            public string method;
            public float due;
            public float repeatRate;
        }

        internal bool awoken;
        internal bool started;
        internal readonly List<Invocation> invocations = new List<Invocation>();
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        // The method, private ones of base classes included, runs in the first frame at least
        // time seconds on.
        public void Invoke(string methodName, float time)
        {
            invocations.Add(new Invocation { method = methodName, due = Time.time + time, repeatRate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invocations.Add(new Invocation { method = methodName, due = Time.time + time, repeatRate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            invocations.RemoveAll(i => i.method == methodName);
        }

        // Runs the routine to its first yield now, then one step a frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            EngineHost.Step(this, coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            coroutines.Remove(routine);
        }
    }
}
