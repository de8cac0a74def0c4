/*
 * Lets interpreted scripts call Mars.Core.DateMgr members directly. Each static method has the
 * shape of an ILRuntime CLR redirection and receives the interpreter's stack pointer with the
 * instance and the arguments already pushed. It reads them back from the top down, calls the
 * DateMgr member and leaves any result on the stack. Arguments pushed in call order put the
 * instance deepest and the last parameter at __esp minus one. The result is written over the
 * instance slot, so the stack loses one slot per argument plus the instance, and gains one back
 * only when a value is returned.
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
        /// <summary>
        /// Property getter with no parameters. The only slot is the instance, so __ret and the
        /// instance slot are the same address. The long result replaces the instance and the stack
        /// depth ends where it began.
        /// </summary>
        static StackObject* get_Now_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // ToObject reads the slot, looking object values up in __mStack, and CheckCLRTypes
            // turns that value into the CLR DateMgr that the call needs.
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // Free is called only on slots read as objects, which releases their __mStack entry.
            // Slots read as raw int or long values are never freed.
            __intp.Free(ptr_of_this_method);


            // Every slot is read before this call because __ret is the same slot as the instance,
            // and writing the result earlier would overwrite it.
            var result_of_this_method = instance_of_this_method.Now;

            // A long takes eight bytes starting at Value, so the tag is set to Long and the value
            // is written through a long pointer rather than into the int field.
            __ret->ObjectType = ObjectTypes.Long;
            *(long*)&__ret->Value = result_of_this_method;
            // Returning one past __ret leaves exactly the result on top of the stack.
            return __ret + 1;
        }

        /// <summary>
        /// Three slots, matching the call IsSameDay(time1, time2): the instance at __esp minus
        /// three, time1 at minus two and time2 at minus one.
        /// </summary>
        static StackObject* IsSameDay_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // For example, with __esp at E the result lands at E-3 and E-2 is returned, so the
            // three pushed slots collapse into one bool.
            StackObject* __ret = ILIntepreter.Minus(__esp, 3);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // Int64 arguments are read in place from the eight bytes at Value, with no Free.
            System.Int64 @time2 = *(long*)&ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            System.Int64 @time1 = *(long*)&ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 3);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.IsSameDay(@time1, @time2);

            __ret->ObjectType = ObjectTypes.Integer;
            // A bool goes back as an Integer slot holding 1 for true and 0 for false.
            __ret->Value = result_of_this_method ? 1 : 0;
            return __ret + 1;
        }

        /// <summary>
        /// The parameterless GetLocalDay overload. The suffix keeps it apart from GetLocalDay_4,
        /// the overload that takes a time.
        /// </summary>
        static StackObject* GetLocalDay_2(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.GetLocalDay();

            __ret->ObjectType = ObjectTypes.Integer;
            // An int result is stored straight into Value under the Integer tag.
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// Same shape as the parameterless GetLocalDay: the instance goes in and an int comes out.
        /// </summary>
        static StackObject* GetLocalWeek_3(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.GetLocalWeek();

            __ret->ObjectType = ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// The GetLocalDay overload that takes a time. It uses two slots, the long at minus one and
        /// the instance at minus two, so __ret is two below __esp and one slot remains.
        /// </summary>
        static StackObject* GetLocalDay_4(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Int64 @time = *(long*)&ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.GetLocalDay(@time);

            __ret->ObjectType = ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// Takes a long and returns a long. The result uses the same eight-byte layout that the
        /// argument arrived in.
        /// </summary>
        static StackObject* GetHourStartTime_5(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Int64 @time = *(long*)&ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.GetHourStartTime(@time);

            __ret->ObjectType = ObjectTypes.Long;
            *(long*)&__ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// Takes a long and returns an int tagged Integer; the instance sits two slots down.
        /// </summary>
        static StackObject* GetHourOfDay_6(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Int64 @time = *(long*)&ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.GetHourOfDay(@time);

            __ret->ObjectType = ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// timeFormat is the last parameter, so it is read first at __esp minus one, and it is
        /// freed because a string lives in __mStack. time follows at minus two.
        /// </summary>
        static StackObject* GetTimeDesc_7(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 3);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.String @timeFormat = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            System.Int64 @time = *(long*)&ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 3);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.GetTimeDesc(@time, @timeFormat);

            // Strings go back as objects. PushObject writes the result at __ret, keeping the
            // reference in __mStack, and returns the pointer past it, so no tag is set and no +1
            // is added here.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Takes a long and returns its result through PushObject, so the value reaches the script
        /// as an object in __mStack rather than as a primitive slot.
        /// </summary>
        static StackObject* GetDate_8(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Int64 @time = *(long*)&ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.GetDate(@time);

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// The GetTime overload that takes a DateTime. The struct does not fit a primitive slot, so
        /// it is read as an object from __mStack, cast back by CheckCLRTypes and freed like a
        /// reference.
        /// </summary>
        static StackObject* GetTime_9(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.DateTime @date = (System.DateTime)typeof(System.DateTime).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            // This is GetTime(DateTime); the overload taking two strings is GetTime_15.
            var result_of_this_method = instance_of_this_method.GetTime(@date);

            __ret->ObjectType = ObjectTypes.Long;
            *(long*)&__ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// No arguments and a long result, with the same layout as get_Now_0.
        /// </summary>
        static StackObject* GetDayStartTime_10(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.GetDayStartTime();

            __ret->ObjectType = ObjectTypes.Long;
            *(long*)&__ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// Four slots for GetTodayTime(hour, minute, second): second at minus one, minute at minus
        /// two, hour at minus three and the instance at minus four.
        /// </summary>
        static StackObject* GetTodayTime_11(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // For example, a script call GetTodayTime(8, 30, 0) leaves 0, 30 and 8 at E-1, E-2 and
            // E-3. The long result then replaces the instance at E-4, and E-3 is returned.
            StackObject* __ret = ILIntepreter.Minus(__esp, 4);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // An Int32 argument is the slot's Value field itself.
            System.Int32 @second = ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            System.Int32 @minute = ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 3);
            System.Int32 @hour = ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 4);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.GetTodayTime(@hour, @minute, @second);

            __ret->ObjectType = ObjectTypes.Long;
            *(long*)&__ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// The parameterless GetDayOfWeek overload; GetDayOfWeek_13 is the overload that takes a
        /// time.
        /// </summary>
        static StackObject* GetDayOfWeek_12(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.GetDayOfWeek();

            __ret->ObjectType = ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// Takes a long and returns an int. The instance is two slots down, so __ret is too.
        /// </summary>
        static StackObject* GetDayOfWeek_13(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Int64 @time = *(long*)&ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.GetDayOfWeek(@time);

            __ret->ObjectType = ObjectTypes.Integer;
            __ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// No arguments and a long result, laid out like GetDayStartTime_10.
        /// </summary>
        static StackObject* GetWeekStartTime_14(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.GetWeekStartTime();

            __ret->ObjectType = ObjectTypes.Long;
            *(long*)&__ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// The GetTime(text, timeFormat) overload. Both strings are object slots, read from last to
        /// first and each freed after reading.
        /// </summary>
        static StackObject* GetTime_15(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 3);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.String @timeFormat = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            System.String @text = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 3);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            // The arguments are passed in declared order, text then timeFormat, even though they
            // were read in reverse.
            var result_of_this_method = instance_of_this_method.GetTime(@text, @timeFormat);

            __ret->ObjectType = ObjectTypes.Long;
            *(long*)&__ret->Value = result_of_this_method;
            return __ret + 1;
        }

        /// <summary>
        /// A void call. __ret points at the instance slot and is returned as it is, so the instance
        /// and the int argument are both popped and nothing is pushed.
        /// </summary>
        static StackObject* SetShiftTimeValue_17(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The shift value is read as a plain int from Value, so no Free follows.
            System.Int32 @shift = ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            instance_of_this_method.SetShiftTimeValue(@shift);

            return __ret;
        }

        /// <summary>
        /// SetTimeScale(scale, startTime): startTime is the last parameter, so the long sits at
        /// minus one and the int scale at minus two. The reads run in the reverse order of the
        /// call.
        /// </summary>
        static StackObject* SetTimeScale_18(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 3);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Int64 @startTime = *(long*)&ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            System.Int32 @scale = ptr_of_this_method->Value;

            ptr_of_this_method = ILIntepreter.Minus(__esp, 3);
            Mars.Core.DateMgr instance_of_this_method = (Mars.Core.DateMgr)typeof(Mars.Core.DateMgr).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            // The arguments go back in declared order, scale then startTime. As with
            // SetShiftTimeValue_17, all three slots are consumed and none are pushed.
            instance_of_this_method.SetTimeScale(@scale, @startTime);

            return __ret;
        }
    }
}
