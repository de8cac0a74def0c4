/*
 * Component for an object on the map with a box collider and a long-press trigger. It toggles
 * interactivity through the collider's enabled flag and reports that flag through IsInteractive.
 */
using UnityEngine;

[DisallowMultipleComponent,
 RequireComponent(typeof(LongPressEventTrigger)),
 RequireComponent(typeof(BoxCollider2D))]
public class MapObjectBehaviour : UnityBehaviour
{
    public BoxCollider2D _Collider;
    public LongPressEventTrigger _EventTrigger;

    public override void Init(object instance)
    {
        base.Init(instance);

        // Both lookups are backed by the RequireComponent attributes above.
        _Collider = GetComponent<BoxCollider2D>();
        _EventTrigger = GetComponent<LongPressEventTrigger>();
    }

    public override void Cleanup()
    {
        // Needs Init to have run first; only listeners added from script are removed.
        _EventTrigger.onPointerClick.RemoveAllListeners();
        _EventTrigger.onLongPress.RemoveAllListeners();
    }

    public void SetInteractive(bool interactive)
    {
        _Collider.enabled = interactive;
    }

    /// <summary>
    /// Reads the same collider flag that SetInteractive writes.
    /// </summary>
    public bool IsInteractive()
    {
        return _Collider.enabled;
    }
}
