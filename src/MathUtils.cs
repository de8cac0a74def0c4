/*
 * Helpers for comparing floats with a tolerance, finding nearest points and border crossings on
 * segments and rectangles, clamping, and testing containment. NearestRect builds on
 * NearestSegment, calling it once for each edge of the rectangle.
 */
using UnityEngine;

public static class MathUtils
{
    /// <summary>
    /// The tolerance is inclusive: a difference exactly equal to epsilon counts as equal.
    /// </summary>
    public static bool CompareFloat(float a, float b, float epsilon = 0.00001f)
    {
        return Mathf.Abs(a - b) <= epsilon;
    }

    public static bool CompareVector2(Vector2 a, Vector2 b, float epsilon = 0.00001f)
    {
        return CompareFloat(a.x, b.x, epsilon)
            && CompareFloat(a.y, b.y, epsilon)
            ;
    }

    public static bool CompareVector3(Vector3 a, Vector3 b, float epsilon = 0.00001f)
    {
        return CompareFloat(a.x, b.x, epsilon)
            && CompareFloat(a.y, b.y, epsilon)
            && CompareFloat(a.z, b.z, epsilon)
            ;
    }

    /// <summary>
    /// True only when a exceeds b by more than epsilon, so MoreFloat and CompareFloat never both
    /// hold for the same pair.
    /// </summary>
    public static bool MoreFloat(float a, float b, float epsilon = 0.00001f)
    {
        var v = a - b;
        return v > 0 && Mathf.Abs(v) > epsilon;
    }

    public static bool LessFloat(float a, float b, float epsilon = 0.00001f)
    {
        var v = a - b;
        return v < 0 && Mathf.Abs(v) > epsilon;
    }

    /// <summary>
    /// Returns the larger of the absolute x and y differences and ignores z. Example: (3,-5,9) and
    /// (0,0,0) give 5.
    /// </summary>
    public static float Distance(Vector3 a, Vector3 b)
    {
        var v = a - b;
        v.x = Mathf.Abs(v.x);
        v.y = Mathf.Abs(v.y);
        return v.x > v.y ? v.x : v.y;
    }

    /// <summary>
    /// 点到线最近距离点
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <param name="c"></param>
    /// <returns></returns>
    public static Vector2 NearestSegment(Vector2 a, Vector2 b, Vector2 c)
    {
        // Guards the division below against a zero squared length.
        if (a == b)
            return a;

        var v1 = b - a;
        var v2 = c - a;
        var t = Vector2.Dot(v1, v2);

        if (t < 0)
            return a;
        var m = Vector2.Dot(v1, v1);
        if (t > m)
            return b;
        t /= m;

        return a + t * v1;
    }

    /// <summary>
    /// 线与边框的交点
    /// </summary>
    /// <param name="rect"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public static Vector2 IntersectTowardsRect(Rect rect, Vector2 point)
    {
        Vector2 o = rect.center;
        if (rect.size.x == 0 || rect.size.y == 0)
        {
            return o;
        }
        if (rect.Contains(point))
        {
            return point;
        }

        var xMin = rect.xMin;
        var xMax = rect.xMax;
        var yMin = rect.yMin;
        var yMax = rect.yMax;
        var ox = o.x;
        var oy = o.y;
        var px = point.x;
        var py = point.y;

        // A vertical line has no slope, so the bottom or top edge is picked by which side of the
        // centre the point lies on.
        if (ox == px)
        {
            return (oy - py) * (oy - yMin) > 0 ? new Vector2(ox, yMin) : new Vector2(ox, yMax);
        }
        // Because xMax lies right of the centre, this is true exactly when the point is right of
        // the centre; towardsYMax works the same way for points above it.
        var towardsXMax = (ox - px) * (ox - xMax) > 0;
        var towardsYMax = (oy - py) * (oy - yMax) > 0;
        var a = (oy - py) / (ox - px);
        var b = oy - a * ox;
        // The vertical edge is tried first, and a hit within the y range is the crossing. Example:
        // rect (0,0,4,2) with point (10,2) gives a 0.125, b 0.75 and v 1.25 at x 4, so the result
        // is (4,1.25).
        var v = a * (towardsXMax ? xMax : xMin) + b;
        if (v <= yMax && v >= yMin)
            return new Vector2(towardsXMax ? xMax : xMin, v);
        // Reached only when v is outside the y range, which requires a nonzero slope, so the
        // division by a is defined.
        var x = ((towardsYMax ? yMax : yMin) - b) / a;
        return new Vector2(x, towardsYMax ? yMax : yMin);
    }

    /// <summary>
    /// 点到边框最近距离点
    /// </summary>
    /// <param name="rect"></param>
    /// <param name="c"></param>
    /// <returns></returns>
    public static Vector2 NearestRect(Rect rect, Vector2 c)
    {
        var xMin = rect.xMin;
        var xMax = rect.xMax;
        var yMin = rect.yMin;
        var yMax = rect.yMax;
        var v = new Vector2[4];
        v[0] = NearestSegment(new Vector2(xMin, yMin), new Vector2(xMax, yMin), c);
        v[1] = NearestSegment(new Vector2(xMax, yMin), new Vector2(xMax, yMax), c);
        v[2] = NearestSegment(new Vector2(xMax, yMax), new Vector2(xMin, yMax), c);
        v[3] = NearestSegment(new Vector2(xMin, yMax), new Vector2(xMin, yMin), c);

        var val = new float[4];
        int index = -1;
        float distanceMin = float.MaxValue;

        for (var i = 0; i < val.Length; ++i)
        {
            val[i] = Vector2.Distance(v[i], c);
            if (val[i] < distanceMin)
            {
                distanceMin = val[i];
                index = i;
            }
        }
        return v[index];
    }

    /// <summary>
    /// min is applied before max, so when min exceeds max the result is max.
    /// </summary>
    public static int ClampInt(int n, int min, int max)
    {
        if (n < min)
        {
            n = min;
        }
        if (n > max)
        {
            n = max;
        }
        return n;
    }

    /// <summary>
    /// Unity's Rect.Contains includes the min edges and excludes the max edges.
    /// </summary>
    public static bool RectContains(Vector2 pos, Vector2 size, Vector2 pt)
    {
        return new Rect(pos, size).Contains(pt);
    }
}
