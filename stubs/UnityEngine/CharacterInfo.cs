// Stand-in for Unity's UnityEngine.CharacterInfo (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public struct CharacterInfo
    {
        public int advance { get; set; }
    }
}
