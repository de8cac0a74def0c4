/*
 * Lets interpreted code call Invoke on a host System.Action<int>. The int argument is read first,
 * then the delegate below it, and each slot is freed before the host delegate runs.
 */
namespace ILRuntime.Runtime.Generated {
    internal partial class System_Action_1_Int32_Binding {
        private static unsafe ILRuntime.Runtime.Stack.StackObject* Invoke_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr;
            // The delegate sits two slots down, under its argument. Returning that address pops
            // both slots and pushes no result, which fits the void return.
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            int value = (int)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(int), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            System.Action<int> callback = (System.Action<int>)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(System.Action<int>), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            callback.Invoke(value);
            return ret;
        }
    }
}
