// Stand-in for Unity's UnityEngine.ExecuteInEditMode (the engine is the host and is not rebuilt here; a hint for the editor).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
