// Stand-in for Unity's UnityEngine.SpriteRenderer (the engine is the host and is not rebuilt here; draws nothing).
using System;

namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; }
    }
}
