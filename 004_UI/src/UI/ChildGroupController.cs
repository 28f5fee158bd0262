/*
 * Keeps a cache of child GameObjects under gridRoot keyed by index, and grows, shows or hides them
 * to match a data count. OnInit runs from Awake in play mode. It caches the children already
 * present and takes the first one as prefab when none is set. RefreshChildCount clones the prefab
 * for missing indices and passes each child to the optional refresh handler, to refresh or release
 * it. Init subscribers see each child when it enters the cache, and late subscribers get the
 * existing ones replayed.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using EasyBuildSystem.Features.Scripts.Extensions;
using UnityEngine;
using UnityEngine.Assertions;

namespace UI
{
    /// <summary>
    /// 大量刷新子物体的组件
    /// </summary>
    public class ChildGroupController : MonoBehaviour, IChangeVisibilityListener
    {
        #region 参数

        /// <summary>
        /// Same value GetChildIndex returns for an object that isn't cached.
        /// </summary>
        public const int DEFAULT_INDEX = -1;

        [Tooltip("所有本预设下面的页签Grid")]
        public GameObject gridRoot;

        [Tooltip("生成子物体的预设")]
        public UnityEngine.Object prefabsBar;

        [Tooltip("子物体名字是否按索引标记"), HideInInspector]
        public bool dynamicName;

        /// <summary>
        /// When set, OnInit reads each child's index by parsing its name as an int and turns on
        /// dynamicName; a name that isn't a number makes int.Parse throw.
        /// </summary>
        [Tooltip("用子物体名字数字缓存索引"), HideInInspector]
        [SerializeField]
        private bool NameControllerIndex;
        /// <summary>
        /// Index to child object; keys can have gaps when indices come from names.
        /// </summary>
        private Dictionary<int, GameObject> mCacheChildGameObject = new Dictionary<int, GameObject>();
        private Action<int, GameObject> mOnInitEvent;

        /// <summary>
        /// At most one refresh handler, set by AddRefreshBarEvent; RefreshChildCount calls it for
        /// every child it shows or hides.
        /// </summary>
        private IChildRefresh mChildRefresh;
        private GameObject mCacheGameObject;
        private Transform mCacheTransform;
        private GameObjectCachePool mCachePool;
        protected bool bInit; // 是否已初始化init
        /// <summary>
        /// Number of children counted as in use, read by CurrentDataCount.
        /// </summary>
        private int mCacheDataCount; // 当前数据的数量

        #endregion

        #region unity 回调

        protected virtual void Awake()
        {
            // In edit mode Awake leaves the children alone.
            if (Application.isPlaying)
            {
                OnInit();
            }
        }

        public virtual void OnBecomeVisible()
        {
            // Visibility changes reuse the enable and disable hooks that subclasses override.
            OnEnable();
        }

        public virtual void OnBecomeInvisible()
        {
            OnDisable();
        }
        
        protected virtual void OnDisable()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDestroy()
        {
            mChildRefresh?.ReleaseAll();
            mOnInitEvent = null;
            mChildRefresh = null;
            mCacheChildGameObject.Clear();
            mCacheGameObject = null;
            mCacheTransform = null;
            mCacheDataCount = 0;
        }

        #endregion

        #region 初始化事件

        private void InvokeInitEvent(int index, GameObject obj)
        {
            // Overwrites any object cached at the same index before subscribers are told.
            mCacheChildGameObject[index] = obj;
            if (dynamicName)
            {
                obj.name = index.ToString();
            }

            mOnInitEvent?.Invoke(index, obj);
        }

        #endregion

        #region Init
        
        private void SetCurrentCount(int dataCount)
        {
            mCacheDataCount = dataCount;
        }

        protected virtual void OnInit()
        {
            if (bInit)
            {
                return;
            }

            // Without gridRoot the children are read from this object's own transform.
            if (gridRoot == null)
            {
                gridRoot = gameObject;
            }
            mCacheGameObject = gridRoot;
            mCacheTransform = gridRoot.transform;
            // Cleared here so that OnInit after a Reset rebuilds the cache from the transform's
            // current children.
            mCacheChildGameObject.Clear();
            if (NameControllerIndex)
            {
                dynamicName = true;
            }

            var childCount = mCacheTransform.childCount;
            if (childCount > 0)
            {
                var tempCount = 0;
                for (int i = 0; i < childCount; i++)
                {
                    var childObj = mCacheTransform.GetChild(i).gameObject;
                    tempCount += 1;
                    if (prefabsBar == null)
                    {
                        // The first child becomes the template for later clones when no prefab is
                        // set.
                        prefabsBar = childObj;
                    }

                    if (NameControllerIndex)
                    {
                        // Example: children named 3 and 7 are cached under keys 3 and 7, whatever
                        // their sibling order.
                        var index = int.Parse(childObj.name);
                        InvokeInitEvent(index, childObj);
                    }
                    else
                    {
                        InvokeInitEvent(i, childObj);
                    }
                }

                // Every child present counts as in use, active or not.
                SetCurrentCount(tempCount);
            }

            bInit = true;
        }
        
        #endregion

        public virtual void RefreshChildCount(int count)
        {
            OnInit();
            var cacheCount = mCacheChildGameObject.Count;
            // Loops up to the larger of the wanted and cached counts so surplus children get
            // hidden. Example: with 5 cached and count 3, children 0 to 2 are shown and refreshed,
            // 3 and 4 are hidden and released, and the count becomes 3.
            for (int i = 0, imax = Mathf.Max(count, cacheCount); i < imax; i++)
            {
                if (!mCacheChildGameObject.TryGetValue(i, out var childObj))
                {
                    if (prefabsBar == null)
                    {
                        // Without a prefab nothing can be created, so the loop stops and the
                        // stored count is capped at the cache size: 2 cached with count 4 gives 2.
                        break;
                    }

                    // New clones go through InvokeInitEvent, so init subscribers such as
                    // ButtonGroupController see them before the refresh below.
                    childObj = mCacheGameObject.AddChild(prefabsBar);
                    InvokeInitEvent(i, childObj);
                }

                if (i >= count)
                {
                    childObj.SetActive(false);
                    mChildRefresh?.Release(i, childObj);
                    continue;
                }

                childObj.SetActive(true);
                mChildRefresh?.Refresh(i, childObj);
            }

            SetCurrentCount(count < mCacheChildGameObject.Count ? count : mCacheChildGameObject.Count);
        }

        /// <summary>
        /// 获取index对应的gameObject
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public GameObject GetChildGameObject(int index)
        {
            // Returns null for an index not in the cache.
            return mCacheChildGameObject.GetValueOrDefault(index);
        }

        public T GetChildBindObject<T>(int index) where T : UIWidget
        {
            if (mCacheChildGameObject.TryGetValue(index, out var child))
            {
                // Null when no refresh handler is set.
                return mChildRefresh?.GetBindObject<T>(child);
            }

            return default;
        }

        public int CurrentDataCount()
        {
            return mCacheDataCount;
        }

        #region 多事件注册
        /// <summary>
        /// 子物体刷新事件
        /// </summary>
        public void AddInitItemEvent(Action<int, GameObject> callback)
        {
            if (callback == null)
            {
                return;
            }
            mOnInitEvent += callback;
            // Replays existing children so a late subscriber still sees them all. Keys may have
            // gaps.
            if (mCacheChildGameObject != null && mCacheChildGameObject.Count > 0)
            {
                // Iterates a copy, so a callback that changes the cache doesn't break the loop.
                foreach (var pair in new List<KeyValuePair<int, GameObject>>(mCacheChildGameObject))
                {
                    callback(pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// 给界面列表刷新时的事件 一次性注册
        /// </summary>
        public void AddRefreshBarEvent<T>(Action<int, T> callback) where T : UIWidget, new()
        {
            if (callback == null)
            {
                return;
            }
            // Only one handler type T is allowed: the first call creates it, later calls with the
            // same T add to it, and a different T is refused with an error log.
            if (mChildRefresh == null)
            {
                var childRefresh = new TabChildRefreshEvent<T>();
                childRefresh.AddEvent(callback);
                mChildRefresh = childRefresh;
                return;
            }
            if (mChildRefresh is TabChildRefreshEvent<T> childRefresh2)
            {
                childRefresh2.AddEvent(callback);
            }
            else
            {
                D.I?.Error("已经存在一个不同类型的刷新事件，不能重复添加");
            }
        } 

        #endregion

        public int GetChildIndex(GameObject obj)
        {
            // Linear search over the cache; returns -1, the DEFAULT_INDEX value, when obj isn't
            // cached.
            foreach (var pair in mCacheChildGameObject)
            {
                if (pair.Value == obj)
                {
                    return pair.Key;
                }
            }

            return -1;
        }

        #region 静态

        public static ChildGroupController Get(GameObject obj)
        {
            // GetComponent also finds subclasses such as ButtonGroupController; the base class is
            // added only when none is present.
            var controller = obj.GetComponent<ChildGroupController>();
            if (controller == null)
            {
                controller = obj.AddComponent<ChildGroupController>();
            }

            return controller;
        }

        #endregion

        #region 重写重置

        public virtual void Reset()
        {
            // The cache and refresh handler are kept; the next OnInit rebuilds the cache from the
            // current children and picks the prefab again, and init subscribers must be added
            // anew.
            bInit = false;
            mOnInitEvent = null;
            prefabsBar = null;
        }

        #endregion
    }
}
