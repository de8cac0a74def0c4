using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ListViewExTests
{
    // A view of four 100x50 items along the scroll (rows or columns), perLine across it, one
    // reserved line each side; items are named after their data.
    static ListViewEx Build(bool vertical, int perLine, List<GameObject> created)
    {
        EngineHost.Clear();
        var go = new GameObject("list", typeof(RectTransform), typeof(ScrollRect));
        go.SetActive(false);
        ((RectTransform)go.transform).sizeDelta = vertical ? new Vector2(100 * perLine, 200) : new Vector2(400, 50 * perLine);
        var scroll = go.GetComponent<ScrollRect>();
        scroll.content = (RectTransform)UiTest.Child(go, "content", typeof(RectTransform)).transform;
        scroll.vertical = vertical;
        scroll.horizontal = !vertical;
        var list = go.AddComponent<ListViewEx>();
        list.ItemWidth = 100;
        list.ItemHeight = 50;
        list.ReservedRow = list.ReservedCol = 1;
        list.ShowRow = list.ShowCol = 4;
        list.PerColCount = list.PerRowCount = perLine;
        list.onCreateItem = () => { var item = new GameObject("item", typeof(RectTransform)); created.Add(item); return item; };
        list.onGetItemName = data => data.ToString();
        go.SetActive(true);
        return list;
    }

    static string Shown(List<GameObject> items) { return string.Join(",", items.Select(g => int.Parse(g.name)).OrderBy(i => i)); }

    static Vector2 PosOf(List<GameObject> items, string name) { return ((RectTransform)items.Find(g => g.name == name).transform).anchoredPosition; }

    [Fact]
    public void ShowsAWindowOfItemsAndReusesThemAsTheContentScrolls()
    {
        var created = new List<GameObject>();
        var list = Build(true, 1, created);
        list.Data = Enumerable.Range(0, 20).ToList();
        Assert.Equal(new Vector2(100, 1000), ((RectTransform)list.ContentTrans).sizeDelta);
        Assert.Equal("0,1,2,3,4,5", Shown(created));

        var scroll = list.GetComponent<ScrollRect>();
        scroll.verticalNormalizedPosition = 0.5f;
        EngineHost.RunFrame(0.02f);
        Assert.Equal(400, list.ContentTrans.localPosition.y);
        Assert.Equal("7,8,9,10,11,12", Shown(created));
        Assert.Equal(new Vector2(0, -600), PosOf(created, "12"));
        Assert.Same(created.Find(g => g.name == "10"), list.GetItemByIndex(10));

        scroll.verticalNormalizedPosition = 0;
        EngineHost.RunFrame(0.02f);
        Assert.Same(created.Find(g => g.name == "19"), list.Last);

        scroll.verticalNormalizedPosition = 1;
        EngineHost.RunFrame(0.02f);
        Assert.Equal("0,1,2,3,4,5", Shown(created));
        Assert.Equal(new Vector2(0, -250), PosOf(created, "5"));
        Assert.Equal(6, created.Count);
        Assert.Equal(6, list.ContentTrans.childCount);
    }

    [Fact]
    public void HorizontalGridFillsEachColumnTopDownWhileRecycling()
    {
        var created = new List<GameObject>();
        var list = Build(false, 2, created);
        list.Data = Enumerable.Range(0, 40).ToList();
        Assert.Equal(new Vector2(0, -25), PosOf(created, "1"));

        var scroll = list.GetComponent<ScrollRect>();
        scroll.horizontalNormalizedPosition = 0.5f;
        EngineHost.RunFrame(0.02f);
        Assert.Equal(-800, list.ContentTrans.localPosition.x);
        Assert.Equal(string.Join(",", Enumerable.Range(14, 12)), Shown(created));
        Assert.Equal(new Vector2(1200, 25), PosOf(created, "24"));
        Assert.Equal(new Vector2(1200, -25), PosOf(created, "25"));

        scroll.horizontalNormalizedPosition = 0;
        EngineHost.RunFrame(0.02f);
        Assert.Equal(new Vector2(0, -25), PosOf(created, "1"));
        Assert.Equal(new Vector2(0, 25), PosOf(created, "0"));
    }

    [Fact]
    public void RefreshDataRefreshesOnlyTheItemShowingIt()
    {
        var list = Build(true, 1, new List<GameObject>());
        var data = new List<string> { "a", "b", "c" };
        list.Data = data;
        var refreshed = new List<object>();
        list.onRefreshItem = (item, d) => refreshed.Add(d);
        list.RefreshData("b");
        Assert.Equal(new object[] { "b" }, refreshed);
    }
}
