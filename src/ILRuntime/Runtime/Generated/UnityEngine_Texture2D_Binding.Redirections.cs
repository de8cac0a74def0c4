/*
 * Binds two Texture2D members for the interpreter: ReadPixels with a source Rect, a destination
 * position and a mipmap flag, and the constructor taking width, height, format and mipChain.
 * Primitive arguments are read straight from slot Values. The Rect, the enum and the instance are
 * read as objects and their slots freed. ReadPixels returns nothing, while the constructor pushes
 * the new texture.
 */
using System;

namespace ILRuntime.Runtime.Generated
{
    internal partial class UnityEngine_Texture2D_Binding
    {
        private static unsafe ILRuntime.Runtime.Stack.StackObject * ReadPixels_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject * __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            // Five slots are in use: instance, source, destX, destY and recalculateMipMaps. The
            // instance slot at esp-5 becomes the new top.
            ILRuntime.Runtime.Stack.StackObject * argPointer , result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 5);
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // A bool is held in Value, and only 1 counts as true.
            bool recalculateMipMaps = argPointer->Value == 1;
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            // The ints are read directly from Value without freeing, because they hold no object
            // reference.
            int destY = argPointer->Value;
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            int destX = argPointer->Value;
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 4);
            // The Rect struct comes back from the managed stack as an object and is unboxed by the
            // cast.
            UnityEngine.Rect source = ( UnityEngine.Rect )( ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(UnityEngine.Rect), ILRuntime.Runtime.Stack.StackObject.ToObject(argPointer, domain, __mStack)) );
            __intp.Free(argPointer);
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 5);
            UnityEngine.Texture2D instance = ( UnityEngine.Texture2D )( ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(UnityEngine.Texture2D), ILRuntime.Runtime.Stack.StackObject.ToObject(argPointer, domain, __mStack)) );
            __intp.Free(argPointer);
            instance.ReadPixels(source, destX, destY, recalculateMipMaps);
            // ReadPixels is void, so nothing is pushed.
            return result;
        }

        private static unsafe ILRuntime.Runtime.Stack.StackObject * Ctor_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject * __esp, System.Collections.Generic.IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = __intp.AppDomain;
            // No instance slot exists because the object is being created, so the four argument
            // slots start at esp-4, and width's slot receives the new texture.
            ILRuntime.Runtime.Stack.StackObject * argPointer , result = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 4);
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // Arguments are read from the top down: mipChain, then textureFormat, height and
            // width.
            bool mipChain = argPointer->Value == 1;
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            // The enum is read as an object through ToObject, not as a raw int, and its slot is
            // freed afterwards.
            UnityEngine.TextureFormat textureFormat = ( UnityEngine.TextureFormat )( ILRuntime.CLR.Utils.Extensions.CheckCLRTypes(typeof(UnityEngine.TextureFormat), ILRuntime.Runtime.Stack.StackObject.ToObject(argPointer, domain, __mStack)) );
            __intp.Free(argPointer);
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            int height = argPointer->Value;
            argPointer = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 4);
            int width = argPointer->Value;
            UnityEngine.Texture2D texture = new UnityEngine.Texture2D(width, height, textureFormat, mipChain);
            // PushObject stores the texture in width's slot and returns the slot after it, so the
            // caller sees one value.
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(result, __mStack, texture);
        }
    }
}
