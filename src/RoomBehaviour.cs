/*
 * Component for a room with a box collider and a long-press trigger. Init caches both components,
 * SetCollideSize reshapes the collider, SetInteractive toggles it, and Cleanup detaches click and
 * long-press listeners.
 */
using UnityEngine;

[DisallowMultipleComponent, RequireComponent(typeof(BoxCollider2D)), RequireComponent(typeof(LongPressEventTrigger))]
public class RoomBehaviour : UnityBehaviour
{
    public BoxCollider2D _Collider;
    public LongPressEventTrigger _EventTrigger;

    public override void Init(object instance)
    {
        base.Init(instance);

        // RequireComponent guarantees both components exist on this GameObject.
        _Collider = GetComponent<BoxCollider2D>();
        _EventTrigger = GetComponent<LongPressEventTrigger>();
    }

    public override void Cleanup()
    {
        // Needs Init to have run first; listeners set up in the inspector are not removed.
        _EventTrigger.onPointerClick.RemoveAllListeners();
        _EventTrigger.onLongPress.RemoveAllListeners();
    }

    /// <summary>
    /// Offset and size are in the collider's local space.
    /// </summary>
    public void SetCollideSize(Vector2 offset, Vector2 size)
    {
        _Collider.offset = offset;
        _Collider.size = size;
    }

    /// <summary>
    /// 设置交互性
    /// </summary>
    /// <param name="interactive"></param>
    public void SetInteractive( bool interactive )
    {
        // A disabled collider is left out of 2D physics hit tests.
        _Collider.enabled = interactive;
    }
}
