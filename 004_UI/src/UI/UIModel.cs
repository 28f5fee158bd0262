/*
 * Renders 3D models into UI by sharing one offscreen camera among many display components.
 * ModelDisplayConfig sits on a UI RectTransform, owns a raw image and a set of child model
 * descriptors, and claims or returns the camera through the UIModelDisplayManager singleton as it
 * is shown or hidden. The manager keeps one active config and a stack of displaced ones, builds an
 * InternalModelManager per mark (the main model under "Main", plus children), and feeds the camera
 * texture to the active config's raw image. ModelDisplayData records animation, effects, material
 * and transform, and is written back from the live models before release so a later show starts
 * from that state.
 */
using Cysharp.Threading.Tasks;
using Logic;
using Map;
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Services.Pool.UObjectPool;
using Object = UnityEngine.Object;

namespace UI
{
    /// <summary>
    /// Its Mark is fixed to the main mark. The mIsShow flag, together with the enable state,
    /// decides when it competes for the shared camera. Transform and display key setters reach the
    /// live model only while this config holds the camera.
    /// </summary>
    public class ModelDisplayConfig : ModelDisplayData,IChangeVisibilityListener
    {
        /// <summary>
        /// Camera framing values, passed unchanged to the camera look tool by the manager's
        /// UpdateParams whenever this config becomes active or its parameters are refreshed.
        /// </summary>
        [Header("相机调整")]
        [FormerlySerializedAs("mLookDistance")]
        public float lookDistance = 60f;
        [FormerlySerializedAs("mLookAtOffset")]
        public Vector3 lookAtOffset = new Vector3(0, 5, 0);
        [FormerlySerializedAs("mLookAtAngle")]
        public Vector3 lookAtAngle = new Vector3(45, 0, 0);
        /// <summary>
        /// Serialized backing values for the ModelScale, ModelPosition and ModelEur overrides;
        /// setting them through those properties asks the live model to reapply its transform.
        /// </summary>
        [Header("模型调整")]
        [FormerlySerializedAs("mModelScale")]
        [SerializeField]
        private Vector3 modelScale = Vector3.one;
        [FormerlySerializedAs("mModelPosition")]
        [SerializeField]
        private Vector3 modelPosition = new Vector3(0f, 0f, 0f);
        [SerializeField, Tooltip("模型朝向欧拉角")]
        private Vector3 modelEur = Vector3.zero;
        /// <summary>
        /// Passed as the factor of the main model's ResetScale, both in UpdateParams and when the
        /// main model finishes loading; the inspector limits it to 0..1.
        /// </summary>
        [FormerlySerializedAs("mScaleFactor")]
        [Range(0f, 1f)]
        public float scaleFactor = 1f;
        /// <summary>
        /// Turns on the camera prefab's water object, gives a newly created raw image its extra
        /// material, keeps the raw image visible even with no display key, and is passed to the
        /// cloud shadow refresh.
        /// </summary>
        [FormerlySerializedAs("mNeedWater")]
        public bool needWater;
        /// <summary>
        /// Passed as the resetLocalPosition flag of the main model's ResetScale.
        /// </summary>
        [FormerlySerializedAs("mUseColliderCenter")]
        public bool useColliderCenter;
        /// <summary>
        /// Extra child models keyed by their Mark; the manager builds one model per entry when this
        /// config is shown.
        /// </summary>
        private Dictionary<string, ModelDisplayChild> mChild = new Dictionary<string, ModelDisplayChild>();
        /// <summary>
        /// Set by the visibility callbacks and true by default. OnEnable shows only while it is
        /// set, and OnDisable resets it to true so the next enable shows again.
        /// </summary>
        private bool mIsShow = true;
        /// <summary>
        /// Multiplies modelScale in the ModelScale getter; 1 means no extra scaling.
        /// </summary>
        private float mExtraScaleFactor = 1f;
        private Transform mChildModelRoot;
        private string mDisplayKey;
        private GARBEZORawImage mRawImage;
        private string mCurAnimationName;

        public Dictionary<string,ModelDisplayChild> Child => mChild;

        private GameObjectCachePool mCachePool;
        /// <summary>
        /// Builds the pool on first use. It finds or creates a ModelRoot child, then under it an
        /// inactive modelTemp object carrying a ModelDisplayChild, and uses that as the pool
        /// template. Because both are looked up by name first, objects already in the hierarchy are
        /// reused rather than duplicated.
        /// </summary>
        private GameObjectCachePool CachePool
        {
            get
            {
                if (mCachePool == null)
                {
                    mChildModelRoot = transform.Find("ModelRoot");
                    if (mChildModelRoot == null)
                    {
                        mChildModelRoot = (new GameObject("ModelRoot")).transform;
                        mChildModelRoot.SetParent(transform);
                        mChildModelRoot.localScale = Vector3.one;
                        mChildModelRoot.localRotation = Quaternion.identity;
                        mChildModelRoot.localPosition  = Vector3.zero;
                    }
                    var temp = mChildModelRoot.Find("modelTemp");
                    if (temp == null)
                    {
                        temp = (new GameObject("modelTemp")).transform;
                        temp.SetParent(mChildModelRoot);
                        temp.localScale = Vector3.one;
                        temp.localRotation = Quaternion.identity;
                        temp.localPosition  = Vector3.zero;
                        temp.gameObject.AddComponent<ModelDisplayChild>();
                        temp.gameObject.SetActive(false);
                    }
                    mCachePool = new GameObjectCachePool(temp.gameObject, mChildModelRoot, 20, true);
                }
                return mCachePool;
            }
        }
        
        /// <summary>
        /// Clears each child descriptor before the base reset. The base reset goes through the
        /// overridden transform setters, and it leaves DisplayKey and MaterialDk unchanged.
        /// </summary>
        public override void Clear()
        {
            foreach (var child in mChild.Values)
            {
                child.Clear();
            }
            base.Clear();
        }



        /// <summary>
        /// Always the main mark, so the manager files this config's own model under "Main". The
        /// inherited setter still writes the field, but reads ignore it.
        /// </summary>
        public override string Mark => ModelDisplayData.MAIN_MODEL_MANAGER_MARK;

        /// <summary>
        /// Finds or creates the raw image early without changing its visibility; CheckRawImage does
        /// nothing while the object is inactive in the hierarchy.
        /// </summary>
        private void Start()
        {
            CheckRawImage(false);
        }

        /// <summary>
        /// Outside play mode nothing was registered, so nothing is done. Writing back first copies
        /// the live animation, effects and material into the data objects. Release then frees the
        /// models and, if this config was active, shows the most recently displaced one. If another
        /// config holds the camera, only the removal from the stack has any effect.
        /// </summary>
        private void OnHide()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            Singleton<UIModelDisplayManager>.Instance.BackWriteData(this);
            Singleton<UIModelDisplayManager>.Instance.Release(this);
        }

        /// <summary>
        /// Resizes the raw image even in edit mode. In play mode it asks the manager to show this
        /// config, which displaces any config currently using the camera.
        /// </summary>
        private void OnShow()
        {
            CheckRect();
            if (!Application.isPlaying)
            {
                return;
            }
            Singleton<UIModelDisplayManager>.Instance.Show(this);
        }


        /// <summary>
        /// Shows only when the GameObject itself is active; otherwise OnEnable shows it later,
        /// because mIsShow is now true.
        /// </summary>
        public void OnBecomeVisible()
        {
            mIsShow = true;
            if (gameObject.activeSelf)
            {
                OnShow();
            }
        }

        /// <summary>
        /// Clearing the flag first stops a later OnEnable from showing; the camera is then released
        /// immediately.
        /// </summary>
        public void OnBecomeInvisible()
        {
            mIsShow = false;
            OnHide();
        }

        private void OnEnable()
        {
            if (mIsShow)
            {
                OnShow();
            }
        }

        /// <summary>
        /// Resetting mIsShow after hiding makes the next enable show again, even if the object was
        /// invisible when it was disabled.
        /// </summary>
        private void OnDisable()
        {
            OnHide();
            mIsShow = true;
        }

        /// <summary>
        /// Effects on the live models are cleared only when this config holds the camera. The
        /// recorded effects are dropped so they are not recreated on a later show.
        /// </summary>
        public void CancelAllEffect()
        {
            DisplayManager?.CancelAllEffect(this);
            EffectTemp.Clear();
        }

        /// <summary>
        /// Children without a mark are ignored. A child with the same mark replaces the old entry,
        /// and while shown the manager releases the old model and builds a new one.
        /// </summary>
        public void AddExtraModel(ModelDisplayChild modelDisplayChild)
        {
            if (string.IsNullOrEmpty(modelDisplayChild.Mark))
            {
                return;
            }
            mChild[modelDisplayChild.Mark] = modelDisplayChild;
            DisplayManager?.AddExtraModel(modelDisplayChild);
        }

        /// <summary>
        /// Null or unmarked children are ignored; removal also releases the live model for that
        /// mark.
        /// </summary>
        public void RemoveExtraModel(ModelDisplayChild modelDisplayChild)
        {
            if (modelDisplayChild == null || string.IsNullOrEmpty(modelDisplayChild.Mark))
            {
                return;
            }
            mChild.Remove(modelDisplayChild.Mark);
            DisplayManager?.RemoveExtraModel(modelDisplayChild.Mark);
        }

        /// <summary>
        /// On the first use of a mark, takes an object from the cache pool, reparents it here with
        /// identity local transform and this layer, and registers it. A known mark only gets its
        /// root name, display key and animation updated in place, without rebuilding its model.
        /// </summary>
        public void AddExtraModel(string mark, string rootName,string dk, string animationName)
        {

            if (!mChild.TryGetValue(mark,out ModelDisplayChild child))
            {
                var childGo = CachePool.Get();
                if (childGo != null)
                {
                    childGo.transform.SetParent(transform);
                    childGo.layer = gameObject.layer;
                    childGo.name = mark;
                    childGo.transform.localScale = Vector3.one;
                    childGo.transform.localRotation = Quaternion.identity;
                    childGo.transform.localPosition = Vector3.zero;
                    child = childGo.GetComponent<ModelDisplayChild>();
                    child.Mark = mark;
                    child.extraRootName = rootName;
                    child.DisplayKey = dk;
                    child.AnimationName = animationName;
                }
                AddExtraModel(child);
            }
            else
            {
                child.extraRootName = rootName;
                child.DisplayKey = dk;
                child.AnimationName = animationName;
            }
        }

        /// <summary>
        /// Makes the raw image square, with its side equal to the larger of this rect's width and
        /// height; a 200x120 rect gives a 200x200 image. The cast requires this component to sit on
        /// a RectTransform.
        /// </summary>
        private void CheckRect()
        {
            if (mRawImage != null)
            {
                var rect = ((RectTransform)transform).rect;
                var max = Mathf.Max(rect.width, rect.height);
                mRawImage.rectTransform.sizeDelta = new Vector2(max, max);
            }
        }
        /// <summary>
        /// Does nothing while inactive in the hierarchy. It reuses the first GARBEZORawImage found
        /// in the children, or creates one as the first sibling so it draws behind the other
        /// children, starting hidden. Only a newly created image gets the water material when
        /// needWater is set.
        /// </summary>
        private void CheckRawImage(bool changeImageVisible = true)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            if (mRawImage == null)
            {
                mRawImage = GetComponentInChildren<GARBEZORawImage>();
            }
            if (mRawImage == null)
            {
                var rawImage = new GameObject("RawImage");
                rawImage.transform.SetParent(transform);
                rawImage.transform.SetAsFirstSibling();
                rawImage.layer = gameObject.layer;
                RectTransform rectTransform = rawImage.AddComponent<RectTransform>();
                rectTransform.offsetMin = new Vector2(0.5f, 0.5f);
                rectTransform.offsetMax = new Vector2(0.5f, 0.5f);
                rectTransform.localScale = Vector3.one;
                rectTransform.localRotation = Quaternion.identity;
                rectTransform.pivot = new Vector2(0.5f, 0.5f);
                rectTransform.anchoredPosition3D = Vector3.zero;

                mRawImage = rawImage.AddComponent<GARBEZORawImage>();
                if (needWater)
                {
                    mRawImage.material =
                        ResourceMgr.LoadMaterial(mRawImage, "DK_RenderTexture_Premul".ToDisplayKeyAssetPath());
                }

                SetRawImageVisible(false);
            }

            CheckRect();
            if (changeImageVisible)
            {
                CheckRawImageVisible();
            }
        }

        /// <summary>
        /// Visible when a display key is set or water is shown.
        /// </summary>
        private void CheckRawImageVisible()
        {
            SetRawImageVisible(!string.IsNullOrEmpty(DisplayKey) || needWater);
        }

        /// <summary>
        /// Receives the shared camera's target texture from the manager's UpdateParams.
        /// </summary>
        public void UpdateRawImage(Texture texture)
        {
            CheckRawImage(false);
            if (mRawImage != null)
            {
                mRawImage.texture = texture;
            }
        }

        /// <summary>
        /// Hiding sets a clear color instead of disabling the object, so layout and lookups still
        /// see it.
        /// </summary>
        public void SetRawImageVisible(bool visible)
        {
            if (mRawImage != null)
            {
                mRawImage.color = visible ? Color.white : Color.clear;
            }
        }

        
        /// <summary>
        /// The new key is always stored, but the model is rechecked only while active, playing and
        /// shown; otherwise the key is only stored.
        /// </summary>
        public override string DisplayKey
        {
            get => mDisplayKey;
            set
            {
                //图片相同 不进行更新
                if (mDisplayKey == value)
                {
                    return;
                }
                mDisplayKey = value;
                if (!gameObject.activeSelf || !Application.isPlaying || !mIsShow)
                {
                    return;
                }
                UpdateDisplayKey();
                CheckRawImage(false);
            }
        }
        /// <summary>
        /// Each transform setter skips equal values; otherwise it asks the live model, if any, to
        /// reapply its transform.
        /// </summary>
        public override Vector3 ModelEur
        {
            get => modelEur;
            set
            {
                //数据相同 不进行更新
                if (modelEur == value)
                {
                    return;
                }
                modelEur = value;
                UpdateModelTransform();
            }
        }

        /// <summary>
        /// The getter returns the stored scale times ExtraScale, so (2,2,2) with an extra factor of
        /// 0.5 reads as (1,1,1). The setter compares and stores the raw value, so a value read back
        /// equals the stored one only when ExtraScale is 1.
        /// </summary>
        public override Vector3 ModelScale
        {
            get => modelScale*ExtraScale;
            set
            {
                //数据相同 不进行更新
                if (modelScale == value)
                {
                    return;
                }
                modelScale = value;
                UpdateModelTransform();
            }
        }

        public override Vector3 ModelPosition
            
        {
            get => modelPosition;
            set
            {
                //数据相同 不进行更新
                if (modelPosition == value)
                {
                    return;
                }
                modelPosition = value;
                UpdateModelTransform();
            }
        }

        /// <summary>
        /// Changes within Mathf.Approximately tolerance are ignored; any other change reapplies the
        /// model transform.
        /// </summary>
        public float ExtraScale
        {
            get => mExtraScaleFactor;
            set
            {
                if (Mathf.Approximately(mExtraScaleFactor,value))
                {
                    return;
                }
                mExtraScaleFactor = value;
                UpdateModelTransform();
            }
        }

        /// <summary>
        /// Pushes camera, water, texture and scale settings only in play mode while shown.
        /// DisplayManager is non-null only while this config holds the camera.
        /// </summary>
        public void UpdateModelParams()
        {
            if (Application.isPlaying && mIsShow)
            {
                DisplayManager?.UpdateParams(this);
            }
        }

        /// <summary>
        /// Returns null for an empty or unknown mark.
        /// </summary>
        public ModelDisplayChild GetChildModel(string mark)
        {
            if (string.IsNullOrEmpty(mark))
            {
                return null;
            }
            if (mChild.TryGetValue(mark,out ModelDisplayChild child))
            {
                return child;
            }
            return null;
        }
        
        /// <summary>
        /// Set by the manager when this config becomes active and cleared on release, so the
        /// null-conditional calls above reach the manager only for the active config.
        /// </summary>
        public UIModelDisplayManager DisplayManager { get; set; }
    }

    /// <summary>
    /// State object for one displayed model, used for both the main config and its children. It
    /// records animation, effects, material and transform, and forwards each change to its
    /// InternalModelManager when one is attached, so the state can be applied again when the model
    /// is rebuilt.
    /// </summary>
    public class ModelDisplayData : MonoBehaviour
    {
            
        public const string MAIN_MODEL_MANAGER_MARK = "Main";

        [SerializeField]
        private string mark = "";
            
        public virtual string Mark
        {
            get => mark;
            set => mark = value;
        }

        public virtual string DisplayKey { get; set; }

        /// <summary>
        /// Maps effect name to mount root name; adding the same effect name again overwrites its
        /// root.
        /// </summary>
        public Dictionary<string,string> EffectTemp { get; set; } = new Dictionary<string, string>();

        public virtual Vector3 ModelScale { get; set; } = Vector3.one;
        public virtual Vector3 ModelPosition { get; set; } = new Vector3(0f,0f,0f);
        public virtual Vector3 ModelEur { get; set; } = Vector3.zero;

        /// <summary>
        /// CurState and AnimationName are two separate ways of choosing an animation; each
        /// PlayAnimation overload sets one and leaves the other as it was.
        /// </summary>
        public UnitAnimationState? CurState { get; set; } = null;
        public string AnimationName { get; set; } = null;
        public string MaterialDk { get; set; } = null;

        public InternalModelManager RefModelManager { get; set; }

        public void PlayAnimation(UnitAnimationState state,float normalizedTime = 0f)
        {
            CurState = state;
            RefModelManager?.PlayAnimationByData(normalizedTime);
        }
        public void PlayAnimation(string animationName, float normalizedTime = 0f)
        {
            AnimationName = animationName;
            RefModelManager?.PlayAnimationByData(normalizedTime);
        }

        public void CreateEffect(string effectName,string rootName)
        {
            EffectTemp[effectName] = rootName;
            RefModelManager?.CreateEffectByData();
        }

        public void ChangeMaterial(string dk)
        {
            MaterialDk = dk;
            RefModelManager?.ChangeMaterialByData();
        }

        public void CancelEffect()
        {
            EffectTemp.Clear();
            RefModelManager?.ModelEffect.ClearEffects();
        }
        
        protected void UpdateModelTransform()
        {
            RefModelManager?.UpdateModelTransform();
        }

        protected void UpdateDisplayKey()
        {
            RefModelManager?.CheckModel();
        }

        /// <summary>
        /// Copies the live model's state back into this object so it survives release. The
        /// animation becomes the clip currently playing, or null; EffectTemp is passed to the model
        /// to fill; the material key becomes the model's current one, or null without a model.
        /// </summary>
        public void BackWriteData()
        {
            BackWriteAnimationData();
            BackWriteEffectByData();
            BackWriteMaterialByData();
        }

        private void BackWriteEffectByData()
        {
            RefModelManager?.FillEffectByData(EffectTemp);
        }

        /// <summary>
        /// Cleared first, so a stopped animation or a missing model leaves it null.
        /// </summary>
        private void BackWriteAnimationData()
        {
            AnimationName = null;
            if (RefModelManager?.ModelAnimation != null && RefModelManager.ModelAnimation.IsInPlay(out string clip))
            {
                AnimationName = clip;
            }
        }

        private void BackWriteMaterialByData()
        {
            MaterialDk = RefModelManager?.MaterialTools.CurrentMaterialDk;
        }

        /// <summary>
        /// Resets through the virtual setters, so overrides react to the change; DisplayKey and
        /// MaterialDk are kept.
        /// </summary>
        public virtual void Clear()
        {
            CurState = null;
            AnimationName = null;
            EffectTemp.Clear();
            ModelScale = Vector3.one;
            ModelPosition = new Vector3(0f, 0f, 0f);
            ModelEur = Vector3.zero;
        }
    }




    /// <summary>
    /// Singleton owning the single offscreen camera prefab, which Awake loads asynchronously. At
    /// most one config is active at a time. Showing another config writes back the current one's
    /// state and pushes it onto mDisplayConfigs; releasing the active config pops the most recent
    /// one back into view.
    /// </summary>
    public class UIModelDisplayManager : Singleton<UIModelDisplayManager>
    {
        private ModelDisplayConfig mDisplayConfig;
        private bool mShow;
        /// <summary>
        /// Live model managers of the active config, keyed by mark, with the main model under
        /// "Main".
        /// </summary>
        private Dictionary<string, InternalModelManager> mExtraDic = new Dictionary<string, InternalModelManager>();

        /// <summary>
        /// Displaced configs in the order they lost the camera; Release uses it as a stack.
        /// </summary>
        private List<ModelDisplayConfig> mDisplayConfigs = new List<ModelDisplayConfig>();
        private GameObject mCameraPrefabsGo;
        private Camera mCameraCamera;
        private CameraLookTargetTools mCameraLookTargetToolsCamera;

        public Dictionary<string, Dictionary<int, Material>> SpecialCacheMaterial = new Dictionary<string, Dictionary<int, Material>>();

        /// <summary>
        /// Can enable the camera only while the manager is in its shown state.
        /// </summary>
        public void SetCameraActive(bool active)
        {
            if (mCameraCamera != null)
            {
                mCameraCamera.enabled = active && mShow;
            }
        }
        /// <summary>
        /// OnShow and OnHide act only once the prefab has loaded, and keep the camera, mShow and
        /// the prefab's active state in step.
        /// </summary>
        private void OnShow()
        {
            if (mCameraPrefabsGo != null)
            {
                mCameraCamera.enabled = true;
                mShow = true;
                mCameraPrefabsGo.SetActive(true);
            }
        }
        private void OnHide()
        {
            if (mCameraPrefabsGo != null)
            {
                mCameraCamera.enabled = false;
                mShow = false;
                mCameraPrefabsGo.SetActive(false);
            }
        }

        /// <summary>
        /// Releases every live model and hides the camera; clearing the active config reference is
        /// left to InternalRelease.
        /// </summary>
        private void ReleaseModel()
        {
            foreach (var kvp in mExtraDic)
            {
                kvp.Value?.Release();
            }
            mExtraDic.Clear();
            OnHide();
        }

        /// <summary>
        /// A config that is not active is only removed from the stack. For the active one, its
        /// models are released and the last pushed config, if any, is popped and shown. Example: A
        /// is shown, then B, then C, giving the stack [A, B]; releasing C shows B and leaves [A].
        /// </summary>
        public void Release(ModelDisplayConfig displayConfig)
        {
            if (displayConfig != null && displayConfig != mDisplayConfig)
            {
                mDisplayConfigs.Remove(displayConfig);
                return;
            }
            if (displayConfig == null)
            {
                return;
            }
            InternalRelease();
            if (mDisplayConfigs.Count > 0)
            {
                
                var lastIndex = mDisplayConfigs.Count - 1;
                var config = mDisplayConfigs[lastIndex];
                mDisplayConfigs.RemoveAt(mDisplayConfigs.Count - 1);
                Show(config);
            }
        }

        /// <summary>
        /// Requires an active config. Clearing its DisplayManager stops its forwarding calls from
        /// reaching this manager.
        /// </summary>
        private void InternalRelease()
        {
            ReleaseModel();
            mDisplayConfig.DisplayManager = null;
            mDisplayConfig = null;
        }

        
        /// <summary>
        /// The current config's state is written back before it is pushed and released, so its data
        /// holds that state when it is shown again. If the prefab has not loaded, the config waits
        /// in mLoadingConfig, replacing any earlier one. Otherwise the raw image stays hidden until
        /// a model finishes loading.
        /// </summary>
        public void Show(ModelDisplayConfig displayConfig)
        {
            if (mDisplayConfig == displayConfig)
            {
                return;
            }

            if (mDisplayConfig != null)
            {
                mDisplayConfigs.Add(mDisplayConfig);
                BackWriteData(mDisplayConfig);
                InternalRelease();
            }

            if (mCameraPrefabsGo == null)
            {
                //摄像机没加载完成 加载完成后再尝试添加
                mLoadingConfig = displayConfig;
                displayConfig.SetRawImageVisible(false);
                return;
            }
            
            displayConfig.SetRawImageVisible(false);
            mDisplayConfig = displayConfig;
            
            OnShow();
            
            displayConfig.DisplayManager = this;
            // AddExtraModel returns true only when it creates a new model manager. If none was
            // created, no load callback will reveal the image, so it is shown here.
            var anyLoad = AddExtraModel(displayConfig);
            if (displayConfig.Child.Count > 0)
            {
                foreach (var kvp in displayConfig.Child)
                {
                    if (AddExtraModel(kvp.Value))
                    {
                        anyLoad = true;
                    }
                }
            }

            if (!anyLoad)
            {
                displayConfig.SetRawImageVisible(true);
            }

            // Framing, water, texture and scale are applied right away, even while models are
            // still loading.
            UpdateParams(displayConfig);
        }
        
        /// <summary>
        /// Acts only on the main model, and does nothing before that model has a manager.
        /// </summary>
        private void ResetScale(bool resetLocalPosition = true,float factor = 1f)
        {
            if (mExtraDic.TryGetValue("Main",out var model))
            {
                model?.ResetScale(resetLocalPosition, factor);
            }
        }

        /// <summary>
        /// Needs the prefab loaded, because water, look tool and camera are found in
        /// OnLoadComplete. The cloud shadow keeps its own current setting; only its water flag
        /// changes.
        /// </summary>
        public void UpdateParams(ModelDisplayConfig displayConfig)
        {
            mGoWater.SetActive(displayConfig.needWater);
            mCameraLookTargetToolsCamera.ResetPosition(displayConfig.lookAtOffset,displayConfig.lookDistance,displayConfig.lookAtAngle);
            displayConfig.UpdateRawImage(mCameraCamera.targetTexture);
            ResetScale(displayConfig.useColliderCenter, displayConfig.scaleFactor);
            if (mCameraPrefabsGo.TryGetComponent<SetCloudShadow>(out var cloudShadow))
            {
                cloudShadow.SetAndRefresh(cloudShadow.b_UseCloudShadow, displayConfig.needWater);
            }
        }
        
        /// <summary>
        /// Ignored for a config that does not hold the camera.
        /// </summary>
        public void CancelAllEffect(ModelDisplayConfig displayConfig)
        {
            if (mDisplayConfig != displayConfig)
            {
                return;
            }

            foreach (var kvp in mExtraDic)
            {
                kvp.Value?.ModelEffect.ClearEffects();
            }
        }

        
        /// <summary>
        /// Returns false for unmarked data, or for data that already backs the model under its
        /// mark. Any other model under that mark is released first. A new manager is then built
        /// from the shared model root pool, with OnLoadChildModel as its load callback.
        /// </summary>
        public bool AddExtraModel(ModelDisplayData extraDisplayData)
        {
            if (string.IsNullOrEmpty(extraDisplayData.Mark))
            {
                return false;
            }
            if (mExtraDic.TryGetValue(extraDisplayData.Mark, out var modelManger))
            {
                if (modelManger.mDisplayData == extraDisplayData)
                {
                    return false;
                }
                modelManger.Release();
                mExtraDic.Remove(extraDisplayData.Mark);
            }
            modelManger = new InternalModelManager(extraDisplayData, mModelRootPool, OnLoadChildModel);
            mExtraDic[extraDisplayData.Mark] = modelManger;
            return true;
        }
        
        /// <summary>
        /// Unknown marks are ignored.
        /// </summary>
        public void RemoveExtraModel(string mark)
        {
            if (mExtraDic.TryGetValue(mark, out var modelManger))
            {
                modelManger.Release();
                mExtraDic.Remove(mark);
            }
        }

        /// <summary>
        /// Runs as each model finishes loading. When the main model loads, it is rescaled and every
        /// other model is moved onto its mount point. When a child loads and a main manager exists,
        /// only that child is placed, and the main animation restarts from time 0.
        /// </summary>
        private void OnLoadChildModel(InternalModelManager modelManager)
        {
            mDisplayConfig.SetRawImageVisible(true);
            var mark = modelManager.mDisplayData.Mark;
            //主模型
            if (mark == ModelDisplayData.MAIN_MODEL_MANAGER_MARK)
            {
                ResetScale(mDisplayConfig.useColliderCenter,mDisplayConfig.scaleFactor);
                foreach (var kvp in mExtraDic)
                {
                    if (kvp.Value.mDisplayData.Mark != mark)
                    {
                        CopyTransform(modelManager,kvp.Value);
                    }
                }
            }
            //不是主模型
            else
            {
                if (mExtraDic.TryGetValue(ModelDisplayData.MAIN_MODEL_MANAGER_MARK,out var mainManager))
                {
                    CopyTransform(mainManager,modelManager);
                    mainManager?.ModelAnimation.ResetAnimation(0f);
                }
            }
        }

        /// <summary>
        /// Moves only children that have an extraRootName matching a mount point on the main model.
        /// Position comes from the mount point in world space, rotation from its local rotation,
        /// and scale from the main model's current local scale.
        /// </summary>
        private void CopyTransform(InternalModelManager main, InternalModelManager child)
        {
            if (child.mDisplayData is ModelDisplayChild childData)
            {
                if (string.IsNullOrEmpty(childData.extraRootName))
                {
                    return;
                }

                var mountPoint = main.ModelEffect?.GetMountPoint(childData.extraRootName);
                if (mountPoint == null)
                {
                    return;
                }

                child.mMoveRoot.position = mountPoint.Value.Transform.position;
                var scaleRoot = child.mScaleRoot;
                scaleRoot.localRotation = mountPoint.Value.Transform.localRotation;
                scaleRoot.localScale = main.mCurModel.transform.localScale;
            }
        }

        /// <summary>
        /// Works only for the active config. It writes back every live model's data, then every
        /// child descriptor directly.
        /// </summary>
        public void BackWriteData(ModelDisplayConfig displayConfig)
        {
            if (displayConfig != mDisplayConfig)
            {
                return;
            }

            foreach (var kvp in mExtraDic)
            {
                kvp.Value.mDisplayData.BackWriteData();
            }

            if (displayConfig.Child.Count > 0)
            {
                foreach (var childConfig in displayConfig.Child.Values)
                {
                    childConfig.BackWriteData();
                }
            }
        }

        /// <summary>
        /// Starts loading the camera prefab; until OnLoadComplete runs, Show only parks its config.
        /// </summary>
        protected override void Awake()
        {
            GameObjectPool.Instance.GetWithDisplayKeyAsync("DK_UIModelDisplayCamera").ContinueWith(OnLoadComplete).Forget();
        }

        /// <summary>
        /// Destroys the camera prefab and forgets the displaced configs.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            mDisplayConfigs.Clear();
            if (mCameraPrefabsGo != null)
            {
                GameObject.Destroy(mCameraPrefabsGo);
                mCameraPrefabsGo = null;
            }
        }

        /// <summary>
        /// Parents the prefab and finds the camera, look tool, model and water parts by path. It
        /// then builds an inactive ModelRoot/ScaleRoot object that serves as the template of
        /// mModelRootPool. Afterwards a parked config that is still active in the hierarchy is
        /// shown; otherwise existing models are released or the camera is hidden.
        /// </summary>
        private void OnLoadComplete(GameObject obj)
        {
            mCameraPrefabsGo = obj;
            Transform transform = obj.transform;
            transform.SetParent(G.NormalRoot);
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.identity;
            transform.localPosition = Vector3.zero;
            mCameraCamera = mCameraPrefabsGo.GetComponent<Camera>("Root/ModelRoot/Camera");
            mCameraLookTargetToolsCamera =
                mCameraPrefabsGo.GetComponent<CameraLookTargetTools>("Root/ModelRoot/Camera");
            mGoModel = mCameraPrefabsGo.FindByFullPath("Root/ModelRoot/Model");
            mGoWater = mCameraPrefabsGo.FindByFullPath("Root/ModelRoot/Water");
            
            var modelRootGo = new GameObject("ModelRoot");
            modelRootGo.transform.SetParent(mGoModel.transform);
            modelRootGo.SetActive(false);
            var scaleRootGo = new GameObject("ScaleRoot");
            scaleRootGo.transform.SetParent(modelRootGo.transform);
            scaleRootGo.transform.localScale = Vector3.one;
            scaleRootGo.transform.localRotation = Quaternion.identity;
            scaleRootGo.transform.localPosition = Vector3.zero;

            mModelRootPool = new GameObjectCachePool(modelRootGo,mGoModel.transform,-1,true);
            
            
            if (mLoadingConfig != null && mLoadingConfig.gameObject.activeInHierarchy)
            {
                OnShow();
                Show(mLoadingConfig);
                mLoadingConfig = null;
            }
            else if (mExtraDic.Count > 0)
            {
                ReleaseModel();
            }
            else
            {
                OnHide();
            }
        }
        /// <summary>
        /// Filled in OnLoadComplete, and null until the camera prefab has loaded.
        /// </summary>
        private GameObject mGoModel;
        private GameObject mGoWater;
        private GameObjectCachePool mModelRootPool;
        private GameObject mGoExtraRoot;
        /// <summary>
        /// The config waiting for the camera prefab; only the latest request is kept.
        /// </summary>
        private ModelDisplayConfig mLoadingConfig;
        public Camera CurCamera => mCameraCamera;
    }
}
