// Stand-in for Unity's UnityEngine.Serialization.FormerlySerializedAsAttribute (the engine is the host and is not rebuilt here; a field's old name for the serializer).
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
        public string oldName { get; }
    }
}
