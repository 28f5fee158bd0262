// Stand-in for Unity's UnityEngine.Scripting.PreserveAttribute (the engine is the host and is not rebuilt here; keeps code from the linker).
using System;

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class PreserveAttribute : Attribute { }
}
