// Stand-in for Unity's UnityEngine.GUIUtility (the engine is the host and is not rebuilt here; the clipboard is kept in memory (the stand-in player has no system clipboard)).
using System;

namespace UnityEngine
{
    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
