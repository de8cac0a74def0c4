using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class LongPressEventTriggerTests
{
    [Fact]
    public void TellsALongPressFromAClick()
    {
        EngineHost.Clear();
        var go = new GameObject("button");
        var trigger = go.AddComponent<LongPressEventTrigger>();
        trigger.longTimePressTime = 0.5f;
        var log = new List<string>();
        trigger.onPointerDown.AddListener(d => log.Add("down"));
        trigger.onPointerUp.AddListener(d => log.Add("up"));
        trigger.onPointerExit.AddListener(d => log.Add("exit"));
        trigger.onPointerClick.AddListener(d => log.Add("click"));
        trigger.onLongPress.AddListener(d => log.Add("long"));
        trigger.onLongPressCancel.AddListener(d => log.Add("cancel"));
        EngineHost.RunFrame(0.25f);

        UiTest.Down(go);
        EngineHost.RunFrame(0.25f);
        EngineHost.RunFrame(0.25f);
        UiTest.Up(go);
        UiTest.Click(go);
        Assert.Equal(new[] { "down", "up", "click" }, log);

        log.Clear();
        UiTest.Down(go);
        EngineHost.RunFrame(0.25f);
        EngineHost.RunFrame(0.25f);
        EngineHost.RunFrame(0.25f);
        EngineHost.RunFrame(0.25f);
        UiTest.Up(go);
        UiTest.Click(go);
        Assert.Equal(new[] { "down", "long", "cancel", "up" }, log);

        // Leaving the button ends a long press too.
        log.Clear();
        UiTest.Down(go);
        EngineHost.RunFrame(0.75f);
        ExecuteEvents.Execute<IPointerExitHandler>(go, UiTest.Data(go), (h, d) => h.OnPointerExit((PointerEventData)d));
        EngineHost.RunFrame(0.75f);
        Assert.Equal(new[] { "down", "long", "cancel", "exit" }, log);
    }

    [Fact]
    public void ListenerRaisesTheDragEvents()
    {
        EngineHost.Clear();
        var go = new GameObject("item", typeof(EventTriggerListener));
        var listener = go.GetComponent<EventTriggerListener>();
        var log = new List<string>();
        listener.onBeginDrag.AddListener(d => log.Add("begin"));
        listener.onDrag.AddListener(d => log.Add("drag"));
        listener.onEndDrag.AddListener(d => log.Add("end"));

        ExecuteEvents.Execute<IBeginDragHandler>(go, UiTest.Data(go), (h, d) => h.OnBeginDrag((PointerEventData)d));
        ExecuteEvents.Execute<IDragHandler>(go, UiTest.Data(go), (h, d) => h.OnDrag((PointerEventData)d));
        ExecuteEvents.Execute<IEndDragHandler>(go, UiTest.Data(go), (h, d) => h.OnEndDrag((PointerEventData)d));
        Assert.Equal(new[] { "begin", "drag", "end" }, log);
    }
}
