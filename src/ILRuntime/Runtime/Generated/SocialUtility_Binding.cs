/*
 * Binds the static getter SocialUtility.Initialized for the interpreter. It takes no arguments, so
 * the result slot is the current stack top (esp - 0), and the bool is pushed there so the caller
 * finds exactly one value.
 */
namespace ILRuntime.Runtime.Generated {
    internal partial class SocialUtility_Binding {
        private static unsafe ILRuntime.Runtime.Stack.StackObject* get_Initialized_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);
            bool result = SocialUtility.Initialized;
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(ret, __mStack, result, false);
        }
    }
}
