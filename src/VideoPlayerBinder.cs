/*
 * Exposes full-screen movie playback and the attaching and detaching of each VideoPlayer event as
 * plain static calls and extension methods on VideoPlayer. Each Add and Remove pair wraps += and
 * -= on one event, so detaching needs the same delegate instance that was attached.
 */
using System;
using UnityEngine;
using UnityEngine.Video;

public static class VideoPlayerBinder
{
    /// <summary>
    /// The ints are cast straight to Unity's FullScreenMovieControlMode and
    /// FullScreenMovieScalingMode, so they must be those enums' values. The return value is
    /// whatever Handheld.PlayFullScreenMovie reports.
    /// </summary>
    public static bool PlayFullScreenMovie(string path, Color bgColor, int controlMode, int scalingMode)
    {
        return Handheld.PlayFullScreenMovie(path, bgColor, (FullScreenMovieControlMode)controlMode, (FullScreenMovieScalingMode)scalingMode);
    }

    /// <summary>
    /// Fires when playback reaches the end of the clip or its loop point.
    /// </summary>
    public static void AddVideoPlayerEventOfLoopPointReached(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.loopPointReached += callback;
    }
    /// <summary>
    /// Removing a delegate that was never added leaves the event unchanged.
    /// </summary>
    public static void RemoveVideoPlayerEventOfLoopPointReached(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.loopPointReached -= callback;
    }
    /// <summary>
    /// Fires once the player finishes preparing the clip.
    /// </summary>
    public static void AddVideoPlayerEventOfPrepareCompleted(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.prepareCompleted += callback;
    }
    public static void RemoveVideoPlayerEventOfPrepareCompleted(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.prepareCompleted -= callback;
    }
    /// <summary>
    /// Besides the player, the handler receives a double time value.
    /// </summary>
    public static void AddVideoPlayerEventOfClockResyncOccurred(this VideoPlayer video, VideoPlayer.TimeEventHandler callback)
    {
        video.clockResyncOccurred += callback;
    }
    public static void RemoveVideoPlayerEventOfClockResyncOccurred(this VideoPlayer video, VideoPlayer.TimeEventHandler callback)
    {
        video.clockResyncOccurred -= callback;
    }
    public static void AddVideoPlayerEventOfSeekCompleted(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.seekCompleted += callback;
    }
    public static void RemoveVideoPlayerEventOfSeekCompleted(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.seekCompleted -= callback;
    }
    /// <summary>
    /// The handler receives the error message as a string.
    /// </summary>
    public static void AddVideoPlayerEventOfErrorReceived(this VideoPlayer video, VideoPlayer.ErrorEventHandler callback)
    {
        video.errorReceived += callback;
    }
    public static void RemoveVideoPlayerEventOfErrorReceived(this VideoPlayer video, VideoPlayer.ErrorEventHandler callback)
    {
        video.errorReceived -= callback;
    }
    public static void AddVideoPlayerEventOfFrameDropped(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.frameDropped += callback;
    }
    public static void RemoveVideoPlayerEventOfFrameDropped(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.frameDropped -= callback;
    }
    /// <summary>
    /// Fires when playback starts.
    /// </summary>
    public static void AddVideoPlayerEventOfStarted(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.started += callback;
    }
    public static void RemoveVideoPlayerEventOfStarted(this VideoPlayer video, VideoPlayer.EventHandler callback)
    {
        video.started -= callback;
    }
    /// <summary>
    /// Unity raises frameReady only while sendFrameReadyEvents is enabled, and the handler receives
    /// the frame index.
    /// </summary>
    public static void AddVideoPlayerEventOfFrameReady(this VideoPlayer video, VideoPlayer.FrameReadyEventHandler callback)
    {
        video.frameReady += callback;
    }
    public static void RemoveVideoPlayerEventOfFrameReady(this VideoPlayer video, VideoPlayer.FrameReadyEventHandler callback)
    {
        video.frameReady -= callback;
    }
}
