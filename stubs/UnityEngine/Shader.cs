// Stand-in for Unity's UnityEngine.Shader (the engine is the host and is not rebuilt here; draws nothing; property ids and global values are kept).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Enabled keywords and global values only go into static tables and change no drawing;
    /// GetGlobalFloat gives 0 for an id never set or set to a color, vector or texture.
    /// </summary>
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        private static readonly List<string> s_Names = new List<string> { "" };
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();
        private static readonly HashSet<string> s_Keywords = new HashSet<string>();
        private Shader() { }
        // Shaders are not shipped here: a name gives a stand-in shader of that name.
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!s_Shaders.TryGetValue(name, out var s)) s_Shaders[name] = s = new Shader { name = name };
            return s;
        }
        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                if (!s_Ids.TryGetValue(name, out var id)) { s_Ids[name] = id = s_Names.Count; s_Names.Add(name); }
                return id;
            }
        }

        internal static string NameOfID(int nameID)
        {
            lock (s_Ids) return nameID > 0 && nameID < s_Names.Count ? s_Names[nameID] : "";
        }
        public static int globalMaximumLOD { get; set; } = int.MaxValue;
        // A stand-in shader declares no properties.
        public int GetPropertyCount() => 0;
        public string GetPropertyName(int propertyIndex) => throw new ArgumentOutOfRangeException(nameof(propertyIndex));
        public Rendering.ShaderPropertyType GetPropertyType(int propertyIndex) => throw new ArgumentOutOfRangeException(nameof(propertyIndex));
        public static void EnableKeyword(string keyword) => s_Keywords.Add(keyword);
        public static void DisableKeyword(string keyword) => s_Keywords.Remove(keyword);
        public static void SetGlobalFloat(string name, float value) => s_Globals[PropertyToID(name)] = value;
        public static void SetGlobalFloat(int nameID, float value) => s_Globals[nameID] = value;
        public static float GetGlobalFloat(string name) => GetGlobalFloat(PropertyToID(name));
        public static float GetGlobalFloat(int nameID) => s_Globals.TryGetValue(nameID, out var v) && v is float f ? f : 0f;
        public static void SetGlobalColor(string name, Color value) => s_Globals[PropertyToID(name)] = value;
        public static void SetGlobalColor(int nameID, Color value) => s_Globals[nameID] = value;
        public static void SetGlobalVector(string name, Vector4 value) => s_Globals[PropertyToID(name)] = value;
        public static void SetGlobalVector(int nameID, Vector4 value) => s_Globals[nameID] = value;
        public static void SetGlobalTexture(string name, Texture value) => s_Globals[PropertyToID(name)] = value;
        public static void SetGlobalTexture(int nameID, Texture value) => s_Globals[nameID] = value;
    }
}
