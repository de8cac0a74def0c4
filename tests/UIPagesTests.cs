/*
 * Builds three tab pages under a UIPages root and checks the selection flow. UIPages collects its
 * pages when it is added, and a click records a selection. SetDefault turns one page's toggle on
 * and the others off, keeping SelCount and the toggle text colour in step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UIPagesTests
{
    [Fact]
    public void DefaultPageIsSelectedAndTheOthersCleared()
    {
        EngineHost.Clear();
        // Process-wide, so it is set back to null at the end.
        Localize.Language = "en";
        var root = new GameObject("tabs");
        var pages = new UIPage[3];
        for (int i = 0; i < 3; i++)
        {
            var tab = UiTest.Child(root, "tab" + i);
            // Only the middle tab gets a UIText label with off and on colours, which the colour
            // checks below read.
            if (i == 1)
            {
                var label = UiTest.Child(tab, "label", typeof(Text), typeof(UIText)).GetComponent<UIText>();
                label.color = TextColor.TOGGLEOFF;
                label.toggleColor = TextColor.TOGGLEON;
            }
            pages[i] = tab.AddComponent<UIPage>();
            pages[i].UseToggleTextColor = true;
        }
        var tabs = root.AddComponent<UIPages>();
        // UIPages picks up the pages already on its children when it is added.
        Assert.Equal(pages, tabs.pages);
        foreach (UIPage page in pages)
        {
            // Each page is linked back to its group.
            page.Pages = tabs;
        }
        var changes = new List<bool>();
        pages[1].onValueChanged.AddListener(changes.Add);

        // A click selects the page, but IsSelected reads false until SetIsOn has run.
        UiTest.Click(pages[2].gameObject);
        Assert.Same(pages[2], tabs.SelectedPage);
        Assert.False(pages[2].IsSelected);
        Assert.Equal(1, pages[2].SelCount);

        pages[1].SetDefault();
        Assert.Same(pages[1], tabs.SelectedPage);
        // Every page reports the group's selection, not only the selected page.
        Assert.Same(pages[1], pages[0].SelectedPage);
        Assert.True(pages[1].IsSelected);
        Assert.True(pages[1].GetComponent<Toggle>().isOn);
        Assert.False(pages[2].IsSelected);
        Assert.False(pages[2].GetComponent<Toggle>().isOn);
        Assert.Equal(0, pages[2].SelCount);
        Assert.Equal(1, pages[1].SelCount);
        Assert.Equal(new[] { true, true }, changes);
        // With its toggle on, page 1's label shows the same colour that UITextTests gets for
        // TOGGLEON.
        Assert.Equal(new Color(0.59607846f, 0.30980393f, 0.078431375f), pages[1].GetComponentInChildren<Text>().color);

        // Selecting it again changes no toggle, so SelCount stays.
        pages[1].SetDefault();
        Assert.Equal(1, pages[1].SelCount);

        pages[0].SetDefault();
        Assert.Same(pages[0], tabs.SelectedPage);
        // Moving the selection to page 0 sets page 1's count back to 0.
        Assert.Equal(0, pages[1].SelCount);
        Assert.False(pages[1].IsSelected);
        // With its toggle off, the label shows a different colour than when it was on.
        Assert.Equal(new Color(0.85490197f, 0.7529412f, 0.6745098f), pages[1].GetComponentInChildren<Text>().color);
        Localize.Language = null;
    }
}
