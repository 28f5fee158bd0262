/*
 * Gives small UI pieces bound to an existing GameObject a state machine of Inited, Shown, Hidden
 * and Destroyed. Setting GameObject runs OnLoad, marks the widget Inited and points a
 * BehaviorEventNotifier's DestroyCallback on the object at DestroyGuard. Show and Hide pair
 * RegisterEvent with UnregisterEvent and OnShow with OnHide, and toggle the object's active state.
 * Destroy runs the hide hooks when needed, destroys nested widgets and calls OnDestroyed once.
 * DestroyGuard reports a widget whose callback fires while it is shown or while it still has
 * events registered, then destroys the widget if that has not happened yet.
 */
using System.Reflection;
using GameEvent;
using GARBEZO;
using UnityEngine;
using GameCommon.Pool;

namespace UI
{
    public abstract class UIWidget
    {
        protected GameObject mGo;
        private State mState;
        private UIWidgetContainer mWidgetContainer;

        public GameObject GameObject
        {
            get => mGo;
            // Init-only, so the object can be set only during construction or in an object
            // initializer.
            init
            {
                mGo = value;
                OnLoad();
                mState = State.Inited;
                GARBEZO.Common.CheckAddComponent<BehaviorEventNotifier>(mGo).DestroyCallback = DestroyGuard;
            }
        }

        protected UIWidget()
        {
        }

        /// <summary>
        /// For widgets that hand their object to the base, the same as setting GameObject.
        /// </summary>
        protected UIWidget(GameObject go)
        {
            GameObject = go;
        }

        public bool IsActive => mState == State.Shown;
        
        protected enum State
        {
            None,
            Inited,
            Shown,
            Hidden,
            Destroyed,
        }

        public void Show()
        {
            var state = mState;
            // State is set before the hooks run, so IsActive is already true inside OnShow.
            mState = State.Shown;
            
            // 之前显示则需要隐藏再显示
            if (state == State.Shown)
            {
                UnregisterEvent();
                OnHide();
            }
            
            RegisterEvent();
            // The object is activated only on the first show; showing again just reruns the hooks.
            if (state != State.Shown)
            {
                mGo.TrySetActive(true);
            }
            
            OnShow();
        }

        public void Hide()
        {
            if (mState == State.Shown)
            {
                mState = State.Hidden;
                UnregisterEvent();
                mWidgetContainer?.HideAll();
                mGo.TrySetActive(false);
                OnHide();
            }
            else
            {
                // A widget that was never shown is still deactivated, but no hooks run.
                mGo.TrySetActive(false);
            }
        }

        private bool IsMethodOverridden(string methodName)
        {
            // Finds the most-derived non-public instance method and compares its declaring type
            // with that of its base definition; if no method is found, both sides are null and it
            // reads as not overridden.
            var method = GetType().GetMethod(methodName,
                BindingFlags.NonPublic | BindingFlags.Instance);
            var baseMethod = method?.GetBaseDefinition();
            
            return method?.DeclaringType != baseMethod?.DeclaringType;
        }

        public void Destroy()
        {
            if (mState < State.Destroyed)
            {
                var curState = mState;
                // Set before the hooks, so a call that re-enters during them sees Destroyed and
                // goes no further.
                mState = State.Destroyed;

                // widget隐藏前没有注销事件,框架将隐藏调用
                if (curState == State.Shown)
                {
                    UnregisterEvent();
                    OnHide();
                }
                
                mWidgetContainer?.DestroyAll();
                OnDestroyed();
            }
            else
            {
                D.I?.WarnFormat("Destroy: {0} is already destroyed", GetType());
            }
        }

        private void DestroyGuard()
        {
            if (IsActive)
            {
                // Only widgets that override OnShow or RegisterEvent are reported, since the base
                // versions are empty.
                if (IsMethodOverridden("OnShow") || IsMethodOverridden("RegisterEvent"))
                {
                    var name = GetType().FullName;
                    var hierarchyPath = mGo.transform.GetHierarchyPath<Canvas>();
                    
                    // The pooled dictionary goes back to the pool when this using scope ends.
                    using var _ = DictionaryPool<string, string>.Get(out var paramNames);
                    paramNames["hierarchy"] = hierarchyPath;
                    TraceExceptionUtils.TraceWithCaptureStacktrace(
                        "UIWidget_Destroy_Active_".Append(name),
                        false, 10, paramNames);
                    D.I?.ErrorFormat(
                        "UIWidget Destroy Guard: {0} with hierarchy path {1} is active when destroyed",
                        name, hierarchyPath);
                }
            }
            else if (EventMgr.I.HasRegisteredEvent(this))
            {
                // Widgets that are not shown are still checked for leftover event registrations.
                var name = GetType().FullName;
                var hierarchyPath = mGo.transform.GetHierarchyPath<Canvas>();
                
                using var _ = DictionaryPool<string, string>.Get(out var paramNames);
                paramNames["hierarchy"] = hierarchyPath;
                TraceExceptionUtils.TraceWithCaptureStacktrace(
                    "UIWidget_Destroy_".Append(name),
                    false, 10, paramNames);
                D.I?.ErrorFormat(
                    "UIWidget Destroy Guard: {0} with hierarchy path {1} still has registered events when destroyed",
                    name, hierarchyPath);
            }
            
            // Runs the cleanup when the callback fires before Destroy was called; an already
            // destroyed widget is skipped, which avoids the warning in Destroy.
            if (mState < State.Destroyed)
            {
                Destroy();
            }
        }

        protected virtual void OnShow() { }
        
        protected virtual void OnHide() { }

        protected virtual void RegisterEvent() { }

        protected virtual void UnregisterEvent() { }

        protected virtual void OnDestroyed() { }

        protected State GetState() => mState;

        protected UIWidgetContainer WidgetContainer
            => mWidgetContainer ??= new UIWidgetContainer();

        #region Load
        protected abstract void OnLoad();
        #endregion

    }
}
