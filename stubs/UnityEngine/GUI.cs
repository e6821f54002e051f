// Stand-in for the engine (UnityEngine): immediate-mode GUI. GUI.Button returns true once for a label the host clicked (GUI.HostClick).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle { public int fontSize { get; set; } }
    public class GUISkin { public GUIStyle label { get; } = new GUIStyle(); }

    public static class GUI
    {
        static readonly List<string> _clicked = new List<string>();
        public static GUISkin skin { get; } = new GUISkin();
        public static void HostClick(string label) { _clicked.Add(label); }
        public static bool Button(Rect position, string text) { return _clicked.Remove(text); }
        public static void Label(Rect position, string text) { }
    }
}
