/*
 * Runs a CyclicScroll component through fake engine frames and checks its y movement and
 * wrap-around.
 */
using UnityEngine;
using Xunit;

public class CyclicScrollTests
{
    [Fact]
    public void ScrollsFromWhereItSitsAndWrapsAtTheEnd()
    {
        EngineHost.Clear();
        var go = new GameObject("strip");
        go.transform.localPosition = new Vector3(7, 25, 0);
        var scroll = go.AddComponent<CyclicScroll>();
        scroll.SetData(0, 100, 4);
        EngineHost.RunFrame(1);
        // The expected values fit 25 units per second over the 0-100 range in 4 seconds. The strip
        // moves from 25 to 50 after one second, keeping x and z; then 50 + 62.5 = 112.5 wraps to
        // 12.5.
        Assert.Equal(new Vector3(7, 50, 0), go.transform.localPosition);
        EngineHost.RunFrame(2.5f);
        Assert.Equal(12.5f, go.transform.localPosition.y);
    }
}
