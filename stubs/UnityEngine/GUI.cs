// Stand-in for UnityEngine.GUI, the immediate-mode GUI: no screen here, so nothing is drawn.
namespace UnityEngine
{
    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }
}
