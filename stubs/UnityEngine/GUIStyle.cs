// Stand-in for Unity's UnityEngine.GUIStyle (the engine is the host and is not rebuilt here; the immediate-mode GUI's style; OnGUI is not called by the stand-in player).
using System;

namespace UnityEngine
{
    public sealed class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
            fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; padding = other.padding; margin = other.margin;
            wordWrap = other.wordWrap; richText = other.richText;
        }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public static implicit operator GUIStyle(string str) => new GUIStyle();
    }
}
