/*
 * Forwards this GameObject's Unity lifecycle messages (enable, start, disable, destroy) to one
 * settable Action each. The properties are write-only, and all four setters go through
 * SetCallback. SetCallback stores the delegate. When CheckCallbackOverride is on, it first reports
 * any replacement of a different non-null callback, using the object's hierarchy path and a
 * readable description of both delegates. Each lifecycle method invokes its stored callback only
 * if one is set.
 */
using System.Reflection;
using GameCommon.Pool;
using GARBEZO;
using UnityEngine;

namespace GARBEZO
{
    [DisallowMultipleComponent]
    public class BehaviorEventNotifier : MonoBehaviour
    {
        /// <summary>
        /// Only checked at assignment time, so it must be true before a callback is replaced for
        /// that replacement to be reported.
        /// </summary>
        public bool CheckCallbackOverride { get; set; }
        
        private System.Action mEnableCallback;
        public System.Action EnableCallback
        {
            set { SetCallback(ref mEnableCallback, value); }
        }
        
        private System.Action mStartCallback;
        public System.Action StartCallback
        {
            set { SetCallback(ref mStartCallback, value); }
        }
        
        private System.Action mDisableCallback;
        public System.Action DisableCallback
        {
            set { SetCallback(ref mDisableCallback, value); }
        }
        
        private System.Action mDestroyCallback;
        public System.Action DestroyCallback
        {
            set { SetCallback(ref mDestroyCallback, value); }
        }

        
        /// <summary>
        /// Delegate inequality compares target and method, so a new delegate wrapping the same
        /// instance method is not reported. The first assignment, where the current value is null,
        /// is not reported either. Assigning null over an existing callback is reported, with
        /// "null" as the new callback.
        /// </summary>
        private void SetCallback(ref System.Action currentCallback, System.Action newCallback)
        {
            if (CheckCallbackOverride && currentCallback != null && currentCallback != newCallback)
            {
                string currentCallbackPath = GetCallbackTargetInfo(currentCallback);
                string newCallbackPath = GetCallbackTargetInfo(newCallback);
                string goPath = transform.GetHierarchyPath(null);
                // The pooled dictionary is held by the using declaration until the method ends, so
                // it stays valid through both reporting calls.
                using var _ = DictionaryPool<string, string>.Get(out var extraParams);
                extraParams["gameObjectPath"] = goPath;
                extraParams["currentCallback"] = currentCallbackPath;
                extraParams["newCallback"] = newCallbackPath;
                // The trace key embeds both callback descriptions, so each distinct pair of old
                // and new callbacks yields its own key.
                TraceExceptionUtils.TraceWithCaptureStacktrace($"BehaviorEventNotifier_CallbackOverride_{currentCallbackPath}_{newCallbackPath}", false, 10, extraParams);
                D.I?.ErrorFormat("Callback override, go_path: {0}, current_callback: {1}, new_callback: {2}", goPath, currentCallbackPath, newCallbackPath);
            }
				
            // The assignment runs whether or not a replacement was reported; reporting never
            // blocks the change.
            currentCallback = newCallback;
				
        }
        
        private void OnEnable ()
        {
            mEnableCallback?.Invoke();
        }

        private void Start()
        {
            mStartCallback?.Invoke();
        }

        private void OnDisable ()
        {
            mDisableCallback?.Invoke();
        }
        
        private void OnDestroy ()
        {
            mDestroyCallback?.Invoke();
        }

        /// <summary>
        /// Builds "TypeName.MethodName" from the delegate, with a "static." prefix and the
        /// declaring type when there is no target. For a multicast delegate, Target and Method
        /// describe its last entry.
        /// </summary>
        private static string GetCallbackTargetInfo(System.Action callback)
        {
            if (callback == null)
            {
                return "null";
            }

            object target = callback.Target;
            MethodInfo method = callback.Method;

            if (target == null)
            {
                return "static." + method.DeclaringType?.Name + "." + method.Name;
            }

            return target.GetType().Name + "." + method.Name;
        }
    }
}
