/*
 * Checks that UIText styles its Text when an inactive parent is activated. The font is swapped for
 * the loaded localized one, the size follows the language, and the local text and colour are set.
 * ToggleOn then switches between the toggle colour and the normal one.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UITextTests
{
    [Fact]
    public void StylesTextFromItsSettingsWhenTheSceneWakes()
    {
        EngineHost.Clear();
        // With language cn and this config loaded, the text's MY font is expected to become the
        // loaded MY_ui font.
        Localize.Language = "cn";
        LocalizeTests.UseConfigs("{}", "{\"cn\":\"ui\"}");
        Localize.LoadLocalizeCfgs();
        var uiFont = new Font { name = "MY_ui" };
        Localize.LoadAllFont(new Object[] { uiFont });
        try
        {
            var root = new GameObject("root");
            root.SetActive(false);
            var text = UiTest.Child(root, "label", typeof(Text)).GetComponent<Text>();
            var myFont = new Font { name = "MY" };
            text.font = myFont;
            var ui = text.gameObject.AddComponent<UIText>();
            ui.cnFontSize = 30;
            ui.enFontSize = 24;
            ui.localText = "hello";
            ui.color = TextColor.GREEN;
            ui.toggleColor = TextColor.TOGGLEON;

            // Activation is what applies the settings; cn picks cnFontSize 30 over enFontSize 24.
            root.SetActive(true);
            Assert.Same(uiFont, text.font);
            Assert.Equal(30, text.fontSize);
            Assert.Equal("hello", text.text);
            Assert.Equal(UIText.Green, text.color);

            ui.ToggleOn = true;
            Assert.Equal(new Color(0.59607846f, 0.30980393f, 0.078431375f), text.color);
            ui.ToggleOn = false;
            Assert.Equal(UIText.Green, text.color);
        }
        finally
        {
            // The language is process-wide, so it is reset even if an assertion fails.
            Localize.Language = null;
        }
    }
}
