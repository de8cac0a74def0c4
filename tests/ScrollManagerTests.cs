/*
 * Tests that ScrollManager fills the screen with ground tiles built from its prefab. The tiles
 * move down by speed times frame time, and a tile that leaves the bottom goes back to the top.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScrollManagerTests
{
    [Fact]
    public void TilesTheScreenAndMovesTheTilesDownWrappingThemToTheTop()
    {
        EngineHost.Clear();
        var root = new GameObject("ground", typeof(RectTransform));
        var grounds = UiTest.Child(root, "Grounds", typeof(RectTransform));
        UiTest.Child(root, "Prefab", typeof(RectTransform), typeof(Image)).SetActive(false);
        var manager = root.AddComponent<ScrollManager>();
        manager.GroundSprite = new Sprite { rect = new Rect(0, 0, 540, 300) };
        manager.GroundMoveSpeed = 10;
        manager.Reserve = 20;
        manager.ScreenSize = new Vector2(1080, 1920);
        Assert.Equal(6, grounds.transform.childCount);
        var first = grounds.transform.Find("1");
        // The 540x300 sprite is widened to the 1080 screen width, which doubles its height to 600.
        Assert.Equal(new Vector2(1080, 600), ((RectTransform)first).sizeDelta);

        EngineHost.RunFrame(30);
        // Speed 10 over 30 s moves the tile 300 down.
        Assert.Equal(-300, first.localPosition.y);
        EngineHost.RunFrame(30);
        Assert.Equal(2900, first.localPosition.y);
        Assert.Equal(-20, grounds.transform.Find("2").localPosition.y);
    }
}
