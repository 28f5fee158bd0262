/*
 * Base classes for HUD widgets that pin pooled UI elements to a unit or a world point. A widget
 * asks the manager's pool for its elements and a root identified by its WidgetID. LoadUnit assigns
 * data, binds what to follow and refreshes position and visibility. The root is shown only when
 * the widget is logically Active and its target is near the viewport, or when a debug flag forces
 * it. The generic subclasses add data storage, a single element built in the constructor, and unit
 * lookup with event registration. MapWidgetBaseCompare orders widgets for the manager's periodic
 * sibling sort.
 */
using System;
using System.Collections.Generic;
using GameCommon.Const;
using GARBEZO;
using UnityEngine;
using Logic;

using Map;

namespace UI
{
    public abstract class MapWidgetBase
    {
        public virtual ShowOrder Order { get; set; }
        public virtual int OrderOffset { get; set; }
        /// <summary>
        /// Logical visibility set by the manager. The root shows only if this and ViewUpdateActive
        /// are both true.
        /// </summary>
        public bool Active
        {
            get { return mLogicActive; }
            set
            {
                if (mLogicActive != value)
                {
                    mLogicActive = value;
                    UpdateVisible();
                }
            }
        }
        /// <summary>
        /// Set only by UpdatePosition: true while the target projects inside the viewport margin
        /// and in front of the camera.
        /// </summary>
        public bool ViewUpdateActive
        {
            get => mViewUpdateActive;
            private set
            {
                if (mViewUpdateActive != value)
                {
                    mViewUpdateActive = value;
                    UpdateVisible();
                }
            }
        }

        /// <summary>
        /// Write-only. The name goes to the pool manager's root now, and is also kept for the root
        /// that CreateElement gets later.
        /// </summary>
        protected string Name
        {
            set
            {
                mRootName = value;
                Manager.RefPoolManagers.SetRootName(WidgetID, mRootName);
            }
        }

        /// <summary>
        /// Sort key for the comparer. It stays float.MaxValue while the target is off screen or
        /// missing.
        /// </summary>
        public float Distance { get; private set; } = float.MaxValue;
        private readonly List<HUDUIElement> Elements = new();
        /// <summary>
        /// Starts at 1, so the first Update call runs PerSecondUpdate at once.
        /// </summary>
        private float mTime = 1;
        
        private readonly HUDMapManager Manager;
        protected readonly int WidgetID;
        
        private string mRootName;
        protected Transform  mFollowUnitObj;
        protected Vector3?   mFollowPos;

        private bool mInitPosition;
        private bool mLogicActive;
        private bool mViewUpdateActive;

        protected MapWidgetBase(HUDMapManager manager)
        {
            Manager = manager;
            WidgetID = manager.GetWidgetID();
        }

        public void LoadUnit<TData>(TData data, bool reload)
        {
            // On a reload, the previous data is unloaded before the new data is checked.
            if (reload)
                OnUnLoadUnit();
            if (this is IDataHolder<TData> holder)
            {
                // Input that fails validation returns before OnLoadUnit. After a reload this
                // leaves the widget unloaded.
                if (holder.ValidateInputData(data))
                    holder.AssignData(data);
                else
                    return;
            }
            OnLoadUnit();
            ResetFollow();
            UpdatePosition();
            foreach (var element in Elements)
            {
                element.ApplyLogicActive();
            }
            UpdateVisible();
        }

        /// <summary>
        /// An element's own FollowTrans wins over the widget's target. A fixed point is used only
        /// when no transform is found. Offsets are copied only when set to a non-default value.
        /// </summary>
        protected void ResetFollow()
        {
            foreach (var element in Elements)
            {
                var follow = FollowUnitPosition.Get(element.GameObject);
                if (element.offsetUI != default)
                    follow.offsetUI = element.offsetUI;
                if (element.offsetWorldUI != default)
                    follow.offsetWorldUI = element.offsetWorldUI;
                var followTransform = element.FollowTrans != null ? element.FollowTrans : mFollowUnitObj;
                follow.FollowTrans = followTransform;
                follow.followPos = followTransform != null ? null : mFollowPos;
            }
        }

        /// <summary>
        /// True if any element follows in world space. This changes which depth UpdatePosition uses
        /// for Distance.
        /// </summary>
        private bool IsWorldFollow()
        {
            bool worldFollow = false;
            foreach (var element in Elements)
            {
                if (FollowUnitPosition.Get(element.GameObject).followWorld)
                {
                    worldFollow = true;
                    break;
                }
            }
            return worldFollow;
        }

        protected virtual void OnLoadUnit()
        {
        }

        protected virtual void OnUnLoadUnit()
        {
        }

        /// <summary>
        /// mTime keeps the remainder after subtracting 1. For example, steps of 0.6 fire
        /// PerSecondUpdate on the first call, then when mTime reaches 1.2, and next when it reaches
        /// 1.4.
        /// </summary>
        public virtual void Update(float deltaTime)
        {
            UpdatePosition();
            mTime += deltaTime;
            if (mTime >= 1)
            {
                mTime -= 1;
                PerSecondUpdate();
            }
        }

        /// <summary>
        /// Returns the elements and the root to the pool. Destroyed does not, because it runs when
        /// the pool itself is about to be cleared.
        /// </summary>
        public void OnRelease()
        {
            OnUnLoadUnit();
            (this as IDataHolder)?.DropData();
            mFollowUnitObj = null;
            Manager.RefPoolManagers.Release(Elements);
            Manager.RefPoolManagers.ReleaseRoot(WidgetID);
            Elements.Clear();
        }

        public void Destroyed()
        {
            OnUnLoadUnit();
            (this as IDataHolder)?.DropData();
            mFollowUnitObj = null;
            Elements.Clear();
            OnDestroyed();
        }

        protected virtual void PerSecondUpdate()
        {
        }

        protected virtual void OnDestroyed()
        {
        }

        /// <summary>
        /// If the camera is missing or disabled, the method returns early and leaves visibility and
        /// Distance as they were.
        /// </summary>
        protected void UpdatePosition()
        {
            if (mFollowUnitObj == null && !mFollowPos.HasValue)
            {
                ViewUpdateActive = false;
                Distance = float.MaxValue;
                return;
            }

            var camera = FollowUnitPosition.ViewCamera;
            if (camera == null || !camera.enabled) return;
            var lookPos = mFollowUnitObj != null ? mFollowUnitObj.position : mFollowPos.GetValueOrDefault();
            var screenPos = camera.WorldToViewportPoint(lookPos);
            // Leaves a 10% margin around the viewport, so widgets near an edge stay visible.
            // Negative z means the target is behind the camera.
            if (screenPos.x is < -0.1f or > 1.1f || screenPos.y is < -0.1f or > 1.1f || screenPos.z < 0)
            {
                ViewUpdateActive = false;
                // Re-applies the follow binding the first time the target is found off screen. The
                // flag is never cleared, so this happens once per widget.
                if (!mInitPosition)
                {
                    ResetFollow();
                    mInitPosition = true;
                }
                
                Distance = float.MaxValue;
                return;
            }
            // World-following elements sort by the target's world z. Screen-following ones sort by
            // viewport z, which is the distance from the camera.
            Distance = IsWorldFollow() ? lookPos.z : screenPos.z;
            ViewUpdateActive = true;
        }

        public void SetSiblingIndex(int index)
        {
            Manager?.RefPoolManagers.SetChildIndex(WidgetID, index);
        }

        private void UpdateVisible()
        {
            // && binds before ||, so the debug flag shows the root regardless of both states.
            bool active = mViewUpdateActive && mLogicActive || HUDDebugConfig.debug_ShowAllUnit;
            Manager?.RefPoolManagers.SetRootVisible(WidgetID, active);
        }

        public void SetAlpha(float alphaFactor)
        {
            foreach (var element in Elements)
            {
                element.SetAlpha(alphaFactor);
            }
        }

        public void SetLayer(int layer)
        {
            Manager.RefPoolManagers.ChangeRoot(WidgetID, layer);
            foreach (var element in Elements)
            {
                element.SetLayer(layer);
            }
        }

        /// <summary>
        /// If the pool returns no element, nothing is added and the caller gets null. Otherwise the
        /// element joins Elements and is parented under the widget's root.
        /// </summary>
        protected T CreateElement<T>() where T : HUDUIElement
        {
            T element = Manager.RefPoolManagers.Get<T>();
            if (element == null)
                return null;
            var root = Manager.RefPoolManagers.GetRoot<T>(WidgetID);
            if (root != null)
            {
                element.SetParent(root);
                root.name = mRootName;
            }
            Elements.Add(element);
            return element;
        }
    }

    
    /// <summary>
    /// Sorts by Order, then OrderOffset, both ascending, then farther widgets first. Nearer widgets
    /// get higher sibling indices and are drawn on top in Unity UI.
    /// </summary>
    public class MapWidgetBaseCompare : IComparer<MapWidgetBase>
    {
        public static MapWidgetBaseCompare Default { get; } = new();

        public int Compare(MapWidgetBase x, MapWidgetBase y)
        {
            var orderX = (int)x.Order;
            var orderY = (int)y.Order;
            if (orderX != (int)y.Order) return orderX.CompareTo(orderY);
            if (x.OrderOffset != y.OrderOffset) return x.OrderOffset.CompareTo(y.OrderOffset);
            return y.Distance.CompareTo(x.Distance);
        }
    }

    public abstract class MapWidgetBase<TData> : MapWidgetBase, IDataHolder<TData>
    {
        protected MapWidgetBase(HUDMapManager manager) : base(manager)
        { }

        /// <summary>
        /// Explicit interface members store the value in Data, which only LoadUnit can assign
        /// through IDataHolder.
        /// </summary>
        bool IDataHolder.IsInputDataRequired => true;
        TData IDataHolder<TData>.Data { get => Data; set => Data = value; }

        protected TData Data { get; private set; }
    }

    public abstract class MapWidgetBase<TData, TElement> : MapWidgetBase<TData>
        where TElement : HUDUIElement
    {
        protected MapWidgetBase(HUDMapManager manager) : base(manager)
        {
            // Runs inside the base constructor chain, so the element exists before any derived
            // constructor body runs. It is null if the pool supplied none.
            Element = CreateElement<TElement>();
        }

        protected TElement Element { get; private set; }
    }

    public abstract class MapWidgetUnitBase : MapWidgetBase<Unit>
    {
        /// <summary>
        /// Looked up from the scene on every access rather than cached, so it is null once the unit
        /// or scene is gone, or when UnitID is 0 after an unload.
        /// </summary>
        protected Unit Master => UnitID <= 0 ? null : G.GetScene(SceneID, true)?.GetSystem<UnitSystem>()?.GetUnit( UnitID );
        protected long UnitID { get; private set; }
        public long SceneID { get; private set; }

        protected MapWidgetUnitBase(HUDMapManager manager) : base(manager) { }

        /// <summary>
        /// Sealed so the order is fixed: ids are copied first, listeners registered, the root
        /// named, the follow target bound, and only then OnShown runs. Subclasses extend this
        /// through OnShown.
        /// </summary>
        protected sealed override void OnLoadUnit()
        {
            UnitID = Data.ID;
            SceneID = Data.SceneID;
            RegisterListener();
            using var releaser = StringBuilderCache.Acquire(out var sb);
            sb.Append(CUnitType.TypeNameOf(Data.UnitType)).Append('_').Append(Data.ID);
            Name = sb.ToString();
            BindFollowObj();
            OnShown();
        }

        protected virtual void BindFollowObj()
        {
            // Keeps any transform already bound. OnUnLoadUnit does not clear mFollowUnitObj, so a
            // reload reuses it.
            if (mFollowUnitObj == null)
            {
                var go = Master?.GetComponent<DisplayComp>()?.BindPointData;
                if (go != null)
                    mFollowUnitObj = go.NameRoot;
            }
        }

        protected virtual void OnShown()
        {
        }

        protected override void OnUnLoadUnit()
        {
            UnitID = 0;
            SceneID = 0;
            UnRegisterListener();
            OnHidden();
            base.OnUnLoadUnit();
        }

        protected virtual void OnHidden()
        {
        }

        protected override void OnDestroyed()
        {
            UnRegisterListener();
            base.OnDestroyed();
        }

        /// <summary>
        /// Guards against registering or unregistering twice, because load, reload, unload and
        /// destroy all pass through these helpers.
        /// </summary>
        private bool mRegisterInited;
        
        private void RegisterListener()
        {
            if (mRegisterInited) return;
            RegisterEvent();
            mRegisterInited = true;
        }

        protected virtual void RegisterEvent()
        {
        }

        protected virtual void UnregisterEvent()
        {
        }

        private void UnRegisterListener()
        {
            if (!mRegisterInited) return;
            UnregisterEvent();
            mRegisterInited = false;
        }
    }

    public abstract class MapWidgetUnitBase<TElement> : MapWidgetUnitBase
        where TElement : HUDUIElement
    {
        protected MapWidgetUnitBase(HUDMapManager manager) : base(manager)
        {
            Element = CreateElement<TElement>();
        }

        protected TElement Element { get; private set; }
    }
}
