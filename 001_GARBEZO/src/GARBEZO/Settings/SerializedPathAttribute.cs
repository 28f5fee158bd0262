using System;

namespace GARBEZO.Settings
{
    /// <summary>
    /// The project path of the asset that a ScriptableObjectSingleton is loaded from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class SerializedPathAttribute : Attribute
    {
        public string Path { get; }

        public SerializedPathAttribute(string path)
        {
            Path = path;
        }
    }
}
