/*
 * Tests that a MultiText component keeps its parent's height in step with a Text sized by a
 * ContentSizeFitter. The parent's height stops at maxHeight, and it drops to zero for empty text
 * when disableOnEmpty is set. Each test rebuilds the hierarchy through Build and runs frames
 * before reading sizes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MultiTextTests
{
    // Under a 200x40 parent: a text 180 wide, 20 high a line (10 a character), that the fitter
    // sizes to its lines; the parent grows with it up to 100, past which the text scrolls.
    static Text Build(out RectTransform parent, bool disableOnEmpty = false)
    {
        EngineHost.Clear();
        var box = new GameObject("box", typeof(RectTransform));
        parent = (RectTransform)box.transform;
        parent.sizeDelta = new Vector2(200, 40);
        var go = UiTest.Child(box, "text", typeof(RectTransform), typeof(Text), typeof(ContentSizeFitter));
        ((RectTransform)go.transform).sizeDelta = new Vector2(180, 0);
        go.GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        var text = go.GetComponent<Text>();
        text.fontSize = 20;
        var multi = go.AddComponent<MultiText>();
        multi.marginVertical = 10;
        multi.maxHeight = 100;
        multi.disableOnEmpty = disableOnEmpty;
        return text;
    }

    [Fact]
    public void ParentFollowsTheTextUpToItsMaximumAndTheTextScrollsBeyond()
    {
        RectTransform parent;
        Text text = Build(out parent);
        text.text = "one\ntwo\nthree";
        EngineHost.RunFrame(0.02f);
        EngineHost.RunFrame(0.02f);
        // Three lines of 20 plus marginVertical 10 give 70.
        Assert.Equal(new Vector2(200, 70), parent.sizeDelta);

        text.text = new string('x', 126);
        EngineHost.RunFrame(0.02f);
        EngineHost.RunFrame(0.02f);
        // 126 characters at 10 each on a 180-wide line make 7 lines, 140 high. 140 plus 10 is over
        // 100, so the parent stops at maxHeight while the text keeps its full height.
        Assert.Equal(new Vector2(200, 100), parent.sizeDelta);
        Assert.Equal(140, ((RectTransform)text.transform).sizeDelta.y);
    }

    [Fact]
    public void EmptyTextCollapsesTheParentWhenAsked()
    {
        RectTransform parent;
        Build(out parent, true);
        EngineHost.RunFrame(0.02f);
        Assert.Equal(new Vector2(200, 0), parent.sizeDelta);
    }
}
