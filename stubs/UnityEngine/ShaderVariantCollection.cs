// Stand-in for Unity's UnityEngine.ShaderVariantCollection (the engine is the host and is not rebuilt here; no shader is compiled or drawn).
namespace UnityEngine
{
    public sealed class ShaderVariantCollection : Object
    {
        public void WarmUp() { }
    }
}
