/*
 * Binds five static getters of UnityEngine.Time for the interpreter: deltaTime, unscaledDeltaTime,
 * realtimeSinceStartup, frameCount and time. Each getter is found by its accessor method name,
 * get_ plus the property name, with an empty parameter list, and is registered against its
 * handler.
 */
using System;
using System.Reflection;

namespace ILRuntime.Runtime.Generated
{
    internal partial class UnityEngine_Time_Binding
    {
        // ctor
        public UnityEngine_Time_Binding()
        {
        }

        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly restricts the lookup to members declared on Time, and Static is the
            // flag these accessors need.
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly;
            System.Reflection.MethodBase method ;
            System.Type type ;
            System.Type[] args;
            type = typeof(UnityEngine.Time);
            // Getters take no parameters, so every lookup below uses an empty type array.
            args = new System.Type[0];
            method = type.GetMethod("get_deltaTime", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_deltaTime_0);
            args = new System.Type[0];
            method = type.GetMethod("get_unscaledDeltaTime", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_unscaledDeltaTime_1);
            args = new System.Type[0];
            method = type.GetMethod("get_realtimeSinceStartup", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_realtimeSinceStartup_2);
            args = new System.Type[0];
            method = type.GetMethod("get_frameCount", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_frameCount_3);
            args = new System.Type[0];
            method = type.GetMethod("get_time", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_time_4);
        }
    }
}
