/*
 * Lays out the cells of a scroll list along its scroll axis and stacks the overflow at the ends.
 * When all cells fit, they sit in a plain row. Otherwise, cells before the scroll position pile up
 * at the near edge, cells past the visible window pile up at the far edge, and the window in
 * between keeps full spacing. Children are tracked by index: they are either found under Content
 * in OnInit or created from cellPrefab in RefreshChildCount, and each one goes through
 * InvokeInitEvent and the optional IChildRefresh binder.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using EasyBuildSystem.Features.Scripts.Extensions;
using UnityEngine;
using GameCommon;
using Game.Extensions;

namespace UI
{
    //滑动列表，子物体属性：锚点水平、垂直都是中间. 
    public class SlideStackComp : StackScroller
    {
        public GameObject cellPrefab;
        public float spacing = 10;
        public float offsetSpacing = 15;
        // 子物体名字标记
        [Tooltip("子物体名字是否按索引标记")]
        public bool dynamicName = true;

        private IChildRefresh mChildRefresh;

        /// <summary>
        /// The extent of cellPrefab along the scroll axis, read again on each use. cellPrefab must
        /// be set before OnInit or any layout.
        /// </summary>
        private float CellSize
        {
            get
            {
                if (ScrollDirection == ScrollDirection.Horizontal)
                    return cellPrefab.GetComponent<RectTransform>().rect.width;
                return cellPrefab.GetComponent<RectTransform>().rect.height;
            }
        }

        protected virtual void Awake()
        {
        }

        /// <summary>
        /// Raised after every layout pass, with the scroll position that was used.
        /// </summary>
        public event Action<float> OnUpdateCellPosition;

        List<GameObject> cellList = new List<GameObject>();

        private bool bInit = false;

        private Action<int, GameObject> mOnInitEvent;

        //展示数据
        private int mCacheDataCount;

        //缓存子物体引用
        private Dictionary<int, GameObject> mCacheChildGameObject = new Dictionary<int, GameObject>();

        //缓存子物体名字
        private Dictionary<int, string> mCacheChildName = new Dictionary<int, string>();

        void Start()
        {
            OnInit();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            mChildRefresh?.ReleaseAll();
            mOnInitEvent = null;
            mChildRefresh = null;
            mCacheChildGameObject.Clear();
            mCacheChildName?.Clear();
            mCacheDataCount = 0;
        }

        protected virtual void OnInit()
        {
            // bInit makes this run once, whether it is first reached from Start or from
            // RefreshChildCount.
            if (bInit) return;
            if (Viewport == null)
                D.I?.Error("viewport can not be null!!!", true);

            if (Content == null)
                D.I?.Error("content can not be null!!!", true);

            // Existing children of Content are registered as indices 0 upward in sibling order.
            for (int i = 0; i < Content.childCount; i++)
            {
                GameObject cell = Content.GetChild(i).gameObject;
                InvokeInitEvent(i, cell);
            }

            // Four offsetSpacing steps are set aside for the stacked edges. For ViewportSize 500,
            // offsetSpacing 15, CellSize 100 and spacing 10: (500 - 60) / 110 truncates to 4
            // visible cells.
            maxVisibleCellCount = (int)((ViewportSize - (offsetSpacing * 4)) / (CellSize + spacing));
            D.I?.Info(
                $"SlideStackComp maxVisibleCellCount:{maxVisibleCellCount} CellSize:{CellSize} ViewportSize:{ViewportSize} Path:{gameObject.transform.GetScenePath()}");
            // From here on, every scroll change lays the cells out again.
            OnValueChanged = UpdateCellPosition;
            UpdateCellPosition(Position);
            bInit = true;
        }

        public void AddInitItemEvent(Action<int, GameObject> callback)
        {
            if (callback == null)
                return;
            mOnInitEvent += callback;
            // The replay goes through InvokeInitEvent, so every callback added so far runs again
            // for each cached child, keyed 0 to Count - 1, and dynamic names are assigned again.
            if (mCacheChildGameObject != null && mCacheChildGameObject.Count > 0)
            {
                for (int i = 0; i < mCacheChildGameObject.Count; i++)
                {
                    InvokeInitEvent(i, mCacheChildGameObject[i]);
                }
            }
        }

        public void AddRefreshBarEvent<T>(Action<int, T> callback) where T : UIWidget, new()
        {
            if (callback == null)
                return;
            // Replaces any earlier binder; only one IChildRefresh is kept.
            var e = new TabChildRefreshEvent<T>();
            e.AddEvent(callback);
            mChildRefresh = e;
        }

        /// <summary>
        /// 设置展示数据，注意顺序 OnInit-> RefreshChildCount
        /// </summary>
        /// <param name="count"></param>
        public void RefreshChildCount(int count)
        {
            ResetPosition();
            OnInit();
            totalCount = count;
            mCacheDataCount = count;
            // cellList is rebuilt in index order so that UpdateCellPosition can read cellList[i]
            // as the cell for data index i.
            cellList.Clear();
            var cacheCount = mCacheChildGameObject.Count;
            var maxCount = Mathf.Max(count, cacheCount);
            // Walks the larger of the new count and the number of cached children. With 3 cached
            // and count 5, indices 3 and 4 are created from cellPrefab. With count 2, index 2 is
            // kept but hidden and released.
            for (int i = 0; i < maxCount; i++)
            {
                if (!mCacheChildGameObject.TryGetValue(i, out var child))
                {
                    // Without a prefab no new cells can be made, so the list stops at the cached
                    // ones.
                    if (cellPrefab == null)
                        break;
                    child = Content.gameObject.AddChild(cellPrefab);
                    InvokeInitEvent(i, child);
                }

                cellList.Add(child);
                if (i >= count)
                {
                    child.SetActive(false);
                    mChildRefresh?.Release(i, child);
                    continue;
                }

                child.SetActive(true);
                mChildRefresh?.Refresh(i, child);
            }

            UpdateCellPosition(Position);
        }

        /// <summary>
        /// 获取子物体渲染数据
        /// </summary>
        /// <param name="index"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetChildBindObject<T>(int index) where T : UIWidget
        {
            // Returns null when the index was never registered or when no binder is set.
            if (!mCacheChildGameObject.TryGetValue(index, out var child))
                return null;
            if (mChildRefresh == null)
                return null;
            return mChildRefresh.GetBindObject<T>(child);
        }

        public int CurrentDataCount()
        {
            // The count last passed to RefreshChildCount; OnDestroy resets it to 0.
            return mCacheDataCount;
        }

        //按滑动值排序，实现滑动效果
        private Vector3 mTempPos = Vector3.zero;

        private void UpdateCellPosition(float position)
        {
            UpdateCellPosition(position, false);
        }
        
        private void UpdateCellPosition(float position, bool forceRefresh)
        {
            // Slide mode is used only when there are more cells than maxVisibleCellCount.
            bool useSlideMode = totalCount > maxVisibleCellCount;
            // A negative ScrollSensitivity mirrors every position onto the negative axis.
            int dir = ScrollSensitivity < 0 ? -1 : 1;
            for (int i = 0; i < totalCount; i++)
            {
                mTempPos.x = 0;
                mTempPos.y = 0;
                mTempPos.z = 0;
                GameObject cell = cellList[i];
                // In the plain row, each cell is centred at CellSize/2 + i*(CellSize + spacing).
                // For example, with CellSize 100 and spacing 10, i = 2 gives 50 + 2*110 = 270.
                if (!useSlideMode)
                {
                    if (ScrollDirection == ScrollDirection.Horizontal)
                        mTempPos.x = (CellSize / 2f + ((CellSize + spacing) * i)) * dir;
                    else
                        mTempPos.y = (CellSize / 2f + ((CellSize + spacing) * i)) * dir;
                    cell.transform.localPosition = mTempPos;
                }
                else
                {
                    // position is compared with integer indices, so it acts as the index of the
                    // first fully spaced cell. Cells before it stack at the near edge: index 0 at
                    // CellSize/2, index 1 one offsetSpacing further, and all later ones two steps
                    // further, e.g. 50, 65, 80.
                    if (i < position)
                    {
                        var t = i < 2 ? i : 2;
                        if (ScrollDirection == ScrollDirection.Horizontal)
                            mTempPos.x = (CellSize / 2f + (offsetSpacing * t)) * dir;
                        else
                            mTempPos.y = (CellSize / 2f + (offsetSpacing * t)) * dir;
                    }
                    else if (i > position + maxVisibleCellCount - 1)
                    {
                        // Cells past the window stack at the far edge, behind the others. The last
                        // cell gets t = 0 and the one before it t = 1. With totalCount 10,
                        // maxVisibleCellCount 4, CellSize 100, spacing 10 and offsetSpacing 15,
                        // cell 9 sits at 440, cell 8 at 425, and the rest at 410.
                        var t = (i > totalCount - 3) ? totalCount - i - 1 : 2;
                        cell.transform.SetAsFirstSibling();
                        if (ScrollDirection == ScrollDirection.Horizontal)
                            mTempPos.x = (CellSize / 2f + (offsetSpacing * (4 - t)) +
                                          (CellSize + spacing) * (maxVisibleCellCount - 1)) * dir;
                        else
                            mTempPos.y = (CellSize / 2f + (offsetSpacing * (4 - t)) +
                                          (CellSize + spacing) * (maxVisibleCellCount - 1)) * dir;
                    }
                    else
                    {
                        // Window cells move to the end of the sibling order so they draw over the
                        // stacked ones. At i = position the centre is CellSize/2 +
                        // 2*offsetSpacing, the same slot as the deepest near-edge stack.
                        cell.transform.SetAsLastSibling();
                        if (ScrollDirection == ScrollDirection.Horizontal)
                            mTempPos.x =
                                (CellSize / 2f + (offsetSpacing * 2) + (CellSize + spacing) * (i - position)) * dir;
                        else
                            mTempPos.y =
                                (CellSize / 2f + (offsetSpacing * 2) + (CellSize + spacing) * (i - position)) * dir;
                    }

                    cell.transform.localPosition = mTempPos;
                }
            }

            OnUpdateCellPosition?.Invoke(position);
        }

        private void InvokeInitEvent(int index, GameObject obj)
        {
            // Caches the object by index, overwriting any earlier object at that index.
            mCacheChildGameObject[index] = obj;
            mCacheChildName ??= new Dictionary<int, string>();
            if (dynamicName)
            {
                mCacheChildName[index] = (index + 1).ToString();
                // Names are 1-based: index 0 becomes "1".
                obj.name = (index + 1).ToString();
            }
            else
            {
                mCacheChildName[index] = obj.name;
            }
            mOnInitEvent?.Invoke(index, obj);
        }
    }
}
