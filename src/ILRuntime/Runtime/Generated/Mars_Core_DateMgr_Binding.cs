/*
 * Binds Mars.Core.DateMgr for the ILRuntime interpreter. Register looks up each public method by
 * name and exact parameter types and installs a redirection that calls the CLR method directly.
 * The overloads of GetLocalDay, GetTime, GetTimeDesc and GetDayOfWeek each get their own handler.
 * It also installs getter and setter delegates for the static Game and Local fields. Each
 * redirection takes its arguments off the interpreter stack starting from the top slot, then
 * writes its return value into the lowest argument slot.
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
    unsafe partial class Mars_Core_DateMgr_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            MethodBase method;
            FieldInfo field;
            Type[] args;
            Type type = typeof(Mars.Core.DateMgr);
            // An empty args array selects the parameterless overload; get_Now is the getter method
            // behind the Now property.
            args = new Type[]{};
            method = type.GetMethod("get_Now", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Now_0);
            args = new Type[]{typeof(System.Int64), typeof(System.Int64)};
            method = type.GetMethod("IsSameDay", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, IsSameDay_1);
            args = new Type[]{};
            method = type.GetMethod("GetLocalDay", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetLocalDay_2);
            args = new Type[]{};
            method = type.GetMethod("GetLocalWeek", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetLocalWeek_3);
            // This has the same name as an earlier registration but takes one Int64 parameter, so
            // GetMethod resolves the other GetLocalDay overload. That overload needs its own
            // handler, GetLocalDay_4.
            args = new Type[]{typeof(System.Int64)};
            method = type.GetMethod("GetLocalDay", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetLocalDay_4);
            args = new Type[]{typeof(System.Int64)};
            method = type.GetMethod("GetHourStartTime", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetHourStartTime_5);
            args = new Type[]{typeof(System.Int64)};
            method = type.GetMethod("GetHourOfDay", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetHourOfDay_6);
            args = new Type[]{typeof(System.Int64), typeof(System.String)};
            method = type.GetMethod("GetTimeDesc", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetTimeDesc_7);
            args = new Type[]{typeof(System.Int64)};
            method = type.GetMethod("GetDate", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetDate_8);
            args = new Type[]{typeof(System.DateTime)};
            method = type.GetMethod("GetTime", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetTime_9);
            args = new Type[]{};
            method = type.GetMethod("GetDayStartTime", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetDayStartTime_10);
            args = new Type[]{typeof(System.Int32), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("GetTodayTime", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetTodayTime_11);
            args = new Type[]{};
            method = type.GetMethod("GetDayOfWeek", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetDayOfWeek_12);
            args = new Type[]{typeof(System.Int64)};
            method = type.GetMethod("GetDayOfWeek", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetDayOfWeek_13);
            args = new Type[]{};
            method = type.GetMethod("GetWeekStartTime", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetWeekStartTime_14);
            // This (string, string) GetTime overload is separate from the (DateTime) one bound to
            // GetTime_9. The numbered suffix keeps each handler name unique across overloads.
            args = new Type[]{typeof(System.String), typeof(System.String)};
            method = type.GetMethod("GetTime", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetTime_15);
            args = new Type[]{typeof(System.String)};
            method = type.GetMethod("GetTimeDesc", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetTimeDesc_16);
            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("SetShiftTimeValue", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetShiftTimeValue_17);
            args = new Type[]{typeof(System.Int32), typeof(System.Int64)};
            method = type.GetMethod("SetTimeScale", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetTimeScale_18);

            // Fields are looked up with the same flags, so Game and Local must be public fields
            // declared on DateMgr itself; the accessors below treat them as static.
            field = type.GetField("Game", flag);
            app.RegisterCLRFieldGetter(field, get_Game_0);
            app.RegisterCLRFieldSetter(field, set_Game_0);
            field = type.GetField("Local", flag);
            app.RegisterCLRFieldGetter(field, get_Local_1);
            app.RegisterCLRFieldSetter(field, set_Local_1);

        }


        /// <summary>
        /// Handles the one-string GetTimeDesc overload, which is an instance method. The
        /// interpreter pushes the DateMgr instance first and the format string after it, so the
        /// call takes up two slots.
        /// </summary>
        static StackObject* GetTimeDesc_16(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The result overwrites the instance slot at esp-2, leaving the stack one slot below
            // where the inputs ended. For example, with esp at slot 10, the instance is at 8, the
            // format at 9, and the returned string is written to 8.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            // The top slot holds the last argument, timeFormat. Freeing the slot releases its
            // reference once the value has been copied out.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.String timeFormat = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            // The instance sits beneath its argument at esp-2 and is cast to DateMgr before the
            // call.
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.GetTimeDesc(timeFormat);

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }



        /// <summary>
        /// Static field accessors ignore o, which only matters for instance fields. Setting Game or
        /// Local replaces the shared DateMgr seen by both interpreted and CLR code.
        /// </summary>
        static object get_Game_0(ref object o)
        {
            return Mars.Core.DateMgr.Game;
        }
        static void set_Game_0(ref object o, object v)
        {
            // The cast accepts null; any value that is not a DateMgr throws InvalidCastException.
            Mars.Core.DateMgr.Game = (Mars.Core.DateMgr)v;
        }
        static object get_Local_1(ref object o)
        {
            return Mars.Core.DateMgr.Local;
        }
        static void set_Local_1(ref object o, object v)
        {
            Mars.Core.DateMgr.Local = (Mars.Core.DateMgr)v;
        }

    }
}
