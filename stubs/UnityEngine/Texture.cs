// Stand-in for Unity's UnityEngine.Texture (the engine is the host and is not rebuilt here; no pixels are drawn; keeps its size and settings).
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }
}
