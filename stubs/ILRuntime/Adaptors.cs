// Stand-in for ILRuntime's CrossBindingAdaptor, CrossBindingAdaptorType and ValueTypeBinder (v1.4 API shape).
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Enviorment
{
    // An adaptor lets a script object serve as the CLR type BaseCLRType: a script object of a type that
    // derives from it gets CreateCLRInstance's object as its ILTypeInstance.CLRInstance.
    public abstract class CrossBindingAdaptor
    {
        public abstract Type BaseCLRType { get; }
        public abstract object CreateCLRInstance(AppDomain appdomain, ILTypeInstance instance);
    }

    public interface CrossBindingAdaptorType
    {
        ILTypeInstance ILInstance { get; }
    }

    public abstract unsafe class ValueTypeBinder
    {
        internal abstract int FieldCount { get; }
        internal abstract void CopyToStack(object ins, StackObject* ptr, IList<object> mStack);
        internal abstract object ToObject(StackObject* ptr, IList<object> mStack);
    }

    // ptr is the value's descriptor; field i (in declaration order) is at ILIntepreter.Minus(ptr, i + 1).
    public abstract unsafe class ValueTypeBinder<T> : ValueTypeBinder where T : struct
    {
        public abstract void CopyValueTypeToStack(ref T ins, StackObject* ptr, IList<object> mStack);
        public abstract void AssignFromStack(ref T ins, StackObject* ptr, IList<object> mStack);

        internal override int FieldCount
        {
            get { return typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Length; }
        }

        internal override void CopyToStack(object ins, StackObject* ptr, IList<object> mStack)
        {
            T value = (T)ins;
            CopyValueTypeToStack(ref value, ptr, mStack);
        }

        internal override object ToObject(StackObject* ptr, IList<object> mStack)
        {
            T value = default(T);
            AssignFromStack(ref value, ptr, mStack);
            return value;
        }
    }
}
