/*
 * Tests that SpriteMgr serves sprites from an atlas bundle named by the path. The bundle is held
 * while sprites from it are taken and loaded afresh once it is released and unloaded.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SpriteMgrTests
{
    static GameObject Atlas(Sprite icon)
    {
        var go = new GameObject("common");
        go.AddComponent<USpriteAtlas>().sprites = new[] { new USpriteAtlas.SpritePair("icon", icon) };
        return go;
    }

    [Fact]
    public void TakesSpritesFromAtlasWhileReferenced()
    {
        EngineHost.Clear();
        string dir = Directory.CreateTempSubdirectory().FullName;
        EngineHost.StreamingAssetsPath = dir;
        var icon = new Sprite();
        EngineHost.SetBundle(dir + "/abs/ui_common", Atlas(icon));

        // ui/common/icon maps to the bundle abs/ui_common and the atlas entry icon.
        Assert.Same(icon, SpriteMgr.I.TakeSprite("ui/common/icon"));
        Assert.Same(icon, SpriteMgr.I.TakeSprite("ui/common/icon"));
        Assert.Null(SpriteMgr.I.TakeSprite("ui/common/other"));
        var newer = new Sprite();
        EngineHost.SetBundle(dir + "/abs/ui_common", Atlas(newer));

        SpriteMgr.I.ReleaseSprite("ui/common/icon");
        SpriteMgr.I.ReleaseSprite("ui/common/icon");
        ResourceReference.UnloadUnusedAssets();
        // Three takes on this atlas, the miss included, against two releases keep it loaded, so
        // the old sprite is still served.
        Assert.Same(icon, SpriteMgr.I.TakeSprite("ui/common/icon"));

        SpriteMgr.I.ReleaseSprite("ui/common/icon");
        SpriteMgr.I.ReleaseSprite("ui/common/icon");
        ResourceReference.UnloadUnusedAssets();
        Assert.Same(newer, SpriteMgr.I.TakeSprite("ui/common/icon"));
        SpriteMgr.I.ReleaseSprite("ui/common/icon");
        ResourceReference.UnloadUnusedAssets();
    }

    [Fact]
    public void PathWithoutAtlasThrows()
    {
        // A path with no atlas part throws plain Exception.
        Assert.Throws<Exception>(() => SpriteMgr.I.TakeSprite("icon"));
    }
}
