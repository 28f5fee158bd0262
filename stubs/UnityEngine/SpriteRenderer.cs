// Stand-in for Unity's UnityEngine.SpriteRenderer (the engine is the host and is not rebuilt here; draws nothing).
using System;

namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; }
    }
}
