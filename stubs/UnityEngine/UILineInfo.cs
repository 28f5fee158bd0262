// Stand-in for Unity's UnityEngine.UILineInfo (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
        public float topY;
        public float leading;
    }
}
