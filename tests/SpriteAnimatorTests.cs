/*
 * Tests SpriteAnimator's ping-pong playback and its pickup of sprites set after start. Also tests
 * FramePlayer's steps through its frames to a single finish callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpriteAnimatorTests
{
    internal static Sprite[] Frames(int count)
    {
        // Each element of the empty array is replaced by its own new Sprite, so the frames are
        // distinct objects.
        return Array.ConvertAll(new Sprite[count], s => new Sprite());
    }

    [Fact]
    public void PingPongsThroughItsSpritesByTime()
    {
        EngineHost.Clear();
        var go = new GameObject("flag", typeof(SpriteRenderer));
        var animator = go.AddComponent<SpriteAnimator>();
        var frames = animator.Sprites = Frames(3);
        animator._animWrapMode = AnimWrapMode.PingPong;
        animator.FramesPerSecond = 4;

        var shown = new Sprite[6];
        for (int i = 0; i < shown.Length; i++)
        {
            EngineHost.RunFrame(0.25f);
            shown[i] = go.GetComponent<SpriteRenderer>().sprite;
        }
        // At 4 frames per second each 0.25 s frame advances one sprite, turning back at both ends
        // without repeating the end sprite.
        Assert.Equal(new[] { frames[0], frames[1], frames[2], frames[1], frames[0], frames[1] }, shown);
    }

    [Fact]
    public void PlaysSpritesSetAfterAnEmptyStart()
    {
        EngineHost.Clear();
        var go = new GameObject("flag", typeof(SpriteRenderer));
        var animator = go.AddComponent<SpriteAnimator>();
        EngineHost.RunFrame(0.25f);
        var frames = animator.Sprites = Frames(2);
        EngineHost.RunFrame(0.25f);
        Assert.Same(frames[0], go.GetComponent<SpriteRenderer>().sprite);
    }
}

public class FramePlayerTests
{
    [Fact]
    public void StepsAFrameEachIntervalThenFinishesOnce()
    {
        EngineHost.Clear();
        var player = new GameObject("coin").AddComponent<FramePlayer>();
        var frames = player.sprites = SpriteAnimatorTests.Frames(3);
        // 0.75 s over 3 frames is 0.25 s a frame.
        player.playTime = 0.75f;
        int finished = 0;
        player.OnFinish = () => finished++;
        Image image = player.GetComponent<Image>();

        player.Play();
        // Play shows the first frame at once.
        Assert.Same(frames[0], image.sprite);
        EngineHost.RunFrame(0.125f);
        Assert.Same(frames[0], image.sprite);
        EngineHost.RunFrame(0.125f);
        // The second sprite shows once the 0.25 s interval is reached across two frames.
        Assert.Same(frames[1], image.sprite);
        EngineHost.RunFrame(0.25f);
        Assert.Same(frames[2], image.sprite);
        EngineHost.RunFrame(0.25f);
        EngineHost.RunFrame(0.25f);
        Assert.Same(frames[2], image.sprite);
        // After the last frame that sprite stays shown, and OnFinish has fired only once.
        Assert.Equal(1, finished);
    }
}
