/*
 * Manages one 3D model displayed for a ModelDisplayData. The constructor takes a root object from
 * the GameObjectCachePool, whose "ScaleRoot" child holds the model, and starts an asynchronous
 * load when the data has a display key. Load fetches the model from GameObjectPool by that key and
 * drops it if the key changed in the meantime. Otherwise it parents the model under ScaleRoot,
 * applies the data's effects, material, transform and animation, and calls the completion
 * callback. CheckModel reloads after a key change, ReleaseModel returns the model and cancels
 * loading, and Release also returns the root to the cache pool.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using EasyBuildSystem.Features;
using Map;
using Services.Pool.UObjectPool;
using GARBEZO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Pool;
using UI;

public class InternalModelManager
{
    /// <summary>
    /// Root taken from the cache pool; UpdateModelTransform writes the data's position here.
    /// </summary>
    public Transform mMoveRoot;
    /// <summary>
    /// Child "ScaleRoot" of mMoveRoot; loaded models are parented here, and it receives the data's
    /// rotation and scale.
    /// </summary>
    public Transform mScaleRoot;
    public ModelDisplayData mDisplayData;
    /// <summary>
    /// Model currently shown; null while nothing has loaded yet or after ReleaseModel.
    /// </summary>
    public GameObject mCurModel;
    /// <summary>
    /// Optional "Root/Model/Role" child of the loaded model; it is hidden while displayed and
    /// re-enabled in ReleaseModel.
    /// </summary>
    private GameObject mRole;
    private Action<InternalModelManager> mLoadComplete;
    private GameObjectCachePool mCachePool;
    private EasyBuildSystem.Features.ModelLoadAnimationTools mModelLoadAnimationTools = new();
    private EasyBuildSystem.Features.ModelLoadEffectTools mModelLoadEffectTools = new();
    private EasyBuildSystem.Features.ModelLoadMaterialTools mModelLoadMaterialTools = new();
    /// <summary>
    /// Key of the model now held in mCurModel, compared with the data's key to decide whether a
    /// reload is needed.
    /// </summary>
    private string mCurDk;
    /// <summary>
    /// Cancels the pending load; a new source is created for each load and ReleaseModel sets it to
    /// null.
    /// </summary>
    private CancellationTokenSource mCts;
    
    /// <summary>
    /// Resets the pooled root's local transform, names it after the data's Mark and registers this
    /// manager as the data's RefModelManager. With an empty DisplayKey nothing loads until
    /// CheckModel runs with a key.
    /// </summary>
    public InternalModelManager(ModelDisplayData displayData, GameObjectCachePool cachePool,Action<InternalModelManager> LoadComplete)
    {
        mCachePool = cachePool;
        mMoveRoot = mCachePool.Get().transform;
        mScaleRoot = mMoveRoot.Find("ScaleRoot");
        mMoveRoot.name = displayData.Mark;
        mMoveRoot.localPosition = Vector3.zero;
        mMoveRoot.localRotation = Quaternion.identity;
        mMoveRoot.localScale = Vector3.one;
        mDisplayData = displayData;
        mLoadComplete = LoadComplete;
        displayData.RefModelManager = this;
        if (!string.IsNullOrEmpty(mDisplayData.DisplayKey))
        {
            mCts = new CancellationTokenSource();
            Load(displayData,mScaleRoot.gameObject, mCts).Forget();
        }
    }
    
    /// <summary>
    /// Releases the current model only when the key changed, then restarts loading,
    /// cancelling any load still running. A model already loaded for the same key is kept.
    /// </summary>
    public void CheckModel()
    {
        if (mDisplayData.DisplayKey == mCurDk && mCurModel != null)
            return;
        if (mDisplayData.DisplayKey != mCurDk)
        {
            ReleaseModel();
        }

        // If the key is unchanged but the model is still null, for example while a load is
        // pending, ReleaseModel is skipped and the pending load is cancelled and restarted here.
        if (!string.IsNullOrEmpty(mDisplayData.DisplayKey))
        {
            mCts?.Cancel();
            mCts?.Dispose();
            mCts = new CancellationTokenSource();
            Load(mDisplayData,mScaleRoot.gameObject, mCts).Forget();
        }
    }

    private async UniTaskVoid Load(ModelDisplayData displayData,GameObject root, CancellationTokenSource cts)
    {
        // The key is captured before the await so it can be compared with the data's key once
        // loading finishes.
        string curDk = displayData.DisplayKey;
        var obj = await GameObjectPool.Instance.GetWithDisplayKeyAsync(curDk, cancellationToken: cts.Token);
        // A null result ends the load without calling the completion callback.
        if (obj == null)
            return;
        // If the data's key changed during the await, this object would be a stale model, so it
        // goes back to GameObjectPool instead of being shown.
        if (curDk != displayData.DisplayKey || mScaleRoot == null)
        {
            GameObjectPool.Instance.Release(obj);
            return;
        }

        // mCurDk is set only here, so CheckModel treats the key as current only after a model has
        // actually arrived.
        mCurModel = obj;
        mCurDk = displayData.DisplayKey;
        obj.name = displayData.DisplayKey;
        obj.SetActive(true);
        OnLoadDisplayKeyComplete(displayData,obj,root);
        mLoadComplete?.Invoke(this);
    }

    /// <summary>
    /// The tools are bound to the new model first because the ByData calls at the end act through
    /// them. The model is then parented under root with an identity local transform, and every
    /// NavMeshAgent in it, inactive ones included, is disabled. Next root's layer is copied onto
    /// its hierarchy and the Role child is hidden. Finally effects, material, transform and
    /// animation are applied in that order.
    /// </summary>
    private void OnLoadDisplayKeyComplete(ModelDisplayData displayData,GameObject obj,GameObject root)
    {
        mModelLoadAnimationTools.SetModel(obj);
        mModelLoadEffectTools.SetModel(obj);
        mModelLoadMaterialTools.SetModel(obj,UIModelDisplayManager.Instance.SpecialCacheMaterial);
        obj.transform.SetParent(root.transform);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        var agents = obj.GetComponentsInChildren<NavMeshAgent>(true);
        if (agents != null)
        {
            foreach (var agent in agents)
            {
                agent.enabled = false;
            }
        }
        UIHelper.SetLayerRecursively(obj, root.layer);
        mRole = mCurModel.FindByFullPath("Root/Model/Role");
        if (mRole != null)
        {
            mRole.SetActive(false);
        }
        CreateEffectByData();
        ChangeMaterialByData();
        UpdateModelTransform();
        PlayAnimationByData();
    }

    /// <summary>
    /// For a ModelDisplayChild with a non-empty extraRootName this does nothing. mMoveRoot is null
    /// after Release and is then skipped.
    /// </summary>
    public void UpdateModelTransform()
    {
        ModelDisplayChild child = mDisplayData as ModelDisplayChild;
        if (child != null)
        {
            if (!string.IsNullOrEmpty(child.extraRootName))
                return;
        }
        if (mMoveRoot != null)
        {
            mMoveRoot.localPosition = mDisplayData.ModelPosition;
        }
        
        if (mScaleRoot != null)
        {
            mScaleRoot.localRotation = Quaternion.Euler(mDisplayData.ModelEur);
            mScaleRoot.localScale = mDisplayData.ModelScale;
        }
    }

    /// <summary>
    /// Fits the model to a fixed size using its colliders, or leaves an effect-only model at unit
    /// scale. Each collider gives a radius-like size together with its local center. The smallest
    /// and largest sizes are interpolated by factor, and the scale becomes 3 divided by that size.
    /// </summary>
    public void ResetScale(bool resetLocalPosition = true,float factor = 1f)
    {
        if (mCurModel == null)
            return;
        // A factor of 0 uses the smallest collider, 1 the largest, and values in between
        // interpolate both size and center.
        factor = Mathf.Clamp(factor, 0, 1);
        mCurModel.transform.localRotation = Quaternion.identity;
        mCurModel.transform.localPosition = Vector3.zero;
        mCurModel.transform.localScale = Vector3.one;
        var modelMin = float.MaxValue; 
        var tempMin = Vector3.zero; 
        var modelMax = 0f; 
        var tempMax = Vector3.zero; 
        var centerPos = Vector3.zero;
        var parent = mCurModel.transform.parent;
        // Dividing by the parent's world x scale measures sizes in the parent's local units; for
        // example, a parent lossyScale.x of 0.5 doubles every size.
        float factorSize = 1/ parent.lossyScale.x;
        var colliders = mCurModel.GetComponentsInChildren<Collider>(true);
        colliders = colliders.Length == 0 ? mCurModel.GetComponentsInChildren<Collider>() : colliders;
        // A model with no colliders but with a particle system counts as an effect and keeps unit
        // scale and zero position.
        if (colliders.Length == 0 && mCurModel.GetComponentInChildren<ParticleSystem>() != null)
        {
            //特特效类,要设置缩放为1
            mCurModel.transform.localScale = Vector3.one;
            if (resetLocalPosition)
            {
                mCurModel.transform.localPosition = Vector3.zero;
            }
        }
        else
        {
            foreach (var collider in colliders)
            {
                float size = 0f;
                // Capsules and spheres use their radius, and boxes use half their largest side,
                // each scaled by the collider's world x scale. Other collider types keep size 0
                // and the previous center, and can become the minimum.
                switch (collider)
                {
                    case CapsuleCollider capsuleCollider:
                        size = capsuleCollider.radius * capsuleCollider.transform.lossyScale.x * factorSize;
                        centerPos = capsuleCollider.center;
                        break;
                    case SphereCollider sphereCollider:
                        size = sphereCollider.radius * sphereCollider.transform.lossyScale.x * factorSize;
                        centerPos = sphereCollider.center;
                        break;
                    case BoxCollider boxCollider:
                        var bounds = boxCollider.size;
                        size = Mathf.Max(bounds.x, bounds.y, bounds.z) * 0.5f * boxCollider.transform.lossyScale.x * factorSize;
                        centerPos = boxCollider.center;
                        break;
                    default:
                        break;
                }
                if (modelMax < size)
                {
                    modelMax = size;
                    tempMax = centerPos;
                }

                if (modelMin > size)
                {
                    modelMin = size;
                    tempMin = centerPos;
                }
            }
            // Example: sizes 0.5 and 2 with factor 1 give size1 2, scale 1.5 and position (cx, cy
            // - 1, -cz); factor 0 gives size1 0.5 and scale 6.
            var size1 = Mathf.Lerp(modelMin, modelMax, factor);
            var lerpCenter = Vector3.Lerp(tempMin, tempMax, factor);
            // A zero size becomes 1 so the division below stays finite.
            size1 = size1 == 0 ? 1 : size1;
            mCurModel.transform.localScale = Vector3.one  * (1 / size1 * 3);
            if (resetLocalPosition)
            {
                mCurModel.transform.localPosition = new Vector3(lerpCenter.x, lerpCenter.y + size1 - 3,
                    -(lerpCenter.z));
            }
        }
    }

    /// <summary>
    /// A pending CurState is resolved to an animation name through UnitAnimationHelper and cleared;
    /// if that yields no name, AnimationName is played and cleared instead. When CurState does
    /// yield a name, AnimationName stays pending for a later call.
    /// </summary>
    public void PlayAnimationByData(float normalizedTime = 0f)
    {
        if (mDisplayData == null)
            return;
        if (mCurModel == null)
            return;
        if (mDisplayData.CurState != null)
        {
            var animationName =
                UnitAnimationHelper.GetAnimationName(mCurModel, mDisplayData.CurState.Value);
            mDisplayData.CurState = null;
            if (!string.IsNullOrEmpty(animationName))
            {
                ModelAnimation.PlayAnim(animationName, normalizedTime);
                return;
            }
        }
        
        if (!string.IsNullOrEmpty(mDisplayData.AnimationName))
        {
            ModelAnimation.PlayAnim(mDisplayData.AnimationName, normalizedTime);
            mDisplayData.AnimationName = null;
            return;
        }
    }

    /// <summary>
    /// Passes each pending EffectTemp entry's key and value to the effect tool, then empties the
    /// map so the effects are created once. While no model is loaded, the entries stay pending.
    /// </summary>
    public void CreateEffectByData()
    {
        if (mDisplayData?.EffectTemp == null || mDisplayData.EffectTemp.Count == 0)
            return;
        if (mCurModel == null)
            return;
        foreach (var kv in mDisplayData.EffectTemp)
        {
            ModelEffect.CreateEffect(kv.Key, kv.Value);
        }

        mDisplayData.EffectTemp.Clear();
    }

    public void FillEffectByData(Dictionary<string,string> effects)
    {
        ModelEffect?.FillInPlayEffect(effects);
    }

    /// <summary>
    /// Missing data or an empty MaterialDk resets the material with ResetMaterial(false); otherwise
    /// the key is applied. Nothing happens while no model is loaded.
    /// </summary>
    public void ChangeMaterialByData()
    {
        if (mCurModel == null)
            return;
        if (string.IsNullOrEmpty(mDisplayData?.MaterialDk))
        {
            MaterialTools.ResetMaterial(false);
        }
        else
        {
            MaterialTools.ChangeMaterial(mDisplayData.MaterialDk);
        }
    }

    /// <summary>
    /// Clears all three tools, cancels any pending load, re-enables the Role child hidden at load
    /// time and returns the model to GameObjectPool. mCurDk is left unchanged, but CheckModel still
    /// reloads because mCurModel is null.
    /// </summary>
    public void ReleaseModel()
    {
        mModelLoadEffectTools?.Clear();
        mModelLoadMaterialTools?.Clear();
        mModelLoadAnimationTools?.Clear();
        mCts?.Cancel();
        mCts?.Dispose();
        mCts = null;
        if (mRole != null)
        {
            mRole.SetActive(true);
        }
        if (mCurModel != null)
        {
            GameObjectPool.Instance.Release(mCurModel);
            mCurModel = null;
        }
    }

    /// <summary>
    /// Final teardown: unlinks from the data, releases the model, renames the root "free" and
    /// returns it to the cache pool.
    /// </summary>
    public void Release()
    {
        mDisplayData.RefModelManager = null;
        ReleaseModel();
        if (mMoveRoot != null)
        {
            mMoveRoot.name = "free";
            mCachePool?.Release(mMoveRoot.gameObject);
            mMoveRoot = null;
        }
    }

    public ModelLoadAnimationTools ModelAnimation => mModelLoadAnimationTools;

    public ModelLoadEffectTools ModelEffect => mModelLoadEffectTools;

    public ModelLoadMaterialTools MaterialTools => mModelLoadMaterialTools;
}
