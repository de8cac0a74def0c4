/*
 * Builds a panel object with a mask child and named widgets, and registers the widgets as outlets.
 * It then checks that MaskPanel looks widgets up by outlet name to set text and sprites and to
 * bind and unbind button clicks. A click on the mask child deactivates the whole panel object, and
 * Show reactivates it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MaskPanelTests
{
    [Fact]
    public void FillsItsWidgetsBindsButtonsAndHidesOnAClickOnTheMask()
    {
        EngineHost.Clear();
        var go = new GameObject("intro");
        var mask = UiTest.Child(go, "UIMask", typeof(EventTriggerListener));
        var title = UiTest.Child(go, "title", typeof(Text));
        var icon = UiTest.Child(go, "icon", typeof(Image));
        var ok = UiTest.Child(go, "ok", typeof(Button));
        var outlets = go.AddComponent<OutletInfosBehaviour>();
        // Each outlet pairs a lookup name with the widget object and the full type name of the
        // component the panel reads from it.
        outlets.OutletInfos.Add(new OutletInfosBehaviour.OutletInfo { Name = "Title", ComponentType = "UnityEngine.UI.Text", Object = title });
        outlets.OutletInfos.Add(new OutletInfosBehaviour.OutletInfo { Name = "Icon", ComponentType = "UnityEngine.UI.Image", Object = icon });
        outlets.OutletInfos.Add(new OutletInfosBehaviour.OutletInfo { Name = "Ok", ComponentType = "UnityEngine.UI.Button", Object = ok });
        var panel = go.AddComponent<MaskPanel>();

        panel.SetWidgetText("Title", "hello");
        Assert.Equal("hello", title.GetComponent<Text>().text);
        var sprite = new Sprite();
        panel.SetWidgetImage("Icon", sprite);
        Assert.Same(sprite, icon.GetComponent<Image>().sprite);
        // An unknown outlet name must pass without throwing; nothing else is asserted for it.
        panel.SetWidgetText("Missing", "ignored");

        int oks = 0;
        panel.BindButtonEvent("Ok", () => oks++);
        UiTest.Click(ok);
        Assert.Equal(1, oks);
        // Once unbound, the button no longer reaches the callback, so the second click leaves the
        // count at 1.
        panel.UnBindButtonEvent("Ok");
        UiTest.Click(ok);
        Assert.Equal(1, oks);

        UiTest.Click(mask);
        Assert.False(go.activeSelf);
        panel.Show();
        Assert.True(go.activeSelf);
    }
}
