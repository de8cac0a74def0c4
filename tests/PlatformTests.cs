/*
 * Tests Platform helpers: IsPublishVersion is false only in the editor, IsSameOrSubclassOf follows
 * the component's type hierarchy and gives false for null, and QuitApplication reaches the
 * engine's quit.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

public class PlatformTests
{
    [Fact]
    public void PublishVersionAndComponentTypeCheck()
    {
        EngineHost.Clear();
        Assert.True(Platform.IsPublishVersion());
        EngineHost.IsEditor = true;
        Assert.False(Platform.IsPublishVersion());

        var camera = new GameObject("camera").AddComponent<Camera>();
        // Camera derives from Behaviour but not from Renderer.
        Assert.True(camera.IsSameOrSubclassOf<Behaviour>());
        Assert.False(camera.IsSameOrSubclassOf<Renderer>());
        Assert.False(((Component)null).IsSameOrSubclassOf<Camera>());
    }

    [Fact]
    public void QuitGoesThroughTheEngine()
    {
        EngineHost.Clear();
        Assert.False(EngineHost.HasQuit);
        Platform.QuitApplication();
        Assert.True(EngineHost.HasQuit);
    }
}
