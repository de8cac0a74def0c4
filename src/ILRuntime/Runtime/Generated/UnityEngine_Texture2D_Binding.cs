/*
 * Binds three UnityEngine.Texture2D members for the interpreter: ReadPixels(Rect, int, int, bool),
 * the parameterless Apply, and the (int, int, TextureFormat, bool) constructor. Register looks
 * each one up by reflection and maps it to a static handler, so interpreted calls go to that
 * handler. Apply_1 shows the handler pattern: it reads the receiver from the interpreter stack,
 * frees that slot, calls the real method, and returns the new stack top.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ILRuntime.Runtime.Generated
{
    internal partial class UnityEngine_Texture2D_Binding
    {
        // ctor
        public UnityEngine_Texture2D_Binding()
        {
        }

        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly limits matches to members declared on Texture2D itself, and Public with
            // Static and Instance covers both the instance methods and the constructor.
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly;
            System.Reflection.MethodBase method ;
            System.Type type ;
            System.Type[] args ;
            type = typeof(UnityEngine.Texture2D);
            args = new System.Type[]{typeof(UnityEngine.Rect), typeof(int), typeof(int), typeof(bool)};
            method = type.GetMethod("ReadPixels", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, ReadPixels_0);
            // An empty type array picks the Apply overload that takes no parameters.
            args = new System.Type[0];
            method = type.GetMethod("Apply", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, Apply_1);
            args = new System.Type[]{typeof(int), typeof(int), typeof(UnityEngine.TextureFormat), typeof(bool)};
            method = type.GetConstructor(flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_0);
        }

        private static unsafe ILRuntime.Runtime.Stack.StackObject * Apply_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject * __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            // Apply takes no arguments besides its receiver, so the receiver sits one slot below
            // __esp. Returning that same slot pops the receiver and pushes nothing, which matches
            // the void return.
            ILRuntime.Runtime.Stack.StackObject * thisPointer , result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            thisPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // CheckCLRTypes adjusts the object read from the stack to Texture2D before the cast.
            UnityEngine.Texture2D instance = ( UnityEngine.Texture2D )( ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(UnityEngine.Texture2D), ILRuntime.Runtime.Stack.StackObject.ToObject(thisPointer, domain, __mStack)) );
            // The slot is freed only after ToObject has read the receiver from it.
            __intp.Free(thisPointer);
            instance.Apply();
            return result;
        }
    }
}
