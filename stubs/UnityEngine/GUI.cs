// Stand-in for Unity's UnityEngine.GUI (the engine is the host and is not rebuilt here; the immediate-mode GUI; OnGUI is not called by the stand-in player and nothing is drawn or clicked).
using System;

namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) => false;
        public static bool Button(Rect position, string text, GUIStyle style) => false;
        public static string TextArea(Rect position, string text) => text;
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
