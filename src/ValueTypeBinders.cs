/*
 * Copies Unity's Vector3, Vector2 and Quaternion between their struct form and ILRuntime's stack
 * layout, one float per StackObject slot below the descriptor ptr. Both methods of a binder must
 * use the same order, x, y, z, w, which is also Unity's field order for these structs.
 */
using System.Collections.Generic;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using UnityEngine;

// 值类型绑定: 字段按声明顺序放在 ptr 之下, 第 i 个字段在 ILIntepreter.Minus(ptr, i + 1)
public unsafe class Vector3Binder : ValueTypeBinder<Vector3>
{
    /// <summary>
    /// Only each slot's Value is set; the slots' ObjectType is left as it was.
    /// </summary>
    public override void CopyValueTypeToStack(ref Vector3 ins, StackObject* ptr, IList<object> mStack)
    {
        // *(float*)&v->Value puts the float's raw bits in Value, so 1.5f is stored as its IEEE
        // pattern 0x3FC00000, not as the integer 1.
        var v = ILIntepreter.Minus(ptr, 1);
        *(float*)&v->Value = ins.x;
        v = ILIntepreter.Minus(ptr, 2);
        *(float*)&v->Value = ins.y;
        v = ILIntepreter.Minus(ptr, 3);
        *(float*)&v->Value = ins.z;
    }

    public override void AssignFromStack(ref Vector3 ins, StackObject* ptr, IList<object> mStack)
    {
        var v = ILIntepreter.Minus(ptr, 1);
        // Reads the same four bytes back as a float, so the slot must hold float bits: an Integer
        // slot holding 1 would come out as about 1.4e-45, not 1f.
        ins.x = *(float*)&v->Value;
        v = ILIntepreter.Minus(ptr, 2);
        ins.y = *(float*)&v->Value;
        v = ILIntepreter.Minus(ptr, 3);
        ins.z = *(float*)&v->Value;
    }
}

public unsafe class Vector2Binder : ValueTypeBinder<Vector2>
{
    public override void CopyValueTypeToStack(ref Vector2 ins, StackObject* ptr, IList<object> mStack)
    {
        var v = ILIntepreter.Minus(ptr, 1);
        *(float*)&v->Value = ins.x;
        v = ILIntepreter.Minus(ptr, 2);
        *(float*)&v->Value = ins.y;
    }

    public override void AssignFromStack(ref Vector2 ins, StackObject* ptr, IList<object> mStack)
    {
        var v = ILIntepreter.Minus(ptr, 1);
        ins.x = *(float*)&v->Value;
        v = ILIntepreter.Minus(ptr, 2);
        ins.y = *(float*)&v->Value;
    }
}

public unsafe class QuaternionBinder : ValueTypeBinder<Quaternion>
{
    /// <summary>
    /// Four slots, so the caller must leave four StackObjects below ptr for x, y, z and w.
    /// </summary>
    public override void CopyValueTypeToStack(ref Quaternion ins, StackObject* ptr, IList<object> mStack)
    {
        var v = ILIntepreter.Minus(ptr, 1);
        *(float*)&v->Value = ins.x;
        v = ILIntepreter.Minus(ptr, 2);
        *(float*)&v->Value = ins.y;
        v = ILIntepreter.Minus(ptr, 3);
        *(float*)&v->Value = ins.z;
        v = ILIntepreter.Minus(ptr, 4);
        *(float*)&v->Value = ins.w;
    }

    public override void AssignFromStack(ref Quaternion ins, StackObject* ptr, IList<object> mStack)
    {
        var v = ILIntepreter.Minus(ptr, 1);
        ins.x = *(float*)&v->Value;
        v = ILIntepreter.Minus(ptr, 2);
        ins.y = *(float*)&v->Value;
        v = ILIntepreter.Minus(ptr, 3);
        ins.z = *(float*)&v->Value;
        v = ILIntepreter.Minus(ptr, 4);
        ins.w = *(float*)&v->Value;
    }
}
