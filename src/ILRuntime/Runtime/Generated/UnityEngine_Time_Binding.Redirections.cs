/*
 * Binds five static UnityEngine.Time getters for the interpreter. None of them take arguments, so
 * each one places its value at the current stack top through PushObject and returns the slot after
 * it. Each call reads the host property at the moment the interpreted code asks for it.
 */
using System;

namespace ILRuntime.Runtime.Generated
{
    internal partial class UnityEngine_Time_Binding
    {
        private static unsafe ILRuntime.Runtime.Stack.StackObject * get_deltaTime_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject * __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            // With no arguments, Minus(__esp, 0) is the top itself, so the result is pushed onto
            // fresh stack space.
            ILRuntime.Runtime.Stack.StackObject * result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(result, __mStack, UnityEngine.Time.deltaTime);
        }

        private static unsafe ILRuntime.Runtime.Stack.StackObject * get_unscaledDeltaTime_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject * __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Stack.StackObject * result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);
            // This has the same shape as deltaTime, reading the unscaled frame delta.
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(result, __mStack, UnityEngine.Time.unscaledDeltaTime);
        }

        private static unsafe ILRuntime.Runtime.Stack.StackObject * get_realtimeSinceStartup_2(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject * __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Stack.StackObject * result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);
            // This has the same shape as the other getters: no arguments, and the float is pushed
            // at the top.
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(result, __mStack, UnityEngine.Time.realtimeSinceStartup);
        }

        private static unsafe ILRuntime.Runtime.Stack.StackObject * get_frameCount_3(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject * __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Stack.StackObject * result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);
            // frameCount is an int, but it is pushed through the same PushObject call as the float
            // getters.
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(result, __mStack, UnityEngine.Time.frameCount);
        }

        private static unsafe ILRuntime.Runtime.Stack.StackObject * get_time_4(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject * __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Stack.StackObject * result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);
            // The time getter also pushes a float at the top, like the getters above.
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(result, __mStack, UnityEngine.Time.time);
        }
    }
}
