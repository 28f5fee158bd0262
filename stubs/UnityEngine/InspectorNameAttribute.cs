// Stand-in for Unity's UnityEngine.InspectorNameAttribute (the engine is the host and is not rebuilt here; a label of the editor).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public class InspectorNameAttribute : PropertyAttribute
    {
        public readonly string displayName;
        public InspectorNameAttribute(string displayName) { this.displayName = displayName; }
    }
}
