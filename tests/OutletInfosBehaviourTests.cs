/*
 * Tests how OutletInfosBehaviour turns its list of named entries into lookups. An entry with a
 * component type name resolves to that component on the given GameObject, an entry without one
 * keeps the object itself, and duplicate names make Bind throw.
 */
using System;
using UnityEngine;
using Xunit;

public class OutletInfosBehaviourTests
{
    static OutletInfosBehaviour.OutletInfo Info(string name, string type, UnityEngine.Object obj)
    {
        return new OutletInfosBehaviour.OutletInfo { Name = name, ComponentType = type, Object = obj };
    }

    [Fact]
    public void BindResolvesNamedObjectsToComponents()
    {
        EngineHost.Clear();
        var cam = new GameObject("cam").AddComponent<Camera>();
        var atlas = new GameObject("atlas").AddComponent<USpriteAtlas>();
        var panel = new GameObject("panel", typeof(RectTransform));
        var font = new Font();
        var outlets = new GameObject("outlets").AddComponent<OutletInfosBehaviour>();
        outlets.OutletInfos.Add(Info("Cam", "UnityEngine.Camera", cam.gameObject));
        outlets.OutletInfos.Add(Info("Atlas", "USpriteAtlas", atlas.gameObject));
        outlets.OutletInfos.Add(Info("Panel", "UnityEngine.RectTransform", panel));
        // Panel has no Image, so this entry resolves to null rather than failing the bind.
        outlets.OutletInfos.Add(Info("NoImage", "UnityEngine.UI.Image", panel));
        outlets.OutletInfos.Add(Info("Font", null, font));

        outlets.Init(null);
        Assert.Same(cam, outlets["Cam"]);
        Assert.Same(atlas, outlets.Get("Atlas"));
        Assert.Same(panel.transform, outlets["Panel"]);
        Assert.Null(outlets["NoImage"]);
        Assert.Same(font, outlets["Font"]);
        // A name never registered also gives null from the indexer.
        Assert.Null(outlets["Missing"]);
    }

    [Fact]
    public void DuplicateNameThrows()
    {
        EngineHost.Clear();
        var outlets = new GameObject("outlets").AddComponent<OutletInfosBehaviour>();
        outlets.OutletInfos.Add(Info("A", null, new Font()));
        outlets.OutletInfos.Add(Info("A", null, new Font()));
        // Both entries are named A, and the second is rejected with ArgumentException.
        Assert.Throws<ArgumentException>(() => outlets.Bind());
    }
}
