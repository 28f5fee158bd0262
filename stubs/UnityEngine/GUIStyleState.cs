// Stand-in for Unity's UnityEngine.GUIStyleState (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public sealed class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }
}
