/*
 * Keeps one pooled GameObject, chosen by a display key, parented under this component with the
 * configured local position, rotation and scale. Setting DisplayKey or enabling the component
 * starts an async pool fetch guarded by a CancellationTokenSource, and Release both returns or
 * destroys the current instance and cancels any fetch in flight. Callers get the instance through
 * GetInstance, which answers at once or queues the callback until the fetch finishes. Because of
 * ExecuteAlways this also runs in edit mode.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using Services.Pool;
using GARBEZO;
using UnityEngine;

namespace Utils
{
    [ExecuteAlways]
    public class GameObjectLoader : MonoBehaviour, IDisplayKeyUser
    {
        [SerializeField]
        private DisplayKeyRef displayKey = new();
        public string DisplayKey
        {
            get => displayKey.DisplayKey;
            set
            {
                // Same key: keep the current instance and any pending load.
                if (displayKey.DisplayKey == value)
                {
                    return;
                }

                displayKey.DisplayKey = value;
                // Release nulls mCts, so the ??= below always makes a fresh source for the new
                // load.
                Release();
                if (enabled)
                {
                    mCts ??= new CancellationTokenSource();
                    LoadAsync(mCts.Token).Forget();
                }
            }
        }

        [SerializeField]
        public Vector3 localPosition;

        [SerializeField]
        public Vector3 localEulerAngles;


        [SerializeField]
        public Vector3 localScale = Vector3.one;


        [SerializeField]
        public bool releaseOnDisable;


        [SerializeField]
        public bool destroyWhenRelease;

        private GameObject mInstance;

        private CancellationTokenSource mCts;
        
        private Action<GameObject> mOnGet;

        /// <summary>
        /// Runs onGet now if the instance exists; otherwise queues it to run once when a load
        /// completes. Release does not clear the queue.
        /// </summary>
        public void GetInstance(Action<GameObject> onGet)
        {
            if (mInstance != null)
            {
                onGet(mInstance);
            }
            else
            {
                mOnGet += onGet;
            }
        }

        private async UniTaskVoid LoadAsync(CancellationToken cancellationToken)
        {
            var key = displayKey.DisplayKey;
            // An empty key loads nothing but leaves mCts set, so OnEnable will not retry until
            // DisplayKey changes.
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            try
            {
                var instance = await Services.Pool.UObjectPool.GameObjectPool.Instance.GetWithDisplayKeyAsync(key, cancellationToken: cancellationToken);
                var transform = instance.transform;
                transform.SetParent(this.transform);
                transform.localPosition = localPosition;
                transform.localEulerAngles = localEulerAngles;
                transform.localScale = localScale;
                instance.SetActive(true);
                mInstance = instance;
                
                // Detach the queue before invoking so each callback runs once, and a callback that
                // calls GetInstance again is answered immediately because mInstance is already
                // set.
                var onGet = mOnGet;
                mOnGet = null;
                onGet?.Invoke(mInstance);
            }
            catch (OperationCanceledException)
            {
                D.I?.DebugFormat("load {0} canceled", key);
            }
            catch (Exception e)
            {
                D.I?.ErrorFormat("load {0} failed:{1}", key, e);
                SdkManager.Instance.LogException(e);
            }
        }

        private void Release()
        {
            if (mInstance != null)
            {
                // destroyWhenRelease destroys the object instead of returning it to the pool.
                if (destroyWhenRelease)
                {
                    Destroy(mInstance);
                }
                else
                {
                    Services.Pool.UObjectPool.GameObjectPool.Instance.Release(mInstance);
                }
                mInstance = null;
            }

            if (mCts != null)
            {
                var cts = mCts;
                mCts = null;
                cts.Cancel();
                cts.Dispose();
            }
        }

        private void OnEnable()
        {
            // Skip when a load is pending or an instance is still held, e.g. after OnDisable
            // without releaseOnDisable.
            if (mCts == null && mInstance == null)
            {
                mCts = new CancellationTokenSource();
                LoadAsync(mCts.Token).Forget();
            }
        }

        private void OnDisable()
        {
            if (releaseOnDisable)
            {
                Release();
            }
        }

        private void OnDestroy()
        {
            Release();
        }
    }
}
