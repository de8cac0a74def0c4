/*
 * Adds long-press detection on top of EventTriggerListener's pointer callbacks. Pointer down
 * records the time and event data and clears the flags. Update fires onLongPress once after the
 * press outlasts the inherited longTimePressTime, and pointer up or exit then fires
 * onLongPressCancel once.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class LongPressEventTrigger : EventTriggerListener
{
    private bool isPointerDown = false;
    private bool longPressTriggered = false;
    private bool longPressCancelled = false;
    private float timePressStarted;
    private PointerEventData data;

    public PointerEvent onLongPress = new PointerEvent();
    public PointerEvent onLongPressCancel = new PointerEvent();

    /// <summary>
    /// Time.time is scaled game time, so the threshold is measured in scaled seconds.
    /// </summary>
    void Update()
    {
        if (isPointerDown &&
            !longPressTriggered && Time.time - timePressStarted > longTimePressTime)
        {
                longPressTriggered = true;
                onLongPress.Invoke(data);
            
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        timePressStarted = Time.time;
        isPointerDown = true;
        longPressTriggered = false;
        longPressCancelled = false;
        this.data = eventData;
        if (this.onPointerDown != null)
        {
            this.onPointerDown.Invoke(eventData);
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
        if (longPressTriggered && !longPressCancelled)
        {
           longPressCancelled = true;
           onLongPressCancel.Invoke(eventData);
        }
        if (this.onPointerUp != null)
        {
            this.onPointerUp.Invoke(eventData);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        isPointerDown = false;
        if (longPressTriggered && !longPressCancelled)
        {
            longPressCancelled = true;
            onLongPressCancel.Invoke(eventData);
        }
        if (this.onPointerExit != null)
        {
            this.onPointerExit.Invoke(eventData);
        }
    }

    /// <summary>
    /// longPressTriggered stays set after release until the next press, so the click ending a long
    /// press skips the base handler.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (!longPressTriggered)
        {
            base.OnPointerClick(eventData);
        }
    }
}
