// Stand-in for Unity's UnityEngine.HideInInspector (the engine is the host and is not rebuilt here; a hint for the editor).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
