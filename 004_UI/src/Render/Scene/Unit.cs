/*
 * A unit owns components keyed by type in insertion order and moves through a one-way state
 * machine: init, post-init, enter scene, exit scene, destroy. Each phase calls its component hook
 * in order, and exit and destroy run in reverse order. Components that join later are brought up
 * to the unit's current phase. A destroy requested mid-phase is deferred until that phase's final
 * state change fails, which then unwinds scene entry if needed and tears the unit down.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using GARBEZO;
using GARBEZO.Collections;

namespace Render.Scene
{
    public class Unit
    {
        public long ID { get; }
        public int Type { get; }

        public Scene BelongScene { get; init; }

        /// <summary>
        /// Entering components are added to this collection and leaving ones are removed. It is
        /// supplied at creation and only read internally.
        /// </summary>
        public GameCommon.IUpdatesCollection UpdatesCollection { private get; init; }

        public bool IsDestroyed => mState >= UnitState.Destroying;

        private readonly OrderedDictionary<Type, UnitComp> UnitComps = new();

        private UnitState mState;

        private CancellationTokenSource mCts;

        public Unit(long id, int type)
        {
            ID = id;
            Type = type;
        }

        private UnitData mUnitData;

        /// <summary>
        /// Only runs from NotInitialized. The data is kept so components added later can be
        /// initialized with it.
        /// </summary>
        internal void InitFromData(UnitData data)
        {
            if (!VerifyExchangeState(UnitState.NotInitialized, UnitState.Initializing, true))
            {
                return;
            }

            mUnitData = data;

            foreach (var (_, comp) in UnitComps)
            {
                comp.InitFromData(data);
            }

            VerifyExchangeState(UnitState.Initializing, UnitState.Initialized, true);
        }

        internal void PostInit()
        {
            if (!VerifyExchangeState(UnitState.Initialized, UnitState.PostInitializing, true))
            {
                return;
            }

            foreach (var (_, comp) in UnitComps)
            {
                comp.PostInit();
            }

            VerifyExchangeState(UnitState.PostInitializing, UnitState.PostInitialized, true);
        }

        /// <summary>
        /// Each component enters and joins the updates in order. The scene's units are notified
        /// only if no destroy interrupted this phase.
        /// </summary>
        internal void EnterScene()
        {
            if (!VerifyExchangeState(UnitState.PostInitialized, UnitState.EnteringScene, true))
            {
                return;
            }

            foreach (var (_, comp) in UnitComps)
            {
                comp.OnEnterScene();
                UpdatesCollection.Add(comp);
            }

            if (VerifyExchangeState(UnitState.EnteringScene, UnitState.EnteredScene, true))
            {
                BelongScene.OnUnitEnter(this);
            }
        }

        internal void ExitScene()
        {
            // Logging is off here, so calling ExitScene when the unit is not in the scene is a
            // quiet no-op.
            if (!VerifyExchangeState(UnitState.EnteredScene, UnitState.ExitingScene, false))
            {
                return;
            }

            ExitSceneImpl();

            if (VerifyExchangeState(UnitState.ExitingScene, UnitState.ExitedScene, true))
            {
                BelongScene.OnUnitExit(this);
            }
        }

        /// <summary>
        /// While any transitional phase is running, only the state is set to Destroying, and that
        /// phase's final check performs the teardown.
        /// </summary>
        internal void OnDestroy()
        {
            if (mState >= UnitState.Destroying)
            {
                D.I?.Error("unit can't be destroy twice");
                return;
            }

            var state = mState;
            mState = UnitState.Destroying;

            if (state == UnitState.Initializing
                || state == UnitState.PostInitializing
                || state == UnitState.EnteringScene
                || state == UnitState.ExitingScene)
            {
                D.I?.ErrorFormat("unit state is {0}, will delay destroy.", state);
                return;
            }

            DestroyImpl();
        }

        /// <summary>
        /// Returns the component registered under exact type T, so if a T already existed, the
        /// existing one comes back.
        /// </summary>
        public T AddComponent<T>() where T : UnitComp, new()
        {
            AddComponent(new T());
            return this.GetComponent<T>();
        }

        /// <summary>
        /// Refused once the unit has left the scene or started destroying, or for a component
        /// already owned elsewhere. A component added after Initialized gets InitFromData and
        /// PostInit at once, and one added while EnteredScene also enters and joins the updates.
        /// </summary>
        public bool AddComponent(UnitComp comp)
        {
            if (mState > UnitState.EnteredScene)
            {
                D.I?.Error("unit already not in scene");
                return false;
            }

            if (comp == null)
            {
                D.I?.Error("Unit:AddComponent(comp) comp is null.");
                return false;
            }

            if (comp.Master != null)
            {
                D.I?.Error("Unit:AddComponent(comp) comp.Master is not null.");
                return false;
            }

            var type = comp.GetType();

            if (UnitComps.ContainsKey(type))
            {
                D.I?.ErrorFormat("component {0} is already exists.", type.FullName);
                return false;
            }

            try
            {
                comp.Master = this;
                UnitComps.Add(type, comp);
                if (mState >= UnitState.Initialized)
                {
                    comp.InitFromData(mUnitData);
                    comp.PostInit();
                }

                if (mState == UnitState.EnteredScene)
                {
                    comp.OnEnterScene();
                    UpdatesCollection.Add(comp);
                }

                return true;
            }
            catch (Exception e)
            {
                D.I?.ErrorFormat("Unit:AddComponent({0}) occur error.\n{1}", type.FullName, e.Message);
                return false;
            }
        }

        public void RemoveComponent<T>() where T : UnitComp
        {
            var type = typeof(T);
            RemoveComponent(type);
        }

        public void RemoveComponent(Type type)
        {
            if (!UnitComps.TryGetValue(type, out var comp))
            {
                return;
            }

            // A component that had entered the scene is taken out of it and out of the updates
            // before it is destroyed.
            if (mState >= UnitState.EnteredScene)
            {
                comp.OnExitScene();
                UpdatesCollection.Remove(comp);
            }

            UnitComps.Remove(type);

            comp.OnDestroy();
        }

        /// <summary>
        /// Exact type match only. Use TryGetComponent for base types or interfaces.
        /// </summary>
        public T GetComponent<T>() where T : UnitComp
        {
            var type = typeof(T);
            UnitComps.TryGetValue(type, out var comp);
            return comp as T;
        }

        /// <summary>
        /// Finds the first component, in the order added, that is a T; T may be an interface.
        /// </summary>
        public bool TryGetComponent<T>(out T comp)
        {
            foreach (var (_, unitComp) in UnitComps)
            {
                if (unitComp is T found)
                {
                    comp = found;
                    return true;
                }
            }

            comp = default;
            return false;
        }

        /// <summary>
        /// Adds to results every component, in the order added, that is a T; T may be an interface.
        /// </summary>
        public void GetComponents<T>(System.Collections.Generic.List<T> results)
        {
            foreach (var (_, unitComp) in UnitComps)
            {
                if (unitComp is T found)
                {
                    results.Add(found);
                }
            }
        }

        public T GetSystem<T>() where T : SceneSystem
        {
            return BelongScene.GetSystem<T>();
        }

        /// <summary>
        /// Removal goes through the scene's UnitSystem by ID rather than tearing the unit down
        /// directly.
        /// </summary>
        public void DestroySelf()
        {
            this.GetSystem<UnitSystem>().DeleteUnit(ID);
        }

        /// <summary>
        /// 因为Unit会进行Activate Deactivate管理
        /// 所以请在EnterScene之后生成Token比较安全
        /// </summary>
        /// <returns></returns>
        public CancellationToken GetCancellationToken()
        {
            // The source is created lazily and cancelled when the unit is destroyed. After that, a
            // token from G is returned.
            if (mState < UnitState.Destroying)
            {
                mCts ??= new CancellationTokenSource();
                return mCts.Token;
            }

            D.I?.Error("unit was destroyed");

            return Logic.G.GetCancellationTokenOnPlayerDestroyed();
        }

        private enum UnitState
        {
            NotInitialized,
            Initializing,
            Initialized,
            PostInitializing,
            PostInitialized,
            EnteringScene,
            EnteredScene,
            ExitingScene,
            ExitedScene,
            Destroying,
            Destroyed,
        }

        private bool VerifyExchangeState(UnitState from, UnitState to, bool log = true,
            [CallerMemberName] string callerMemberName = null)
        {
            if (mState == from)
            {
                mState = to;
                return true;
            }

            if (log)
            {
                D.I?.ErrorFormat("{0} want to exchange state from {1} to {2}, but current state is {3}.",
                    callerMemberName,
                    from, to, mState);
            }

            // A failed final change while Destroying means destroy arrived mid-phase. If it
            // arrived during EnteringScene, the components had already entered and been added to
            // the updates, so they are first taken out in reverse order, then the unit is torn
            // down.
            if (mState == UnitState.Destroying)
            {
                if (from == UnitState.EnteringScene && to == UnitState.EnteredScene)
                {
                    ExitSceneImpl();
                }

                DestroyImpl();
            }

            return false;
        }

        private void ExitSceneImpl()
        {
            foreach (var (_, comp) in UnitComps.Reversed)
            {
                comp.OnExitScene();
                UpdatesCollection.Remove(comp);
            }
        }

        /// <summary>
        /// The token is cancelled before any component is torn down, and components are destroyed
        /// in reverse of the order they were added.
        /// </summary>
        private void DestroyImpl()
        {
            var cancellationTokenSource = mCts;
            if (cancellationTokenSource != null)
            {
                mCts = null;
                cancellationTokenSource.Cancel();
                cancellationTokenSource.Dispose();
            }

            foreach (var (_, comp) in UnitComps.Reversed)
            {
                comp.OnDestroy();
            }

            mState = UnitState.Destroyed;
        }
    }
}
