// Stand-in for UnityEngine.Video.VideoPlayer: its events can be attached and detached; no video plays, so they are never raised.
#pragma warning disable CS0067 // never raised

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void TimeEventHandler(VideoPlayer source, double seconds);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);

        public event EventHandler loopPointReached;
        public event EventHandler prepareCompleted;
        public event EventHandler seekCompleted;
        public event EventHandler frameDropped;
        public event EventHandler started;
        public event TimeEventHandler clockResyncOccurred;
        public event ErrorEventHandler errorReceived;
        public event FrameReadyEventHandler frameReady;
    }
}
