/*
 * Wraps a script object that implements IEnumerator<object> in a CLR Adaptor so that native code
 * can step through it. Each Adaptor member finds the script's matching method on its first call,
 * caches the IMethod in a field and then invokes it on the wrapped instance through the AppDomain.
 */
using System;
using System.Collections.Generic;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

// 让脚本里的迭代器(IEnumerator<object>)可以交给 StartCoroutine
public class CoroutineAdapter : CrossBindingAdaptor
{
    public override Type BaseCLRType
    {
        // The interpreter matches this CLR type against a script's base types when it picks this
        // adaptor.
        get { return typeof(IEnumerator<object>); }
    }

    /// <summary>
    /// The interpreter calls this for each script instance that needs a CLR view, so each instance
    /// gets its own Adaptor and its own method cache.
    /// </summary>
    public override object CreateCLRInstance(AppDomain appdomain, ILTypeInstance instance)
    {
        return new Adaptor(appdomain, instance);
    }

    internal class Adaptor : IEnumerator<object>, CrossBindingAdaptorType
    {
        ILTypeInstance instance;
        AppDomain appdomain;
        IMethod mCurrentMethod;
        IMethod mMoveNextMethod;
        IMethod mResetMethod;
        IMethod mDisposeMethod;

        public Adaptor(AppDomain appdomain, ILTypeInstance instance)
        {
            this.appdomain = appdomain;
            this.instance = instance;
        }

        public ILTypeInstance ILInstance { get { return instance; } }

        // 编译器生成的迭代器把接口成员显式实现, 方法名带接口名
        IMethod Find(ref IMethod method, string name, string explicitName)
        {
            if (method == null)
            {
                // The plain name is tried first, then the interface-qualified one. If both miss,
                // the field stays null and the lookup runs again on the next call.
                method = instance.Type.GetMethod(name, 0);
                if (method == null)
                    method = instance.Type.GetMethod(explicitName, 0);
            }
            return method;
        }

        public object Current
        {
            get { return appdomain.Invoke(Find(ref mCurrentMethod, "get_Current", "System.Collections.IEnumerator.get_Current"), instance, null); }
        }

        public bool MoveNext()
        {
            return (bool)appdomain.Invoke(Find(ref mMoveNextMethod, "MoveNext", "System.Collections.IEnumerator.MoveNext"), instance, null);
        }

        public void Reset()
        {
            appdomain.Invoke(Find(ref mResetMethod, "Reset", "System.Collections.IEnumerator.Reset"), instance, null);
        }

        public void Dispose()
        {
            appdomain.Invoke(Find(ref mDisposeMethod, "Dispose", "System.IDisposable.Dispose"), instance, null);
        }
    }
}
