// Stand-in for ILRuntime.CLR.Utils.Extensions.CheckCLRTypes: turns a value read from the stack into the CLR parameter type.
using System;
using ILRuntime.Runtime.Intepreter;

namespace ILRuntime.CLR.Utils
{
    public static class Extensions
    {
        // An Integer read back becomes the bool, enum or narrower integer the type asks for (a Long
        // the ulong), and a script object its CLRInstance; what already fits is returned as it is.
        public static object CheckCLRTypes(this Type pt, object obj)
        {
            if (obj == null || pt.IsInstanceOfType(obj))
                return obj;
            if (obj is ILTypeInstance)
                return ((ILTypeInstance)obj).CLRInstance;
            if (pt.IsEnum)
                return Enum.ToObject(pt, obj);
            if (obj is long && pt == typeof(ulong))
                return (ulong)(long)obj;
            if (!(obj is int))
                return obj;
            int i = (int)obj;
            if (pt == typeof(bool))
                return i != 0;
            if (pt == typeof(byte))
                return (byte)i;
            if (pt == typeof(sbyte))
                return (sbyte)i;
            if (pt == typeof(short))
                return (short)i;
            if (pt == typeof(ushort))
                return (ushort)i;
            if (pt == typeof(char))
                return (char)i;
            if (pt == typeof(uint))
                return (uint)i;
            return obj;
        }
    }
}
