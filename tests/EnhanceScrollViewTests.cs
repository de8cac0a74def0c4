/*
 * Builds an EnhanceScrollView with five items and checks where each item sits and how large it is
 * along the position and scale curves. It also checks the tween to a newly chosen centre and the
 * enter and leave callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EnhanceScrollViewTests
{
    // Five items on a 500 wide row: x is (value - 0.5) * 500, the scale peaks at 1 in the middle.
    static EnhanceScrollView Build(int start, List<EnhanceScrollViewItem> items, List<string> events)
    {
        EngineHost.Clear();
        var view = new GameObject("view").AddComponent<EnhanceScrollView>();
        view.cellWidth = 100;
        for (int i = 0; i < 5; i++)
        {
            items.Add(UiTest.Child(view.gameObject, "item" + i).AddComponent<EnhanceScrollViewItem>());
        }
        view.onEnterCenter = item => events.Add("enter " + item.name);
        view.onLeaveCenter = item => events.Add("leave " + item.name);
        view.Init(items, start, new AnimationCurve(new Keyframe(0, -0.5f, 1, 1), new Keyframe(1, 0.5f, 1, 1)),
            new AnimationCurve(new Keyframe(0, 0, 2, 2), new Keyframe(0.5f, 1, 2, -2), new Keyframe(1, 0, -2, -2)));
        return view;
    }

    [Fact]
    public void PlacesAndScalesItemsAlongTheCurvesAndTweensTheChosenOneToTheCentre()
    {
        var items = new List<EnhanceScrollViewItem>();
        var events = new List<string>();
        var view = Build(2, items, events);
        // Item 0 is two slots left of the start item, at 0.5 - 2 / 5 = 0.1, so x = (0.1 - 0.5) ×
        // 500 = -200. Item 3 sits at 0.7, so x = 100 and scale = 1 - 2 × 0.2 = 0.6.
        Assert.Equal(-200, items[0].transform.localPosition.x, 3);
        Assert.Equal(100, items[3].transform.localPosition.x, 3);
        Assert.Equal(0.6f, items[3].transform.localScale.x, 3);
        Assert.Equal(1, items[2].transform.localScale.x, 3);
        Assert.True(items[2].IsCenter);
        // The centre item is moved to the last sibling.
        Assert.Equal("item2", view.transform.GetChild(4).name);

        view.SetHorizontalTargetItemIndex(items[4]);
        EngineHost.RunFrame(0.1f);
        // Halfway from 200 after the first frame, and centred after the second.
        Assert.Equal(100, items[4].transform.localPosition.x, 3);
        EngineHost.RunFrame(0.1f);
        Assert.Equal(0, items[4].transform.localPosition.x, 3);
        Assert.Equal(1, items[4].transform.localScale.x, 3);
        Assert.Equal("item4", view.transform.GetChild(4).name);
        // The start item enters during Init; choosing item 4 makes item 2 leave and item 4 enter.
        Assert.Equal(new[] { "enter item2", "leave item2", "enter item4" }, events);
    }

    [Fact]
    public void ArrowsFollowListOrderWrapAndWaitForTheTween()
    {
        var items = new List<EnhanceScrollViewItem>();
        var view = Build(4, items, new List<string>());
        // Right from the last item wraps to item 0. The left click comes while that tween runs and
        // is ignored, so item 0 ends centred.
        view.OnBtnRightClick();
        view.OnBtnLeftClick();
        EngineHost.RunFrame(0.3f);
        Assert.Same(items[0], view.curCenterItem);
        Assert.Equal(0, items[0].transform.localPosition.x, 3);
    }
}
