/*
 * Binds the Touch.position getter for the interpreter. It pops the Touch struct, which comes back
 * as a boxed object, and pushes its position into the slot the instance held.
 */
using System;

namespace ILRuntime.Runtime.Generated
{
    internal partial class UnityEngine_Touch_Binding
    {
        private static unsafe ILRuntime.Runtime.Stack.StackObject * get_position_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject * __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject * thisPointer , result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            thisPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // Touch is a struct, so the cast unboxes it into a local copy before the property is
            // read.
            UnityEngine.Touch instance = ( UnityEngine.Touch )( ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(UnityEngine.Touch), ILRuntime.Runtime.Stack.StackObject.ToObject(thisPointer, domain, __mStack)) );
            __intp.Free(thisPointer);
            // PushObject writes position over the instance slot and returns the slot after it, so
            // one value is left.
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(result, __mStack, instance.position);
        }
    }
}
