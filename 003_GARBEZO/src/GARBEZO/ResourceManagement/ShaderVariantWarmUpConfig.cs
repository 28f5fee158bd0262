/*
 * Serialized data for ShaderVariantMgr: an asset lists named groups, and each group lists shader
 * variant collections tagged with a quality level that decides at which quality they are warmed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GARBEZO.ResourceManagement
{
    [System.Serializable]
    public class ShaderVariant
    {
        /// <summary>
        /// A collection is warmed when the running quality is at or above this level in enum order.
        /// </summary>
        public GameQuality.RenderQuality Quality;
        public AssetRef Variant;
    }

    [System.Serializable]
    public class ShaderVariantGroup
    {
        public string GroupName;
        public List<ShaderVariant> ShaderVariants;
    }

    [CreateAssetMenu(fileName = "ShaderVariantWarmUpConfig.asset", menuName = "Assets/GARBEZO/Resource Management/Shader Variant Warm Up Config")]
    public class ShaderVariantWarmUpConfig : ScriptableObject
    {
        public List<ShaderVariantGroup> Groups;
    }
}
