// Stand-in for ILRuntime's type system (IType, ILType for script types, CLRType for CLR types), over System.Type.
using System;
using System.Reflection;
using ILRuntime.CLR.Method;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

namespace ILRuntime.CLR.TypeSystem
{
    public interface IType
    {
        Type TypeForCLR { get; }
        AppDomain AppDomain { get; }
        IMethod GetMethod(string name, int paramCount, bool declaredOnly = false);
    }

    public class ILType : IType
    {
        /// <summary>
        /// Unlike ILRuntime, whose script types take their methods from the loaded script assembly,
        /// this wraps a CLR Type and finds methods on it by reflection.
        /// </summary>
        internal ILType(Type type, AppDomain domain)
        {
            TypeForCLR = type;
            AppDomain = domain;
        }

        public Type TypeForCLR { get; private set; }
        public AppDomain AppDomain { get; private set; }

        public IMethod GetMethod(string name, int paramCount, bool declaredOnly = false)
        {
            MethodBase m = CLRType.FindMethod(TypeForCLR, name, paramCount, declaredOnly);
            return m == null ? null : new ILMethod(m);
        }
    }

    public class CLRType : IType
    {
        internal CLRType(Type type, AppDomain domain)
        {
            TypeForCLR = type;
            AppDomain = domain;
        }

        public Type TypeForCLR { get; private set; }
        public AppDomain AppDomain { get; private set; }

        // ".ctor" names a constructor.
        public IMethod GetMethod(string name, int paramCount, bool declaredOnly = false)
        {
            MethodBase m = FindMethod(TypeForCLR, name, paramCount, declaredOnly);
            return m == null ? null : new CLRMethod(m);
        }

        internal static MethodBase FindMethod(Type type, string name, int paramCount, bool declaredOnly)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            if (declaredOnly)
                flags |= BindingFlags.DeclaredOnly;
            MethodBase[] methods = name == ".ctor" ? (MethodBase[])type.GetConstructors(flags & ~BindingFlags.Static) : type.GetMethods(flags);
            foreach (MethodBase m in methods)
            {
                if (m.Name == name && m.GetParameters().Length == paramCount)
                    return m;
            }
            return null;
        }
    }
}
