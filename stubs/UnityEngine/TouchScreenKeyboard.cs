// Stand-in for Unity's UnityEngine.TouchScreenKeyboard (the engine is the host and is not rebuilt here; no on-screen keyboard exists in the stand-in player).
using System;

namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        public enum Status { Visible = 0, Done = 1, Canceled = 2, LostFocus = 3 }
        public static Rect area => new Rect(0f, 0f, 0f, 0f);
        public static bool visible => false;
        public string text { get; set; }
        public Status status { get; set; } = Status.LostFocus;
        public bool active { get; set; }
        public RangeInt selection { get; set; }
    }
}
