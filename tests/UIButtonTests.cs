/*
 * Checks that the static UIButton.OnButtonPointerClick hook runs on a click on any UIButton, with
 * or without a Button beside it, and that the Button's own listener still runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UIButtonTests
{
    [Fact]
    public void AClickOnAnyUIButtonRaisesTheStaticHook()
    {
        EngineHost.Clear();
        int hooks = 0, clicks = 0;
        UIButton.OnButtonPointerClick = () => hooks++;
        try
        {
            var plain = new GameObject("plain", typeof(UIButton));
            var button = new GameObject("button", typeof(Button), typeof(UIButton));
            button.GetComponent<Button>().onClick.AddListener(() => clicks++);

            UiTest.Click(plain);
            UiTest.Click(button);
            Assert.Equal(2, hooks);
            Assert.Equal(1, clicks);
        }
        finally
        {
            // The hook is static, so it is cleared for the tests that follow.
            UIButton.OnButtonPointerClick = null;
        }
    }
}
