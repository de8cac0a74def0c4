using System;

namespace ILRuntime.Runtime.Generated
{
    internal partial class UnityEngine_Time_Binding
    {
        private static unsafe ILRuntime.Runtime.Stack.StackObject * get_deltaTime_0(ILRuntime.Runtime.Intepreter.ILIntepreter extern_context, ILRuntime.Runtime.Stack.StackObject * extern_shadow_stack_pointer, System.Collections.Generic.IList<object> extern_object_managed_stacks, ILRuntime.CLR.Method.CLRMethod extern_parameter, bool isNewObj)
        {
            ILRuntime.Runtime.Stack.StackObject * result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 0);
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(result, extern_object_managed_stacks, UnityEngine.Time.deltaTime);
        }

        private static unsafe ILRuntime.Runtime.Stack.StackObject * get_unscaledDeltaTime_1(ILRuntime.Runtime.Intepreter.ILIntepreter extern_context, ILRuntime.Runtime.Stack.StackObject * extern_shadow_stack_pointer, System.Collections.Generic.IList<object> extern_object_managed_stacks, ILRuntime.CLR.Method.CLRMethod extern_parameter, bool isNewObj)
        {
            ILRuntime.Runtime.Stack.StackObject * result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 0);
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(result, extern_object_managed_stacks, UnityEngine.Time.unscaledDeltaTime);
        }

        private static unsafe ILRuntime.Runtime.Stack.StackObject * get_realtimeSinceStartup_2(ILRuntime.Runtime.Intepreter.ILIntepreter extern_context, ILRuntime.Runtime.Stack.StackObject * extern_shadow_stack_pointer, System.Collections.Generic.IList<object> extern_object_managed_stacks, ILRuntime.CLR.Method.CLRMethod extern_parameter, bool isNewObj)
        {
            ILRuntime.Runtime.Stack.StackObject * result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 0);
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(result, extern_object_managed_stacks, UnityEngine.Time.realtimeSinceStartup);
        }

        private static unsafe ILRuntime.Runtime.Stack.StackObject * get_frameCount_3(ILRuntime.Runtime.Intepreter.ILIntepreter extern_context, ILRuntime.Runtime.Stack.StackObject * extern_shadow_stack_pointer, System.Collections.Generic.IList<object> extern_object_managed_stacks, ILRuntime.CLR.Method.CLRMethod extern_parameter, bool isNewObj)
        {
            ILRuntime.Runtime.Stack.StackObject * result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 0);
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(result, extern_object_managed_stacks, UnityEngine.Time.frameCount);
        }

        private static unsafe ILRuntime.Runtime.Stack.StackObject * get_time_4(ILRuntime.Runtime.Intepreter.ILIntepreter extern_context, ILRuntime.Runtime.Stack.StackObject * extern_shadow_stack_pointer, System.Collections.Generic.IList<object> extern_object_managed_stacks, ILRuntime.CLR.Method.CLRMethod extern_parameter, bool isNewObj)
        {
            ILRuntime.Runtime.Stack.StackObject * result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 0);
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(result, extern_object_managed_stacks, UnityEngine.Time.time);
        }
    }
}
