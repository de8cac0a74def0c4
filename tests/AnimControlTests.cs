/*
 * Plays sprite clips through AnimControl on an Image. The clip's sprite paths are served by an
 * atlas registered as the bundle under abs/anim_hero in a temporary streaming assets folder, and
 * the clip is added to AnimCenter by name. Each frame after Play is sampled as the index of the
 * shown sprite, which checks PingPong, Loop and a counted play with its end callback. Unknown
 * names and duplicate adds throw.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnimControlTests
{
    [Fact]
    public void PlaysClipsFromAnimCenterInEachWrapMode()
    {
        EngineHost.Clear();
        string dir = Directory.CreateTempSubdirectory().FullName;
        EngineHost.StreamingAssetsPath = dir;
        Sprite[] frames = SpriteAnimatorTests.Frames(3);
        var atlas = new GameObject("hero").AddComponent<USpriteAtlas>();
        atlas.sprites = Array.ConvertAll(new[] { 0, 1, 2 }, i => new USpriteAtlas.SpritePair("f" + i, frames[i]));
        EngineHost.SetBundle(dir + "/abs/anim_hero", atlas.gameObject);
        var clip = new AnimClip { AnimWrapMode = AnimWrapMode.Loop, FramesPerSecond = 4, Sprites = new[] { "anim/hero/f0", "anim/hero/f1", "anim/hero/f2" } };
        AnimCenter.I.Add("hero_walk", clip);
        // A name can be added once; adding it again throws.
        Assert.Throws<Exception>(() => AnimCenter.I.Add("hero_walk", clip));

        var go = new GameObject("hero", typeof(Image));
        var control = go.AddComponent<AnimControl>();
        Image image = go.GetComponent<Image>();
        EngineHost.RunFrame(0.25f);
        // Builds a string with the shown frame's index before the run and after each engine frame;
        // IndexOf gives -1 for a sprite outside the three.
        Func<float, int, string> run = (dt, count) =>
        {
            string shown = "" + Array.IndexOf(frames, image.sprite);
            for (int i = 0; i < count; i++)
            {
                EngineHost.RunFrame(dt);
                shown += Array.IndexOf(frames, image.sprite);
            }
            return shown;
        };

        // At 4 frames per second with 0.25 s frames, each Update moves one frame, so PingPong runs
        // 0,1,2,1,0,1.
        control.Play("hero_walk", AnimWrapMode.PingPong);
        Assert.Equal("012101", run(0.25f, 5));
        // Without a wrap mode the clip's Loop applies, so 2 wraps back to 0.
        control.Play("hero_walk");
        Assert.Equal("01201", run(0.25f, 4));
        // Counted: twice through, the callback once on the last frame (two Updates fall in it),
        // and the last sprite stays.
        int ended = 0;
        control.Play("hero_walk", 2, () => ended++);
        Assert.Equal("0011220011222", run(0.125f, 12));
        Assert.Equal(1, ended);
        // A clip name that was never added throws.
        Assert.Throws<Exception>(() => control.Play("hero_run"));

        // Destroy takes effect at the end of the frame, so a frame runs before unused assets are
        // unloaded.
        UnityEngine.Object.Destroy(go);
        EngineHost.RunFrame(0.25f);
        ResourceReference.UnloadUnusedAssets();
    }
}
