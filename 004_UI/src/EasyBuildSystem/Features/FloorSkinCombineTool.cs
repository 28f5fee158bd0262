/*
 * Keeps editable pixel data for a floor renderer's material textures and paints tiled pixels into
 * them. GetTexture2D creates a PieceTextureData per texture slot on first use from the renderer's
 * shared material and keeps it in mTexture2D. The Combine methods then tile a PieceTextureDataBase
 * into that texture asynchronously, and Apply uploads the result. Writes land in the material's
 * own Texture2D objects, so everything sharing those textures sees the change after Apply.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    /// <summary>
    /// 将地板进行整合，can后续地板重整整理
    /// </summary>
    public class FloorSkinCombineTool : MonoBehaviour
    {
        /// <summary>
        /// Member names match shader property names; ShaderID maps each member to its property id.
        /// </summary>
        public enum FloorTextureCombineType
        {
            _BaseMap = 0,

            _MetallicGlossMap,

            _SpecGlossMap,

            _BumpMap,

            _ParallaxMap,

            _MixAlphaMap,

            _OcclusionMap,

            _EmissionMap,
        }

        /// <summary>
        /// Compares and hashes by the underlying integer value.
        /// </summary>
        public class CombineTypeComparer : IEqualityComparer<FloorTextureCombineType>
        {
            public static CombineTypeComparer Instance { get; } = new CombineTypeComparer();
            public bool Equals(FloorTextureCombineType x, FloorTextureCombineType y)
            {
                return x == y;
            }

            public int GetHashCode(FloorTextureCombineType obj)
            {
                return (int)obj;
            }
        }

        static Dictionary<FloorTextureCombineType, int> ShaderID = new Dictionary<FloorTextureCombineType, int>(CombineTypeComparer.Instance)
        {
            { FloorTextureCombineType._BaseMap, Shader.PropertyToID("_BaseMap") },
            { FloorTextureCombineType._MetallicGlossMap, Shader.PropertyToID("_MetallicGlossMap") },
            { FloorTextureCombineType._SpecGlossMap, Shader.PropertyToID("_SpecGlossMap") },
            { FloorTextureCombineType._BumpMap, Shader.PropertyToID("_BumpMap") },
            { FloorTextureCombineType._ParallaxMap, Shader.PropertyToID("_ParallaxMap") },
            { FloorTextureCombineType._MixAlphaMap, Shader.PropertyToID("_MixAlphaMap") },
            { FloorTextureCombineType._OcclusionMap, Shader.PropertyToID("_OcclusionMap") },
            { FloorTextureCombineType._EmissionMap, Shader.PropertyToID("_EmissionMap") },
        };

        /// <summary>
        /// Cache of per-slot texture data; ClearTexture2D empties it so the next GetTexture2D
        /// rebuilds from the material.
        /// </summary>
        [SerializeReference] private List<PieceTextureData> mTexture2D = new();
        private void Awake()
        {
        }

        /// <summary>
        /// Overwrites the shared mesh's vertices with a unit square on the XZ plane from (0, 0, 0)
        /// to (1, 0, 1); because the mesh is shared, every object using it changes, and the bounds
        /// are recalculated to match.
        /// </summary>
        public void ResetMeshToFloor()
        {
            var mesh = GetComponent<MeshFilter>().sharedMesh;
            
            mesh.vertices = new Vector3[]{
               new Vector3(0, 0, 1),
               new Vector3(1, 0, 1),
               new Vector3(1, 0, 0),
               new Vector3(0, 0, 0)
           };
            mesh.RecalculateBounds();
        }

        public void PrintMeshPoint()
        {
            var mesh = GetComponent<MeshFilter>().sharedMesh;
            for (int i = 0; i < mesh.vertices.Length; i++)
            {
                Debug.Log(mesh.vertices[i]);
            }
        }
        public void ClearTexture2D()
        {
            mTexture2D.Clear();
        }

        /// <summary>
        /// Creates the texture data on first request from the material's texture and caches it; the
        /// result can be null when the material has no Texture2D for that slot, and that null is
        /// not cached.
        /// </summary>
        public PieceTextureData GetTexture2D(FloorTextureCombineType type)
        {
            var pieceTextureData = mTexture2D.Find(x => x != null && x.mType == type);
            if (pieceTextureData == null)
            {
                pieceTextureData = GenerateTextureDataWithOriginal(type, GetComponent<Renderer>().sharedMaterial);
                if (pieceTextureData != null)
                    mTexture2D.Add(pieceTextureData);
            }
            return pieceTextureData;
        }

        /// <summary>
        /// Returns null when the slot is empty or holds a texture that is not a Texture2D.
        /// </summary>
        public static  Texture2D GetTexture2DByMaterial(FloorTextureCombineType type,Material material)
        {
            return material.GetTexture(ShaderID[type]) as Texture2D;
        }
        /// <summary>
        /// A null result means no Texture2D in that slot; otherwise the data wraps the material's
        /// texture itself and is tagged with the slot.
        /// </summary>
        PieceTextureData GenerateTextureDataWithOriginal(FloorTextureCombineType type, Material material)
        {
            var originalTexture = material.GetTexture(ShaderID[type]) as Texture2D;
            var textureData = originalTexture != null ? new PieceTextureData(originalTexture) : null;
            if (textureData != null)
            {
                textureData.mType = type;
            }

            return textureData;
        }

        //整合单张大图
        public async UniTask CombineWithLoopToAll(FloorTextureCombineType type, PieceTextureDataBase textureDataBase,
            bool isStartOriginal = false, CancellationToken token = default)
        {
            if (textureDataBase == null)
                return;
            // A null source returns before this; the fill covers the whole target from (0, 0) over
            // its full width and height.
            var target = GetTexture2D(type);

            await target.FillWithLoop(textureDataBase, 0, 0, target.mWidth, target.mHeight, isStartOriginal, token);
        }
        public async UniTask CombineWithLoop(FloorTextureCombineType type, PieceTextureDataBase textureDataBase, int startX, int startY, int fillWidth, int fillHeight,bool isStartOriginal = false, CancellationToken token = default)
        {
            if (textureDataBase == null)
                return;
            // Same as the full fill but over a chosen rectangle; clipping to the texture happens
            // inside FillWithLoop.
            var target = GetTexture2D(type);

            await target.FillWithLoop(textureDataBase, startX, startY, fillWidth, fillHeight, isStartOriginal, token);
        }

        /// <summary>
        /// Copies another material's texture for this slot into the renderer's shared material and
        /// sets its tiling scale there, which affects every renderer using that material.
        /// </summary>
        public void ChangeTexture2D(FloorTextureCombineType type, Material material, Vector2 scale)
        {
            var meshMat = GetComponent<Renderer>().sharedMaterial;
            var texture = material.GetTexture(ShaderID[type]);
            meshMat.SetTexture(ShaderID[type], texture);
            meshMat.SetTextureScale(ShaderID[type], scale);
        }


        /// <summary>
        /// Uploads pending pixel writes, and does nothing when the slot has no texture.
        /// </summary>
        public void Apply(FloorTextureCombineType type)
        {
            GetTexture2D(type)?.ApplySelf();
        }
    }
}
