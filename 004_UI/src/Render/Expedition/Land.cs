/*
 * Builds one flat ground object for the expedition map the first time the LOD system activates it,
 * then only toggles its visibility until exit destroys it. GenerateLand asks the tile helper for
 * the scene's extent and builds a mesh anchored at the minimum corner. It gives that mesh a
 * private copy of the land material, with a texture scale derived from the extent.
 */
using Map;
using Render.Expedition.Helper;
using Render.LOD;
using GARBEZO;
using UnityEngine;

namespace Render.Expedition
{
    public class Land : ILODElement
    {
        private readonly MapSceneHandle SceneHandle;

        private GameObject mLand;
        
        public Land(MapSceneHandle sceneHandle)
        {
            SceneHandle = sceneHandle;
        }

        public IContext Context { get; set; }
        
        void ILODElement.Activate()
        {
            // Generation is lazy. If the range calculation fails, no object exists, the null check
            // below skips activation, and the next Activate tries again.
            if (mLand == null)
            {
                GenerateLand();
            }
            
            if (mLand != null)
            {
                mLand.SetActive(true);
            }
        }

        void ILODElement.Deactivate()
        {
            if (mLand != null)
            {
                mLand.SetActive(false);
            }
        }

        void ILODElement.UpdateLOD()
        {
        }

        void ILODElement.OnExit()
        {
            if (mLand != null)
            {
                // Clearing the reference lets a later Activate rebuild the land from scratch.
                Object.Destroy(mLand);
                mLand = null;
            }
        }

        private void GenerateLand()
        {
            if (!ExpdTileHelper.CalcSceneRange(SceneHandle, 0, out var minX, out var minZ, out var width,
                    out _, out var length, out _))
            {
                return;
            }

            mLand = new GameObject("ExpeditionLand")
            {
                layer = (int)Global.UnityLayers.ExpdMapSurface,
            };

            //----- 设置 MeshFilter -----
            var meshFilter = mLand.AddComponent<MeshFilter>();
            var mesh = ExpdTileHelper.CreateMesh(minX, minZ);
            meshFilter.mesh = mesh;

            //----- 设置 Renderer -----
            var meshRenderer = mLand.AddComponent<MeshRenderer>();
            var sourceMaterial = ResourceMgr.LoadMaterial(mLand, "DK_ExpdLand".ToDisplayKeyAssetPath());

            //----- 适配贴图采样范围+实例化材质（避免修改共享材质）-----
            var newTextureScale = new Vector2(width * 0.5f, length * 0.5f);
            var runtimeMaterial = new Material(sourceMaterial)
            {
                mainTextureScale = newTextureScale,
            };
            meshRenderer.material = runtimeMaterial;
        }
    }
}
