using System;

namespace ILRuntime.Runtime.Generated
{
    internal partial class UnityEngine_Touch_Binding
    {
        private static unsafe ILRuntime.Runtime.Stack.StackObject * get_position_0(ILRuntime.Runtime.Intepreter.ILIntepreter extern_context, ILRuntime.Runtime.Stack.StackObject * extern_shadow_stack_pointer, System.Collections.Generic.IList<object> extern_object_managed_stacks, ILRuntime.CLR.Method.CLRMethod extern_parameter, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = extern_context.AppDomain;
            ILRuntime.Runtime.Stack.StackObject * thisPointer , result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 1);
            thisPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 1);
            UnityEngine.Touch instance = ( UnityEngine.Touch )( ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(UnityEngine.Touch), ILRuntime.Runtime.Stack.StackObject.ToObject(thisPointer, domain, extern_object_managed_stacks)) );
            extern_context.Free(thisPointer);
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(result, extern_object_managed_stacks, instance.position);
        }
    }
}
