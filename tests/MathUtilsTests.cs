/*
 * Pins down MathUtils by example: tolerant float and vector comparisons, nearest points on a
 * segment and a rectangle, clamping, and a containment test that excludes the maximum edges.
 */
using UnityEngine;
using Xunit;

public class MathUtilsTests
{
    [Fact]
    public void ComparesAndFindsNearestPoints()
    {
        Assert.True(MathUtils.CompareFloat(1f, 1.000001f));
        Assert.False(MathUtils.CompareVector3(Vector3.one, new Vector3(1, 1, 1.001f)));
        // A gap of 0.000001 lies within the float tolerance, so it counts neither as more nor as
        // unequal, while a 0.001 gap between vectors lies outside theirs.
        Assert.True(MathUtils.MoreFloat(2f, 1f) && !MathUtils.MoreFloat(1.000001f, 1f) && MathUtils.LessFloat(1f, 2f));
        Assert.Equal(4f, MathUtils.Distance(new Vector3(1, 5, 9), new Vector3(4, 1, 0)));

        // The point (3,5) projects onto the segment at x=3, (12,1) lies past its end and clamps to
        // (10,0), and a near-zero segment returns its start.
        Assert.Equal(new Vector2(3, 0), MathUtils.NearestSegment(Vector2.zero, new Vector2(10, 0), new Vector2(3, 5)));
        Assert.Equal(new Vector2(10, 0), MathUtils.NearestSegment(Vector2.zero, new Vector2(10, 0), new Vector2(12, 1)));
        var a = new Vector2(1, 1);
        Assert.Equal(a, MathUtils.NearestSegment(a, new Vector2(1, 1.000001f), new Vector2(5, 5)));

        var rect = new Rect(Vector2.zero, new Vector2(10, 10));
        Assert.Equal(new Vector2(5, 10), MathUtils.IntersectTowardsRect(rect, new Vector2(5, 20)));
        Assert.Equal(new Vector2(10, 5), MathUtils.IntersectTowardsRect(rect, new Vector2(20, 5)));
        Assert.Equal(new Vector2(2, 3), MathUtils.IntersectTowardsRect(rect, new Vector2(2, 3)));
        Assert.Equal(new Vector2(10, 4), MathUtils.NearestRect(rect, new Vector2(12, 4)));

        Assert.Equal(3, MathUtils.ClampInt(7, 0, 3));
        Assert.True(MathUtils.RectContains(Vector2.zero, new Vector2(10, 10), new Vector2(0, 5)));
        // The point (0,5) on the minimum edge is inside, but (10,5) on the maximum edge is not.
        Assert.False(MathUtils.RectContains(Vector2.zero, new Vector2(10, 10), new Vector2(10, 5)));
    }
}
