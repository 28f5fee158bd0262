/*
 * Holds one widget whose GameObject is loaded asynchronously from the window manager's
 * GameObjectPool. Create starts the load under a cancellation token that the holder owns.
 * WaitAsync polls each frame until the load has stored the widget. Destroy tears down the widget
 * and its object, then cancels the token, which stops a pending load or wait. Hide does nothing
 * until the widget exists.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace UI
{
    public class UIWidgetAsyncLoadHolder<T> : IUIWidgetHolder where T : UIWidget, new()
    {
        private T mWidget;
        private CancellationTokenSource mCts;
        private UniTaskCompletionSource<T> mTcs;
        UIWidget IUIWidgetHolder.Widget => mWidget;
        public T Widget => mWidget;
        public string AssetPath { get; }
        public Transform Parent { get; }
        
        public UIWidgetAsyncLoadHolder(string assetPath, Transform parent)
        {
            AssetPath = assetPath;
            Parent = parent;
            mCts = new CancellationTokenSource();
        }

        public UniTask<T> Create(int priority)
        {
            // Each call starts a new load, and the last one to finish overwrites mWidget.
            return CreateAsync(priority, mCts.Token);
        }
        
        public async UniTask<T> WaitAsync()
        {
            if (Widget is null)
            {
                var token = mCts.Token;
                // This waits for CreateAsync to assign mWidget. It only ends early when Destroy
                // cancels the token, which makes NextFrame throw OperationCanceledException.
                while (mWidget == null)
                {
                    await UniTask.NextFrame(token);
                }
            }
            return mWidget;
        }
        
        public void Hide()
        {
            var widget = mWidget as UIWidget;
            if (widget is null)
            {
                return;
            }
            widget.Hide();
        }

        public void Destroy()
        {
            if (mWidget != null)
            {
                mWidget.Destroy();
                var go = mWidget.GameObject;
                if (go != null)
                {
                    UnityEngine.Object.Destroy(go);
                }
            }

            // Cancelling after the teardown stops an in-flight CreateAsync and any WaitAsync. The
            // source is disposed as well, so the holder cannot be used again afterwards.
            mCts.Cancel();
            mCts.Dispose();
        }
        
        private async UniTask<T> CreateAsync(int priority, CancellationToken cancellationToken)
        {
            var go = await WndMgr.GameObjectPool.GetWithAssetPathAsync(AssetPath, priority, cancellationToken);
            if (Parent != null)
            {
                UIUtils.SetParent(go.transform, Parent);
            }
            // mWidget is assigned before returning, so WaitAsync callers see the widget in the
            // same frame the load finishes. It starts hidden.
            mWidget = new T { GameObject = go };
            mWidget.Hide();
            return mWidget;
        }
    }
}
