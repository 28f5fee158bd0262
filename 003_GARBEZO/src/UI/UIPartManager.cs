/*
 * Holds the UIParts of one UIBase and refuses a second add of a type it already holds. A part is
 * either added at once around an existing object or registered lazily with a mount transform, in
 * which case GetPart creates it and starts loading its asset on first request. Show and hide go
 * through DoShowAsync and DoHideAsync, which each take a fresh operation token, so a later request
 * cancels an earlier show that is still waiting for its load. A ShowPartsScope records the part
 * types shown inside it and, when disposed, hides all other parts. Focus changes, HideAll and
 * Destroy are forwarded to every part.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Cysharp.Threading.Tasks;
using GARBEZO;
using UnityEngine;

namespace UI
{
    public class UIPartManager
    {
        private readonly List<UIPart> Parts = new ();
        private readonly UIBase Master;
        /// <summary>
        /// Maps type to mount transform for lazy parts; entries stay after the part is created, so
        /// GetPart checks FindPart first.
        /// </summary>
        private Dictionary<Type, Transform> mLazyInfos;
        /// <summary>
        /// Types shown since BeginShowPartsScope, which EndShowPartsScope keeps visible.
        /// </summary>
        private HashSet<Type> mScopePartTypes;
        private bool mIsScopeBegun;
        
        public UIPartManager(UIBase master)
        {
            Master = master;
        }

        public bool AddPartLazy<T>(Transform mountTransform) where T : UIPart, new()
        {
            if (mountTransform == null)
            {
                D.I?.Error("parameter mountTransform is null", true);
                return false;
            }

            // The mount must be empty before the part's object is parented under it.
            if (mountTransform.childCount > 0)
            {
                D.I?.ErrorFormat("{0} already has child objects, cannot add lazy part {1}",
                    mountTransform.GetHierarchyPath(null), typeof(T).Name);
                return false;
            }

            // Checks both created parts and pending lazy entries, so a type cannot be added twice
            // by either route.
            if (FindPart<T>() != null || mLazyInfos?.ContainsKey(typeof(T)) == true)
            {
                D.I?.ErrorFormat("{0} already added", typeof(T).Name);
                return false;
            }
            
            mLazyInfos ??= new Dictionary<Type, Transform>();
            mLazyInfos.Add(typeof(T), mountTransform);
            return true;
        }

        public bool AddPartImmediately<T>(GameObject gameObject) where T : UIPart, new()
        {
            if (gameObject == null)
            {
                D.I?.Error("parameter gameObject is null", true);
                return false;
            }

            if (FindPart<T>() != null || mLazyInfos?.ContainsKey(typeof(T)) == true)
            {
                D.I?.ErrorFormat("{0} already added", typeof(T).Name);
                return false;
            }

            var part = new T();
            Parts.Add(part);
            // The part adopts the object and will not destroy it.
            part.AssignGameObject(gameObject);
            return true;
        }

        public T ShowPart<T>(UIData data) where T : UIPart, new()
        {
            // May create a lazy part and start its load, so the returned part can still be
            // Loading.
            var part = GetPart<T>();
            if (part != null)
            {
                if (mIsScopeBegun)
                {
                    mScopePartTypes.Add(typeof(T));
                }
                
                // Not awaited, so the part is returned before it is actually shown.
                DoShowAsync(part, data).Forget();
            }
            else
            {
                part = null;
                D.I?.ErrorFormat("{0} not exists, need add part before show", typeof(T).Name);
            }

            return part;
        }

        public ShowPartsScope BeginShowPartsScope()
        {
            if (mIsScopeBegun)
            {
                D.I?.Error("ShowPartScope is already Begun", true);
                // A default scope holds no manager, so disposing it does nothing and the open
                // scope continues.
                return default;
            }

            mScopePartTypes ??= new HashSet<Type>();
            mIsScopeBegun = true;
            return new ShowPartsScope(this);
        }
        
        public struct ShowPartsScope : IDisposable
        {
            private UIPartManager mManager;

            internal ShowPartsScope(UIPartManager manager)
            {
                mManager = manager;
            }

            public void Dispose()
            {
                var manager = mManager;
                if(manager == null)
                    return;

                // Cleared first so that a second Dispose does nothing.
                mManager = null;
                manager.EndShowPartsScope();
            }
        }
        
        private void EndShowPartsScope()
        {
            // When no part was shown inside the scope, none is hidden.
            if (mScopePartTypes is { Count: > 0 })
            {
                foreach (var part in Parts)
                {
                    var partType = part.GetType();
                    // Compares each part's exact runtime type with the T values that ShowPart
                    // recorded.
                    if (!mScopePartTypes.Contains(partType))
                    {
                        DoHideAsync(part, instant: false).Forget();
                    }
                }
                
                mScopePartTypes.Clear();
            }
            
            mIsScopeBegun = false;
        }

        public void HidePart<T>(bool instant) where T : UIPart
        {
            var part = FindPart<T>();
            if (part != null)
            {
                DoHideAsync(part, instant).Forget();
            }
        }

        public void HideAll(bool instant)
        {
            foreach (var part in Parts)
            {
                // A new token makes any DoShowAsync still waiting on this part's load skip its
                // show.
                part.RequestOperation();
                part.HideAsync(instant).Forget();
            }
        }

        public void GetFocus()
        {
            foreach (var part in Parts)
            {
                part.GetFocus();
            }
        }

        public void LostFocus()
        {
            foreach (var part in Parts)
            {
                part.LostFocus();
            }
        }

        public void Destroy()
        {
            foreach (var modules in Parts)
            {
                modules.RequestOperation();
                // The hide is started but not awaited, and Destroy runs right after and sets
                // Destroyed.
                modules.HideAsync(true).Forget();
                modules.Destroy();
            }
            
            Parts.Clear();
        }

        public T GetPart<T>() where T : UIPart, new()
        {
            var part = FindPart<T>();
            if (part != null)
            {
                return part;
            }

            var type = typeof(T);
            // Types never added by either route return null without an error.
            if (mLazyInfos == null || !mLazyInfos.TryGetValue(type, out var mountTransform))
            {
                return null;
            }

            if (mountTransform == null)
            {
                D.I?.ErrorFormat("{0}'s {1} is null", type.Name, nameof(mountTransform));
                return null;
            }

            string assetPath = null;
            // A UIPartConfig on the mount provides the path; the type's UINodeDescribeAttribute is
            // the fallback.
            if (mountTransform.TryGetComponent<UIPartConfig>(out var partConfig))
            {
                assetPath = partConfig.AssetPath;
            }
            
            if (string.IsNullOrEmpty(assetPath))
            {
                var nodeDesc = type.GetCustomAttribute<UINodeDescribeAttribute>();
                if (nodeDesc == null)
                {
                    D.I?.ErrorFormat("{0} not found {1}", type.Name, nameof(UINodeDescribeAttribute));
                    return null;
                }

                if (string.IsNullOrEmpty(nodeDesc.Path))
                {
                    D.I?.ErrorFormat("{0}'s assetPath is null or empty", type.Name);
                    return null;
                }

                assetPath = nodeDesc.Path;
            }
            
            part = new T();
            // Added before the load starts, so a second GetPart finds this part instead of
            // creating another.
            Parts.Add(part);
            part.LoadAsync(assetPath, mountTransform).Forget();
            return part;
        }

        private T FindPart<T>() where T : UIPart
        {
            foreach (var part in Parts)
            {
                // Also matches subclasses of T, returning the first match in insertion order.
                if (part is T instance)
                {
                    return instance;
                }
            }

            return null;
        }

        private async UniTaskVoid DoShowAsync<T>(T part, UIData data) where T : UIPart
        {
            // Taken before the wait, so any later show, hide or HideAll on this part makes the
            // check below fail.
            var operateToken = part.RequestOperation();
            if (part.State == UIState.Loading)
            {
                while (part.State == UIState.Loading)
                {
                    await UniTask.NextFrame();
                }
            }
            
            if (part.IsLoaded && part.CheckOperation(operateToken))
            {
                part.Show(data);
                // A part shown while its master has no focus moves straight to the lost-focus
                // state.
                if (!Master.HasFocus)
                {
                    part.LostFocus();
                }
            }
        }

        private async UniTaskVoid DoHideAsync<T>(T part, bool instant) where T : UIPart
        {
            // This also invalidates any DoShowAsync for this part that is still pending.
            part.RequestOperation();
            await part.HideAsync(instant);
        }
    }
}
