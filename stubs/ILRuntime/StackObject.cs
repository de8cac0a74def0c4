// Stand-in for ILRuntime's StackObject and ObjectTypes (v1.4 layout: ObjectType, Value, ValueLow; a long or double spans Value and ValueLow).
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ILRuntime.Runtime.Enviorment;

namespace ILRuntime.Runtime.Stack
{
    public enum ObjectTypes
    {
        Null,
        Integer,
        Long,
        Float,
        Double,
        ValueTypeObjectReference,
        ValueTypeDescriptor,
        Object,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct StackObject
    {
        public ObjectTypes ObjectType;
        public int Value;
        public int ValueLow;

        // Integer, Long, Float and Double give int, long, float and double; Object gives the managed
        // stack's entry at Value; a value type reference is read back by its binder.
        public static unsafe object ToObject(StackObject* esp, AppDomain appdomain, IList<object> mStack)
        {
            switch (esp->ObjectType)
            {
                case ObjectTypes.Integer:
                    return esp->Value;
                case ObjectTypes.Long:
                    return *(long*)&esp->Value;
                case ObjectTypes.Float:
                    return *(float*)&esp->Value;
                case ObjectTypes.Double:
                    return *(double*)&esp->Value;
                case ObjectTypes.Object:
                    return mStack[esp->Value];
                case ObjectTypes.ValueTypeObjectReference:
                    StackObject* dst = (StackObject*)*(long*)&esp->Value;
                    return appdomain.ValueTypeBinderList[dst->Value].ToObject(dst, mStack);
                default:
                    return null;
            }
        }
    }
}
