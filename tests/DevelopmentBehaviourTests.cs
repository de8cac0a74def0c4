/*
 * Checks the DevelopmentBehaviour singleton: its FPS overlay is added at most once and removed on
 * demand, and OnGUIEvents fires once per frame.
 */
using UnityEngine;
using Xunit;

public class DevelopmentBehaviourTests
{
    [Fact]
    public void ShowFpsAndHideFpsSwitchTheOverlay()
    {
        EngineHost.Clear();
        DevelopmentBehaviour dev = DevelopmentBehaviour.I;
        Assert.Same(dev, DevelopmentBehaviour.I);

        dev.ShowFps();
        // A second ShowFps finds the overlay and adds no copy.
        dev.ShowFps();
        Assert.Single(dev.GetComponentsInChildren<HUDFPS>());

        // Destroy waits for the end of the frame, so ShowFps in the same frame adds nothing.
        dev.HideFps();
        dev.ShowFps();
        EngineHost.RunFrame(0.1f);
        // HideFps followed by ShowFps in the same frame leaves no overlay once the frame ends.
        Assert.False(dev.GetComponent<HUDFPS>());

        dev.ShowFps();
        Assert.True(dev.GetComponent<HUDFPS>());
    }

    [Fact]
    public void EachFrameRaisesOnGUIEventsAndTheOverlayShowsTheFrameRate()
    {
        EngineHost.Clear();
        DevelopmentBehaviour dev = DevelopmentBehaviour.I;
        int calls = 0;
        dev.OnGUIEvents += () => calls++;
        EngineHost.RunFrame(0.125f);
        Assert.Equal(1, calls);
        Assert.Empty(EngineHost.Labels);

        // Averaged over half a second of 0.125 s frames.
        dev.ShowFps();
        for (int i = 0; i < 4; i++)
        {
            EngineHost.RunFrame(0.125f);
        }
        // Four 0.125 s frames make half a second, so 4 / 0.5 = 8 frames per second, formatted with
        // one decimal in the current culture.
        Assert.Equal(new[] { 8.0.ToString("F1") + " FPS" }, EngineHost.Labels);
        // One call from the first frame plus four more.
        Assert.Equal(5, calls);
    }
}
