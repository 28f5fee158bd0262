// Stand-in for Unity's UnityEngine.CreateAssetMenuAttribute (the engine is the host and is not rebuilt here; a menu of the editor).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }
}
