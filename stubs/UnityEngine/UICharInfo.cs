// Stand-in for Unity's UnityEngine.UICharInfo (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }
}
