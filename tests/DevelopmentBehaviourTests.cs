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
        dev.ShowFps();
        Assert.Single(dev.GetComponentsInChildren<HUDFPS>());

        // Destroy waits for the end of the frame, so ShowFps in the same frame adds nothing.
        dev.HideFps();
        dev.ShowFps();
        EngineHost.RunFrame(0.1f);
        Assert.False(dev.GetComponent<HUDFPS>());

        dev.ShowFps();
        Assert.True(dev.GetComponent<HUDFPS>());
    }
}
