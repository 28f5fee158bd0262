/*
 * Attaches a prop effect under a given transform, then waits asynchronously for its
 * MountableConfig and applies the offsets for the requested mount type. Call Mount before Release,
 * because Release uses the handler that Mount creates.
 */
using GameCommon;
using Render.Effect;
using Services.Effect;
using UnityEngine;

namespace Render.Effect
{
    /// <summary>
    /// 道具挂载
    /// </summary>
    public class PropMount
    {
        private readonly Transform Point;
        private System.Threading.CancellationTokenSource mCts;
        private string mPropDisplayKey;
        private MountableConfig.MountType mMountType;
        private EffectManager.EffectHandler mEffectHandler;

        public PropMount(Transform point)
        {
            Point = point;
        }
        
        /// <summary>
        /// 挂载
        /// </summary>
        /// <param name="propDisplayKey"></param>
        public void Mount(string propDisplayKey, MountableConfig.MountType mountType)
        {
            // Each Mount gets a new token source, which Release cancels and disposes.
            mCts = new System.Threading.CancellationTokenSource();
            mPropDisplayKey = propDisplayKey;
            mMountType = mountType;

            // Fire-and-forget: Mount returns at once, and the offsets are applied once the
            // effect's component becomes available.
            MountAsync(mCts.Token).Forget();
        }
        
        /// <summary>
        /// 解除挂载
        /// </summary>
        public void Release()
        {
            if (mCts is not null)
            {
                // Cancelling stops a pending wait, so offsets are not applied to an effect that
                // has already been released.
                mCts.Cancel();
                mCts.Dispose();
                mCts = null;
            }
            
            mEffectHandler.Release();
            
            mPropDisplayKey = null;
        }

        private async Cysharp.Threading.Tasks.UniTaskVoid MountAsync(System.Threading.CancellationToken cancellationToken)
        {
            mEffectHandler = Singleton<EffectManager>.Instance.
                CreateEffect(mPropDisplayKey, Point, Vector3.one);
            var mountableConfig = await mEffectHandler.GetComponentAsync<MountableConfig>(cancellationToken);
            if (mountableConfig != null)
            {
                // The result is ignored; a missing entry yields zero offsets, which put the prop
                // at the mount point with no rotation.
                mountableConfig.TryGetTransformOffset(mMountType, out var offsetPos, out var offsetEulerAngles);
                mEffectHandler.LocalPosition = offsetPos;
                mEffectHandler.LocalRotation = Quaternion.Euler(offsetEulerAngles);
            }
        }
    }
}
