/*
 * Checks UIDepth after its first frame. A UI one gets a Canvas with override sorting at its order.
 * A non-UI one adds no Canvas and sets the order only on child renderers that are active.
 */
using UnityEngine;
using Xunit;

public class UIDepthTests
{
    [Fact]
    public void SetsTheCanvasOrderOrTheActiveRenderersOrderAtStart()
    {
        EngineHost.Clear();
        var panel = new GameObject("panel").AddComponent<UIDepth>();
        panel.order = 7;
        var world = new GameObject("world").AddComponent<UIDepth>();
        world.isUI = false;
        world.order = 3;
        var shown = UiTest.Child(world.gameObject, "shown", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        var hidden = UiTest.Child(world.gameObject, "hidden", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        hidden.gameObject.SetActive(false);

        EngineHost.RunFrame(0.1f);
        Canvas canvas = panel.GetComponent<Canvas>();
        Assert.True(canvas.overrideSorting);
        Assert.Equal(7, canvas.sortingOrder);
        Assert.Null(world.GetComponent<Canvas>());
        Assert.Equal(3, shown.sortingOrder);
        // The inactive renderer keeps its default order of 0.
        Assert.Equal(0, hidden.sortingOrder);
    }
}
