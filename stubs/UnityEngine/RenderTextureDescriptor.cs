// Stand-in for Unity's UnityEngine.RenderTextureDescriptor (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    /// <summary>
    /// RenderTexture.GetTemporary here takes only its width, height, depthBufferBits and useMipMap,
    /// and drops the formats and msaaSamples, which Unity applies to the texture.
    /// </summary>
    public struct RenderTextureDescriptor
    {
        public RenderTextureDescriptor(int width, int height, Experimental.Rendering.GraphicsFormat colorFormat, int depthBufferBits)
        {
            this.width = width; this.height = height; graphicsFormat = colorFormat; this.depthBufferBits = depthBufferBits;
            depthStencilFormat = Experimental.Rendering.GraphicsFormat.None; enableRandomWrite = false; msaaSamples = 1; sRGB = false; useMipMap = false; autoGenerateMips = true;
        }
        public int width { get; set; }
        public int height { get; set; }
        public Experimental.Rendering.GraphicsFormat graphicsFormat { get; set; }
        public int depthBufferBits { get; set; }
        public Experimental.Rendering.GraphicsFormat depthStencilFormat { get; set; }
        public bool enableRandomWrite { get; set; }
        public int msaaSamples { get; set; }
        public bool sRGB { get; set; }
        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; }
    }
}
