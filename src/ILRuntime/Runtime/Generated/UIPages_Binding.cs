/*
 * Gives the ILRuntime interpreter direct read and write access to the pages field of UIPages, a
 * list of UIPage objects. Register installs a getter and setter pair for the field.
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
    unsafe class UIPages_Binding
    {
        static private object get_pages_0(ref object o)
        {
            // The list itself is returned, not a copy, so script changes to its contents show up
            // in the UIPages object.
            return ((UIPages)o).pages;
        }

        /// <summary>
        /// Assigning replaces the whole list reference; null passes the cast and is stored as is.
        /// </summary>
        static private void set_pages_0(ref object o, object v)
        {
            ((UIPages)o).pages = (List<UIPage>)v;
        }


        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            FieldInfo field;
            Type[] args;
            Type type = typeof(UIPages);
            field = type.GetField("pages", flag);
            app.RegisterCLRFieldGetter(field, get_pages_0);
            app.RegisterCLRFieldSetter(field, set_pages_0);
        }
    }
}
