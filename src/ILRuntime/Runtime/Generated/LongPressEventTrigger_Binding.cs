/*
 * Lets interpreted code read and write the two public pointer-event delegate fields of
 * LongPressEventTrigger directly rather than through reflection. Register looks up each field by
 * name and pairs it with a getter and a setter, which the interpreter then calls with the target
 * object passed in o.
 */
using System;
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
    unsafe class LongPressEventTrigger_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            FieldInfo field;
            Type[] args;
            Type type = typeof(LongPressEventTrigger);

            // DeclaredOnly limits the lookup to public fields declared on LongPressEventTrigger
            // itself, so an inherited field of this name would not be found.
            field = type.GetField("onLongPress", flag);
            app.RegisterCLRFieldGetter(field, get_onLongPress_0);
            app.RegisterCLRFieldSetter(field, set_onLongPress_0);
            field = type.GetField("onLongPressCancel", flag);
            app.RegisterCLRFieldGetter(field, get_onLongPressCancel_1);
            app.RegisterCLRFieldSetter(field, set_onLongPressCancel_1);

        }
        /// <summary>
        /// o must hold a LongPressEventTrigger; the cast throws InvalidCastException for any other
        /// type.
        /// </summary>
        static object get_onLongPress_0(ref object o)
        {
            return ((LongPressEventTrigger)o).onLongPress;
        }
        /// <summary>
        /// The cast of v to EventTriggerListener.PointerEvent accepts null, which clears the
        /// delegate.
        /// </summary>
        static void set_onLongPress_0(ref object o, object v)
        {
            ((LongPressEventTrigger)o).onLongPress = (EventTriggerListener.PointerEvent)v;
        }
        static object get_onLongPressCancel_1(ref object o)
        {
            return ((LongPressEventTrigger)o).onLongPressCancel;
        }
        static void set_onLongPressCancel_1(ref object o, object v)
        {
            ((LongPressEventTrigger)o).onLongPressCancel = (EventTriggerListener.PointerEvent)v;
        }

    }
}
