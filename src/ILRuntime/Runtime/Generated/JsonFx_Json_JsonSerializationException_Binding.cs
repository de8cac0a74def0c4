/*
 * Lets interpreted ILRuntime code construct JsonFx's JsonSerializationException with no arguments
 * by running a native C# handler. Register looks up the parameterless constructor and maps it to
 * Ctor_0, which builds the exception and pushes it onto the interpreter stack.
 */
namespace ILRuntime.Runtime.Generated
{
    internal class JsonFx_Json_JsonSerializationException_Binding
    {
        public JsonFx_Json_JsonSerializationException_Binding()
        {
        }

        public unsafe static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            global::System.Reflection.BindingFlags flag;
            global::System.Reflection.MethodBase method;
            global::System.Type[] args;
            global::System.Type type;
            flag = global::System.Reflection.BindingFlags.DeclaredOnly | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Static | global::System.Reflection.BindingFlags.Public;
            type = typeof(global::JsonFx.Json.JsonSerializationException);
            // An empty type array selects the parameterless constructor.
            args = new global::System.Type[0];
            method = type.GetConstructor(flag, null, args, null);
            // Once this is registered, the interpreter calls Ctor_0 in place of the reflected
            // constructor.
            app.RegisterCLRMethodRedirection(method, Ctor_0);
        }

        unsafe static global::ILRuntime.Runtime.Stack.StackObject* Ctor_0(global::ILRuntime.Runtime.Intepreter.ILIntepreter __intp, global::ILRuntime.Runtime.Stack.StackObject* __esp, global::System.Collections.Generic.IList<object> __mStack, global::ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            global::ILRuntime.Runtime.Enviorment.AppDomain __domain;
            global::ILRuntime.Runtime.Stack.StackObject* __ret;
            global::JsonFx.Json.JsonSerializationException result_of_this_method;
            __domain = __intp.AppDomain;
            // Nothing is popped because the constructor takes no arguments, so the result goes in
            // the slot at the current stack pointer.
            __ret = global::ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);
            result_of_this_method = new global::JsonFx.Json.JsonSerializationException();
            // The new exception is written into that slot, and the stack pointer that follows it
            // is returned.
            return global::ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, false);
        }
    }
}
