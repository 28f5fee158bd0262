// Stand-in for Unity's UnityEngine.DrivenRectTransformTracker (the engine is the host and is not rebuilt here; the editor's record of driven rect values; the callers only hold one).
using System;

namespace UnityEngine
{
    public struct DrivenRectTransformTracker
    {
    }
}
