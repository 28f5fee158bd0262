// Stand-in for TextMeshPro's TMPro.ShaderUtilities, a Unity text plug-in (the engine is the host and is not rebuilt here).
namespace TMPro
{
    /// <summary>The shader property ids TextMeshPro materials use.</summary>
    public static class ShaderUtilities
    {
        /// <summary>The property that sets a material's depth test (UnityEngine.Rendering.CompareFunction).</summary>
        public static readonly int ShaderTag_ZTestMode = UnityEngine.Shader.PropertyToID("unity_GUIZTestMode");
    }
}
