/*
 * Lets interpreted code call a few compiled host members directly: two string helpers, the
 * social-platform wrapper, the sprite manager with its static field I, and the Invoke method of
 * several single-argument Action delegates. Each binding class's Register looks up a public member
 * declared on the host type, by name and exact parameter types, and registers it with a static
 * handler on the AppDomain. When such a call runs, the handler reads the arguments below __esp
 * (last argument first), converts and frees each slot, calls the real member and pushes any
 * result. The pointer it returns becomes the new stack top. Register has to run on the AppDomain
 * before these redirections can apply.
 */
using System;

using ILRuntime.Runtime;

namespace ILRuntime.Runtime.Generated {
    /// <summary>
    /// Redirects StringUtil.FormatString and StringUtil.ImplodeString, both static with two
    /// arguments, so each handler consumes two stack slots and leaves one string result in their
    /// place.
    /// </summary>
    internal class StringUtil_Binding {
        public StringUtil_Binding() {
        }
        /// <summary>
        /// GetMethod is given an explicit Type array, so only the overload whose parameters match
        /// exactly and in declaration order is chosen. For example, FormatString(string, object[])
        /// matches but a FormatString(string) overload would not. Each lookup result is paired with
        /// the handler whose suffix follows registration order.
        /// </summary>
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app) {
            // DeclaredOnly limits the search to members declared on the type itself, not inherited
            // ones. Instance and Static together let the same flags find static helpers, instance
            // methods and fields alike, and Public excludes non-public members.
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Type[] args;
            System.Type type = typeof(StringUtil);
            // The order here must match the method's parameter list, because GetMethod matches
            // positionally.
            args = new System.Type[]{typeof(string), typeof(object[])};
            method = type.GetMethod("FormatString", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, FormatString_0);
            args = new System.Type[]{typeof(System.Collections.Generic.ICollection<string>), typeof(string)};
            method = type.GetMethod("ImplodeString", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, ImplodeString_1);
        }
        /// <summary>
        /// Static FormatString(format, parameters): format was pushed first and sits at esp-2,
        /// while parameters sits on top at esp-1. For a call FormatString("{0}", arr), the handler
        /// reads arr from esp-1 and "{0}" from esp-2, frees both, and writes the result into the
        /// esp-2 slot.
        /// </summary>
        private static unsafe ILRuntime.Runtime.Stack.StackObject* FormatString_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr;
            // Two arguments and no instance, so the result slot is the first argument's slot.
            // Returning a pointer past it shrinks the stack from two entries to one.
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            // The last parameter is topmost, so arguments are read from the top down in reverse
            // declaration order.
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            object[] parameters = (object[])ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(object[]), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            // Each slot is freed right after its value has been extracted. Freeing is needed here
            // because the esp-2 slot is reused as the return slot, and must happen before
            // PushObject writes the result over it.
            __intp.Free(ptr);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            string format = (string)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(string), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            // Any exception thrown by the host method propagates out of the handler to the
            // interpreter.
            string result = StringUtil.FormatString(format, parameters);
            // PushObject stores the string through __mStack at ret and returns the pointer just
            // after it, which becomes the caller's new top of stack.
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(ret, __mStack, result, false);
        }
        /// <summary>
        /// Static ImplodeString(collection, separator): separator is the last parameter, so it is
        /// on top at esp-1, and collection sits at esp-2 where the result will go.
        /// </summary>
        private static unsafe ILRuntime.Runtime.Stack.StackObject* ImplodeString_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr;
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            string separator = (string)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(string), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            // The interpreted value must convert to ICollection<string>; if the object does not
            // implement it, the cast throws InvalidCastException.
            System.Collections.Generic.ICollection<string> collection = (System.Collections.Generic.ICollection<string>)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(System.Collections.Generic.ICollection<string>), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            // Arguments are passed in declaration order even though they were read in reverse.
            string result = StringUtil.ImplodeString(collection, separator);
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(ret, __mStack, result, false);
        }
    }
    internal partial class SocialUtility_Binding {
        public SocialUtility_Binding() {
        }
        /// <summary>
        /// Properties are looked up by their accessor method names, get_Initialized and
        /// get_LocalUser. An empty Type array selects the parameterless overload of each method.
        /// </summary>
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Type[] args;
            System.Type type = typeof(SocialUtility);
            args = new System.Type[0];
            method = type.GetMethod("get_Initialized", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Initialized_0);
            args = new System.Type[0];
            method = type.GetMethod("InitSocialPlatform", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, InitSocialPlatform_1);
            args = new System.Type[0];
            method = type.GetMethod("get_LocalUser", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_LocalUser_2);
            // Authenticate is matched only by its single Action<bool, string> parameter.
            args = new System.Type[]{typeof(System.Action<bool, string>)};
            method = type.GetMethod("Authenticate", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, Authenticate_3);
            args = new System.Type[0];
            method = type.GetMethod("Logout", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, Logout_4);
        }
        /// <summary>
        /// No instance, no arguments and no return value, so ret equals __esp and the stack is
        /// returned unchanged.
        /// </summary>
        private static unsafe ILRuntime.Runtime.Stack.StackObject* InitSocialPlatform_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);
            SocialUtility.InitSocialPlatform();
            return ret;
        }
        /// <summary>
        /// Static getter with no arguments: nothing is popped, and the value is pushed at __esp, so
        /// the stack grows by one.
        /// </summary>
        private static unsafe ILRuntime.Runtime.Stack.StackObject* get_LocalUser_2(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);
            UnityEngine.SocialPlatforms.ILocalUser user = SocialUtility.LocalUser;
            object userObject = user;
            // If the host object is an adaptor wrapping an interpreted instance, the wrapped
            // ILInstance is pushed instead. Interpreted code then gets back its own object rather
            // than the host-side adaptor.
            if (userObject is ILRuntime.Runtime.Enviorment.CrossBindingAdaptorType) {
                return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(ret, __mStack, ((ILRuntime.Runtime.Enviorment.CrossBindingAdaptorType)userObject).ILInstance, false);
            }
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(ret, __mStack, user, false);
        }
        /// <summary>
        /// Static void method with one argument: ret and the argument both sit at esp-1. Returning
        /// ret after freeing that slot removes the argument and pushes nothing.
        /// </summary>
        private static unsafe ILRuntime.Runtime.Stack.StackObject* Authenticate_3(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr;
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // The callback arrives as a CLR Action<bool, string>; CheckCLRTypes converts the
            // stored value to that delegate type before the cast.
            System.Action<bool, string> callback = (System.Action<bool, string>)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(System.Action<bool, string>), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            // The callback is handed to SocialUtility.Authenticate and is not invoked here.
            SocialUtility.Authenticate(callback);
            return ret;
        }
        /// <summary>
        /// Same shape as InitSocialPlatform: no arguments and no result, so the stack pointer is
        /// returned as is.
        /// </summary>
        private static unsafe ILRuntime.Runtime.Stack.StackObject* Logout_4(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);
            SocialUtility.Logout();
            return ret;
        }
    }
    /// <summary>
    /// Redirects two instance methods of SpriteMgr and gives interpreted code getter and setter
    /// access to the static field I.
    /// </summary>
    internal class SpriteMgr_Binding {
        public SpriteMgr_Binding() {
        }
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Reflection.FieldInfo field;
            System.Type[] args;
            System.Type type = typeof(SpriteMgr);
            args = new System.Type[]{typeof(string)};
            method = type.GetMethod("TakeSprite", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, TakeSprite_0);
            args = new System.Type[]{typeof(string)};
            method = type.GetMethod("PreloadSprites", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, PreloadSprites_1);
            field = type.GetField("I", flags);
            app.RegisterCLRFieldGetter(field, get_I_0);
            app.RegisterCLRFieldSetter(field, set_I_0);
        }
        /// <summary>
        /// Instance method TakeSprite(spriteName): the instance is pushed before the argument, so
        /// it sits at esp-2 and the name at esp-1. The returned Sprite replaces the instance's
        /// slot.
        /// </summary>
        private static unsafe ILRuntime.Runtime.Stack.StackObject* TakeSprite_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr;
            // One argument plus the instance makes two slots, so the result goes to esp-2.
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            string spriteName = (string)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(string), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            // If the stored instance is null, the call below throws NullReferenceException.
            SpriteMgr instance = (SpriteMgr)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(SpriteMgr), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            // The sprite is pushed even when it is null.
            UnityEngine.Sprite sprite = instance.TakeSprite(spriteName);
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(ret, __mStack, sprite, false);
        }
        /// <summary>
        /// Same stack layout as TakeSprite: instance at esp-2 and name at esp-1, but there is no
        /// return value.
        /// </summary>
        private static unsafe ILRuntime.Runtime.Stack.StackObject* PreloadSprites_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr;
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            string spriteName = (string)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(string), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            SpriteMgr instance = (SpriteMgr)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(SpriteMgr), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            instance.PreloadSprites(spriteName);
            // Both slots have been freed and nothing is written, so returning esp-2 pops the
            // instance and the argument.
            return ret;
        }
        private static object get_I_0(ref object o) {
            return SpriteMgr.I;
        }
        /// <summary>
        /// The value is cast to SpriteMgr, so a value of any other type throws
        /// InvalidCastException. A null value is accepted and clears the field.
        /// </summary>
        private static void set_I_0(ref object o, object v) {
            SpriteMgr.I = (SpriteMgr)v;
        }
    }
    /// <summary>
    /// Redirects Action&lt;byte[]&gt;.Invoke so that interpreted code calling a host delegate runs
    /// it directly.
    /// </summary>
    internal class System_Action_1_Byte_Array_Binding {
        public System_Action_1_Byte_Array_Binding() {
        }
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Type[] args;
            System.Type type = typeof(System.Action<byte[]>);
            args = new System.Type[]{typeof(byte[])};
            method = type.GetMethod("Invoke", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, Invoke_0);
        }
        /// <summary>
        /// The delegate is the instance of Invoke, pushed before its argument: the callback is at
        /// esp-2 and the byte array at esp-1. Invoke returns nothing, so both slots are popped.
        /// </summary>
        private static unsafe ILRuntime.Runtime.Stack.StackObject* Invoke_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr;
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // A null array passes through to the callback unchanged.
            byte[] value = (byte[])ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(byte[]), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            System.Action<byte[]> callback = (System.Action<byte[]>)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(System.Action<byte[]>), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            // A null callback throws NullReferenceException here, after both slots have already
            // been freed.
            callback.Invoke(value);
            return ret;
        }
    }
    internal partial class System_Action_1_Int64_Binding {
        public System_Action_1_Int64_Binding() {
        }
        /// <summary>
        /// Registers Action&lt;long&gt;.Invoke with a handler named Invoke_0; only the registration
        /// is in this class body.
        /// </summary>
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Type[] args;
            System.Type type = typeof(System.Action<long>);
            args = new System.Type[]{typeof(long)};
            method = type.GetMethod("Invoke", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, Invoke_0);
        }
    }
    internal partial class System_Action_1_Single_Binding {
        public System_Action_1_Single_Binding() {
        }
        /// <summary>
        /// Registers Action&lt;float&gt;.Invoke; the parameter type must be float exactly for
        /// GetMethod to find it.
        /// </summary>
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Type[] args;
            System.Type type = typeof(System.Action<float>);
            args = new System.Type[]{typeof(float)};
            method = type.GetMethod("Invoke", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, Invoke_0);
        }
    }
    internal partial class System_Action_1_Int32_Binding {
        public System_Action_1_Int32_Binding() {
        }
        /// <summary>
        /// Registers Action&lt;int&gt;.Invoke with the handler Invoke_0.
        /// </summary>
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Type[] args;
            System.Type type = typeof(System.Action<int>);
            args = new System.Type[]{typeof(int)};
            method = type.GetMethod("Invoke", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, Invoke_0);
        }
    }
    /// <summary>
    /// Redirects Invoke on a delegate that takes an array of Mars.Core.Dbase.
    /// </summary>
    internal class System_Action_1_Dbase_Array_Binding {
        public System_Action_1_Dbase_Array_Binding() {
        }
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Type[] args;
            System.Type type = typeof(System.Action<Mars.Core.Dbase[]>);
            args = new System.Type[]{typeof(Mars.Core.Dbase[])};
            method = type.GetMethod("Invoke", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, Invoke_0);
        }
        /// <summary>
        /// Layout matches the other delegate handlers: delegate at esp-2, array at esp-1, no
        /// result, and two slots popped on return.
        /// </summary>
        private static unsafe ILRuntime.Runtime.Stack.StackObject* Invoke_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr;
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            Mars.Core.Dbase[] value = (Mars.Core.Dbase[])ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(Mars.Core.Dbase[]), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            System.Action<Mars.Core.Dbase[]> callback = (System.Action<Mars.Core.Dbase[]>)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(System.Action<Mars.Core.Dbase[]>), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            callback.Invoke(value);
            return ret;
        }
    }
    /// <summary>
    /// Redirects Invoke on a delegate that takes a single Mars.Core.Dbase.
    /// </summary>
    internal class System_Action_1_Dbase_Binding {
        public System_Action_1_Dbase_Binding() {
        }
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Type[] args;
            System.Type type = typeof(System.Action<Mars.Core.Dbase>);
            args = new System.Type[]{typeof(Mars.Core.Dbase)};
            method = type.GetMethod("Invoke", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, Invoke_0);
        }
        /// <summary>
        /// The Dbase argument is on top at esp-1 and the delegate is below it at esp-2. The stack
        /// shrinks by two after the call.
        /// </summary>
        private static unsafe ILRuntime.Runtime.Stack.StackObject* Invoke_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr;
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // The cast requires the converted value to be a Dbase or derived from it; anything
            // else throws InvalidCastException.
            Mars.Core.Dbase value = (Mars.Core.Dbase)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(Mars.Core.Dbase), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            System.Action<Mars.Core.Dbase> callback = (System.Action<Mars.Core.Dbase>)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(System.Action<Mars.Core.Dbase>), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            callback.Invoke(value);
            return ret;
        }
    }
    /// <summary>
    /// Redirects Invoke on a host Action whose parameter is an interpreted object, so the
    /// interpreted instance is passed as is, without any adaptor.
    /// </summary>
    internal class System_Action_1_ILTypeInstance_Binding {
        public System_Action_1_ILTypeInstance_Binding() {
        }
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Type[] args;
            // The delegate type is closed over ILTypeInstance itself, not over a script-defined
            // class.
            System.Type type = typeof(System.Action<ILRuntime.Runtime.Intepreter.ILTypeInstance>);
            args = new System.Type[]{typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance)};
            method = type.GetMethod("Invoke", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, Invoke_0);
        }
        private static unsafe ILRuntime.Runtime.Stack.StackObject* Invoke_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr;
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // The argument must convert to ILTypeInstance; a host object that is not one fails the
            // cast.
            ILRuntime.Runtime.Intepreter.ILTypeInstance value = (ILRuntime.Runtime.Intepreter.ILTypeInstance)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            System.Action<ILRuntime.Runtime.Intepreter.ILTypeInstance> callback = (System.Action<ILRuntime.Runtime.Intepreter.ILTypeInstance>)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(System.Action<ILRuntime.Runtime.Intepreter.ILTypeInstance>), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            // The callback receives the same ILTypeInstance reference that was on the interpreter
            // stack.
            callback.Invoke(value);
            return ret;
        }
    }
    internal partial class System_Action_1_Boolean_Binding {
        public System_Action_1_Boolean_Binding() {
        }
        /// <summary>
        /// Registers Action&lt;bool&gt;.Invoke with the handler Invoke_0.
        /// </summary>
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Type[] args;
            System.Type type = typeof(System.Action<bool>);
            args = new System.Type[]{typeof(bool)};
            method = type.GetMethod("Invoke", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, Invoke_0);
        }
    }
    /// <summary>
    /// Redirects Action&lt;object&gt;.Invoke, which accepts any value the interpreter stack holds.
    /// </summary>
    internal class System_Action_1_Object_Binding {
        public System_Action_1_Object_Binding() {
        }
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app) {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public;
            System.Reflection.MethodBase method;
            System.Type[] args;
            System.Type type = typeof(System.Action<object>);
            args = new System.Type[]{typeof(object)};
            method = type.GetMethod("Invoke", flags, null, args, null);
            app.RegisterCLRMethodRedirection(method, Invoke_0);
        }
        private static unsafe ILRuntime.Runtime.Stack.StackObject* Invoke_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj) {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr;
            ILRuntime.Runtime.Stack.StackObject* ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // No cast is needed because the target type is object. The value is still passed
            // through CheckCLRTypes to turn the stack entry into a CLR object.
            object value = ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(object), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            ptr = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            System.Action<object> callback = (System.Action<object>)ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(System.Action<object>), ILRuntime.Runtime.Stack.StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);
            // As with the other delegate handlers, a null callback throws NullReferenceException
            // and the pointer at esp-2 is returned, popping both slots.
            callback.Invoke(value);
            return ret;
        }
    }
}
