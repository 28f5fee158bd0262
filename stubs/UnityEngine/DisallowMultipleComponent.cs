// Stand-in for Unity's UnityEngine.DisallowMultipleComponent (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DisallowMultipleComponent : Attribute { }
}
