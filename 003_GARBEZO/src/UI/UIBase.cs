/*
 * Base for UI panels. It loads the panel's prefab through ResourceMgr, then moves it through
 * UIState values (None, Loading, Loaded, shown with or without focus, Hiding, Hidden, Destroyed)
 * as its internal LoadAsync, Show, HideAsync, GetFocus, LostFocus and Destroy are called. Each of
 * these runs a matching virtual hook for the subclass, and most also publish through
 * IUIPanelSubscriber. Show does nothing until loading has succeeded, and several checks compare
 * states by their order. Subpanels go through WndMgr and parts through a lazily created
 * UIPartManager, while UIBase<T> adds typed data that is checked and assigned on Show.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon.Pool;
using GameEvent;
using GARBEZO;
using UnityEngine;

namespace UI;

public abstract class UIBase
{
    /// <summary>
    /// Last order requested for the canvas. Show applies it again, and SortingOrder reports it
    /// while no Canvas exists.
    /// </summary>
    private int mSortingOrder;

    /// <summary>
    /// Created once the prefab has loaded. It plays the show and hide transitions and switches
    /// visibility when focus changes.
    /// </summary>
    private UIActiveHandler mActiveHandler;

    /// <summary>
    /// Source for the hide in progress. A later Show or HideAsync cancels it through CancelHide,
    /// which makes the pending HideAsync return false.
    /// </summary>
    private CancellationTokenSource mHideCts;

    private UIPartManager mPartManager;

    private UIWidgetContainer mWidgetContainer;

    private UIState mState;

    /// <summary>
    /// Created lazily by GetCancellationTokenOnHide. It is cancelled when the panel hides, or when
    /// Show is called again while the panel is active, so work tied to one showing stops with it.
    /// </summary>
    private CancellationTokenSource mCts;

    private uint mOperateToken;

    /// <summary>
    /// One counter for all panels. Each RequestOperation takes the next value, so a token from an
    /// earlier request no longer matches.
    /// </summary>
    private static uint sNextOperateToken;

    public UIDescriptors Descriptors { get; internal set; }

    public bool IsLoaded
    {
        get
        {
            var state = State;
            // Hiding and hidden panels still count as loaded because their GameObject is kept;
            // only Destroyed and the states before Loaded are excluded.
            return state >= UIState.Loaded && state < UIState.Destroyed;
        }
    }

    public bool IsActive
    {
        get
        {
            var state = State;
            return state is UIState.Shown_HasFocus or UIState.Shown_LostFocus;
        }
    }

    public bool HasFocus => State == UIState.Shown_HasFocus;

    internal Action OnHiddenAction { get; set; }

    public bool IsIndependentShown()
    {
        var type = GetType();
        return WndMgr.IsIndependentShown(type);
    }

    public GameObject FindChild(string childPath)
    {
        // Unity's bool conversion treats a destroyed RectTransform as missing, so a panel whose
        // object is gone returns null rather than throwing.
        return !RectTransform
            ? null
            : RectTransform.Find(childPath)?.gameObject;
    }

    public T GetComponent<T>() where T : Component => !GameObject ? null : GameObject.GetComponent<T>();

    public event Action OnHiddenCallback
    {
        // Handlers are stored in OnHiddenAction, so ClearHiddenCallback drops every one of them at
        // once.
        add => OnHiddenAction += value;
        remove => OnHiddenAction -= value;
    }

    public void GetComponents<T>(List<T> components)
    {
        if (GameObject != null)
        {
            GameObject.GetComponents(components);
        }
    }

    public T GetComponentInChildren<T>(bool includeInactive = false) where T : Component
    {
        return !GameObject ? null : GameObject.GetComponentInChildren<T>(includeInactive);
    }

    public static UIDescriptors GetDescriptors<T>() where T : UIBase
    {
        return GetDescriptors(typeof(T));
    }

    public static UIDescriptors GetDescriptors(Type type)
    {
        // A type without UIDescribeAttribute yields null. Otherwise the layer name goes through
        // UILayer.GetLayer, and an unknown name ends up on Window in the UIDescriptors
        // constructor.
        var attribute = type?.GetCustomAttribute<UIDescribeAttribute>();
        return attribute != null
            ? new UIDescriptors(attribute.AssetPath, UILayer.GetLayer(attribute.Layer),
                attribute.Label)
            : default;
    }


    public static UILayer GetLayer<T>() where T : UIBase
    {
        return GetLayer(typeof(T));
    }

    public static UILayer GetLayer(Type type)
    {
        var attribute = type?.GetCustomAttribute<UIDescribeAttribute>();
        return attribute == null ? default : UILayer.GetLayer(attribute.Layer);
    }

    public static UILabel GetLabel<T>() where T : UIBase
    {
        return GetLabel(typeof(T));
    }

    public static UILabel GetLabel(Type type)
    {
        var attribute = type?.GetCustomAttribute<UIDescribeAttribute>();
        return attribute == null ? default : attribute.Label;
    }


    protected Canvas Canvas { get; private set; }

    protected internal RectTransform RectTransform { get; private set; }

    protected virtual UIVisibilityMode VisibilityMode => UIUtils.VisibilityMode;

    protected internal int SortingOrder
    {
        // Before InitCanvas runs, this returns the stored value. Afterwards it returns the live
        // canvas order, which the setter keeps equal to the stored value.
        get => Canvas ? Canvas.sortingOrder : mSortingOrder;
        internal set
        {
            // The value is stored even without a Canvas, so Show can apply it once loading has
            // created one.
            mSortingOrder = value;
            if (Canvas == null)
            {
                return;
            }

            var old = Canvas.sortingOrder;
            Canvas.sortingOrder = value;
            // The pooled list goes back to ListPool when the scope ends. Subscribers are looked up
            // on the root object only; an order change from 100 to 150 calls each of them with
            // (Canvas, 100, 150).
            using var pooled = ListPool<ICanvasModifySubscriber>.Get(out var modifies);
            GameObject.GetComponents(modifies);
            foreach (var modify in modifies)
            {
                // Components that are disabled or inactive are not told about the change.
                if (modify is Behaviour { isActiveAndEnabled: false })
                {
                    continue;
                }

                modify.OnSortingOrderChanged(Canvas, old, value);
            }
        }
    }


    protected GameObject GameObject { get; private set; }

    /// <summary>
    /// The root object under the names the screens give it (the widgets call theirs mGo).
    /// </summary>
    protected GameObject mGo => GameObject;
    protected GameObject mGameObject => GameObject;
    protected GameObject gameObject => GameObject;

    internal UIState State
    {
        get => mState;
        private set => mState = value;
    }

    /// <summary>
    /// Label is a flag set; with Stack | FullScreen this is true.
    /// </summary>
    internal bool Stack => (Descriptors.Label & UILabel.Stack) == UILabel.Stack;

    /// <summary>
    /// True only for the loaded, shown and focus states that lie between Loaded and Hidden.
    /// </summary>
    internal bool CanHide => State > UIState.Loaded && State < UIState.Hidden;

    protected UIWidgetContainer WidgetContainer
    {
        get { return mWidgetContainer ??= new UIWidgetContainer(); }
    }

    protected virtual bool FramingInstantiate => true;

    protected internal virtual bool IgnoreAsTop => false;

    internal uint RequestOperation()
    {
        // If the counter was at 4, this panel's token becomes 5, and CheckOperation(4) now returns
        // false for it.
        mOperateToken = ++sNextOperateToken;
        return mOperateToken;
    }

    internal bool CheckOperation(uint token)
    {
        return mOperateToken == token;
    }

    internal async UniTask<bool> LoadAsync()
    {
        if (State == UIState.None)
        {
            State = UIState.Loading;
            // With SyncLoad, WndMgr's top obstacle stays shown while the prefab loads.
            var syncLoad = (Descriptors.Label & UILabel.SyncLoad) == UILabel.SyncLoad;
            if (syncLoad)
            {
                WndMgr.ShowTopObstacle();
            }

            var gameObject =
                await ResourceMgr.LoadGameObjectAsync(Descriptors.AssetPath, FramingInstantiate);
            // The state may have changed during the await, for example Destroy may have run, so it
            // is checked again below.
            GameObject = gameObject;
            if (syncLoad)
            {
                WndMgr.HideTopObstacle();
            }

            if (State == UIState.Loading)
            {
                if (GameObject != null)
                {
                    OnGameObjectLoaded();
                    State = UIState.Loaded;
                    return true;
                }
                else
                {
                    // Going back to None lets a later LoadAsync try again.
                    State = UIState.None;
                    D.I?.ErrorFormat("load ui {0} error, assetPath {1}", GetType().Name,
                        Descriptors.AssetPath);
                    return false;
                }
            }

            // Destroy ran while loading, so the object that has just arrived is destroyed at once.
            if (State == UIState.Destroyed)
            {
                TryDestroyGameObject();
                return false;
            }

            D.I?.ErrorFormat("load ui {0} error, state {1}", GetType().Name, State);
            return false;
        }

        if (State == UIState.Loading)
        {
            // A second caller during the load waits frame by frame, then reports whether the first
            // load succeeded.
            while (State == UIState.Loading)
            {
                await UniTask.NextFrame();
            }
        }

        return IsLoaded;
    }

    internal bool Show(UIData data)
    {
        var holder = this as IDataHolder;
        // A data panel also has to accept the new data. If any check fails, nothing changes and
        // the result is the current IsActive.
        if (IsLoaded && ShowCheck() && (holder?.ValidateInputData(data) ?? true))
        {
            CancelHide();
            var oldState = State;
            var isActive = IsActive;

            // Showing a panel that is already active runs the hide side first without animation,
            // so events are not registered twice and the old cancellation token is cancelled
            // before the new data is assigned.
            if (isActive)
            {
                IUIPanelSubscriber.PublishHide(this);
                UnregisterEvent();
                CancelCts();
                mPartManager?.HideAll(true);
                OnHidden();
            }

            holder?.AssignData(data);
            State = UIState.Shown_HasFocus;
            // Applies the stored order again, which also notifies canvas subscribers.
            SortingOrder = mSortingOrder;
            RegisterEvent();
            if (!isActive)
            {
                WndMgr.UpdatesCollection.Add(this);
                mActiveHandler.Show();
            }
            else
            {
                // An active panel replays its show transition only if it had lost focus or its
                // UIConfig asks for repeated show animation.
                if (oldState == UIState.Shown_LostFocus ||
                    GameObject.TryGetComponent<UIConfig>(out var ui) && ui.repeatShowDoTweenAnimation)
                {
                    mActiveHandler.Show();
                }
            }

            OnShown();
            IUIPanelSubscriber.PublishShow(this);
        }

        return IsActive;
    }

    internal async UniTask<bool> HideAsync(bool instant)
    {
        // Panels that are not loaded, already hidden or destroyed are left alone, and the result
        // only reports whether the state is Hidden.
        if (CanHide)
        {
            // Any earlier hide still waiting is cancelled first, so only the latest one can
            // finish.
            CancelHide();
            State = UIState.Hiding;
            IUIPanelSubscriber.PublishHide(this);
            UnregisterEvent();
            WndMgr.UpdatesCollection.Remove(this);
            CancelCts();
            mWidgetContainer?.HideAll();
            mPartManager?.HideAll(instant);
            mHideCts = new CancellationTokenSource();
            var hideToken = mHideCts.Token;
            try
            {
                // Hooks and events are already shut down before the transition is awaited. The
                // panel is marked Hidden only if nothing changed the state in the meantime.
                var finished = await mActiveHandler.Hide(instant, hideToken);
                if (finished)
                {
                    OnHidden();
                    if (State == UIState.Hiding)
                    {
                        (this as IDataHolder)?.DropData();
                        State = UIState.Hidden;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                D.I?.DebugFormat("{0} hide canceled", GetType().Name);
                // Cancellation comes from CancelHide, through a later Show or HideAsync, and the
                // panel stays in whatever state that call set.
                return false;
            }
            catch (Exception e)
            {
                // The error is only logged. The state stays Hiding, so false is returned unless
                // something else changed it.
                D.I?.ErrorFormat("{0} hide error, {1}", GetType().Name, e.Message);
            }
        }

        return State == UIState.Hidden;
    }

    internal void GetFocus()
    {
        // Focus moves only between the two shown states, so calls in any other state do nothing.
        if (State == UIState.Shown_LostFocus)
        {
            State = UIState.Shown_HasFocus;
            mActiveHandler.SetVisibility(true, true);
            mPartManager?.GetFocus();
            IUIPanelSubscriber.PublishGetFocus(this);
            OnGetFocus();
        }
    }

    internal void LostFocus()
    {
        if (State == UIState.Shown_HasFocus)
        {
            State = UIState.Shown_LostFocus;
            mActiveHandler.SetVisibility(false, false);
            mPartManager?.LostFocus();
            IUIPanelSubscriber.PublishLostFocus(this);
            OnLostFocus();
        }
    }

    internal void Destroy()
    {
        // Destroy may be called more than once; only the first call has an effect.
        if (State == UIState.Destroyed)
        {
            return;
        }

        var oldState = State;
        // The state is set before anything is torn down, so a LoadAsync still awaiting sees
        // Destroyed and destroys the object it receives.
        State = UIState.Destroyed;
        mWidgetContainer?.DestroyAll();
        mPartManager?.Destroy();
        // Events still registered are removed here and an error is logged, because UnregisterEvent
        // should already have removed them.
        if (EventMgr.I.HasRegisteredEvent(this))
        {
            EventMgr.I.UnregisterEvent(this);
            D.I?.ErrorFormat("界面{0}在销毁前未从{1}注销事件", GetType().Name, nameof(EventMgr));
        }

        TryDestroyGameObject();
        // OnDestroyed runs only for panels that finished loading, and any exception it throws is
        // logged rather than passed on.
        if (oldState >= UIState.Loaded)
        {
            try
            {
                OnDestroyed();
            }
            catch (Exception e)
            {
                D.I?.Error(e.Message + "\r\n" + e.StackTrace);
            }
        }
    }

    protected virtual bool ShowCheck()
    {
        return true;
    }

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

    protected void CloseSelf()
    {
        WndMgr.Hide(GetType(), false);
    }

    protected void ClearHiddenCallback()
    {
        OnHiddenAction = null;
    }

    protected CancellationToken GetCancellationTokenOnHide()
    {
        // Once hiding has started, a new token would never be cancelled by this panel. The caller
        // gets one tied to the GameObject's destruction instead, or WndMgr's token if the object
        // is gone.
        if (mState >= UIState.Hiding)
        {
            D.I?.ErrorFormat("ui {0} is hiding, get cancellation token may cause error", GetType().Name);
            return GameObject == null ? WndMgr.GetCancellationToken() : GameObject.GetCancellationTokenOnDestroy();
        }

        // The same token is returned until CancelCts cancels it; the next call after that creates
        // a fresh source.
        mCts ??= new CancellationTokenSource();
        return mCts.Token;
    }

    protected UIBase ShowSub(Type subUIType, Transform mountTransform, UIData subUIData = null,
        bool hideOtherSub = true)
    {
        return WndMgr.ShowAsSub(GetType(), subUIType, mountTransform, subUIData, hideOtherSub);
    }

    protected UIBase ShowSub<TSub>(UIData subUIData = null, bool hideOtherSub = true,
        bool adjoiningParent = false) where TSub : UIBase, new()
    {
        return WndMgr.ShowAsSub(GetType(), typeof(TSub), subUIData, hideOtherSub, adjoiningParent);
    }

    protected bool AddPartLazy<T>(Transform mountTransform) where T : UIPart, new()
    {
        // The part manager is created by the first AddPart call. ShowPart and BeginShowPartsScope
        // log an error if no part was added before.
        mPartManager ??= new UIPartManager(this);
        return mPartManager.AddPartLazy<T>(mountTransform);
    }

    protected bool AddPartImmediately<T>(GameObject gameObject) where T : UIPart, new()
    {
        mPartManager ??= new UIPartManager(this);
        return mPartManager.AddPartImmediately<T>(gameObject);
    }

    protected T ShowPart<T>(UIData data = null) where T : UIPart, new()
    {
        if (mPartManager == null)
        {
            D.I?.ErrorFormat("{0} not exists, need add part before show", typeof(T).Name);
            return default;
        }

        return mPartManager.ShowPart<T>(data);
    }

    public UIPartManager.ShowPartsScope BeginShowPartsScope()
    {
        if (mPartManager == null)
        {
            D.I?.Error("part manager is null, cannot begin show parts scope");
            return default;
        }

        return mPartManager.BeginShowPartsScope();
    }

    protected void HidePart<T>(bool instant = false) where T : UIPart
    {
        mPartManager?.HidePart<T>(instant);
    }

    protected void HideAllParts(bool instant = false)
    {
        mPartManager?.HideAll(instant);
    }

    protected T GetPart<T>() where T : UIPart, new()
    {
        return mPartManager?.GetPart<T>();
    }


    private void OnGameObjectLoaded()
    {
        RectTransform = GameObject.GetComponent<RectTransform>();
        UIUtils.SetPanelParent(RectTransform, WndMgr.UIRoot);
        GameObject.SetActive(false);
        mActiveHandler = new UIActiveHandler(GameObject, VisibilityMode);
        InitCanvas();
        // A click on the mask closes the panel only when its Canvas is a root canvas; inside
        // another Canvas the mask does not close it.
        UIUtils.InitUIMask(GameObject, () =>
        {
            if (Canvas.isRootCanvas)
            {
                CloseSelf();
            }
        });

        // FullScreen panels get a UIBlur that is enabled and set to blur automatically.
        if ((Descriptors.Label & UILabel.FullScreen) == UILabel.FullScreen)
        {
            var uiBlur = GARBEZO.Common.CheckAddComponent<UIBlur>(GameObject);
            uiBlur.enabled = true;
            uiBlur.autoBlur = true;
        }

        // Exceptions from OnLoad are logged only, and LoadAsync still marks the panel Loaded.
        try
        {
            OnLoad();
            IUIPanelSubscriber.PublishInit(this);
        }
        catch (Exception e)
        {
            D.I?.Error("[" + GetType().Name + "] Failed to load ui, " + e.Message + "\r\n" + e.StackTrace);
        }
    }

    private void TryDestroyGameObject()
    {
        if (GameObject == null)
        {
            return;
        }

        // Unity destroys the object later in the frame, while the reference is cleared at once so
        // later checks see no object.
        UnityEngine.Object.Destroy(GameObject);
        GameObject = null;
    }

    private void InitCanvas()
    {
        // The prefab root must carry a Canvas. It is rendered by WndMgr's UI camera at a plane
        // distance of 100.
        Canvas = GameObject.GetComponent<Canvas>();
        Canvas.renderMode = RenderMode.ScreenSpaceCamera;
        Canvas.worldCamera = WndMgr.UICamera;
        Canvas.planeDistance = 100;
    }

    private void CancelHide()
    {
        if (mHideCts == null)
        {
            return;
        }

        // The source is cancelled, disposed and cleared, so the next hide or token request creates
        // a new one.
        mHideCts.Cancel();
        mHideCts.Dispose();
        mHideCts = null;
    }

    private void CancelCts()
    {
        if (mCts == null)
        {
            return;
        }

        mCts.Cancel();
        mCts.Dispose();
        mCts = null;
    }

    protected abstract void OnLoad();
}

/// <summary>
/// Adds typed data to a panel. ShowCheck(T) checks the data, AssignData stores it on Show, and Data
/// reads it while the panel is shown.
/// </summary>
public abstract class UIBase<T> : UIBase, IDataHolder<T>, IDataHolder<T>.ICustomBehavior where T : UIData, new()
{
    private T mData;
    private bool mIsCheckingData;

    public virtual bool IsInputDataRequired => true;

    T IDataHolder<T>.Data
    {
        get => mData;
        set => mData = value;
    }

    bool IDataHolder<T>.ICustomBehavior.ValidateInputData(T data)
    {
        try
        {
            // The flag lets Data log an error when it is read inside ShowCheck(data), and finally
            // clears it even if the check throws.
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
        // A null argument becomes a new T, so Data is not null after a Show.
        mData = data ?? new T();
    }

    /// <summary>
    /// Nothing is released on hide, so the last data stays until the next Show replaces it.
    /// </summary>
    void IDataHolder<T>.ICustomBehavior.DropData()
    {
    }

    /// <summary>
    /// Sealed so that subclasses override ShowCheck(T) instead.
    /// </summary>
    protected sealed override bool ShowCheck()
    {
        return base.ShowCheck();
    }

    protected virtual bool ShowCheck(T data)
    {
        return true;
    }

    protected T Data
    {
        get
        {
            // Reading outside the shown, focus and hiding states, or during ShowCheck, only logs
            // an error; the stored value is still returned.
            if (mIsCheckingData)
            {
                D.I?.ErrorFormat("Can't access Data in {0}, use parameter data instead. {1}", nameof(ShowCheck),
                    GetType().FullName);
            }
            else
            {
                var state = State;
                if (state <= UIState.Loaded || state >= UIState.Hidden)
                {
                    D.I?.ErrorFormat("{0} isn't shown, can't access Data", GetType().FullName);
                }
            }

            return mData;
        }
    }
}
