/*
 * Exposes a UObjectPool of GameObjects as a singleton, sized from the GameObjectPoolConfig setting
 * for the current render quality. Released objects are parked, deactivated, under a root object
 * that survives scene loads. Every object handed out gets a private marker component that records
 * its pool key, which Release uses to return it to the matching bucket. Objects without that
 * marker are logged and destroyed instead. Teardown disposes the pool before unloading the config
 * and destroying the root.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using Services.Pool.UObjectPool;
using GARBEZO;
using UnityEngine;

namespace Services.Pool.UObjectPool
{
    public class GameObjectPool : Singleton<GameObjectPool>, IGameObjectPool
    {
        private Transform mRoot;
        private UObjectPool<GameObject> mPool;

        protected override void Awake()
        {
            var go = new GameObject("GameObjectPool");
            DontDestroyOnLoad(go);
            mRoot = go.transform;
            mRoot.SetPositionAndRotation(Vector3.zero, Quaternion.identity);

            GameObjectPoolConfig.Load();
            // GetSetting returns default limits when the config or the quality entry is missing,
            // so the pool is built even without a config asset.
            var setting = GameObjectPoolConfig.GetSetting(GameQuality.Quality);
            mPool = new UObjectPool<GameObject>(
                setting.typeMax,
                setting.elementMax,
                setting.maxWorkCount)
            {
                DestroyHandler = Destroy,
                GetHandler = OnGet,
                ReleaseHandler = OnRelease
            };
        }

        protected override void OnDestroy()
        {
            mPool.Dispose();
            GameObjectPoolConfig.Unload();
            if (mRoot != null)
                Destroy(mRoot.gameObject);
        }

        private class PooledGameObject : MonoBehaviour
        {
            public string typeName;
        }

        public UniTask<GameObject> GetWithDisplayKeyAsync(string displayKey, int priority = 0,
            CancellationToken cancellationToken = default)
            => mPool.GetWithDisplayKeyAsync(displayKey, priority, cancellationToken);

        public UniTask<GameObject> GetWithAssetPathAsync(string assetPath, int priority = 0,
            CancellationToken cancellationToken = default)
            => mPool.GetWithAssetPathAsync(assetPath, priority, cancellationToken);

        public void Release(GameObject go)
        {
            if (go != null && go.TryGetComponent(out PooledGameObject pooled))
            {
                mPool.Release(pooled.typeName, go);
                return;
            }

            D.I?.ErrorFormat("GameObject is not pooled: {0}", go);
            Destroy(go);
        }

        public void Clear()
        {
            mPool.ClearObjects();
        }

        private static void OnGet(string typeName, GameObject go)
        {
            // The key is written on every get, so a reused object always carries the key it was
            // last requested with.
            Common.CheckAddComponent<PooledGameObject>(go).typeName = typeName;
        }

        private void OnRelease(GameObject go)
        {
            go.SetActive(false);
            // Parenting under mRoot keeps released objects alive across scene loads along with the
            // root.
            go.transform.SetParent(mRoot);
        }

        private static void Destroy(GameObject go)
        {
            UnityEngine.Object.Destroy(go);
        }
    }
}
