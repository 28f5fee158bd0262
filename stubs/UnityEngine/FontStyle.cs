// Stand-in for Unity's UnityEngine.FontStyle (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
}
