/*
 * Checks that UIEvent.PassEvent sends a pointer event on to the next object the raycast hits under
 * the pointer, skipping the object the event came from, and to that one object only.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UIEventTests
{
    [Fact]
    public void PassEventReachesOnlyTheNextHitUnderThePointer()
    {
        EngineHost.Clear();
        new GameObject("events", typeof(EventSystem));
        int[] clicks = new int[3];
        var hits = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            int n = i;
            hits[i] = new GameObject("hit" + i, typeof(Button));
            hits[i].GetComponent<Button>().onClick.AddListener(() => clicks[n]++);
        }
        ExecuteEvents.EventFunction<IPointerClickHandler> click = (h, d) => h.OnPointerClick((PointerEventData)d);

        // Hits come in raycast order; the event is over hit0, so hit1 is clicked and hit2 is not.
        EngineHost.SetRaycastHits(hits);
        UIEvent.PassEvent(UiTest.Data(hits[0]), click);
        Assert.Equal(new[] { 0, 1, 0 }, clicks);

        // Nothing else under the pointer: nothing happens.
        EngineHost.SetRaycastHits(hits[0]);
        UIEvent.PassEvent(UiTest.Data(hits[0]), click);
        Assert.Equal(new[] { 0, 1, 0 }, clicks);
    }
}
