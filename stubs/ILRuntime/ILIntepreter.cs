// Stand-in for ILRuntime's ILIntepreter (the stack helpers the CLR bindings call) and ILTypeInstance (a script object).
using System;
using System.Collections.Generic;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Stack;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

namespace ILRuntime.Runtime.Intepreter
{
    public unsafe class ILIntepreter
    {
        readonly IList<object> mStack;

        internal ILIntepreter(AppDomain domain, IList<object> mStack)
        {
            AppDomain = domain;
            this.mStack = mStack;
        }

        public AppDomain AppDomain { get; private set; }

        public static StackObject* Minus(StackObject* a, int b)
        {
            return a - b;
        }

        // Writes obj at esp and returns the slot after it. Primitives go in as values (bool, char and the
        // integers up to 32 bits as Integer, 64-bit ones as Long, Float, Double); null as Null; anything
        // else, and everything when isBox, as Object, an index into mStack.
        public static StackObject* PushObject(StackObject* esp, IList<object> mStack, object obj, bool isBox = false)
        {
            esp->Value = 0;
            esp->ValueLow = 0;
            if (obj == null)
                esp->ObjectType = ObjectTypes.Null;
            else if (isBox || !obj.GetType().IsPrimitive)
            {
                esp->ObjectType = ObjectTypes.Object;
                esp->Value = mStack.Count;
                mStack.Add(obj);
            }
            else if (obj is long || obj is ulong)
            {
                esp->ObjectType = ObjectTypes.Long;
                *(long*)&esp->Value = obj is long ? (long)obj : (long)(ulong)obj;
            }
            else if (obj is float)
            {
                esp->ObjectType = ObjectTypes.Float;
                *(float*)&esp->Value = (float)obj;
            }
            else if (obj is double)
            {
                esp->ObjectType = ObjectTypes.Double;
                *(double*)&esp->Value = (double)obj;
            }
            else
            {
                esp->ObjectType = ObjectTypes.Integer;
                esp->Value = obj is bool ? ((bool)obj ? 1 : 0) : obj is uint ? (int)(uint)obj : Convert.ToInt32(obj);
            }
            return esp + 1;
        }

        // Clears the slot; an object on top of the managed stack is popped from it.
        public void Free(StackObject* esp)
        {
            if (esp->ObjectType == ObjectTypes.Object && esp->Value == mStack.Count - 1)
                mStack.RemoveAt(esp->Value);
            esp->ObjectType = ObjectTypes.Null;
            esp->Value = 0;
            esp->ValueLow = 0;
        }
    }

    // A script object. CLRInstance is what it is to CLR code: the object of a registered adaptor when its
    // type derives from the adaptor's base type, else the script object itself.
    public class ILTypeInstance
    {
        internal readonly object Target;

        internal ILTypeInstance(ILType type, object target)
        {
            Type = type;
            Target = target;
            CLRInstance = target;
            foreach (KeyValuePair<System.Type, CrossBindingAdaptor> a in type.AppDomain.CrossBindingAdaptors)
            {
                if (a.Key.IsInstanceOfType(target))
                {
                    CLRInstance = a.Value.CreateCLRInstance(type.AppDomain, this);
                    break;
                }
            }
        }

        public ILType Type { get; private set; }
        public object CLRInstance { get; private set; }
    }
}
