/*
 * Looks up DragonBones data by name in a BoneDataAtlas. When a name is listed twice the later
 * entry's data is returned, and unknown or empty names return null.
 */
using DragonBones;
using UnityEngine;
using Xunit;

public class BoneDataAtlasTests
{
    [Fact]
    public void FindsDataByNameTheLaterOfTwoWinning()
    {
        EngineHost.Clear();
        var atlas = new GameObject("bones").AddComponent<BoneDataAtlas>();
        var hero = new[] { new UnityDragonBonesData() };
        var newer = new[] { new UnityDragonBonesData() };
        // The boss entry has null data.
        atlas.datas = new[] { new BoneDataAtlas.BoneDataPair("hero", hero), new BoneDataAtlas.BoneDataPair("boss", null), new BoneDataAtlas.BoneDataPair("hero", newer) };

        Assert.Same(newer, atlas.GetBoneData("hero"));
        Assert.Null(atlas.GetBoneData("imp"));
        Assert.Null(atlas.GetBoneData(""));
    }
}
