// Stand-in for Unity's UnityEngine.RenderTexture (the engine is the host and is not rebuilt here; nothing is drawn into it; keeps its size).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Each GetTemporary builds a new texture, where Unity reuses pooled ones, and ReleaseTemporary
    /// does nothing; IsCreated is true even before Create, unlike Unity.
    /// </summary>
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool useMipMap { get; set; }
        public static RenderTexture active { get; set; }
        public bool Create() => true;
        public void Release() { }
        public bool IsCreated() => true;
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height, depthBuffer);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => new RenderTexture(width, height, depthBuffer, format);
        public static RenderTexture GetTemporary(RenderTextureDescriptor desc)
            => new RenderTexture(desc.width, desc.height, desc.depthBufferBits) { useMipMap = desc.useMipMap };
        public static void ReleaseTemporary(RenderTexture temp) { }
    }
}
