/*
 * Feeds VerticalText a hand-built mesh of two side-by-side glyph quads and checks where each
 * glyph's first vertex lands. With the default type the first glyph stays put. RightToLeft and
 * LeftToRight stack the second glyph 10 units under the first, and RightToLeft also shifts the
 * column left by one glyph width.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VerticalTextTests
{
    // Two 10x10 glyph quads side by side as the text mesh gives them: top left, top right, bottom
    // right, bottom right, bottom left, top left.
    static VertexHelper Mesh()
    {
        var stream = new List<UIVertex>();
        foreach (float x in new[] { 0f, 10f })
        {
            foreach (var p in new[] { new Vector3(x, 0, 0), new Vector3(x + 10, 0, 0), new Vector3(x + 10, -10, 0), new Vector3(x + 10, -10, 0), new Vector3(x, -10, 0), new Vector3(x, 0, 0) })
            {
                stream.Add(new UIVertex { position = p });
            }
        }
        var vh = new VertexHelper();
        vh.AddUIVertexTriangleStream(stream);
        return vh;
    }

    static Vector3[] TopLefts(VertexHelper vh)
    {
        var stream = new List<UIVertex>();
        vh.GetUIVertexStream(stream);
        // Each glyph has six vertices, so indices 0 and 6 are the two glyphs' top-left corners.
        return new[] { stream[0].position, stream[6].position };
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // Only x and y are compared, each to four decimal places.
        Assert.Equal(expected.x, actual.x, 4);
        Assert.Equal(expected.y, actual.y, 4);
    }

    [Fact]
    public void StacksTheGlyphsDownwardKeepingThemUpright()
    {
        EngineHost.Clear();
        var effect = new GameObject("text", typeof(RectTransform), typeof(Text)).AddComponent<VerticalText>();
        var vh = Mesh();
        effect.ModifyMesh(vh);
        Assert.Equal(new Vector3(0, 0, 0), TopLefts(vh)[0]);

        // This runs on the same mesh the default type has already processed.
        effect.Type = VerticalText.VerticalType.RightToLeft;
        effect.ModifyMesh(vh);
        var corners = TopLefts(vh);
        AssertNear(new Vector3(-10, 0, 0), corners[0]);
        AssertNear(new Vector3(-10, -10, 0), corners[1]);

        // A fresh mesh, so LeftToRight does not start from the RightToLeft result.
        vh = Mesh();
        effect.Type = VerticalText.VerticalType.LeftToRight;
        effect.ModifyMesh(vh);
        corners = TopLefts(vh);
        AssertNear(new Vector3(0, 0, 0), corners[0]);
        AssertNear(new Vector3(0, -10, 0), corners[1]);
    }
}
