/*
 * Checks the VideoPlayer Add and Remove extension methods for all eight events. After adding,
 * raising each event reaches its handler once, with the player and the argument passed through.
 * After removing, no event reaches any handler. video.Raise fires an event by its name with an
 * optional argument.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

public class VideoPlayerBinderTests
{
    [Fact]
    public void BindsAndUnbindsEachEvent()
    {
        EngineHost.Clear();
        var video = new GameObject("movie", typeof(VideoPlayer)).GetComponent<VideoPlayer>();
        var log = new List<string>();
        var names = new[] { "loopPointReached", "prepareCompleted", "seekCompleted", "frameDropped", "started" };
        var on = new Dictionary<string, VideoPlayer.EventHandler>();
        foreach (string name in names)
        {
            // Each plain handler logs its event name, or ? if called with another player, so the
            // log shows both which handler ran and that the sender was this player.
            on[name] = v => log.Add(v == video ? name : "?");
        }
        VideoPlayer.TimeEventHandler onTime = (v, s) => log.Add("clock " + s);
        VideoPlayer.ErrorEventHandler onError = (v, m) => log.Add("error " + m);
        VideoPlayer.FrameReadyEventHandler onFrame = (v, f) => log.Add("frame " + f);
        // Raises the five plain events in order, then the clock, error and frame events with 1.5,
        // "bad" and 7.
        System.Action raiseAll = () =>
        {
            foreach (string name in names)
            {
                video.Raise(name);
            }
            video.Raise("clockResyncOccurred", 1.5);
            video.Raise("errorReceived", "bad");
            video.Raise("frameReady", 7L);
        };

        video.AddVideoPlayerEventOfLoopPointReached(on["loopPointReached"]);
        video.AddVideoPlayerEventOfPrepareCompleted(on["prepareCompleted"]);
        video.AddVideoPlayerEventOfSeekCompleted(on["seekCompleted"]);
        video.AddVideoPlayerEventOfFrameDropped(on["frameDropped"]);
        video.AddVideoPlayerEventOfStarted(on["started"]);
        video.AddVideoPlayerEventOfClockResyncOccurred(onTime);
        video.AddVideoPlayerEventOfErrorReceived(onError);
        video.AddVideoPlayerEventOfFrameReady(onFrame);
        raiseAll();
        // The five names come first, in the order raised, then the three entries that carry
        // arguments.
        Assert.Equal(new List<string>(names) { "clock 1.5", "error bad", "frame 7" }, log);

        log.Clear();
        video.RemoveVideoPlayerEventOfLoopPointReached(on["loopPointReached"]);
        video.RemoveVideoPlayerEventOfPrepareCompleted(on["prepareCompleted"]);
        video.RemoveVideoPlayerEventOfSeekCompleted(on["seekCompleted"]);
        video.RemoveVideoPlayerEventOfFrameDropped(on["frameDropped"]);
        video.RemoveVideoPlayerEventOfStarted(on["started"]);
        video.RemoveVideoPlayerEventOfClockResyncOccurred(onTime);
        video.RemoveVideoPlayerEventOfErrorReceived(onError);
        video.RemoveVideoPlayerEventOfFrameReady(onFrame);
        raiseAll();
        // Removing with the same delegate instances detaches every handler.
        Assert.Empty(log);
    }
}
