/*
 * Creates, tracks and recycles pooled visual effects, and gives callers small EffectHandler values
 * that look up their effect by ID on every access. Each effect is an EffectObject that starts on a
 * placeholder GameObject from a fake pool. Unless a limit provider refuses it, the effect then
 * swaps to a real instance loaded asynchronously from GameObjectPool. Live effects sit in a singly
 * linked list and an ID dictionary. The per-frame Update advances their elapsed time, then
 * unlinks, recycles and frees each effect whose lifetime is reached. Recycling bumps a per-effect
 * version, so pending loads and component waits see the change and back out.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using Services.Pool;
using Services.Pool.UObjectPool;
using GARBEZO;
using GARBEZO.Settings;
using UnityEngine;
using Utils;

// ReSharper disable once CheckNamespace
namespace Services.Effect
{
    /// <summary>
    /// Owns the effect list, the ID lookup, pools of placeholder GameObjects and
    /// CancellationTokenSources, and the limit counters; everything here runs on the frame-update
    /// path and is not synchronized.
    /// </summary>
    public class EffectManager : Singleton<EffectManager>
    {
        /// <summary>
        /// A value handle holding only an ID: every member resolves the effect through
        /// Instance.GetEffectObject, so once the effect is recycled all calls quietly do nothing
        /// and getters fall back to defaults.
        /// </summary>
        public readonly struct EffectHandler : IEquatable<EffectHandler>
        {
            /// <summary>
            /// 无效的EffectID
            /// </summary>
            public static EffectHandler Invalid { get; } = new(new EffectIdentifier(-1));

            /// <summary>
            /// The only state, so copies of a handle all refer to the same effect and none of them
            /// keeps it alive.
            /// </summary>
            public readonly EffectIdentifier ID;

            public EffectHandler(EffectIdentifier id)
            {
                ID = id;
            }

            /// <summary>
            /// 是否是有效的EffectHandler (EffectObject还存活，只能Release后才失效)
            /// </summary>
            public bool IsValid
            {
                // Release turns this false at once, even though the dictionary entry stays until
                // the next Update, because GetEffectObject also checks Alive; it is also false
                // inside the OnFinish callback.
                get { return Instance.GetEffectObject(ID) != null; }
            }

            public string DisplayKey
            {
                get { return Instance.GetEffectObject(ID)?.DisplayKey; }
            }

            /// <summary>
            /// 创建后的特效处于存活阶段, 释放后便达到死亡阶段
            /// </summary>
            public void Release(bool invokeFinish = true)
            {
                // MakeExpired sets Lifetime to the current elapsed time, so the next Update
                // unlinks and frees the object; passing false drops the OnFinish callback before
                // recycling.
                Instance.GetEffectObject(ID)?.MakeExpired(invokeFinish);
            }

            /// <summary>
            /// 重置CD为起始时间，这样特效总时长还是Lifetime,但是要等Lifetime后才会被释放
            /// </summary>
            public void ReCooldown()
            {
                Instance.GetEffectObject(ID)?.ReCooldown();
            }

            public void SetActive(bool active)
            {
                // Before the real instance loads this toggles the placeholder, and LoadAsync
                // copies the placeholder's activeSelf onto the real object, so the setting carries
                // over.
                Instance.GetEffectObject(ID)?.GameObject.SetActive(active);
            }

            public void SetParent(Transform parent, bool worldPositionStays = false)
            {
                // Also applies to the placeholder before loading; LoadAsync reparents the real
                // instance to the placeholder's parent and copies its local transform.
                Instance.GetEffectObject(ID)?.Transform.SetParent(parent, worldPositionStays);
            }

            public void SetLayer(int layer)
            {
                // The layer is remembered on the EffectObject, so a call made before the real
                // instance loads is still applied when it arrives.
                Instance.GetEffectObject(ID)?.SetLayer(layer);
            }

            public Vector3 Position
            {
                // Returns zero when the effect is gone; the rotation, scale and axis getters below
                // fall back to identity, one and the matching world axis in the same way.
                get { return Instance.GetEffectObject(ID)?.Transform.position ?? Vector3.zero; }
                set
                {
                    var go = Instance.GetEffectObject(ID);
                    if (go != null)
                    {
                        go.Transform.position = value;
                    }
                }
            }

            public Quaternion Rotation
            {
                get { return Instance.GetEffectObject(ID)?.Transform.rotation ?? Quaternion.identity; }
                set
                {
                    var go = Instance.GetEffectObject(ID);
                    if (go != null)
                    {
                        go.Transform.rotation = value;
                    }
                }
            }

            public Vector3 LocalScale
            {
                get { return Instance.GetEffectObject(ID)?.Transform.localScale ?? Vector3.one; }
                set
                {
                    var go = Instance.GetEffectObject(ID);
                    if (go != null)
                    {
                        go.Transform.localScale = value;
                    }
                }
            }

            public Vector3 LocalPosition
            {
                get { return Instance.GetEffectObject(ID)?.Transform.localPosition ?? Vector3.zero; }
                set
                {
                    var go = Instance.GetEffectObject(ID);
                    if (go != null)
                    {
                        go.Transform.localPosition = value;
                    }
                }
            }

            public Quaternion LocalRotation
            {
                get
                {
                    return Instance.GetEffectObject(ID)?.Transform.localRotation ?? Quaternion.identity;
                }
                set
                {
                    var go = Instance.GetEffectObject(ID);
                    if (go != null)
                    {
                        go.Transform.localRotation = value;
                    }
                }
            }

            public Vector3 Up
            {
                get { return Instance.GetEffectObject(ID)?.Transform.up ?? Vector3.up; }
                set
                {
                    var go = Instance.GetEffectObject(ID);
                    if (go != null)
                    {
                        go.Transform.up = value;
                    }
                }
            }

            public Vector3 Forward
            {
                get { return Instance.GetEffectObject(ID)?.Transform.forward ?? Vector3.forward; }
                set
                {
                    var go = Instance.GetEffectObject(ID);
                    if (go != null)
                    {
                        go.Transform.forward = value;
                    }
                }
            }

            public Vector3 Right
            {
                get { return Instance.GetEffectObject(ID)?.Transform.right ?? Vector3.right; }
                set
                {
                    var go = Instance.GetEffectObject(ID);
                    if (go != null)
                    {
                        go.Transform.right = value;
                    }
                }
            }

            public GameObject GameObject
            {
                // Until loading finishes this is the placeholder object, which is swapped out
                // later, so a reference kept from here can become stale.
                get { return Instance.GetEffectObject(ID)?.GameObject; }
            }

            public async UniTask<T> GetComponentAsync<T>(CancellationToken token = default) where T : Component
            {
                // The EffectObject waits frame by frame until the real instance is loaded or the
                // effect is recycled, so this may complete several frames later.
                var effect = Instance.GetEffectObject(ID);
                if (effect is null)
                {
                    return null;
                }

                return await effect.GetComponentAsync<T>(token);
            }

            public async UniTask GetComponentsAsync<T>(List<T> components, CancellationToken token = default)
                where T : Component
            {
                var effect = Instance.GetEffectObject(ID);
                if (effect is null)
                {
                    return;
                }

                await effect.GetComponentsAsync(components, token);
            }

            public async UniTask<T> GetComponentInChildrenAsync<T>(bool includeInactive = false,
                CancellationToken token = default) where T : Component
            {
                var effect = Instance.GetEffectObject(ID);
                if (effect is null)
                {
                    return null;
                }

                return await effect.GetComponentInChildrenAsync<T>(includeInactive, token);
            }

            public async UniTask<List<T>> GetComponentsInChildrenAsync<T>(bool includeInactive,
                CancellationToken token = default) where T : Component
            {
                var effect = Instance.GetEffectObject(ID);
                if (effect is null)
                {
                    // Returns null when the effect is already gone, but an empty list when the
                    // effect was recycled while waiting.
                    return null;
                }

                var components = new List<T>();
                await effect.GetComponentsInChildrenAsync(includeInactive, components, token);
                return components;
            }

            public async UniTask GetComponentsInChildrenAsync<T>(bool includeInactive, List<T> components,
                CancellationToken token = default) where T : Component
            {
                var effect = Instance.GetEffectObject(ID);
                if (effect is null)
                {
                    return;
                }

                await effect.GetComponentsInChildrenAsync(includeInactive, components, token);
            }

            public async UniTask<T> GetOrAddComponentAsync<T>(CancellationToken cancellationToken = default)
                where T : Component
            {
                var effect = Instance.GetEffectObject(ID);
                if (effect is null)
                {
                    return null;
                }

                return await effect.GetOrAddComponentAsync<T>(cancellationToken);
            }

            public async UniTask<T> GetComponentInParentAsync<T>(CancellationToken cancellationToken = default)
                where T : Component
            {
                var effect = Instance.GetEffectObject(ID);
                if (effect is null)
                {
                    return null;
                }

                return await effect.GetComponentInParentAsync<T>(cancellationToken);
            }

            /// <summary>
            /// Equality and hashing use only the ID, so two handles to the same recycled effect
            /// stay equal.
            /// </summary>
            public static bool operator ==(EffectHandler a, EffectHandler b)
            {
                return a.ID == b.ID;
            }

            public static bool operator !=(EffectHandler a, EffectHandler b)
            {
                return a.ID != b.ID;
            }

            public bool Equals(EffectHandler other)
            {
                return ID.Equals(other.ID);
            }

            public override bool Equals(object obj)
            {
                return obj is EffectHandler other && Equals(other);
            }

            public override int GetHashCode()
            {
                return ID.GetHashCode();
            }
        }

        /// <summary>
        /// One pooled effect slot; it is reused through FreePool and linked into the manager's live
        /// list by Next.
        /// </summary>
        private class EffectObject : ILinkedObject<EffectObject>
        {
            /// <summary>
            /// Tracks where GameObject came from, which tells Recycle which pool it must go back
            /// to.
            /// </summary>
            private enum GameObjectSource
            {
                NONE,

                /// <summary>
                /// 假的，用来在真的还未加载完的时候的占位
                /// </summary>
                FAKE_POOL,
                GAME_OBJECT_POOL,
            }

            public EffectIdentifier ID { get; private set; }

            public string DisplayKey => mDisplayKey;
            public bool IsLimited { get; private set; }
            public EffectCategory Category { get; private set; }
            private string mDisplayKey;


            public EffectObject Next { get; set; }

            private GameObjectSource mSource;
            /// <summary>
            /// Incremented on every Recycle; async work captures it first and gives up if it has
            /// changed, because the slot may already belong to a new effect.
            /// </summary>
            private int mVersion;
            /// <summary>
            /// Cancels the pending load if the effect is recycled while still on the placeholder.
            /// </summary>
            private CancellationTokenSource mLoadCts;

            /// <summary>
            /// 生命周期(<0 代表无限)
            /// </summary>
            public float Lifetime { get; private set; }

            /// <summary>
            /// 已经生存的时间
            /// </summary>
            public float ElapsedTime { get; private set; }

            public Action<EffectHandler> OnFinish { get; set; }

            public GameObject GameObject { get; private set; }
            public Transform Transform { get; private set; }

            /// <summary>
            /// Null until SetLayer is called; Recycle uses it to know whether a pooled instance
            /// needs its layer reset.
            /// </summary>
            private int? mLayer;

            /// <summary>
            /// Always starts on a placeholder so callers can position and parent the effect
            /// immediately; when instantiate is false no load starts and the effect stays a
            /// placeholder until it expires.
            /// </summary>
            public void Init(EffectIdentifier id, string displayKey, float lifetime, bool isLimited,
                EffectCategory category, bool instantiate, int instantiatePriority, Action<EffectHandler> onFinish)
            {
                ID = id;
                mDisplayKey = displayKey;
                ElapsedTime = 0;
                Lifetime = lifetime;
                IsLimited = isLimited;
                Category = category;
                OnFinish = onFinish;

                GameObject = Instance.AcquireFakeGameObject();
                Transform = GameObject.transform;

                mSource = GameObjectSource.FAKE_POOL;
                if (instantiate)
                {
                    mLoadCts = Instance.AcquireCts();
                    // The current version is passed by value so LoadAsync can tell later whether
                    // this slot was recycled meanwhile.
                    LoadAsync(displayKey, instantiatePriority, mVersion, mLoadCts.Token).Forget();
                }
            }

            public void DeInit()
            {
                // Recycle leaves the source NONE, so a later Recycle call on the same slot only
                // does the bookkeeping again.
                Recycle();
                mDisplayKey = null;
            }

            public bool Alive
            {
                // False after Recycle; GetEffectObject uses this to hide entries that are released
                // but not yet removed by Update.
                get { return mSource != GameObjectSource.NONE; }
            }

            /// <summary>
            /// Elapsed time still grows for infinite effects; with Lifetime 2 and dt 0.5 the fourth
            /// call reaches 2 and returns true, and a Lifetime of 0 expires on the first call.
            /// </summary>
            public bool CheckExpired(float deltaTime)
            {
                ElapsedTime += deltaTime;

                if (Lifetime < 0)
                {
                    return false;
                }

                return ElapsedTime >= Lifetime;
            }

            public void MakeExpired(bool invokeFinish)
            {
                // Setting Lifetime to the elapsed time makes the next CheckExpired true, since any
                // non-negative dt keeps ElapsedTime at or above it, even for a former infinite
                // lifetime.
                Lifetime = ElapsedTime;
                if (!invokeFinish)
                {
                    OnFinish = null;
                }

                Recycle();
            }

            public void ReCooldown()
            {
                ElapsedTime = 0;
            }

            public async UniTask<T> GetComponentAsync<T>(CancellationToken token = default) where T : Component
            {
                // Waits while the placeholder is still in use; a version change means the slot was
                // recycled, which ends the loop and returns null instead of touching a different
                // effect's object.
                var curVersion = mVersion;
                while (mSource != GameObjectSource.GAME_OBJECT_POOL && curVersion == mVersion)
                {
                    await UniTask.NextFrame(token);
                }

                // GameObject can be null or destroyed after the wait, so both checks are needed
                // before reading components.
                if (curVersion == mVersion && GameObject != null)
                {
                    return GameObject.GetComponent<T>();
                }

                return null;
            }

            public async UniTask GetComponentsAsync<T>(List<T> components, CancellationToken token = default)
                where T : Component
            {
                var curVersion = mVersion;
                while (mSource != GameObjectSource.GAME_OBJECT_POOL && curVersion == mVersion)
                {
                    await UniTask.NextFrame(token);
                }

                if (curVersion == mVersion && GameObject != null)
                {
                    GameObject.GetComponents(components);
                }
            }

            public async UniTask<T> GetComponentInChildrenAsync<T>(bool includeInActivate = false,
                CancellationToken token = default) where T : Component
            {
                var curVersion = mVersion;
                while (mSource != GameObjectSource.GAME_OBJECT_POOL && curVersion == mVersion)
                {
                    await UniTask.NextFrame(token);
                }

                if (curVersion == mVersion && GameObject != null)
                {
                    return GameObject.GetComponentInChildren<T>(includeInActivate);
                }

                return null;
            }

            public async UniTask GetComponentsInChildrenAsync<T>(bool includeInactive, List<T> components,
                CancellationToken token = default) where T : Component
            {
                var curVersion = mVersion;
                while (mSource != GameObjectSource.GAME_OBJECT_POOL && curVersion == mVersion)
                {
                    await UniTask.NextFrame(token);
                }

                if (curVersion == mVersion && GameObject != null)
                {
                    GameObject.GetComponentsInChildren(includeInactive, components);
                }
            }

            public async UniTask<T> GetOrAddComponentAsync<T>(CancellationToken cancellationToken) where T : Component
            {
                var curVersion = mVersion;
                while (mSource != GameObjectSource.GAME_OBJECT_POOL && curVersion == mVersion)
                {
                    await UniTask.NextFrame(cancellationToken);
                }

                if (curVersion == mVersion && GameObject != null)
                {
                    return GameObject.CheckAddComponent<T>();
                }

                return null;
            }

            public async UniTask<T> GetComponentInParentAsync<T>(CancellationToken cancellationToken) where T : Component
            {
                var curVersion = mVersion;
                while (mSource != GameObjectSource.GAME_OBJECT_POOL && curVersion == mVersion)
                {
                    await UniTask.NextFrame(cancellationToken);
                }

                if (curVersion == mVersion && GameObject != null)
                {
                    return GameObject.GetComponentInParent<T>();
                }

                return null;
            }

            /// <summary>
            /// Only a real pooled instance gets a VisibleCtrl; on a placeholder the stored value is
            /// applied later by LoadAsync.
            /// </summary>
            public void SetLayer(int layer)
            {
                mLayer = layer;
                if (mSource == GameObjectSource.GAME_OBJECT_POOL && GameObject != null)
                {
                    GameObject.CheckAddComponent<VisibleCtrl>().SetLayer(layer);
                }
            }

            /// <summary>
            /// Fetches the real instance, moves the placeholder's state onto it, and returns the
            /// placeholder to the fake pool.
            /// </summary>
            private async UniTaskVoid LoadAsync(string displayKey, int priority, int version,
                CancellationToken cancellationToken)
            {
                // The pool priority is this fixed offset plus the category priority returned by
                // TryAddLimit.
                var go = await GameObjectPool.Instance.GetWithDisplayKeyAsync(displayKey, 2000 + priority,
                    cancellationToken);
                // The slot was recycled, and possibly reused, during the await, so the loaded
                // object goes straight back to the pool.
                if (version != mVersion)
                {
                    GameObjectPool.Instance.Release(go);
                    return;
                }

                // Same version but a missing placeholder means it was destroyed from outside; the
                // loaded object is returned and the case is logged.
                if (GameObject == null)
                {
                    GameObjectPool.Instance.Release(go);
                    SdkManager.Instance.LogException(new Exception(
                        $"load effect object[fake : {ID.ToString()} : {displayKey} : {mSource}] is destroyed unexpectedly"));
                    return;
                }

                // Copying active state, parent and local transform keeps any changes made through
                // the handler before loading.
                go.SetActive(GameObject.activeSelf);
                var trans = go.transform;
                trans.SetParent(Transform.parent);
                trans.localPosition = Transform.localPosition;
                trans.localRotation = Transform.localRotation;
                trans.localScale = Transform.localScale;
                // The placeholder goes back to the fake pool before the fields are switched over
                // to the real object.
                Instance.ReleaseFakeGameObject(GameObject);
                if (mLayer.HasValue)
                {
                    go.CheckAddComponent<VisibleCtrl>().SetLayer(mLayer.Value);
                }

                GameObject = go;
                Transform = trans;
                mSource = GameObjectSource.GAME_OBJECT_POOL;

                // The load completed without cancellation, so its token source can be pooled for
                // reuse.
                if (mLoadCts != null)
                {
                    Instance.ReleaseCts(mLoadCts);
                    mLoadCts = null;
                }
            }

            /// <summary>
            /// Returns GameObject to the pool it came from, resets the slot, bumps the version,
            /// then fires OnFinish once.
            /// </summary>
            private void Recycle()
            {
                switch (mSource)
                {
                    // With no source, a leftover GameObject has no pool to return to, so it is
                    // logged and destroyed.
                    case GameObjectSource.NONE:
                    {
                        if (GameObject != null)
                        {
                            SdkManager.Instance.LogException(new Exception(
                                $"recycle effect object source is none but game object is not null[{ID.ToString()} : {mDisplayKey}]"));
                            UnityEngine.Object.Destroy(GameObject);
                        }

                        break;
                    }
                    case GameObjectSource.FAKE_POOL:
                    {
                        if (GameObject != null)
                        {
                            // Cancelling stops a load still in flight; the source is then disposed
                            // by ReleaseCts further down rather than pooled.
                            mLoadCts?.Cancel();
                            Instance.ReleaseFakeGameObject(GameObject);
                        }
                        else
                        {
                            SdkManager.Instance.LogException(new Exception(
                                $"recycle effect object[fake : {ID.ToString()} : {mDisplayKey}] is destroyed unexpectedly"));
                        }

                        break;
                    }
                    case GameObjectSource.GAME_OBJECT_POOL:
                    {
                        if (GameObject != null)
                        {
                            // The layer is reset to Default before release, so the next user of
                            // this pooled instance does not inherit it.
                            if (mLayer.HasValue)
                            {
                                GameObject.CheckAddComponent<VisibleCtrl>()
                                    .SetLayer((int)Global.UnityLayers.Default);
                            }

                            GameObjectPool.Instance.Release(GameObject);
                        }
                        else
                        {
                            SdkManager.Instance.LogException(new Exception(
                                $"recycle effect object[pool : {ID.ToString()} : {mDisplayKey}] is destroyed unexpectedly"));
                        }

                        break;
                    }
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Reached by a cancelled or never-finished load; ReleaseCts disposes cancelled
                // sources and pools unused ones.
                if (mLoadCts != null)
                {
                    Instance.ReleaseCts(mLoadCts);
                    mLoadCts = null;
                }

                GameObject = null;
                Transform = null;
                mSource = GameObjectSource.NONE;
                mLayer = null;
                // Invalidates every wait and load that captured the old version.
                mVersion++;

                // OnFinish is cleared before the call, so a Release made from inside the callback
                // cannot fire it twice; the handler it receives already reports IsValid false.
                var onFinish = OnFinish;
                if (onFinish != null)
                {
                    OnFinish = null;
                    onFinish(new EffectHandler(ID));
                }
            }
        }

        /// <summary>
        /// Reusable EffectObject slots; Update returns expired ones here.
        /// </summary>
        private readonly LinkedObjectPool<EffectObject> FreePool = new(100);
        /// <summary>
        /// Maps IDs to slots; entries are added at creation and removed only by Update after
        /// expiry.
        /// </summary>
        private readonly Dictionary<EffectIdentifier, EffectObject> Objects = new();

        private GameObject mGameObject;
        private Transform mUsingRoot;
        private Transform mFakeRoot;

        /// <summary>
        /// Head and tail of the live list, joined through EffectObject.Next; new effects are
        /// appended at the tail.
        /// </summary>
        private EffectObject mUsingHead;
        private EffectObject mUsingTail;
        private int mUsingCount;
        /// <summary>
        /// Stack of idle placeholders; when full, released placeholders are destroyed instead.
        /// </summary>
        private readonly GameObject[] FakeGameObjects = new GameObject[50];
        private int mFakeCount;

        /// <summary>
        /// Stack of reusable token sources for loads; when full, extra ones are cancelled and
        /// disposed.
        /// </summary>
        private readonly CancellationTokenSource[] CtsPool = new CancellationTokenSource[20];
        private int mCtsCount;

        /// <summary>
        /// Static and only ever incremented before use, so IDs start at 1 and are not reused while
        /// this counter lives.
        /// </summary>
        private static long sIdCounter;

        /// <summary>
        /// Number of live effects currently counted against the limit provider.
        /// </summary>
        private int mLimitedCount;

        /// <summary>
        /// Builds a persistent root with UsingRoot as the default parent for effects and FakeRoot
        /// holding idle placeholders.
        /// </summary>
        protected override void Awake()
        {
            mGameObject = new GameObject(nameof(EffectManager));
            {
                var trans = mGameObject.transform;
                trans.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
                trans.localScale = Vector3.one;
                UnityEngine.Object.DontDestroyOnLoad(mGameObject);
            }
            {
                var go = new GameObject("UsingRoot");
                mUsingRoot = go.transform;
                mUsingRoot.SetParent(mGameObject.transform, false);
                mUsingRoot.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
                mUsingRoot.localScale = Vector3.one;
            }
            {
                var go = new GameObject("FakeRoot");
                mFakeRoot = go.transform;
                mFakeRoot.SetParent(mGameObject.transform, false);
                mFakeRoot.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
                mFakeRoot.localScale = Vector3.one;
            }

            // The settings asset becomes the first limit provider, so it applies whenever nothing
            // has been pushed on top of it.
            var limitSettings = ResourceMgr.LoadScriptableObject<EffectLimitSettings>(
                $"Assets/Res/Config/{nameof(EffectLimitSettings)}.asset");
            LimitProviders.Add(limitSettings);

            FrameUpdateRegistry.RegisterUpdate(this, Update);
        }

        /// <summary>
        /// Recycles all live effects without callbacks, disposes pooled token sources, and clears
        /// every counter; idle placeholders are removed along with the root because they sit under
        /// FakeRoot.
        /// </summary>
        protected override void OnDestroy()
        {
            FrameUpdateRegistry.UnregisterUpdate(this);

            {
                var effect = mUsingHead;
                while (effect != null)
                {
                    // MakeExpired(false) recycles without firing OnFinish; DeInit then finds the
                    // source already NONE and only repeats the reset.
                    effect.MakeExpired(false);
                    effect.DeInit();
                    effect = effect.Next;
                }
            }

            // Only sources sitting in the pool are disposed here; those held by effects were
            // handled during their recycle.
            for (var i = 0; i < mCtsCount; i++)
            {
                var cts = CtsPool[i];
                CtsPool[i] = null;
                cts.Dispose();
            }

            mCtsCount = 0;

            mUsingHead = null;
            mUsingTail = null;
            mUsingCount = 0;
            mFakeCount = 0;

            FreePool.Clear();
            Objects.Clear();

            LimitProviders.Clear();
            mLimitedCount = 0;
            LimitedAssetCounts.Clear();
            LimitedCategoryCounts.Clear();

            UnityEngine.Object.Destroy(mGameObject);
            mGameObject = null;
            mUsingRoot = null;
            mFakeRoot = null;
        }

        /// <summary>
        /// Attaches the effect under parent, or under UsingRoot when parent is null, at zero local
        /// offset and with the given local scale.
        /// </summary>
        public EffectHandler CreateEffect(string displayKey, Transform parent, Vector3 scale,
            float? duration = null, EffectCategory? category = null, bool active = true,
            Action<EffectHandler> onFinish = null)
        {
            var effect = CreateEffectObject(displayKey, duration, category, onFinish);
            if (effect == null)
            {
                // An empty asset path for the key means nothing is created, and the handle
                // returned is default rather than tied to a live effect.
                return default;
            }

            effect.GameObject.SetActive(active);
            effect.Transform.SetParent(parent != null ? parent : mUsingRoot, false);
            effect.Transform.localPosition = Vector3.zero;
            effect.Transform.localRotation = Quaternion.identity;
            effect.Transform.localScale = scale;
            return new EffectHandler(effect.ID);
        }

        /// <summary>
        /// Places the effect under UsingRoot at a world position and rotation; the scale is local
        /// to UsingRoot.
        /// </summary>
        public EffectHandler CreateEffect(string displayKey, Vector3 pos, Quaternion rotation, Vector3 scale,
            float? duration = null, EffectCategory? category = null, bool active = true,
            Action<EffectHandler> onFinish = null)
        {
            var effect = CreateEffectObject(displayKey, duration, category, onFinish);
            if (effect == null)
            {
                return default;
            }

            effect.GameObject.SetActive(active);
            effect.Transform.SetParent(mUsingRoot, false);
            effect.Transform.position = pos;
            effect.Transform.rotation = rotation;
            effect.Transform.localScale = scale;
            return new EffectHandler(effect.ID);
        }

        /// <summary>
        /// Takes a slot, appends it to the live list, applies the configured lifetime and the limit
        /// check, and registers it by ID.
        /// </summary>
        private EffectObject CreateEffectObject(string displayKey, float? duration, EffectCategory? category,
            Action<EffectHandler> onDestroy)
        {
            var assetPath = displayKey.ToDisplayKeyAssetPath();

            // Checked before any pool or counter change, so a bad key leaves no state behind.
            if (string.IsNullOrEmpty(assetPath))
            {
                return null;
            }

            var effect = FreePool.Get();
            if (mUsingHead == null)
            {
                mUsingHead = effect;
            }

            if (mUsingTail != null)
            {
                mUsingTail.Next = effect;
            }

            mUsingTail = effect;
            mUsingCount++;

            sIdCounter++;

            var instantiate = true;
            var instantiatePriority = 0;
            var isLimited = false;
            var cfgLifetime = 0f;
            EffectCategory cfgCategory = default;
            if (ScriptableObjectSingleton<EffectDurationConfig>.Instance.TryGetProperties(assetPath, out cfgLifetime,
                    out cfgCategory))
            {
                // Limits are counted only for effects found in the duration config; an explicit
                // category argument overrides the configured one.
                isLimited = TryAddLimit(displayKey, category ?? cfgCategory, out instantiate, out instantiatePriority);
            }
            else if (duration == null)
            {
                // Without config or explicit duration, the lifetime falls to 0, so the effect is
                // removed on the next Update.
                D.I?.WarnFormat("Can't find effect duration config for {0}", assetPath);
            }

            // An explicit duration wins over the config; a negative value makes the effect live
            // until released.
            var lifetime = duration ?? cfgLifetime;
            effect.Init(
                new EffectIdentifier(sIdCounter),
                displayKey, lifetime, isLimited, category ?? cfgCategory,
                instantiate, instantiatePriority,
                onDestroy);

            Objects.Add(effect.ID, effect);

            return effect;
        }

        /// <summary>
        /// Walks the live list once per frame, keeping pre as the last surviving node so expired
        /// nodes can be unlinked in place.
        /// </summary>
        private void Update(float dt)
        {
            var effect = mUsingHead;
            EffectObject pre = null;

            while (effect != null)
            {
                if (effect.CheckExpired(dt))
                {
                    var next = effect.Next;
                    // For a list A, B, C where C expires, pre is B, so the tail moves to B and
                    // B.Next becomes null.
                    if (effect == mUsingHead)
                    {
                        mUsingHead = next;
                    }

                    if (effect == mUsingTail)
                    {
                        mUsingTail = pre;
                    }

                    if (pre != null)
                    {
                        pre.Next = next;
                    }

                    // The limit counters are released only for effects that TryAddLimit accepted.
                    if (effect.IsLimited)
                    {
                        TryRemoveLimit(effect.DisplayKey, effect.Category);
                    }

                    // DeInit recycles if still alive, then the slot leaves the dictionary and
                    // returns to FreePool before the walk moves to next.
                    effect.DeInit();
                    Objects.Remove(effect.ID);
                    FreePool.Release(effect);
                    effect = next;
                    mUsingCount--;
                }
                else
                {
                    pre = effect;
                    effect = effect.Next;
                }
            }
        }

        /// <summary>
        /// Pops an idle placeholder if one exists; a destroyed entry reads as null, so a fresh
        /// GameObject is created in its place.
        /// </summary>
        private GameObject AcquireFakeGameObject()
        {
            GameObject go = null;
            if (mFakeCount > 0)
            {
                mFakeCount--;
                go = FakeGameObjects[mFakeCount];
                FakeGameObjects[mFakeCount] = null;
            }

            if (go == null)
            {
                go = new GameObject();
            }

            return go;
        }

        /// <summary>
        /// Idle placeholders are moved under FakeRoot; once all 50 slots are used, extras are
        /// destroyed.
        /// </summary>
        private void ReleaseFakeGameObject(GameObject go)
        {
            if (mFakeCount < FakeGameObjects.Length)
            {
                FakeGameObjects[mFakeCount] = go;
                go.transform.SetParent(mFakeRoot);
                mFakeCount++;
            }
            else
            {
                UnityEngine.Object.Destroy(go);
            }
        }

        /// <summary>
        /// Pooled sources are never cancelled, because ReleaseCts disposes cancelled ones instead
        /// of storing them.
        /// </summary>
        private CancellationTokenSource AcquireCts()
        {
            if (mCtsCount > 0)
            {
                mCtsCount--;
                var cts = CtsPool[mCtsCount];
                CtsPool[mCtsCount] = null;
                return cts;
            }

            return new CancellationTokenSource();
        }

        private void ReleaseCts(CancellationTokenSource cts)
        {
            // A cancelled source cannot be reused, so it is disposed instead of pooled.
            if (cts.IsCancellationRequested)
            {
                cts.Dispose();
                return;
            }

            if (mCtsCount >= CtsPool.Length)
            {
                cts.Cancel();
                cts.Dispose();
                return;
            }

            CtsPool[mCtsCount] = cts;
            mCtsCount++;
        }

        /// <summary>
        /// Returns null both for unknown IDs and for released effects that are still waiting for
        /// Update to remove them.
        /// </summary>
        private EffectObject GetEffectObject(EffectIdentifier id)
        {
            Objects.TryGetValue(id, out var effect);
            if (effect == null || !effect.Alive)
            {
                return null;
            }

            return effect;
        }

        /// <summary>
        /// Used as a stack: the last provider in the list is the only one consulted.
        /// </summary>
        private readonly List<IEffectLimitProvider> LimitProviders = new();
        /// <summary>
        /// Per display key and per category counts of limited live effects; an entry is removed
        /// when its count reaches zero.
        /// </summary>
        private readonly Dictionary<string, int> LimitedAssetCounts = new();

        private readonly Dictionary<EffectCategory, int> LimitedCategoryCounts =
            new(new EffectCategoryComparer());

        /// <summary>
        /// Duplicates are ignored, so pushing an already listed provider does not move it to the
        /// top.
        /// </summary>
        public void PushLimitProvider(IEffectLimitProvider provider)
        {
            if (provider != null && !LimitProviders.Contains(provider))
            {
                LimitProviders.Add(provider);
            }
        }

        public void PopLimitProvider(IEffectLimitProvider provider)
        {
            if (provider != null)
            {
                LimitProviders.Remove(provider);
            }
        }

        /// <summary>
        /// Returns true only when the effect is counted against limits; instantiate is false when a
        /// limit refuses the real instance, leaving the effect on its placeholder.
        /// </summary>
        private bool TryAddLimit(string displayKey, EffectCategory category, out bool instantiate, out int priority)
        {
            // With no provider, or a disabled top provider, the effect loads normally and is not
            // counted.
            if (LimitProviders.Count <= 0)
            {
                instantiate = true;
                priority = 0;
                return false;
            }

            var provider = LimitProviders[LimitProviders.Count - 1];
            if (provider == null || !provider.Enabled)
            {
                instantiate = true;
                priority = 0;
                return false;
            }

            // The asset limit caps the number of distinct keys: if GlobalAssetCount is 5 and five
            // keys are tracked, a new key is refused but another instance of a tracked key passes.
            if (mLimitedCount >= provider.GlobalCount ||
                (LimitedAssetCounts.Count >= provider.GlobalAssetCount &&
                 !LimitedAssetCounts.ContainsKey(displayKey)))
            {
                instantiate = false;
                priority = 0;
                return false;
            }

            // A missing category reads as a count of 0.
            LimitedCategoryCounts.TryGetValue(category, out var count);
            var cfg = provider.GetCategoryData(category);
            if (count >= cfg.limitCount)
            {
                instantiate = false;
                priority = 0;
                return false;
            }

            // All checks passed, so the global, asset and category counters each increase by one.
            instantiate = true;
            priority = cfg.priority;
            mLimitedCount++;
            LimitedAssetCounts.TryGetValue(displayKey, out var assetCount);
            LimitedAssetCounts[displayKey] = assetCount + 1;
            LimitedCategoryCounts[category] = count + 1;
            return true;
        }

        /// <summary>
        /// Reverses TryAddLimit for one effect, removing dictionary entries that drop to zero.
        /// </summary>
        private void TryRemoveLimit(string displayKey, EffectCategory category)
        {
            mLimitedCount--;
            if (LimitedAssetCounts.TryGetValue(displayKey, out var assetCount))
            {
                assetCount--;
                if (assetCount <= 0)
                {
                    LimitedAssetCounts.Remove(displayKey);
                }
                else
                {
                    LimitedAssetCounts[displayKey] = assetCount;
                }
            }

            if (LimitedCategoryCounts.TryGetValue(category, out var categoryCount))
            {
                categoryCount--;
                if (categoryCount <= 0)
                {
                    LimitedCategoryCounts.Remove(category);
                }
                else
                {
                    LimitedCategoryCounts[category] = categoryCount;
                }
            }
        }
    }
}
