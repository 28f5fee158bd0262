/*
 * Gives a UI section one lifecycle that is tracked in a single UIState: load or adopt an object,
 * then show, focus, hide and destroy. LoadAsync or AssignGameObject brings a part to Loaded, and
 * OnGameObjectLoaded then deactivates the object, creates its UIActiveHandler and calls OnLoad.
 * Show and HideAsync move the part between shown and hidden and pair RegisterEvent with
 * UnregisterEvent. They also add it to and remove it from WndMgr.UpdatesCollection and cancel the
 * token from GetCancellationTokenOnHide. Loading and hiding are awaited, so both re-check State
 * afterwards, because Show, HideAsync or Destroy may have changed it in the meantime. UIPart<T>
 * adds a typed data slot that ShowCheck(T) validates and that is assigned before OnShown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameEvent;
using GARBEZO;
using UnityEngine;

namespace UI
{
    public abstract class UIPart
    {
        /// <summary>
        /// Set only when the part loaded the object itself; objects given through AssignGameObject
        /// are released but not destroyed by TryDestroyGameObject.
        /// </summary>
        private bool mIsLoadGameObject;
        private UIActiveHandler mActiveHandler;
        /// <summary>
        /// Backs the await in HideAsync; Show or another HideAsync cancels it, which makes the
        /// pending hide return false.
        /// </summary>
        private CancellationTokenSource mHideCts;
        /// <summary>
        /// Created lazily by GetCancellationTokenOnHide and cancelled whenever the part hides or is
        /// shown again.
        /// </summary>
        private CancellationTokenSource mCts;

        /// <summary>
        /// Latest token from RequestOperation; a caller compares its own token against it to learn
        /// whether a newer request took over.
        /// </summary>
        private int mOperateToken;

        private UIWidgetContainer mWidgetContainer;

        /// <summary>
        /// Shared by all parts, so tokens are unique across every part.
        /// </summary>
        private static int sOperateToken;
        
        #region Load
        protected abstract void OnLoad();
        #endregion

        /// <summary>
        /// 界面是否已加载完成
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                var state = State;
                // Range check over the UIState ordering: Loaded and every state after it, up to
                // but not including Destroyed.
                return state >= UIState.Loaded && state < UIState.Destroyed;
            }
        }

        /// <summary>
        /// 显示标记
        /// </summary>
        public bool IsActive
        {
            get
            {
                var state = State;
                return state == UIState.Shown_HasFocus || state == UIState.Shown_LostFocus;
            }
        }

        protected GameObject GameObject { get; private set; }

        protected RectTransform RectTransform { get; private set; }

        protected virtual UIVisibilityMode VisibilityMode => UIUtils.VisibilityMode;

        internal UIState State { get; private set; }

        protected UIWidgetContainer WidgetContainer => mWidgetContainer ??= new UIWidgetContainer();

        private bool CanHide
        {
            get
            {
                var state = State;
                return state >= UIState.Loaded && state < UIState.Hidden;
            }
        }

        /// <summary>
        /// 请求一个操作令牌。如果后续状态发生变化需要取消耗时操作, 例如网络请求,需要获取一个新的操作令牌。
        /// </summary>
        /// <returns></returns>
        internal int RequestOperation() => mOperateToken = sOperateToken = ++sOperateToken;
        /// <summary>
        /// RequestOperation increments the shared counter and stores the result here, e.g. a
        /// counter at 7 yields token 8, so a caller still holding 7 now fails this check.
        /// </summary>
        internal bool CheckOperation(int token) => mOperateToken == token;
        
        internal async UniTask<bool> LoadAsync(string assetPath, Transform mountTransform)
        {
            if (State == UIState.None)
            {
                // State is set before the await so that a concurrent LoadAsync waits instead of
                // loading a second copy.
                State = UIState.Loading;
                var sw = ValueStopwatch.StartNew();
                mIsLoadGameObject = true;
                GameObject = await ResourceMgr.LoadGameObjectAsync(assetPath, true);
                D.I?.InfoFormat("load ui {0} cost time {1}", GetType().Name, sw.Elapsed.ToString());
                
                // Destroy may run during the await; it sets Destroyed, and then the object just
                // received is destroyed here instead of being mounted.
                if (State == UIState.Loading)
                {
                    if (GameObject != null)
                    {
                        State = UIState.Loaded;
                        GameObject.name = GameObject.name.Replace("(Clone)", string.Empty);
                        OnGameObjectLoaded(mountTransform);
                        return true;
                    }
                    else
                    {
                        // Goes back to None so that a later LoadAsync can try again.
                        State = UIState.None;
                        D.I?.ErrorFormat("load ui {0} error, assetPath {1}", GetType().Name, assetPath);
                        return false;
                    }
                }
                else if (State == UIState.Destroyed)
                {
                    TryDestroyGameObject();
                    return false;
                }
                else
                {
                    D.I?.ErrorFormat("load ui {0} error, state {1}", GetType().Name, State);
                    return false;
                }
            }
            else if (State == UIState.Loading)
            {
                // A second caller polls once per frame until the first load ends, then returns the
                // same IsLoaded result.
                while (State == UIState.Loading)
                    await UniTask.NextFrame();
            }
            
            return IsLoaded;
        }
        
        internal bool AssignGameObject(GameObject gameObject)
        {
            if (State == UIState.None)
            {
                // No mount transform is passed, so an adopted object keeps its current parent.
                State = UIState.Loaded;
                GameObject = gameObject;
                OnGameObjectLoaded(null);
                return true;
            }

            return false;
        }

        internal bool Show(UIData data)
        {
            var dataHolder = this as IDataHolder;
            if (IsLoaded && ShowCheck())
            {
                if (dataHolder == null || dataHolder.ValidateInputData(data))
                {
                    // A pending hide is cancelled first, so its continuation returns false instead
                    // of finishing over the new show.
                    CancelHide();
                    var alreadyActive = IsActive;
                    if (alreadyActive) // 已经显示,先隐藏再显示
                    {
                        // The hide hooks run before the new data is assigned, so events are not
                        // registered twice and tokens handed out for the old data are cancelled.
                        UnregisterEvent();
                        CancelCts();
                        OnHidden();
                    }
                    
                    dataHolder?.AssignData(data);
                    State = UIState.Shown_HasFocus;
                    RegisterEvent();
                    // The update collection and the active handler change only on the first show;
                    // showing again just refreshes data and hooks.
                    if (!alreadyActive)
                    {
                        WndMgr.UpdatesCollection.Add(this);
                        mActiveHandler.Show();
                    }
                    OnShown();
                }
            }

            // False when the part is not loaded, ShowCheck refused or the data failed validation,
            // unless the part was already shown.
            return IsActive;
        }

        internal async UniTask<bool> HideAsync(bool instant)
        {
            if (CanHide)
            {
                CancelHide();
                // Events, updates, the hide token and child widgets are all released before the
                // handler is awaited.
                State = UIState.Hiding;
                UnregisterEvent();
                WndMgr.UpdatesCollection.Remove(this);
                CancelCts();
                mWidgetContainer?.HideAll();

                mHideCts = new CancellationTokenSource();
                try
                {
                    // If the handler returns false, State stays Hiding and the method returns
                    // false.
                    if (await mActiveHandler.Hide(instant, mHideCts.Token))
                    {
                        OnHidden();
                        // Show or Destroy may have changed State during the await; data is dropped
                        // and Hidden set only when nothing did.
                        if (State == UIState.Hiding)
                        {
                            (this as IDataHolder)?.DropData();
                            State = UIState.Hidden;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    // Reached when CancelHide runs during the await, meaning a newer Show or hide
                    // has taken over the part's state.
                    D.I?.DebugFormat("{0} hide canceled", GetType().Name);
                    return false;
                }
                catch (Exception e)
                {
                    // Other failures are reported, and the result then depends on the State check
                    // below.
                    D.I?.ErrorFormat("{0} hide error, {1}", GetType().Name, e.Message);
                }
            }

            return State == UIState.Hidden;
        }

        internal void GetFocus()
        {
            // Acts only from Shown_LostFocus, so calls on hidden or loading parts do nothing.
            if (State == UIState.Shown_LostFocus)
            {
                State = UIState.Shown_HasFocus;
                mActiveHandler.SetVisibility(visible: true, ensureActiveIfVisible: false);
                OnGetFocus();
            }
        }

        internal void LostFocus()
        {
            if (State == UIState.Shown_HasFocus)
            {
                State = UIState.Shown_LostFocus;
                mActiveHandler.SetVisibility(visible: false, ensureActiveIfVisible: false);
                OnLostFocus();
            }
        }

        internal void Destroy()
        {
            if (State == UIState.Destroyed)
            {
                return;
            }
            
            // The previous state is kept so that OnDestroyed runs only for parts that reached
            // Loaded. Setting Destroyed first also lets an in-flight LoadAsync destroy the object
            // it receives.
            var state = State;
            State = UIState.Destroyed;
            mWidgetContainer?.DestroyAll();
            // Registrations still present here were not removed by UnregisterEvent during hide;
            // they are removed and reported.
            if (EventMgr.I.HasRegisteredEvent(this))
            {
                EventMgr.I.UnregisterEvent(this);
                D.I?.ErrorFormat("{0}在销毁前未从{1}注销事件", GetType().Name, nameof(EventMgr));
            }
            TryDestroyGameObject();
            
            if (state >= UIState.Loaded)
            {
                try
                {
                    // Exceptions from the subclass hook are caught so they do not escape Destroy.
                    OnDestroyed();
                }
                catch (Exception e)
                {
                    D.I?.Error(e.Message + "\r\n" + e.StackTrace, true);
                }
            }
        }
        
        protected virtual bool ShowCheck() => true;

        protected virtual void OnShown()
        {
        }
        
        protected virtual void OnHidden()
        {
        }

        protected virtual void RegisterEvent()
        {
        }

        protected virtual void UnregisterEvent()
        {
        }

        protected virtual void OnGetFocus()
        {
            
        }

        protected virtual void OnLostFocus()
        {
            
        }

        protected virtual void OnDestroyed()
        {
        }
        
        /// <summary>
        /// 只能在界面显示中获取,即OnShown->OnHidden这段中获取CancellationToken, 如果界面处于隐藏中,可能出现非预期错误
        /// </summary>
        /// <returns></returns>
        protected CancellationToken GetCancellationTokenOnHide()
        {
            // From Hiding onward mCts may already be cancelled and disposed, so a token tied to
            // the object's destruction, or one from WndMgr, is returned instead.
            if (State >= UIState.Hiding)
            {
                D.I?.ErrorFormat("ui {0} is hiding, get cancellation token may cause error", GetType().Name);
                return GameObject != null ? GameObject.GetCancellationTokenOnDestroy() : WndMgr.GetCancellationToken();
            }

            // Shared by every caller until CancelCts cancels it on hide or re-show.
            mCts ??= new CancellationTokenSource();
            return mCts.Token;
        }

        private void OnGameObjectLoaded(Transform mountTransform)
        {
            RectTransform = GameObject.GetComponent<RectTransform>();
            
            // 挂载到父节点
            if (mountTransform != null)
            {
                UIUtils.SetPanelParent(RectTransform, mountTransform);
            }
            
            // Parts start inactive; the active handler controls when they appear.
            GameObject.SetActive(false);
            mActiveHandler = new UIActiveHandler(GameObject, VisibilityMode);
            if (GameObject.TryGetComponent<Canvas>(out var canvas))
            {
                canvas.overrideSorting = true;
            }

            // OnLoad failures are reported, but the part still counts as Loaded and LoadAsync
            // returns true.
            try
            {
                OnLoad();
            }
            catch (Exception e)
            {
                D.I?.Error("[" + GetType().Name + "] Failed to load ui, " + e.Message + "\r\n" + e.StackTrace, true);
            }
        }
        
        private void TryDestroyGameObject()
        {
            if (GameObject == null) return;

            if (mIsLoadGameObject)
            {
                UnityEngine.Object.Destroy(GameObject);
            }
            
            GameObject = null;
        }

        private void CancelHide()
        {
            if (mHideCts == null) return;
            // Cancel, dispose and clear so that later calls do nothing.
            mHideCts.Cancel();
            mHideCts.Dispose();
            mHideCts = null;
        }

        private void CancelCts()
        {
            if (mCts == null) return;
            mCts.Cancel();
            mCts.Dispose();
            mCts = null;
        }
    }

    [DisallowMultipleComponent]
    public class UIPartConfig : MonoBehaviour
    {
        [SerializeField] private string assetPath;
        public string AssetPath => assetPath;
    }

    public abstract class UIPart<T> : UIPart, IDataHolder<T>, IDataHolder, IDataHolder<T>.ICustomBehavior where T : UIData
    {
        private T mData;
        private bool mIsCheckingData;

        public bool IsInputDataRequired => true;

        T IDataHolder<T>.Data
        {
            get => mData;
            set => mData = value;
        }

        /// <summary>
        /// Show passes the data through this to ShowCheck(data) before AssignData runs.
        /// </summary>
        bool IDataHolder<T>.ICustomBehavior.ValidateInputData(T data)
        {
            try
            {
                // The flag is set only while ShowCheck(data) runs, so the Data getter can report
                // reads of the old data there; finally clears it even if ShowCheck throws.
                mIsCheckingData = true;
                return ShowCheck(data);
            }
            finally
            {
                mIsCheckingData = false;
            }
        }

        void IDataHolder<T>.ICustomBehavior.AssignData(T data)
        {
            mData = data;
        }

        /// <summary>
        /// Nothing is cleared, so mData keeps the last data after hiding.
        /// </summary>
        void IDataHolder<T>.ICustomBehavior.DropData()
        {
        }
        
        /// <summary>
        /// Sealed so that subclasses put their checks in ShowCheck(T), which receives the incoming
        /// data.
        /// </summary>
        protected sealed override bool ShowCheck() => base.ShowCheck();

        protected virtual bool ShowCheck(T data) => true;

        protected T Data
        {
            get
            {
                if (mIsCheckingData)
                {
                    D.I?.ErrorFormat("Can't access Data in {0}, use parameter data instead. {1}", nameof(ShowCheck), GetType().FullName);
                }
                else
                {
                    var state = State;
                    // Outside the shown window this only reports; mData is still returned.
                    if (state <= UIState.Loaded || state >= UIState.Hidden)
                        D.I?.ErrorFormat("{0} isn't shown, can't access Data", GetType().FullName);
                }

                return mData;
            }
        }
    }
}
