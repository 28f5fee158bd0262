// Stand-in for Unity's UnityEngine.RangeInt (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public struct RangeInt
    {
        public int start;
        public int length;
        public RangeInt(int start, int length) { this.start = start; this.length = length; }
        public int end => start + length;
    }
}
