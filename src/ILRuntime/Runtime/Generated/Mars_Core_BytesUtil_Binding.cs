/*
 * Routes interpreted calls of the static BytesUtil.EscapeBom(string, byte[]) straight to the CLR
 * method. The handler reads both arguments off the interpreter stack, makes the call and pushes
 * the result back onto the stack. Register resolves that exact overload by its parameter types and
 * installs EscapeBom_0 as its redirection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using ILRuntime.Reflection;
using ILRuntime.CLR.Utils;

namespace ILRuntime.Runtime.Generated
{
    unsafe class Mars_Core_BytesUtil_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            MethodBase method;
            Type[] args;
            Type type = typeof(Mars.Core.BytesUtil);
            args = new Type[]{typeof(System.String), typeof(System.Byte[])};
            method = type.GetMethod("EscapeBom", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, EscapeBom_0);

        }


        static StackObject* EscapeBom_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The two arguments fill the top two slots, so the result is written at esp-2, where
            // the first argument sat; this pops both arguments in one step.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            // The last argument, the byte array, is on top at esp-1. Each slot is freed as soon as
            // its value has been read out.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Byte[] b = (System.Byte[])typeof(System.Byte[]).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // The first argument, the string, sits one slot lower at esp-2.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            System.String bom_str = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = Mars.Core.BytesUtil.EscapeBom(bom_str, b);

            // PushObject stores the result at __ret and returns the new stack top for the
            // interpreter to continue from.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }



    }
}
