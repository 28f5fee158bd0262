// Stand-in for Unity's UnityEngine.SerializeReference (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeReference : Attribute { }
}
