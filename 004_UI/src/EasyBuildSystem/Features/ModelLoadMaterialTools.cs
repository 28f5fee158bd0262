/*
 * Keeps a renderer-by-renderer snapshot of a model's original shared materials and swaps in
 * tinted, rescaled, re-tiled, edge-glow or fully replaced materials, always starting from that
 * snapshot. SetModel must run first: it stores the caller's material cache and records each
 * MeshRenderer under the model. Each change method calls ResetMaterial before it applies anything,
 * so effects never stack. Copies come from the shared cache, keyed by source material name and
 * then by an integer slot: -1 for colour and scale, -2 for glow, or a caller-given uvSign for
 * tiling. The two async paths compare a version number or the requested key when their asset
 * arrives, and drop the result if anything changed since.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon.Pool;
using GARBEZO;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class ModelLoadMaterialTools
    {
        /// <summary>
        /// Originals per renderer, read once from sharedMaterials in InitMaterial; ResetMaterial
        /// writes these arrays back, and every change method walks them slot by slot.
        /// </summary>
        private readonly Dictionary<MeshRenderer, Material[]> mMeshRenderers = new Dictionary<MeshRenderer, Material[]>();
        /// <summary>
        /// Supplied by the caller and possibly shared with other models: material name, then slot
        /// key, then the copy. A copy made here is reused by any later request with the same name
        /// and key.
        /// </summary>
        private Dictionary<string, Dictionary<int, Material>> mCacheMaterial;
        private GameObject mModel;
        private string mCurrentMaterialDk = string.Empty;
        /// <summary>
        /// Bumped by InitMaterial and ResetMaterial; a glow load that finishes after either bump
        /// sees a different value and does nothing.
        /// </summary>
        private int mGlowVersion;

        private static readonly int sRimColor = Shader.PropertyToID("_RimColor");
        private static readonly int sRimWidth = Shader.PropertyToID("_RimWidth");
        private static int sReceiveShadow = Shader.PropertyToID("_ReceiveShadows");

        public void SetModel(GameObject obj, Dictionary<string, Dictionary<int, Material>> cacheMaterial)
        {
            mCacheMaterial = cacheMaterial;
            mModel = obj;
            InitMaterial();
        }

        private void InitMaterial()
        {
            mMeshRenderers.Clear();
            // Invalidates any glow load still pending for the previous model.
            mGlowVersion++;
            using var _ = ListPool<MeshRenderer>.Get(out var meshs);
            mModel.GetComponentsInChildren(true, meshs);
            foreach (var m in meshs)
            {
                mMeshRenderers.Add(m, m.sharedMaterials);
            }
        }

        public void ChangeMaterialScale(Vector2 scale, Vector2 offset = default)
        {
            // Restores the originals first so the new scale replaces any earlier effect instead of
            // adding to it.
            ResetMaterial();
            foreach (var pair in mMeshRenderers)
            {
                var mats = new Material[pair.Value.Length];
                for (int j = 0; j < pair.Value.Length; j++)
                {
                    var source = pair.Value[j];
                    // Slot -1 is shared with ChangeMaterialColor, so the same copy is handed back
                    // and its scale and offset are overwritten here.
                    var mat = GetChangeMaterial(source);
                    if (mat == null)
                    {
                        // Without a cache, GetChangeMaterial returns null and the method stops at
                        // once; any renderers already handled keep their new arrays.
                        return;
                    }
                    mat.mainTextureScale = scale;
                    mat.mainTextureOffset = offset;
                    mats[j] = mat;
                }
                pair.Key.materials = mats;
            }
        }

        public void ChangeMaterialEdgeGlowing()
        {
            ResetMaterial();
            var version = mGlowVersion;
            // The shader arrives later; if another change or a reset runs first, this callback
            // drops its result.
            ResourceMgr.LoadShaderAsync(mModel, "DK_EdgeGlowing".ToDisplayKeyAssetPath()).ContinueWith(shader =>
            {
                if (version != mGlowVersion)
                {
                    return;
                }
                // Rim colour and width go into a property block set on each renderer, not into the
                // material copies.
                var mpb = new MaterialPropertyBlock();
                mpb.SetColor(sRimColor, Color.white);
                mpb.SetFloat(sRimWidth, 0.9f);

                foreach (var pair in mMeshRenderers)
                {
                    var mats = new Material[pair.Value.Length];
                    for (int j = 0; j < pair.Value.Length; j++)
                    {
                        var source = pair.Value[j];
                        // Slot -2 keeps the glow copies apart from the -1 copies, so swapping
                        // their shader leaves colour and scale copies untouched.
                        var mat = GetChangeMaterial(source, -2);
                        if (mat == null)
                        {
                            return;
                        }
                        mat.shader = shader;
                        mats[j] = mat;
                    }

                    pair.Key.materials = mats;
                    pair.Key.SetPropertyBlock(mpb);
                }
            });
        }

        public void ChangeMaterialColor(Color color)
        {
            ResetMaterial();
            foreach (var pair in mMeshRenderers)
            {
                var mats = new Material[pair.Value.Length];
                for (int j = 0; j < pair.Value.Length; j++)
                {
                    var source = pair.Value[j];
                    var mat = GetChangeMaterial(source);
                    if (mat == null)
                    {
                        return;
                    }
                    mat.color = color;
                    mats[j] = mat;
                }
                pair.Key.materials = mats;
            }
        }

        public void ResetMaterial(bool clear = false)
        {
            // Clearing the key makes any pending ChangeMaterial callback see a mismatch and skip
            // its work.
            mCurrentMaterialDk = string.Empty;
            mGlowVersion++;
            foreach (var pair in mMeshRenderers)
            {
                // Puts the snapshot arrays back, undoing colour, scale, glow, tiling and
                // whole-material swaps alike.
                pair.Key.sharedMaterials = pair.Value;
            }

            if (clear)
            {
                // Only Clear passes true; afterwards there is nothing left to restore until
                // SetModel runs again.
                mMeshRenderers.Clear();
            }
        }

        public void Clear()
        {
            ResetMaterial(true);
            mModel = null;
            mCacheMaterial = null;
        }

        /// <summary>
        /// Same lookup as GetChangeMaterial, but tiling and offset are set only when the copy is
        /// first made; a later hit returns the copy with its first values.
        /// </summary>
        private Material GetMaterial(Material @default, int uvSign, Vector2 tiling, Vector2 offset)
        {
            if (mCacheMaterial == null)
            {
                return null;
            }

            var name = @default.name;

            if (!mCacheMaterial.TryGetValue(name, out var mat))
            {
                mat = new Dictionary<int, Material>();
                mCacheMaterial.Add(name, mat);
            }

            if (mat.TryGetValue(uvSign, out var m))
            {
                return m;
            }

            var newMat = new Material(@default)
            {
                mainTextureScale = tiling,
                mainTextureOffset = offset
            };
            mat.Add(uvSign, newMat);
            return newMat;
        }

        /// <summary>
        /// x and y are the tiling and z and w the offset, e.g. (2, 2, 0.5, 0) gives scale (2, 2)
        /// and offset (0.5, 0).
        /// </summary>
        public void ChangeTilingAndOffset(Vector4 tilingAndOffset, int uvSign)
        {
            ResetMaterial();
            foreach (var pair in mMeshRenderers)
            {
                var mats = new Material[pair.Value.Length];
                for (int j = 0; j < pair.Value.Length; j++)
                {
                    var source = pair.Value[j];
                    var mat = GetMaterial(source, uvSign, new Vector2(tilingAndOffset.x, tilingAndOffset.y),
                        new Vector2(tilingAndOffset.z, tilingAndOffset.w));
                    if (mat == null)
                    {
                        return;
                    }
                    mats[j] = mat;
                }
                pair.Key.materials = mats;
            }
        }

        /// <summary>
        /// Returns the cached copy for this name and slot, or clones the source and stores the
        /// clone; returns null only when no cache was given.
        /// </summary>
        private Material GetChangeMaterial(Material @default, int uvSign = -1)
        {
            if (mCacheMaterial == null)
            {
                return null;
            }

            var name = @default.name;

            if (!mCacheMaterial.TryGetValue(name, out var mat))
            {
                mat = new Dictionary<int, Material>();
                mCacheMaterial.Add(name, mat);
            }

            if (mat.TryGetValue(uvSign, out var m))
            {
                return m;
            }

            var newMat = new Material(@default);
            mat.Add(uvSign, newMat);
            return newMat;
        }

        public string CurrentMaterialDk => mCurrentMaterialDk;
        /// <summary>
        /// Stores the requested key at once, so a newer request or a reset makes this callback
        /// return before it touches any renderer.
        /// </summary>
        public void ChangeMaterial(string materialDk)
        {
            ResetMaterial();

            mCurrentMaterialDk = materialDk;

            ResourceMgr.LoadMaterialAsync(mModel, materialDk.ToDisplayKeyAssetPath())
                .ContinueWith(mat =>
                {
                    if (mCurrentMaterialDk != materialDk)
                    {
                        return;
                    }

                    if (mat == null)
                    {
                        return;
                    }

                    foreach (var pair in mMeshRenderers)
                    {
                        var mats = new Material[pair.Value.Length];
                        for (int j = 0; j < pair.Value.Length; j++)
                        {
                            // The one loaded material fills every slot, e.g. a renderer with three
                            // slots gets three references to it, assigned as shared materials with
                            // no copy.
                            mats[j] = mat;
                        }

                        pair.Key.sharedMaterials = mats;
                    }
                });
        }
    }
}
