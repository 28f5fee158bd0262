// Stand-in for Unity's UnityEngine.Sprite (the engine is the host and is not rebuilt here; a part of a texture; no art is shipped here).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Create accepts any rect without checking it against the texture, where Unity refuses a rect
    /// that lies outside the texture, and the sprite is never packed.
    /// </summary>
    public class Sprite : Object
    {
        private Sprite() { }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        public bool packed => false;
        // A sprite here is its rectangle: two triangles.
        public Vector2[] vertices
        {
            get
            {
                float l = -pivot.x / pixelsPerUnit, b = -pivot.y / pixelsPerUnit, r = l + rect.width / pixelsPerUnit, t = b + rect.height / pixelsPerUnit;
                return new[] { new Vector2(l, b), new Vector2(l, t), new Vector2(r, t), new Vector2(r, b) };
            }
        }
        public ushort[] triangles => new ushort[] { 0, 1, 2, 2, 3, 0 };
        public Vector2[] uv
        {
            get
            {
                float w = texture != null && texture.width > 0 ? texture.width : 1f, h = texture != null && texture.height > 0 ? texture.height : 1f;
                return new[] { new Vector2(rect.xMin / w, rect.yMin / h), new Vector2(rect.xMin / w, rect.yMax / h), new Vector2(rect.xMax / w, rect.yMax / h), new Vector2(rect.xMax / w, rect.yMin / h) };
            }
        }
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f),
                                          new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
    }
}
