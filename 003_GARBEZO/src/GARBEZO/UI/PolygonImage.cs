/*
 * Replaces a Simple image's quad with the sprite's own polygon mesh, so a tightly packed sprite is
 * drawn to its outline instead of a rectangle. Each sprite vertex is placed by its position inside
 * the sprite bounds, mapped onto the rect's local corners, while UVs and triangle indices are
 * copied from the sprite unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    [AddComponentMenu("UI/Effects/PolygonImage", 16)]
    [RequireComponent(typeof(GARBEZOImage))]
    public class PolygonImage : BaseMeshEffect
    {
        /// <summary>
        /// Scratch buffers that are reused across calls and shared by all instances; each
        /// ModifyMesh call overwrites them.
        /// </summary>
        private static UIVertex vertice = new UIVertex();
        private static Vector3[] fourCorners = new Vector3[4];
        private RectTransform rectTransform;
        private GARBEZOImage image;

        protected PolygonImage()
        {
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
                return;
            
            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }

            if (image == null)
            {
                image = GetComponent<GARBEZOImage>();
            }

            // Sliced, tiled and filled images keep their default mesh.
            if (image.type != Image.Type.Simple)
                return;
            Sprite overrideSprite = image.overrideSprite;
            // Six indices mean the sprite is already a two-triangle quad, the same as the default
            // mesh.
            if (overrideSprite == null || overrideSprite.triangles.Length == 6)
                return;
            // Goes ahead only when the incoming mesh is the plain four-vertex quad.
            if (vh.currentVertCount != 4)
                return;
            rectTransform.GetLocalCorners(fourCorners);
            int vertexCount = overrideSprite.vertices.Length;
            List<UIVertex> vertexList = new List<UIVertex>(vertexCount);
            Vector2 center = (Vector2)overrideSprite.bounds.center;
            Vector2 inverseSize = new Vector2(1f / overrideSprite.bounds.size.x, 1f / overrideSprite.bounds.size.y);
            for (int index = 0; index < vertexCount; ++index)
            {
                // Turns the vertex into a 0..1 fraction across the bounds. Example: with center 0,
                // width 2 and x = 0.5, the result is 0.5 * 0.5 + 0.5 = 0.75, which is then
                // interpolated from the bottom-left corner (index 0) to the top-right corner
                // (index 2).
                float ratioX = (overrideSprite.vertices[index].x - center.x) * inverseSize.x + 0.5f;
                float ratioY = (overrideSprite.vertices[index].y - center.y) * inverseSize.y + 0.5f;
                vertice.position = (Vector3)new Vector2(Mathf.Lerp(fourCorners[0].x, fourCorners[2].x, ratioX), Mathf.Lerp(fourCorners[0].y, fourCorners[2].y, ratioY));
                // Every vertex gets the same image color.
                vertice.color = (Color32)image.color;
                vertice.uv0 = (Vector4)overrideSprite.uv[index];
                vertexList.Add(vertice);
            }
            int triangleCount = overrideSprite.triangles.Length;
            List<int> indices = new List<int>(triangleCount);
            for (int index = 0; index < triangleCount; ++index)
                indices.Add(overrideSprite.triangles[index]);
            // The default quad is cleared before the polygon stream replaces it.
            vh.Clear();
            vh.AddUIVertexStream(vertexList, indices);
        }
    }
}
