// Stand-in for Unity's UnityEngine.CanvasRenderer (the engine is the host and is not rebuilt here; draws nothing; keeps the colour, alpha, material and mesh handed to it).
using System;

namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;
        private Material m_Material;
        private Texture m_Texture;
        public bool cull { get; set; }
        public bool cullTransparentMesh { get; set; }
        public int materialCount { get; set; } = 1;
        public bool hasMoved => false;
        public int absoluteDepth => 0;
        public void SetColor(Color color) => m_Color = color;
        public Color GetColor() => m_Color;
        public void SetAlpha(float alpha) => m_Color.a = alpha;
        public float GetAlpha() => m_Color.a;
        public float GetInheritedAlpha()
        {
            float a = m_Color.a;
            foreach (var g in GetComponentsInParent<CanvasGroup>(true)) if (g.enabled) { a *= g.alpha; if (g.ignoreParentGroups) break; }
            return a;
        }
        public void SetMaterial(Material material, int index) => m_Material = material;
        public void SetMaterial(Material material, Texture texture) { m_Material = material; m_Texture = texture; }
        public Material GetMaterial() => m_Material;
        public Material GetMaterial(int index) => m_Material;
        public void SetTexture(Texture texture) => m_Texture = texture;
        public void SetMesh(Mesh mesh) { }
        public void Clear() { m_Material = null; m_Texture = null; }
        public void EnableRectClipping(Rect rect) { }
        public void DisableRectClipping() { }
    }
}
