/*
 * Tracks visual effects attached to named mount points on one model and creates them through
 * EffectManager. Three maps are kept in step: the handler by ID, the ID by mount point and display
 * key, and the mount point and key by ID. Asking again for the same key on the same mount point
 * restarts the live effect instead of creating a second one. Entries leave the maps when
 * EffectManager reports an effect finished or when ClearEffects releases everything; SetModel also
 * empties the mount point cache.
 */
using System.Collections.Generic;
using Services.Effect;
using GARBEZO;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    /// <summary>
    /// Result of a mount point lookup; FoundInChild is false when the name was not found, and
    /// Transform is then the model root.
    /// </summary>
    public readonly struct MountPointResult
    {
        public MountPointResult(Transform transform, bool foundInChild)
        {
            this.Transform = transform;
            this.FoundInChild = foundInChild;
        }

        public Transform Transform { get; }

        public bool FoundInChild { get; }
    }

    public class ModelLoadEffectTools
    {
        private readonly Dictionary<EffectIdentifier, EffectManager.EffectHandler>
            MountEffects = new();

        /// <summary>
        /// Mount point name -&gt; (effect display key -&gt; effect ID).
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, EffectIdentifier>> MountPoint2EffectIdentifiers = new();

        private readonly Dictionary<EffectIdentifier, (string mountPoint, string effectDisplayKey)>
            EffectIdentifier2MountPoints = new();

        private GameObject mCurModel;

        /// <summary>
        /// Caches lookups per name, including misses that fell back to the model root, until
        /// SetModel clears it.
        /// </summary>
        private readonly Dictionary<string, MountPointResult> mMountPoints = new();
        

        public void SetModel(GameObject model)
        {
            mMountPoints.Clear();
            ClearEffects();
            mCurModel = model;
        }

        public MountPointResult? GetMountPoint(string mountPoint)
        {
            // With no model this returns null without consulting the cache.
            if (mCurModel == null)
            {
                return null;
            }

            if (mMountPoints.TryGetValue(mountPoint, out var result))
            {
                return result;
            }
            var go = GARBEZO.Common.FindTransformInChild(mCurModel.transform, mountPoint);
            if (go != null)
            {
                // A found mount point's local scale is forced to one, which changes the model's
                // hierarchy as a side effect.
                if (go.localScale != Vector3.one)
                {
                    go.localScale = Vector3.one;
                }
                result = new(go, true);
            }
            else
            {
                result = new(mCurModel.transform, false);
            }
            mMountPoints[mountPoint] = result;
            return result;
        }

        public EffectIdentifier CreateEffect(string effectDisplayKey, string mountPoint)
        {
            return CreateMountPointEffect(effectDisplayKey, mountPoint, Vector3.zero, Vector3.one, Vector3.zero);
        }

        private EffectIdentifier CreateMountPointEffect(string effectDisplayKey, string mountPoint, Vector3 offset, Vector3 scale, Vector3 eulerAngles, float? duration = null)
        {
            // Reuse path: a live effect under this mount point and key is restarted by resetting
            // its cooldown and toggling it inactive then active, after which its offset, rotation
            // and scale are reapplied.
            if (MountPoint2EffectIdentifiers.TryGetValue(mountPoint, out var dic) &&
                dic.TryGetValue(effectDisplayKey, out var effectIdentifier) &&
                MountEffects.TryGetValue(effectIdentifier, out var handler))
            {
                handler.ReCooldown();
                handler.SetActive(false);
                handler.SetActive(true);
                handler.LocalPosition = offset;
                handler.LocalRotation = Quaternion.Euler(eulerAngles);
                handler.LocalScale = scale;

                return effectIdentifier; // 防止死灰复燃
            }
            // Without a model the parent transform passed here is null. OnEffectFinished is
            // registered as the completion callback so that the maps are cleaned up.
            handler = Singleton<EffectManager>.Instance.CreateEffect(effectDisplayKey, GetMountPoint(mountPoint)?.Transform, scale, duration, null, true, OnEffectFinished);
            handler.LocalPosition = offset;
            handler.LocalRotation = Quaternion.Euler(eulerAngles);
            MountEffects[handler.ID] = handler;
            if (MountPoint2EffectIdentifiers.TryGetValue(mountPoint, out dic))
            {
                dic[effectDisplayKey] = handler.ID;
            }
            else
            {
                MountPoint2EffectIdentifiers[mountPoint] = new (){{effectDisplayKey, handler.ID}};
            }
            // This reverse entry lets OnEffectFinished find which mount point and key to drop.
            EffectIdentifier2MountPoints[handler.ID] = (mountPoint, effectDisplayKey);
            return handler.ID;
        }
        
        public void CancelEffect(EffectIdentifier effectIdentifier)
        {
             // Only releases the handler; the maps are updated in OnEffectFinished, not here.
             if (MountEffects.TryGetValue(effectIdentifier, out var handler))
             {
                 handler.Release(true);
             }
        }

        public EffectManager.EffectHandler GetEffectHandler(EffectIdentifier effectIdentifier)
        {
            return MountEffects.GetValueOrDefault(effectIdentifier);
        }
        
        private void OnEffectFinished(EffectManager.EffectHandler effectHandler)
        {
            MountEffects.Remove(effectHandler.ID);
            // The inner map is only touched when the reverse entry existed, and an inner map that
            // becomes empty stays in place.
            if (EffectIdentifier2MountPoints.Remove(effectHandler.ID,out var tuple) &&
                MountPoint2EffectIdentifiers.TryGetValue(tuple.mountPoint, out var dic))
            {
                dic.Remove(tuple.effectDisplayKey);
            }
        }

        public void ClearEffects()
        {
            // Releases with false here, unlike CancelEffect, and then empties all three maps
            // directly.
            foreach (var (_, handler) in MountEffects)
            {
                handler.Release(false);
            }
            MountEffects.Clear();
            MountPoint2EffectIdentifiers.Clear();
            EffectIdentifier2MountPoints.Clear();
        }

        public void FillInPlayEffect(Dictionary<string, string> dic)
        {
            if (dic == null)
            {
                return;
            }
            // Writes display key -> mount point for every tracked effect, overwriting existing
            // entries in dic. A display key used on several mount points keeps whichever one comes
            // last in enumeration order.
            foreach (var tuple in EffectIdentifier2MountPoints.Values)
            {
                var (mountPoint, effectDisplayKey) = tuple;
                dic[effectDisplayKey] = mountPoint;
            }
        }
        
        public void Clear()
        {
            // Unlike SetModel, this keeps the mount point cache, but GetMountPoint returns null
            // while no model is set.
            ClearEffects();
            mCurModel = null;
        }
    }
}
