/*
 * Connects four static methods of UCSUtil to the ILRuntime interpreter. Register looks up each
 * method by its exact parameter list and maps it to a redirection function. Each redirection
 * function reads its arguments from the interpreter stack just below __esp, calls the real UCSUtil
 * method, and writes the result back into the slot the first argument occupied. Register has to
 * run on the AppDomain before scripts call these methods for the redirections to apply.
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
    unsafe class UCSUtil_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // Combining Public, NonPublic, Instance and Static with DeclaredOnly lets the lookups
            // match any member declared on UCSUtil itself, but none inherited from a base type.
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(UCSUtil);
            // The argument-type array selects the overload and must match it exactly, so changing
            // a parameter type in UCSUtil means changing this array as well.
            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("SingleNumToWord", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SingleNumToWord_0);
            args = new Type[]{typeof(System.Int64)};
            method = type.GetMethod("GetFormatTime", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetFormatTime_1);
            args = new Type[]{typeof(System.Int64), typeof(System.String)};
            method = type.GetMethod("GetFormatNumber", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetFormatNumber_2);
            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("Convert2ChineseWeekDesc", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Convert2ChineseWeekDesc_3);
        }

        static StackObject* SingleNumToWord_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // With one argument, __ret is __esp minus the argument count, so the returned string
            // replaces that argument's slot.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The Int32 argument is stored inline in the slot, so it is read by reinterpreting the
            // address of the Value field rather than through the managed object list.
            System.Int32 @num = *(int*)&ptr_of_this_method->Value;


            var result_of_this_method = UCSUtil.SingleNumToWord(@num);

            // PushObject stores the result at __ret and returns the new top of stack, from which
            // the interpreter continues.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static StackObject* GetFormatTime_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The long pointer cast reads eight bytes starting at the Value field, which is where
            // the Int64 argument is laid out in the slot.
            System.Int64 @Time = *(long*)&ptr_of_this_method->Value;


            var result_of_this_method = UCSUtil.GetFormatTime(@Time);

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static StackObject* GetFormatNumber_2(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // There are two arguments, so the result will overwrite the slot of num, two below
            // __esp.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            // Arguments are popped last-first, so the topmost slot holds unit, the second
            // parameter.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.String @unit = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // A string lives in the managed object list, so its slot is freed once it has been
            // read.
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            System.Int64 @num = *(long*)&ptr_of_this_method->Value;


            var result_of_this_method = UCSUtil.GetFormatNumber(@num, @unit);

            // The num slot is freed after the call, just before PushObject writes the result over
            // it.
            __intp.Free(ptr_of_this_method);
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static StackObject* Convert2ChineseWeekDesc_3(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Int32 @week = *(int*)&ptr_of_this_method->Value;


            var result_of_this_method = UCSUtil.Convert2ChineseWeekDesc(@week);

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }
    }
}
