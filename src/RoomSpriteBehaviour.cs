/*
 * Component for a room sprite that toggles interactivity through whatever 2D collider it carries
 * and reports that state. Click and long-press listeners are removed in Cleanup.
 */
using UnityEngine;

[DisallowMultipleComponent, RequireComponent(typeof(LongPressEventTrigger))]
public class RoomSpriteBehaviour : UnityBehaviour
{
    public Collider2D _Collider;
    public LongPressEventTrigger _EventTrigger;

    public override void Init(object instance)
    {
        base.Init(instance);

        // No collider type is required here, so this returns any Collider2D on the object, or null
        // if there is none.
        _Collider = GetComponent<Collider2D>();
        _EventTrigger = GetComponent<LongPressEventTrigger>();
    }

    public override void Cleanup()
    {
        // Needs Init to have run first; listeners set up in the inspector stay.
        _EventTrigger.onPointerClick.RemoveAllListeners();
        _EventTrigger.onLongPress.RemoveAllListeners();
    }

    /// <summary>
    /// 设置交互性
    /// </summary>
    /// <param name="interactive"></param>
    public void SetInteractive(bool interactive)
    {
        _Collider.enabled = interactive;
    }

    /// <summary>
    /// Reads the same flag that SetInteractive writes.
    /// </summary>
    public bool IsInteractive()
    {
        return _Collider.enabled;
    }
}
