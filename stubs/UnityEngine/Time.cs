// Stand-in for UnityEngine.Time: the frame clock, advanced by EngineHost.RunFrame (no time scale).
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        // Seconds since the start, at the beginning of this frame.
        public static float time { get; internal set; }

        // The frames' time added up, so that it follows the host's clock.
        public static float realtimeSinceStartup { get; internal set; }

        public static int frameCount { get; internal set; }
    }
}
