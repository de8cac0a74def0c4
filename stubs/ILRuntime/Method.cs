// Stand-in for ILRuntime's methods (IMethod, ILMethod for script methods, CLRMethod for CLR methods), over System.Reflection.MethodBase.
using System.Reflection;

namespace ILRuntime.CLR.Method
{
    public interface IMethod
    {
        bool IsStatic { get; }
    }

    public class ILMethod : IMethod
    {
        internal readonly MethodBase Method;

        internal ILMethod(MethodBase method)
        {
            Method = method;
        }

        public bool IsStatic { get { return Method.IsStatic; } }
    }

    public class CLRMethod : IMethod
    {
        internal readonly MethodBase Method;

        internal CLRMethod(MethodBase method)
        {
            Method = method;
        }

        public bool IsStatic { get { return Method.IsStatic; } }
    }
}
