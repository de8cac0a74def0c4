/*
 * Binds four UnityBehaviour members for the interpreter: scheduling an Action<object> once or
 * repeatedly, and the two IsScriptInvoking overloads. Each method reads its arguments from the top
 * of the stack downward, last argument first and the instance last, and frees the object slots it
 * has read. Then it calls the host method. The void calls return the instance's slot, so nothing
 * is pushed. The bool queries write 1 or 0 into that slot as an Integer and return one slot above
 * it.
 */
using System;
using System.Collections.Generic;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using ILRuntime.CLR.Utils;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class UnityBehaviour_Binding
    {
        static StackObject* InvokeScript_4(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // Four slots are in use: instance, action, delay and state. The instance is deepest at
            // esp-4, and that slot becomes the new top.
            StackObject* __ret = ILIntepreter.Minus(__esp, 4);

            // The last argument sits on top, so state is read first.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Object @state = (System.Object)typeof(System.Object).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            // The float delay is stored inline in the slot's Value bits. It is reinterpreted
            // through a float pointer instead of being read back as an object.
            System.Single @delay = *(float*)&ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 3);
            System.Action<System.Object> @action = (System.Action<System.Object>)typeof(System.Action<System.Object>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // The instance is read last because it was pushed first.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 4);
            UnityBehaviour instance_of_this_method = (UnityBehaviour)typeof(UnityBehaviour).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            // The host method receives the arguments in declared order, even though they were read
            // in reverse.
            instance_of_this_method.InvokeScript(@action, @delay, @state);

            // No result is written: returning the instance's slot pops all four entries.
            return __ret;
        }

        static StackObject* InvokeScriptRepeating_5(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // Five slots are used: instance, action, delay, repeatRate and state, with the
            // instance at esp-5.
            StackObject* __ret = ILIntepreter.Minus(__esp, 5);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Object @state = (System.Object)typeof(System.Object).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            // repeatRate sits directly under state and, like delay, is read as raw float bits from
            // Value.
            System.Single @repeatRate = *(float*)&ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 3);
            System.Single @delay = *(float*)&ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 4);
            System.Action<System.Object> @action = (System.Action<System.Object>)typeof(System.Action<System.Object>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 5);
            UnityBehaviour instance_of_this_method = (UnityBehaviour)typeof(UnityBehaviour).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            // The two floats are passed as delay and then repeatRate, the reverse of the order
            // they were read from the stack.
            instance_of_this_method.InvokeScriptRepeating(@action, @delay, @repeatRate, @state);

            return __ret;
        }

        static StackObject* IsScriptInvoking_6(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // This overload takes the instance and one action, so the result goes two slots down,
            // where the instance was.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Action<System.Object> @action = (System.Action<System.Object>)typeof(System.Action<System.Object>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            UnityBehaviour instance_of_this_method = (UnityBehaviour)typeof(UnityBehaviour).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            // The answer comes straight from the host method for this specific action.
            var result_of_this_method = instance_of_this_method.IsScriptInvoking(@action);

            __ret->ObjectType = ObjectTypes.Integer;
            __ret->Value = result_of_this_method ? 1 : 0;
            return __ret + 1;
        }

        static StackObject* IsScriptInvoking_7(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // In the parameterless overload the instance is the only slot, so its slot receives
            // the result.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            UnityBehaviour instance_of_this_method = (UnityBehaviour)typeof(UnityBehaviour).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            // Unlike the other overload, this query passes no action to the host method.
            var result_of_this_method = instance_of_this_method.IsScriptInvoking();

            __ret->ObjectType = ObjectTypes.Integer;
            __ret->Value = result_of_this_method ? 1 : 0;
            return __ret + 1;
        }
    }
}
