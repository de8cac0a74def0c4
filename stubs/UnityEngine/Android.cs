// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: no Java device here, so calls do nothing and return the default.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Stand-in only, for the tests: the static calls made, each as the method name and its arguments.
        internal readonly List<object[]> calls = new List<object[]>();

        public AndroidJavaObject(string className, params object[] args) { }

        public void CallStatic(string methodName, params object[] args) { calls.Add(new object[] { methodName, args }); }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }

        public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
