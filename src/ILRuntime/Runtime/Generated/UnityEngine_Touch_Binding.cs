/*
 * Binds the position getter of UnityEngine.Touch and registers a factory for a default Touch
 * value.
 */
using System;
using System.Reflection;

namespace ILRuntime.Runtime.Generated
{
    internal partial class UnityEngine_Touch_Binding
    {
        // ctor
        public UnityEngine_Touch_Binding()
        {
        }

        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly;
            System.Reflection.MethodBase method ;
            System.Type type ;
            System.Type[] args;
            type = typeof(UnityEngine.Touch);
            args = new System.Type[0];
            method = type.GetMethod("get_position", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_position_0);
            // Touch is a struct, and this lambda gives the interpreter a default instance without
            // going through reflection.
            app.RegisterCLRCreateDefaultInstance(type, () => new UnityEngine.Touch());
        }
    }
}
