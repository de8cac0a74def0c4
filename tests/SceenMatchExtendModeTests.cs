/*
 * Tests that SceenMatchExtendMode sets the camera's orthographic size and Platform's half screen
 * sizes from the resolution. It also tests that SceneMatchImage scales a sprite image to cover the
 * UI canvas.
 */
using UnityEngine;
using UnityEngine.UI;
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
        // For 720x1600 the half width is 5 × 720/1280 = 2.8125. The half height follows the
        // aspect: 2.8125 × 1600/720 = 6.25.
        Assert.Equal(2.8125f, Platform.HalfOfScreenWidth, 4);
        Assert.Equal(6.25f, Platform.HalfOfScreenHeight, 4);
        Assert.Equal(6.25f, camera.orthographicSize, 4);

        camera = Match(1280, 720);
        // A wide screen keeps half height 5 and widens the half width.
        Assert.Equal(5, Platform.HalfOfScreenHeight);
        Assert.Equal(5 * 1280 / 720f, Platform.HalfOfScreenWidth, 4);
        Assert.Equal(5, camera.orthographicSize);
    }

    static Transform MatchedImage(float width, float height)
    {
        var go = new GameObject("image", typeof(RectTransform), typeof(Image));
        go.GetComponent<Image>().sprite = new Sprite { textureRect = new Rect(Vector2.zero, new Vector2(width, height)) };
        go.AddComponent<SceneMatchImage>();
        return go.transform;
    }

    [Fact]
    public void SceneMatchImageScalesASmallSpriteToCoverTheCanvas()
    {
        EngineHost.Clear();
        GameRootBehaviour saved = GameRootBehaviour.I;
        var root = new GameObject("root");
        root.SetActive(false);
        // The static root slot is replaced to supply the canvas and restored in finally, and the
        // root's GameObject stays inactive.
        GameRootBehaviour.I = root.AddComponent<GameRootBehaviour>();
        GameRootBehaviour.I.UICanvas = new GameObject("ui", typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
        ((RectTransform)GameRootBehaviour.I.UICanvas.transform).sizeDelta = new Vector2(1080, 1920);
        try
        {
            Transform tall = MatchedImage(540, 1200), wide = MatchedImage(1000, 1000), big = MatchedImage(1080, 1920);
            EngineHost.RunFrame(0.02f);

            // Scale is the larger of the two ratios. For 540x1200, 1080/540 is 2 and 1920/1200 is
            // 1.6, so 2; for 1000x1000 it is 1920/1000 = 1.92.
            Assert.Equal(new Vector3(2, 2, 0), tall.localScale);
            Assert.Equal(1.92f, wide.localScale.x, 4);
            Assert.Equal(Vector3.one, big.localScale);
        }
        finally
        {
            GameRootBehaviour.I = saved;
        }
    }
}
