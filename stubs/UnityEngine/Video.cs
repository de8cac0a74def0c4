// Stand-in for UnityEngine.Video.VideoPlayer: its events can be attached and detached; no video plays, so only the host (a test) raises them.
using System;
using System.Linq;
using System.Reflection;
#pragma warning disable CS0067 // raised through reflection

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

        // Stand-in only: raises the event of that name with this player and args, as playback would.
        public void Raise(string eventName, params object[] args)
        {
            var handler = (Delegate)typeof(VideoPlayer).GetField(eventName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this);
            handler?.DynamicInvoke(args.Prepend(this).ToArray());
        }
    }
}
