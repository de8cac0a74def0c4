using DG.Tweening;
using UnityEngine;
using Xunit;

public class PlatformTests
{
    [Fact]
    public void PublishVersionStripListAndComponentTypeCheck()
    {
        EngineHost.Clear();
        Assert.True(Platform.IsPublishVersion());
        EngineHost.IsEditor = true;
        Assert.False(Platform.IsPublishVersion());

        Assert.Contains(typeof(GameObject), IL2CPP_Strip.GetAllType());

        var camera = new GameObject("camera").AddComponent<Camera>();
        Assert.True(camera.IsSameOrSubclassOf<Behaviour>());
        Assert.False(camera.IsSameOrSubclassOf<Renderer>());
        Assert.False(((Component)null).IsSameOrSubclassOf<Camera>());
    }

    [Fact]
    public void QuitAndRebootGoThroughTheEngine()
    {
        EngineHost.Clear();
        // No Android activity on this machine: the reboot is refused.
        Assert.False(Platform.RebootApplication());
        Assert.False(EngineHost.HasQuit);
        Platform.QuitApplication();
        Assert.True(EngineHost.HasQuit);
    }
}
