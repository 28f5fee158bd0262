/*
 * Swaps the sea and sky materials of a scene at runtime. Each setter loads a material from a
 * display key and assigns it to the serialized renderer once loading finishes.
 */
using Cysharp.Threading.Tasks;
using GARBEZO;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 场景环境设置管理器，用于控制场景中特定元素的材质和外观。
    /// 此组件通常附加到需要动态调整环境材质的场景实例上。
    /// </summary>
    [DisallowMultipleComponent]
    public class SceneEnvironmentSetting : MonoBehaviour
    {
        /// <summary>
        /// 海水 MeshRenderer 组件的引用。
        /// 此渲染器用于将场景中的海水表面材质替换为指定的材质。
        /// </summary>
        [SerializeField] private MeshRenderer seaWaterMeshRenderer;

        /// <summary>
        /// 天空 MeshRenderer 组件的引用。
        /// 此渲染器用于将场景中的天空表面材质替换为指定的材质。
        /// </summary>
        [SerializeField] private MeshRenderer skyMeshRenderer;
        
        /// <summary>
        /// 设置海水表面的材质。
        /// </summary>
        /// <param name="materialDisplayKey">海水材质资源的 DisplayKey。</param>
        public void SetSeaWater(string materialDisplayKey)
        {
            // A null or empty key leaves the current material unchanged.
            if (!string.IsNullOrEmpty(materialDisplayKey))
            {
                var matPath = materialDisplayKey.ToDisplayKeyAssetPath();
                // The load is fired and forgotten. The renderer is checked again in the
                // continuation because it may have been cleared or destroyed while loading. If
                // this is called twice before the loads finish, the load that completes last
                // decides the material.
                _ = ResourceMgr.LoadMaterialAsync(this, matPath)
                    .ContinueWith(mat =>
                    {
                        if (seaWaterMeshRenderer != null)
                        {
                            seaWaterMeshRenderer.material = mat;
                        }
                    });
            }
        }
        /// <summary>
        /// 设置天空的材质。
        /// </summary>
        /// <param name="materialDisplayKey">天空材质资源的 DisplayKey。</param>
        public void SetSky(string materialDisplayKey)
        {
            // SetSky follows the same steps as SetSeaWater, written as an early return.
            if (string.IsNullOrEmpty(materialDisplayKey))
            {
                return;
            }
                    
            var matPath = materialDisplayKey.ToDisplayKeyAssetPath();
            _ = ResourceMgr.LoadMaterialAsync(this, matPath)
                .ContinueWith(mat =>
                {
                    if (skyMeshRenderer != null)
                    {
                        skyMeshRenderer.material = mat;
                    }
                });
        }
    }
}
