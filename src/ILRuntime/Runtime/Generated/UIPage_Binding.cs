/*
 * Connects members of UIPage to the ILRuntime interpreter. Register maps the SetDefault method and
 * the IsSelected getter to redirection functions, and installs direct getters and setters for
 * three instance fields. The field accessors receive the UIPage as an object and cast it, so an
 * object of another type throws InvalidCastException.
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
    unsafe partial class UIPage_Binding
    {
        static StackObject* SetDefault_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // A parameterless instance method still uses one stack slot, for the instance, so
            // __ret points at that slot.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The instance is converted to the CLR type, and its slot is freed before the call.
            UIPage instance_of_this_method = (UIPage)typeof(UIPage).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            instance_of_this_method.SetDefault();

            // Returning __ret with nothing written leaves no value on the stack, which matches
            // SetDefault's void return.
            return __ret;
        }

        static private object get_onValueChanged_0(ref object o)
        {
            return ((UIPage)o).onValueChanged;
        }

        /// <summary>
        /// This assigns a different event object to the field rather than adding a listener to the
        /// existing one.
        /// </summary>
        static private void set_onValueChanged_0(ref object o, object v)
        {
            ((UIPage)o).onValueChanged = (UnityEngine.UI.Toggle.ToggleEvent)v;
        }

        static private object get_SelCount_1(ref object o)
        {
            return ((UIPage)o).SelCount;
        }

        /// <summary>
        /// Unboxing to Int32 requires v to be a boxed Int32; null or a boxed value of another
        /// numeric type throws.
        /// </summary>
        static private void set_SelCount_1(ref object o, object v)
        {
            ((UIPage)o).SelCount = (System.Int32)v;
        }

        static private object get_Pages_2(ref object o)
        {
            return ((UIPage)o).Pages;
        }

        static private void set_Pages_2(ref object o, object v)
        {
            ((UIPage)o).Pages = (UIPages)v;
        }


        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            FieldInfo field;
            Type[] args;
            Type type = typeof(UIPage);
            // An empty argument array selects the parameterless overload.
            args = new Type[]{};
            method = type.GetMethod("SetDefault", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetDefault_0);
            args = new Type[]{};
            // A property is bound through its accessor name, get_IsSelected, which GetMethod finds
            // like an ordinary method.
            method = type.GetMethod("get_IsSelected", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_IsSelected_1);
            field = type.GetField("onValueChanged", flag);
            app.RegisterCLRFieldGetter(field, get_onValueChanged_0);
            app.RegisterCLRFieldSetter(field, set_onValueChanged_0);
            field = type.GetField("SelCount", flag);
            app.RegisterCLRFieldGetter(field, get_SelCount_1);
            app.RegisterCLRFieldSetter(field, set_SelCount_1);
            field = type.GetField("Pages", flag);
            app.RegisterCLRFieldGetter(field, get_Pages_2);
            app.RegisterCLRFieldSetter(field, set_Pages_2);


        }
    }
}
