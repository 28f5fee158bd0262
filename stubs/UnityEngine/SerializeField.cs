// Stand-in for Unity's UnityEngine.SerializeField (the engine is the host and is not rebuilt here): a private field
// that Instantiate copies.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
