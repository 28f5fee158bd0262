// Stand-in for Unity's UnityEngine.PropertyAttribute (the engine is the host and is not rebuilt here): base of the
// editor's field attributes.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
        public int order { get; set; }
    }
}
