// Stand-in for UnityEngine.Touch: a plain holder (no touch input comes in here).
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }
}
