/*
 * Owns the Unity object that displays one unit and drives its animation, visibility, materials,
 * clicks and attached effects. InitAsync must run first: it takes the object from GameObjectPool,
 * or creates an empty GameObject if loading fails, and places it from DisplayLoadParams.
 * NotifyEnterScene then binds the IPlayableCtrl and the click listener, and NotifyExitScene
 * removes them, drops every tracked effect and clears the mount point cache. Visibility is a
 * single DisplayVisibleState in which only SHOW counts as visible, and every change goes through
 * SetVisibleState. DestroyGameObject and TryPlayDeathShow both hand pooled objects back to the
 * pool, destroy the others and then reset the same fields.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameEvent;
using Render.Anim;
using Services.Effect;
using Services.Pool.UObjectPool;
using GARBEZO;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;

namespace Map
{
    /// <summary>
    /// 游戏对象控制器。
    /// </summary>
    public class DisplayCtrl
    {
        /// <summary>
        /// Animation state that TryPlayDeathShow plays, or waits on if it is already running,
        /// before the object is released.
        /// </summary>
        public const string DIE_ANIM_NAME = "die";

        /// <summary>
        /// Stays null until NotifyEnterScene calls InitAnim, so before then the animation methods
        /// do nothing and return null or false.
        /// </summary>
        private IPlayableCtrl mPlayableCtrl;

        /// <summary>
        /// 可见性检查器，由调用方注入。
        /// </summary>
        private readonly IVisibleChecker VisibleChecker;

        private GameObject mGameObject;
        private Transform mTransform;
        /// <summary>
        /// Kept after loading. While mTransform is null, the Set* transform methods write into this
        /// copy instead of a transform. Teardown sets it to null, after which those calls are
        /// ignored.
        /// </summary>
        private DisplayLoadParams? mLoadParams;
        /// <summary>
        /// Decides between releasing to the pool and Destroy on teardown; DestroyGameObject clears
        /// it before releasing.
        /// </summary>
        private bool mIsGameObjectFromPool;
        /// <summary>
        /// InitAsync queries VisibleChecker only when this equals NONE. A state set before loading
        /// finishes, such as EXTERNAL_HIDE from SetVisible(false), is therefore kept and applied to
        /// the new object.
        /// </summary>
        private DisplayVisibleState mVisibleState;
        /// <summary>
        /// Copied from the load params and applied to every effect this controller creates.
        /// </summary>
        private int mEffectLayer;

        /// <summary>
        /// 动画播放结束后触发，参数回传动画名。
        /// </summary>
        public event Action<string> OnAnimEnd;

        /// <summary>
        /// Plays animName, seeks it to normalizedTime and forwards its end event to OnAnimEnd.
        /// Returns null when no controller is bound or Play returns null.
        /// </summary>
        public IPlayableState PlayAnim(string animName, float normalizedTime = 0.0f)
        {
            var playableState = mPlayableCtrl?.Play(animName);
            if (playableState != null)
            {
                playableState.NormalizedTime = normalizedTime;
                if (playableState.OnEndEventIsUsable)
                {
                    // Removing FireAnimEnd before adding it means repeated plays of the same state
                    // subscribe it once, not once per call.
                    playableState.OnEndOnceWithName -= FireAnimEnd;
                    playableState.OnEndOnceWithName += FireAnimEnd;
                }
            }
            return playableState;
        }

        public void PauseAnim()
        {
            mPlayableCtrl?.Pause();
        }

        public void UnpauseAnim()
        {
            mPlayableCtrl?.Unpause();
        }

        /// <summary>
        /// Only a state that exists and is playing is stopped; unknown names and idle states are
        /// ignored.
        /// </summary>
        public void StopAnim(string animationName)
        {
            IPlayableState playableState = mPlayableCtrl?.GetState(animationName);
            if (playableState == null || !playableState.IsPlaying)
            {
                return;
            }
            mPlayableCtrl.Stop(animationName);
        }

        public IPlayableState GetPlayableState(string stateName)
        {
            return mPlayableCtrl?.GetState(stateName);
        }

        public bool Exists(string stateName)
        {
            // False when no controller is bound yet.
            return mPlayableCtrl?.Exists(stateName) ?? false;
        }

        /// <summary>
        /// Does nothing before InitAsync has produced mGameObject.
        /// </summary>
        private void InitAnim()
        {
            if (mGameObject == null)
            {
                return;
            }
            mPlayableCtrl = mGameObject.GetComponent<IPlayableCtrl>();
        }

        private void FireAnimEnd(string animName)
        {
            OnAnimEnd?.Invoke(animName);
        }

        public GameObject GameObject => mGameObject;
        /// <summary>
        /// When true, SetPosition and SetPositionAndRotation re-run the visibility check after
        /// moving; SetRotation and SetScale never do.
        /// </summary>
        public bool UpdateVisibleWhenPositionChanged { get; set; }
        public event Action<DisplayVisibleState> OnVisibleStateChanged;
        public event Action<GameObject, PointerEventData> OnClick;

        /// <summary>
        /// Mount point name to transform, filled lazily by GetMountPoint and cleared on exit and on
        /// teardown.
        /// </summary>
        private readonly Dictionary<string, Transform> MountPoints = new Dictionary<string, Transform>();
        /// <summary>
        /// Every effect this controller created and still tracks, keyed by ID. It includes
        /// free-standing CreateEffect effects as well as mount-point ones, and all of them follow
        /// the unit's visibility.
        /// </summary>
        private readonly Dictionary<EffectIdentifier, EffectManager.EffectHandler> MountEffects = new Dictionary<EffectIdentifier, EffectManager.EffectHandler>();
        /// <summary>
        /// Mount point name to (effect display key to ID). CreateMountPointEffect uses it to reuse
        /// an effect rather than stack a duplicate on the same point.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, EffectIdentifier>> MountPoint2EffectIds = new Dictionary<string, Dictionary<string, EffectIdentifier>>();
        /// <summary>
        /// Reverse of MountPoint2EffectIds, so OnEffectFinished can remove the inner entry knowing
        /// only the effect ID.
        /// </summary>
        private readonly Dictionary<EffectIdentifier, (string mountPoint, string effectDisplayKey)> EffectId2MountPoint = new Dictionary<EffectIdentifier, (string mountPoint, string effectDisplayKey)>();

        /// <summary>
        /// 创建 DisplayCtrl，通过接口注入可见性逻辑。
        /// </summary>
        /// <param name="visibleChecker">可见性检查器实现。</param>
        public DisplayCtrl(IVisibleChecker visibleChecker)
        {
            this.VisibleChecker = visibleChecker;
        }



        /// <summary>
        /// 使用现有接口加载游戏对象及材质（异步）。
        /// </summary>
        /// <param name="loadParams">Prefab 加载参数。</param>
        /// <param name="cancellationToken">取消令牌。</param>
        public async UniTask InitAsync(DisplayLoadParams loadParams, System.Threading.CancellationToken cancellationToken)
        {
            // Stored before the await so the transform setters can adjust the params while loading
            // is in flight.
            mLoadParams = loadParams;

            // 加载主对象
            DisplayLoadParams p = (DisplayLoadParams)mLoadParams;
            GameObject prefabObject = await GameObjectPool.Instance.GetWithDisplayKeyAsync(p.DkPrefab, cancellationToken: cancellationToken);
            if (prefabObject == null)
            {
                D.I?.Error($"LoadGameObject error, prefab:{p.DkPrefab}, assetPath: {p.DkPrefab.ToDisplayKeyAssetPath()}");
            }

            if (prefabObject == null)
            {
                // A failed load still yields an empty, non-pooled object, so later calls have a
                // target; it is destroyed rather than released on teardown.
                mGameObject = new GameObject();
                mIsGameObjectFromPool = false;
            }
            else
            {
                mGameObject = prefabObject.gameObject;
                mIsGameObjectFromPool = true;
            }

            // 设置主对象
            p = (DisplayLoadParams)mLoadParams;
            mGameObject.SetActive(true);
            mTransform = mGameObject.transform;
            mTransform.parent = p.Parent;
            mTransform.position = p.Position;
            mTransform.eulerAngles = p.EulerAngles;
            mTransform.localScale = p.Scale;
            mGameObject.name = p.DebugName;

            // 设置 VisibleCtrl（主对象）
            VisibleCtrl tmp = Common.CheckAddComponent<VisibleCtrl>(mGameObject);
            tmp.SetLayer(p.DefaultLayer);
            tmp.SetEffectLayer(p.EffectLayer);
            mEffectLayer = p.EffectLayer;

            if (!string.IsNullOrEmpty(p.GhostShipMaterialKey))
            {
                tmp.SetMainRendererMaterial(p.GhostShipMaterialKey);
            }

            // 通过接口检查初始可见性，并根据结果设置 VisibleCtrl 和 mVisibleState
            if (mVisibleState == DisplayVisibleState.NONE)
            {
                mVisibleState = VisibleChecker.CheckVisible();
            }

            // Applies the resolved state; only SHOW makes the object visible.
            tmp.SetVisible(IsVisible);
        }

        /// <summary>
        /// Both steps need mGameObject and silently skip without it, so this only works after
        /// InitAsync has finished.
        /// </summary>
        public void NotifyEnterScene()
        {
            InitAnim();
            AddClickEvent();
        }

        public void NotifyExitScene()
        {
            ClearEffects();
            RemoveClickEvent();
            MountPoints.Clear();
            // Clearing these events drops every subscriber, so owners must subscribe again after
            // re-entering.
            OnVisibleStateChanged = null;
            OnClick = null;
        }

        /// <summary>
        /// 设置可见性，通过 mVisibleState 控制最终可见性。
        /// </summary>
        public void SetVisible(bool value)
        {
            // true re-evaluates through VisibleChecker rather than forcing SHOW, so
            // SetVisible(true) can still end hidden; false always forces EXTERNAL_HIDE.
            var newState = value ? VisibleChecker.CheckVisible() : DisplayVisibleState.EXTERNAL_HIDE;
            SetVisibleState(newState);
        }

        public void UpdateVisible()
        {
            // EXTERNAL_HIDE is sticky: only SetVisible(true) leaves it, so position-driven updates
            // cannot reveal an object hidden from outside.
            if (mVisibleState == DisplayVisibleState.EXTERNAL_HIDE)
            {
                return;
            }

            var newState = VisibleChecker.CheckVisible();
            SetVisibleState(newState);
        }

        private void SetVisibleState(DisplayVisibleState state)
        {
            // An unchanged state does nothing and fires no event.
            if (mVisibleState == state)
            {
                return;
            }

            // Example: going from EXTERNAL_HIDE to another non-SHOW state keeps IsVisible false,
            // so VisibleCtrl and the effects are left alone, but OnVisibleStateChanged still fires
            // with the new state.
            bool oldVisible = IsVisible;
            mVisibleState = state;
            bool newVisible = IsVisible;

            // 只有当实际可见性改变时，才通过 VisibleCtrl 应用
            if (oldVisible != newVisible)
            {
                // The state can change before an object is loaded; tracked effects are toggled
                // either way.
                if (mGameObject != null)
                {
                    Common.CheckAddComponent<VisibleCtrl>(mGameObject).SetVisible(newVisible);
                }
                SetEffectsActive(newVisible);
            }

            OnVisibleStateChanged?.Invoke(state);
        }

        public bool IsVisible => mVisibleState == DisplayVisibleState.SHOW;

        public DisplayVisibleState VisibleState => mVisibleState;

        /// <summary>
        /// Changes the main renderer material through VisibleCtrl; RestoreMaterial is the matching
        /// call. Both only log an error when no object is loaded.
        /// </summary>
        public void SetMaterial(string matDisplayKey)
        {
            if (mGameObject == null)
            {
                D.I?.Error($"Cannot set material, gameObject is not initialized.");
                return;
            }

            Common.CheckAddComponent<VisibleCtrl>(mGameObject).SetMainRendererMaterial(matDisplayKey);
        }

        public void RestoreMaterial()
        {
            if (mGameObject == null)
            {
                D.I?.Error($"Cannot set material, gameObject is not initialized.");
                return;
            }

            Common.CheckAddComponent<VisibleCtrl>(mGameObject).RestoreMaterial();
        }

        /// <summary>
        /// Finds a named child under the loaded object and caches it. A cached transform that was
        /// destroyed compares equal to null under Unity's overload and is searched for again. A
        /// found node has its local scale forced to one. A missing name falls back to the root
        /// transform, and that fallback is cached too, so later calls for the same name return the
        /// root without searching.
        /// </summary>
        public Transform GetMountPoint(string mountPoint)
        {
            if (mGameObject == null)
            {
                return null;
            }

            if (!MountPoints.TryGetValue(mountPoint, out var transform)
                || transform == null)
            {
                transform = Common.FindTransformInChild(mGameObject.transform, mountPoint);
                if (transform != null)
                {
                    if (transform.localScale != Vector3.one)
                    {
                        transform.localScale = Vector3.one;
                    }

                    MountPoints[mountPoint] = transform;
                }
                else
                {
                    transform = mGameObject.transform;
                    MountPoints[mountPoint] = mGameObject.transform;
                }
            }

            return transform;
        }

        /// <summary>
        /// Before the object exists, the new position and rotation go into the stored load params,
        /// which InitAsync applies once loading completes. After teardown the params are null and
        /// the call is ignored.
        /// </summary>
        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            if (mTransform != null)
            {
                mTransform.SetPositionAndRotation(position, rotation);
                if (UpdateVisibleWhenPositionChanged)
                {
                    UpdateVisible();
                }
            }
            else if (mLoadParams.HasValue)
            {
                // DisplayLoadParams is a value type, since it is held as a Nullable, so it has to
                // be copied, edited and stored back.
                var p = mLoadParams.Value;
                p.Position = position;
                p.EulerAngles = rotation.eulerAngles;
                mLoadParams = p;
            }
        }

        public void SetPosition(Vector3 position)
        {
            if (mTransform != null)
            {
                mTransform.position = position;
                if (UpdateVisibleWhenPositionChanged)
                {
                    UpdateVisible();
                }
            }
            else if (mLoadParams.HasValue)
            {
                var p = mLoadParams.Value;
                p.Position = position;
                mLoadParams = p;
            }
        }

        /// <summary>
        /// Same buffering as SetPosition, but it never re-checks visibility.
        /// </summary>
        public void SetRotation(Quaternion rotation)
        {
            if (mTransform != null)
            {
                mTransform.rotation = rotation;
            }
            else if (mLoadParams.HasValue)
            {
                var p = mLoadParams.Value;
                p.EulerAngles = rotation.eulerAngles;
                mLoadParams = p;
            }
        }

        /// <summary>
        /// Same buffering as SetPosition, but it never re-checks visibility.
        /// </summary>
        public void SetScale(Vector3 scale)
        {
            if (mTransform != null)
            {
                mTransform.localScale = scale;
            }
            else if (mLoadParams.HasValue)
            {
                var p = mLoadParams.Value;
                p.Scale = scale;
                mLoadParams = p;
            }
        }

        /// <summary>
        /// 销毁游戏对象，以统一的方式全部在这个接口中统一实现，确保清理时不会泄漏，也不会出现重复清理导致如某些组件被错误改变为其他资源回收后的状态等情况。
        /// 如果不是全部写在这个接口中，那么就会出现那个重复清理的情况。
        /// </summary>
        public void DestroyGameObject()
        {
            // A second call only logs an error, because mGameObject is already null by then.
            if (mGameObject == null)
            {
                D.I?.Error($"mGameObject is null, cannot destroy.");
                return;
            }

            // Pooled objects get VisibleCtrl.ClearEffectLayer and Restore before they go back to
            // the pool; created objects are destroyed.
            if (mIsGameObjectFromPool)
            {
                mIsGameObjectFromPool = false;
                VisibleCtrl visibleCtrl = Common.CheckAddComponent<VisibleCtrl>(mGameObject);
                visibleCtrl.ClearEffectLayer();
                visibleCtrl.Restore();
                GameObjectPool.Instance.Release(mGameObject);
            }
            else
            {
                UnityEngine.Object.Destroy(mGameObject);
            }

            // After this reset, the transform setters do nothing and GetMountPoint returns null.
            mGameObject = null;
            mTransform = null;
            mLoadParams = null;
            MountPoints.Clear();
            ClearEffects();
        }

        /// <summary>
        /// Plays the die animation unless it is already running, and tears the object down when the
        /// animation ends. It tears down at once when no die state can be played. The object and
        /// its pool flag are captured first, so the deferred release acts on this exact object.
        /// </summary>
        public void TryPlayDeathShow()
        {
            var go = mGameObject;
            var isFromPool = mIsGameObjectFromPool;

            var playableState = GetPlayableState(DIE_ANIM_NAME);
            if (playableState == null || !playableState.IsPlaying)
            {
                playableState = PlayAnim(DIE_ANIM_NAME);
            }

            if (playableState != null)
            {
                // The release waits for the animation's end event instead of running now.
                playableState.OnEndOnce += ReleaseGameObject;
            }
            else
            {
                ReleaseGameObject();
            }

            void ReleaseGameObject()
            {
                // Skip when the object was already torn down or replaced before the animation ended.
                if (!ReferenceEquals(mGameObject, go))
                {
                    return;
                }

                // Uses the flag captured when the death show started, not the current field.
                if (isFromPool)
                {
                    var vc = Common.CheckAddComponent<VisibleCtrl>(go);
                    vc.ClearEffectLayer();
                    vc.Restore();
                    GameObjectPool.Instance.Release(go);
                }
                else
                {
                    UnityEngine.Object.Destroy(go);
                }

                // Same state reset as DestroyGameObject.
                mGameObject = null;
                mTransform = null;
                mLoadParams = null;
                MountPoints.Clear();
                ClearEffects();
            }
        }

        private void AddClickEvent()
        {
            if (mGameObject != null)
            {
                // Clicks on the object reach OnClick subscribers through HandleClick.
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGameObject, HandleClick, true);
            }
        }

        private void RemoveClickEvent()
        {
            if (mGameObject != null)
            {
                UIHelper.RemoveListener(GARBEZO.EventTriggerType.PointerClick, mGameObject);
            }
        }

        private void HandleClick(GameObject go, PointerEventData data)
        {
            OnClick?.Invoke(go, data);
        }

        public EffectIdentifier CreateMountPointEffect(string effectDisplayKey, string mountPoint, bool checkVisible = true, float? duration = null)
        {
            // The shorter overloads use a zero offset, unit scale and zero rotation.
            return CreateMountPointEffect(effectDisplayKey, mountPoint, Vector3.zero, Vector3.one, Vector3.zero, checkVisible, duration);
        }

        public EffectIdentifier CreateMountPointEffect(string effectDisplayKey, string mountPoint, Vector3 offset, bool checkVisible = true, float? duration = null)
        {
            return CreateMountPointEffect(effectDisplayKey, mountPoint, offset, Vector3.one, Vector3.zero, checkVisible, duration);
        }

        public EffectIdentifier CreateMountPointEffect(string effectDisplayKey, string mountPoint, Vector3 offset, Vector3 scale, bool checkVisible = true, float? duration = null)
        {
            return CreateMountPointEffect(effectDisplayKey, mountPoint, offset, scale, Vector3.zero, checkVisible, duration);
        }

        /// <summary>
        /// Returns default(EffectIdentifier) when no object is loaded. With checkVisible false, the
        /// effect starts active even while the unit is hidden.
        /// </summary>
        public EffectIdentifier CreateMountPointEffect(string effectDisplayKey, string mountPoint, Vector3 offset, Vector3 scale, Vector3 eulerAngles, bool checkVisible = true, float? duration = null)
        {
            if (mGameObject == null)
            {
                return default;
            }

            bool visible = !checkVisible || this.IsVisible;


            // An effect with the same display key already on this mount point is reused. Its
            // cooldown restarts, it is reactivated only if visible, and its offset, rotation and
            // scale are reapplied. The existing ID is returned, and duration is not applied on
            // this path.
            if (MountPoint2EffectIds.TryGetValue(mountPoint, out var dic)
                && dic.TryGetValue(effectDisplayKey, out var existsEffectId)
                && MountEffects.TryGetValue(existsEffectId, out var existingHandler))
            {
                // 重复创建则刷新cd
                existingHandler.ReCooldown();
                // Deactivated first, so a request made while not visible leaves the effect
                // inactive.
                existingHandler.SetActive(false);
                if (visible)
                {
                    existingHandler.SetActive(true);
                }

                existingHandler.LocalPosition = offset;
                existingHandler.LocalRotation = Quaternion.Euler(eulerAngles);
                existingHandler.LocalScale = scale;

                return existsEffectId;
            }

            // GetMountPoint falls back to the root when the name is not found, so the effect
            // always has a parent transform.
            var handler = EffectManager.Instance.CreateEffect(
                effectDisplayKey,
                GetMountPoint(mountPoint),
                scale,
                duration,
                active: visible,
                onFinish: OnEffectFinished
            );

            handler.SetLayer(mEffectLayer);

            handler.LocalPosition = offset;
            handler.LocalRotation = Quaternion.Euler(eulerAngles);

            // Both lookup maps are filled so OnEffectFinished can unwind them by ID alone.
            MountEffects[handler.ID] = handler;
            // 记录特效与挂接点的映射关系，手动创建则不记录
            if (MountPoint2EffectIds.TryGetValue(mountPoint, out dic))
            {
                dic[effectDisplayKey] = handler.ID;
            }
            else
            {
                MountPoint2EffectIds[mountPoint] = new Dictionary<string, EffectIdentifier>()
                    {
                        { effectDisplayKey, handler.ID }
                    };
            }
            // 同时记录相反关系
            EffectId2MountPoint[handler.ID] = (mountPoint, effectDisplayKey);
            return handler.ID;
        }

        public EffectIdentifier CreateEffect(string effectDisplayKey, Vector3 pos, bool checkVisible = true)
        {
            return CreateEffect(effectDisplayKey, pos, Quaternion.identity, Vector3.one, checkVisible);
        }

        public EffectIdentifier CreateEffect(string effectDisplayKey, Vector3 pos, Quaternion rotation, bool checkVisible = true)
        {
            return CreateEffect(effectDisplayKey, pos, rotation, Vector3.one, checkVisible);
        }

        /// <summary>
        /// Creates a free-standing effect at a world position. It is tracked in MountEffects, so it
        /// follows visibility and is cleared on exit, but it is not in the mount maps and is never
        /// reused.
        /// </summary>
        public EffectIdentifier CreateEffect(string effectDisplayKey, Vector3 pos, Quaternion rotation, Vector3 scale, bool checkVisible = true)
        {
            if (mGameObject == null)
            {
                return default;
            }

            bool visible = !checkVisible || this.IsVisible;

            var handler = EffectManager.Instance.CreateEffect(
            effectDisplayKey,
            pos,
            rotation,
            scale,
            active: visible,
            onFinish: OnEffectFinished
            );

            handler.SetLayer(mEffectLayer);

            MountEffects[handler.ID] = handler;
            return handler.ID;
        }

        public void CancelEffect(EffectIdentifier effectIdentifier)
        {
            // Unknown or already finished IDs are ignored.
            if (MountEffects.TryGetValue(effectIdentifier, out var handler))
            {
                handler.Release(true);
            }
        }

        public EffectManager.EffectHandler GetEffectHandler(EffectIdentifier effectIdentifier)
        {
            // Returns default for an ID that is not tracked.
            return MountEffects.GetValueOrDefault(effectIdentifier);
        }

        /// <summary>
        /// Passed as onFinish to every effect created here. It removes the ID from MountEffects
        /// and, for mount-point effects, from both mount maps. The mount point's inner dictionary
        /// stays, even when it becomes empty.
        /// </summary>
        private void OnEffectFinished(EffectManager.EffectHandler effectHandler)
        {
            MountEffects.Remove(effectHandler.ID);

            if (EffectId2MountPoint.Remove(effectHandler.ID, out var mountPoint)
                && MountPoint2EffectIds.TryGetValue(mountPoint.mountPoint, out var dic))
            {
                dic.Remove(mountPoint.effectDisplayKey);
            }
        }

        private void ClearEffects()
        {
            // Releases each tracked effect with Release(false), then empties all three maps.
            foreach (var (_, handler) in MountEffects)
            {
                handler.Release(false);
            }
            this.MountEffects.Clear();
            this.MountPoint2EffectIds.Clear();
            this.EffectId2MountPoint.Clear();
        }

        /// <summary>
        /// Applies to every tracked effect, including ones created with checkVisible false.
        /// </summary>
        private void SetEffectsActive(bool active)
        {
            foreach (var handler in MountEffects.Values)
            {
                handler.SetActive(active);
            }
        }
    }

}
