/*
 * Registers getters and setters for eight static UnityEngine.Color fields of UIText, so
 * interpreted scripts can read and assign them without reflection. Each pair ignores its object
 * argument because the fields are static. Register pairs each field name with the accessors of the
 * same number, 0 through 7. Color is a struct, so a getter returns a boxed copy: changing that
 * copy in a script leaves the field unchanged until the value is assigned through the setter.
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
    unsafe class UIText_Binding
    {
        /// <summary>
        /// Boxing happens on return, after which the field and the returned object are independent.
        /// </summary>
        static private object get_White_0(ref object o)
        {
            return UIText.White;
        }

        static private void set_White_0(ref object o, object v)
        {
            // Unboxing requires v to be a boxed Color; null or another struct type, such as
            // Color32, throws.
            UIText.White = (UnityEngine.Color)v;
        }

        static private object get_Yellow_1(ref object o)
        {
            return UIText.Yellow;
        }

        static private void set_Yellow_1(ref object o, object v)
        {
            UIText.Yellow = (UnityEngine.Color)v;
        }

        static private object get_Green_2(ref object o)
        {
            return UIText.Green;
        }

        static private void set_Green_2(ref object o, object v)
        {
            UIText.Green = (UnityEngine.Color)v;
        }

        static private object get_Cyan_3(ref object o)
        {
            return UIText.Cyan;
        }

        static private void set_Cyan_3(ref object o, object v)
        {
            UIText.Cyan = (UnityEngine.Color)v;
        }

        static private object get_Tangerine_4(ref object o)
        {
            return UIText.Tangerine;
        }

        static private void set_Tangerine_4(ref object o, object v)
        {
            UIText.Tangerine = (UnityEngine.Color)v;
        }

        static private object get_Taupe_5(ref object o)
        {
            return UIText.Taupe;
        }

        static private void set_Taupe_5(ref object o, object v)
        {
            UIText.Taupe = (UnityEngine.Color)v;
        }

        static private object get_Black_6(ref object o)
        {
            return UIText.Black;
        }

        static private void set_Black_6(ref object o, object v)
        {
            UIText.Black = (UnityEngine.Color)v;
        }

        static private object get_Olive_7(ref object o)
        {
            return UIText.Olive;
        }

        static private void set_Olive_7(ref object o, object v)
        {
            UIText.Olive = (UnityEngine.Color)v;
        }


        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            FieldInfo field;
            Type[] args;
            Type type = typeof(UIText);
            // GetField returns null when no field of this exact name is declared on UIText, so
            // each string must track its field name.
            field = type.GetField("White", flag);
            app.RegisterCLRFieldGetter(field, get_White_0);
            app.RegisterCLRFieldSetter(field, set_White_0);
            field = type.GetField("Yellow", flag);
            app.RegisterCLRFieldGetter(field, get_Yellow_1);
            app.RegisterCLRFieldSetter(field, set_Yellow_1);
            field = type.GetField("Green", flag);
            app.RegisterCLRFieldGetter(field, get_Green_2);
            app.RegisterCLRFieldSetter(field, set_Green_2);
            field = type.GetField("Cyan", flag);
            app.RegisterCLRFieldGetter(field, get_Cyan_3);
            app.RegisterCLRFieldSetter(field, set_Cyan_3);
            field = type.GetField("Tangerine", flag);
            app.RegisterCLRFieldGetter(field, get_Tangerine_4);
            app.RegisterCLRFieldSetter(field, set_Tangerine_4);
            field = type.GetField("Taupe", flag);
            app.RegisterCLRFieldGetter(field, get_Taupe_5);
            app.RegisterCLRFieldSetter(field, set_Taupe_5);
            field = type.GetField("Black", flag);
            app.RegisterCLRFieldGetter(field, get_Black_6);
            app.RegisterCLRFieldSetter(field, set_Black_6);
            field = type.GetField("Olive", flag);
            app.RegisterCLRFieldGetter(field, get_Olive_7);
            app.RegisterCLRFieldSetter(field, set_Olive_7);


        }
    }
}
