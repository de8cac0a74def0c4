// Stand-in for ILRuntime's DelegateManager (v1.4 API): keeps the registered delegate types and delegate convertors.
using System;
using System.Collections.Generic;

namespace ILRuntime.Runtime.Enviorment
{
    public class DelegateManager
    {
        public HashSet<Type> RegisteredDelegateTypes { get; } = new HashSet<Type>();
        public Dictionary<Type, Func<Delegate, Delegate>> DelegateConvertors { get; } = new Dictionary<Type, Func<Delegate, Delegate>>();

        public void RegisterMethodDelegate<T1>() { RegisteredDelegateTypes.Add(typeof(Action<T1>)); }
        public void RegisterMethodDelegate<T1, T2>() { RegisteredDelegateTypes.Add(typeof(Action<T1, T2>)); }
        public void RegisterMethodDelegate<T1, T2, T3>() { RegisteredDelegateTypes.Add(typeof(Action<T1, T2, T3>)); }
        public void RegisterMethodDelegate<T1, T2, T3, T4>() { RegisteredDelegateTypes.Add(typeof(Action<T1, T2, T3, T4>)); }

        public void RegisterFunctionDelegate<TResult>() { RegisteredDelegateTypes.Add(typeof(Func<TResult>)); }
        public void RegisterFunctionDelegate<T1, TResult>() { RegisteredDelegateTypes.Add(typeof(Func<T1, TResult>)); }
        public void RegisterFunctionDelegate<T1, T2, TResult>() { RegisteredDelegateTypes.Add(typeof(Func<T1, T2, TResult>)); }

        // The convertor turns a script delegate (an Action or a Func) into the CLR delegate type T.
        public void RegisterDelegateConvertor<T>(Func<Delegate, Delegate> action)
        {
            DelegateConvertors[typeof(T)] = action;
        }
    }
}
