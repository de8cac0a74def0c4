/*
 * Connects instance members of UnityBehaviour to the ILRuntime interpreter: the Instance getter,
 * Cleanup, two CancelInvokeScript overloads, InvokeScript, InvokeScriptRepeating, two
 * IsScriptInvoking overloads, and Init. Register tells overloads apart only by their argument-type
 * arrays, so each array must match its overload exactly. The redirection functions follow one
 * pattern: pop the arguments from the top of the stack down to the instance, converting and
 * freeing each slot, call the real method, then write any result at __ret, the slot the instance
 * occupied.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using ILRuntime.Reflection;
using ILRuntime.CLR.Utils;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class UnityBehaviour_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(UnityBehaviour);
            args = new Type[]{};
            method = type.GetMethod("get_Instance", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Instance_0);
            args = new Type[]{};
            method = type.GetMethod("Cleanup", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Cleanup_1);
            args = new Type[]{};
            method = type.GetMethod("CancelInvokeScript", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, CancelInvokeScript_2);
            // This overload differs from the one registered just before it only by its single
            // Action<Object> parameter.
            args = new Type[]{typeof(System.Action<System.Object>)};
            method = type.GetMethod("CancelInvokeScript", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, CancelInvokeScript_3);
            // The lookup depends on parameter order: an Action<Object>, then a Single, then an
            // Object.
            args = new Type[]{typeof(System.Action<System.Object>), typeof(System.Single), typeof(System.Object)};
            method = type.GetMethod("InvokeScript", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, InvokeScript_4);
            // InvokeScriptRepeating is found by an Action<Object>, two Single values and an
            // Object, in that order.
            args = new Type[]{typeof(System.Action<System.Object>), typeof(System.Single), typeof(System.Single), typeof(System.Object)};
            method = type.GetMethod("InvokeScriptRepeating", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, InvokeScriptRepeating_5);
            args = new Type[]{typeof(System.Action<System.Object>)};
            method = type.GetMethod("IsScriptInvoking", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, IsScriptInvoking_6);
            args = new Type[]{};
            method = type.GetMethod("IsScriptInvoking", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, IsScriptInvoking_7);
            args = new Type[]{typeof(System.Object)};
            method = type.GetMethod("Init", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Init_8);
        }

        static StackObject* get_Instance_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // A property getter has the instance as its only stack slot, so the result is written
            // back into that slot.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            UnityBehaviour instance_of_this_method = (UnityBehaviour)typeof(UnityBehaviour).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.Instance;

            object obj_result_of_this_method = result_of_this_method;
            // When the value is an adaptor that wraps a script object, the wrapped ILInstance is
            // pushed instead, so script code receives its own object rather than the adaptor.
            if(obj_result_of_this_method is CrossBindingAdaptorType)
            {
                return ILIntepreter.PushObject(__ret, __mStack, ((CrossBindingAdaptorType)obj_result_of_this_method).ILInstance, true);
            }
            // Any other value, including null, is pushed unchanged.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, true);
        }

        static StackObject* Cleanup_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            UnityBehaviour instance_of_this_method = (UnityBehaviour)typeof(UnityBehaviour).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            instance_of_this_method.Cleanup();

            // Cleanup returns nothing, so __ret is returned without a value being written.
            return __ret;
        }

        static StackObject* CancelInvokeScript_2(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            UnityBehaviour instance_of_this_method = (UnityBehaviour)typeof(UnityBehaviour).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            instance_of_this_method.CancelInvokeScript();

            return __ret;
        }

        static StackObject* CancelInvokeScript_3(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The instance plus one argument means __ret is two slots down, where the instance
            // sits.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            // The callback is in the topmost slot, so it is read before the instance beneath it.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Action<System.Object> @callback = (System.Action<System.Object>)typeof(System.Action<System.Object>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // The instance is read second, from the deepest slot used by this call.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            UnityBehaviour instance_of_this_method = (UnityBehaviour)typeof(UnityBehaviour).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            instance_of_this_method.CancelInvokeScript(@callback);

            return __ret;
        }

        static StackObject* Init_8(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The target type is System.Object, so a value of any type is accepted for args.
            System.Object @args = (System.Object)typeof(System.Object).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            UnityBehaviour instance_of_this_method = (UnityBehaviour)typeof(UnityBehaviour).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            instance_of_this_method.Init(@args);

            return __ret;
        }
    }
}
