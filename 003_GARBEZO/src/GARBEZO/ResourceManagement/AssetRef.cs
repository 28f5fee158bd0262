using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// A serialized reference to an asset by its project path, loaded through ResourceMgr when it
    /// is needed.
    /// </summary>
    [Serializable]
    public class AssetRef
    {
        public string assetPath;

        /// <summary>
        /// Loads the asset; null when the path is empty, nothing is there, or the owner is gone
        /// (or the token cancelled) before it arrives.
        /// </summary>
        public async UniTask<T> ResolveAsync<T>(UnityEngine.Object owner, CancellationToken cancellationToken = default) where T : UnityEngine.Object
        {
            if (string.IsNullOrEmpty(assetPath))
            {
                return null;
            }

            var asset = await ResourceMgr.LoadResourceAsync<T>(assetPath);
            if (cancellationToken.IsCancellationRequested || owner == null)
            {
                return null;
            }
            return asset;
        }
    }

    [Serializable]
    public class TextureRef : AssetRef
    {
    }

    /// <summary>
    /// The label and asset type an AssetRef field shows in the editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class AssetRefLabelAttribute : PropertyAttribute
    {
        public string Label { get; }
        public Type AssetType { get; }

        public AssetRefLabelAttribute(string label, Type assetType)
        {
            Label = label;
            AssetType = assetType;
        }
    }
}
