// Stand-in for UnityEngine.GUI, the immediate-mode GUI: no screen here, so a label's text is only kept for the host (EngineHost.Labels) until the next frame's OnGUI.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text) { labels.Add(text); }
    }
}
