/*
 * Lets interpreted scripts read and assign the static delegate field UIButton.OnButtonPointerClick
 * directly. Register installs a getter and a setter for the field in place of reflection.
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
    unsafe class UIButton_Binding
    {
        /// <summary>
        /// The object argument is ignored because the field is static.
        /// </summary>
        static private object get_OnButtonPointerClick_0(ref object o)
        {
            return UIButton.OnButtonPointerClick;
        }

        static private void set_OnButtonPointerClick_0(ref object o, object v)
        {
            // A null value passes the cast and clears the field; a value that is not a
            // System.Action throws InvalidCastException.
            UIButton.OnButtonPointerClick = (System.Action)v;
        }


        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            FieldInfo field;
            Type[] args;
            Type type = typeof(UIButton);
            field = type.GetField("OnButtonPointerClick", flag);
            app.RegisterCLRFieldGetter(field, get_OnButtonPointerClick_0);
            app.RegisterCLRFieldSetter(field, set_OnButtonPointerClick_0);
        }
    }
}
