/*
 * Draws quads described by a MeshInfo, using the sprite asset's texture when available. A helper
 * hands out four-element UIVertex arrays from a pool, and the disposable it returns puts the array
 * back. The file also holds serializable sprite group data and transform helpers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GARBEZO;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Serialization;

namespace GARBEZO.UI

{
    /// <summary>
    /// Named group of sprite entries plus layout values. ContainsSprite scans the list by name and
    /// returns false when the list is empty.
    /// </summary>
    [Serializable]
    public class SpriteInforGroup
    {
        public string Tag = "";
        public List<SpriteInfor> ListSpriteInfor = new List<SpriteInfor>();
        public float Width = 1f;
        public float Size = 24f;
        public int YOffset = 0;
        public int XOffset = 0;

        public bool ContainsSprite(string name)
        {
            return ListSpriteInfor.Any(sprite => sprite.Name == name);
        }
    }

    [ExecuteInEditMode]
    public class GARBEZOSpriteGraphic : MaskableGraphic
    {
        public GARBEZOSpriteAsset MTFWSpriteAsset;
        private MeshInfo _meshInfo;

        /// <summary>
        /// Geometry info
        /// </summary>
        public MeshInfo MeshInfo
        {
            get { return _meshInfo; }
            set
            {
                // Assigning null does not drop the reference; it clears the existing lists and
                // keeps the same instance. Assigning null while no instance is held leaves the
                // field null.
                if (value == null && _meshInfo != null)
                {
                    _meshInfo.Clear();
                    return;
                }

                _meshInfo = value;
            }
        }

        public override Texture mainTexture
        {
            get
            {
                // Falls back to the base texture when the asset or its texture is missing.
                if (MTFWSpriteAsset == null || MTFWSpriteAsset.TexSource == null)
                {
                    return base.mainTexture;
                }

                return MTFWSpriteAsset.TexSource;
            }
        }

        public override void Rebuild(CanvasUpdate update)
        {
            base.Rebuild(update);
            // A culled renderer skips the geometry update.
            if (canvasRenderer == null || canvasRenderer.cull)
            {
                return;
            }

            // Geometry is rebuilt only in the LatePreRender pass, after the base rebuild has run.
            if (update != CanvasUpdate.LatePreRender)
            {
                return;
            }

            UpdateGeometry();
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // Cleared first, so a null MeshInfo draws nothing.
            vh.Clear();
            // 画面有几个,顶点赋值
            if (_meshInfo != null)
            {
                // Disposing at the end of the block returns the array to the pool.
                using (Utility.AcquireUIVertexArrayLength4(out var verts, true))
                {
                    // Vertices are read in groups of four, and every fourth one emits a quad. With
                    // 10 vertices, quads come from 0–3 and 4–7, and vertices 8 and 9 are dropped.
                    // UVs and Colors need at least as many entries as Vertices; Triangles is not
                    // read.
                    for (int i = 0; i < _meshInfo.Vertices.Count; i++)
                    {
                        int index = i % 4;
                        verts[index].position = _meshInfo.Vertices[i];
                        verts[index].uv0 = _meshInfo.UVs[i];
                        // Only alpha is taken from the mesh color and RGB is forced to white. An
                        // alpha of 0.5 gives 127.5, which the byte cast truncates to 127.
                        verts[index].color = new Color32(255, 255, 255, (byte)(_meshInfo.Colors[i].a * 255f));
                        if (index == 3)
                        {
                            vh.AddUIVertexQuad(verts);
                        }
                    }
                }
            }
        }
    }

    public static class Utility
    {
        public struct UIVertexArrayDispose : IDisposable
        {
            /// <summary>
            /// Set to null after release, so a second Dispose on the same value does nothing.
            /// </summary>
            private UIVertex[] mVerts;

            public UIVertexArrayDispose(UIVertex[] verts)
            {
                mVerts = verts;
            }

            public void Dispose()
            {
                if (mVerts != null)
                {
                    ReleaseUIVertexArrayLength4(mVerts);
                    mVerts = null;
                }
            }
        }

        /// <summary>
        /// Sized for one array. Acquire and release pair up so at most one array sits here.
        /// </summary>
        private static readonly List<UIVertex[]> VertsPool = new List<UIVertex[]>(1);

        /// <summary>
        /// Reuses the last pooled array or allocates a new one. Resetting fills it with
        /// UIVertex.simpleVert so values from the previous use do not carry over.
        /// </summary>
        public static UIVertexArrayDispose AcquireUIVertexArrayLength4(out UIVertex[] verts, bool reset = true)
        {
            if (VertsPool.Count > 0)
            {
                int index = VertsPool.Count - 1;
                verts = VertsPool[index];
                VertsPool.RemoveAt(index);
            }
            else
            {
                verts = new UIVertex[4];
            }

            if (reset)
            {
                for (int i = 0; i < verts.Length; ++i)
                {
                    verts[i] = UIVertex.simpleVert;
                }
            }

            return new UIVertexArrayDispose(verts);
        }

        private static void ReleaseUIVertexArrayLength4(UIVertex[] verts)
        {
            VertsPool.Add(verts);

            // The assert expects exactly one pooled array after release, meaning acquisitions are
            // not nested. It is skipped while D.I is null.
            D.I?.Assert(VertsPool.Count == 1, "UIVertex Array Pool Count greater than 1, should not be happened.");
        }

        /// <summary>
        /// transform a point from application local space into world space according to specified transform
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Vector3 TransformPoint2World(Transform transform, Vector3 point)
        {
            // MultiplyPoint applies the full matrix, including translation, unlike a direction
            // transform.
            return transform.localToWorldMatrix.MultiplyPoint(point);
        }

        /// <summary>
        /// transform a point from world space as local coordinates application
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Vector3 TransformWorld2Point(Transform transform, Vector3 point)
        {
            // The inverse of TransformPoint2World, using the world-to-local matrix.
            return transform.worldToLocalMatrix.MultiplyPoint(point);
        }
    }
}
