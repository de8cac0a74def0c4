using System;

namespace ILRuntime.Runtime.Generated
{
    internal partial class UnityEngine_Texture2D_Binding
    {
        private static unsafe ILRuntime.Runtime.Stack.StackObject * ReadPixels_0(ILRuntime.Runtime.Intepreter.ILIntepreter extern_context, ILRuntime.Runtime.Stack.StackObject * extern_shadow_stack_pointer, System.Collections.Generic.IList<object> extern_object_managed_stacks, ILRuntime.CLR.Method.CLRMethod extern_parameter, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = extern_context.AppDomain;
            ILRuntime.Runtime.Stack.StackObject * argPointer , result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 5);
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 1);
            bool recalculateMipMaps = argPointer->Value == 1;
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 2);
            int destY = argPointer->Value;
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 3);
            int destX = argPointer->Value;
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 4);
            UnityEngine.Rect source = ( UnityEngine.Rect )( ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(UnityEngine.Rect), ILRuntime.Runtime.Stack.StackObject.ToObject(argPointer, domain, extern_object_managed_stacks)) );
            extern_context.Free(argPointer);
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 5);
            UnityEngine.Texture2D instance = ( UnityEngine.Texture2D )( ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(UnityEngine.Texture2D), ILRuntime.Runtime.Stack.StackObject.ToObject(argPointer, domain, extern_object_managed_stacks)) );
            extern_context.Free(argPointer);
            instance.ReadPixels(source, destX, destY, recalculateMipMaps);
            return result;
        }

        private static unsafe ILRuntime.Runtime.Stack.StackObject * Ctor_0(ILRuntime.Runtime.Intepreter.ILIntepreter extern_context, ILRuntime.Runtime.Stack.StackObject * extern_shadow_stack_pointer, System.Collections.Generic.IList<object> extern_object_managed_stacks, ILRuntime.CLR.Method.CLRMethod extern_parameter, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = extern_context.AppDomain;
            ILRuntime.Runtime.Stack.StackObject * argPointer , result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 4);
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 1);
            bool mipChain = argPointer->Value == 1;
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 2);
            UnityEngine.TextureFormat textureFormat = ( UnityEngine.TextureFormat )( ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(UnityEngine.TextureFormat), ILRuntime.Runtime.Stack.StackObject.ToObject(argPointer, domain, extern_object_managed_stacks)) );
            extern_context.Free(argPointer);
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 3);
            int height = argPointer->Value;
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(extern_shadow_stack_pointer, 4);
            int width = argPointer->Value;
            UnityEngine.Texture2D texture = new UnityEngine.Texture2D(width, height, textureFormat, mipChain);
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(result, extern_object_managed_stacks, texture);
        }
    }
}
