using UnityEngine;
using Xunit;

public class SceenMatchExtendModeTests
{
    static Camera Match(int width, int height)
    {
        Screen.SetResolution(width, height, false);
        var camera = new GameObject("camera", typeof(Camera)).GetComponent<Camera>();
        camera.gameObject.AddComponent<SceenMatchExtendMode>();
        EngineHost.RunFrame(0.02f);
        return camera;
    }

    [Fact]
    public void FitsTheCameraToTallAndWideScreens()
    {
        EngineHost.Clear();
        Camera camera = Match(720, 1600);
        Assert.Equal(2.8125f, Platform.HalfOfScreenWidth, 4);
        Assert.Equal(6.25f, Platform.HalfOfScreenHeight, 4);
        Assert.Equal(6.25f, camera.orthographicSize, 4);

        camera = Match(1280, 720);
        Assert.Equal(5, Platform.HalfOfScreenHeight);
        Assert.Equal(5 * 1280 / 720f, Platform.HalfOfScreenWidth, 4);
        Assert.Equal(5, camera.orthographicSize);

        var panel = new GameObject("panel", typeof(RectTransform));
        ((RectTransform)panel.transform).sizeDelta = new Vector2(720, 1280);
        panel.AddComponent<CutoutMatching>();
        Assert.Equal(new Vector2(720, 1280), ((RectTransform)panel.transform).sizeDelta);
    }
}
