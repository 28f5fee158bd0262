/*
 * Shows a grid of emoji reactions with their counts, one child unit per emoji id, and passes
 * clicks outward as the emoji id plus the clicked object. OnLoad must run first, since it resolves
 * the grid, child group and prefab references that Refresh uses. Refresh shows the widget and
 * hides it again when there is nothing to show. Otherwise it sets the grid's column limit, sizes
 * the child group, then binds each child to one dictionary entry. Set ChatMaxLayout before
 * Refresh, because the column limit is read from it during that call.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using GARBEZO;

namespace UI
{
    /// <summary> 表情回应UI组件 </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Chat/UIContentEmojyReply.prefab")]
    public class UIContentEmojyReply : UIWidget
    {
        /// <summary>
        /// Outer click handler; it receives the emoji id taken from the clicked unit's SmileyId,
        /// not the unit itself.
        /// </summary>
        public Action<int, GameObject> mOnClickSmileyUnit;
        GameObject mGoUIContentReplySmileyUnit;
        ChildGroupController mChildGroupControllerRoot;
        GridLayoutGroup mGridLayoutGroupRoot;

        protected override void OnLoad()
        {
            OnAutoLoad();

            mChildGroupControllerRoot.AddRefreshBarEvent<UIContentReplySmileyUnit>(RefreshBar);
        }
        void RefreshBar(int arg1, UIContentReplySmileyUnit arg2)
        {
            
        }
        public void Refresh(Dictionary<int, int> smileyCount)
        {
            // Shown before the empty check so that a non-empty refresh makes visible a widget that
            // an earlier empty call hid.
            Show();

            if (smileyCount == null || smileyCount.Count == 0)
            {
                Hide();
                return;
            }
            
            // The column limit is set before the children are created so the grid lays them out
            // with the new constraint.
            UpdateGridLayoutGroup(smileyCount.Count);
            
            mChildGroupControllerRoot.RefreshChildCount(smileyCount.Count);

            // The keys are copied into a list so that index i selects a key. Child order therefore
            // follows the dictionary's enumeration order.
            List<int> smileyIds = new List<int>(smileyCount.Keys);
            for (int i = 0; i < smileyCount.Count; i++)
            {
                UIContentReplySmileyUnit replySmileyUnit = mChildGroupControllerRoot.GetChildBindObject<UIContentReplySmileyUnit>(i);
                if (replySmileyUnit != null)
                {
                    // Reassigned on every refresh so reused child units keep reporting to this
                    // widget.
                    replySmileyUnit.mOnClickSmileyUnit = OnClickSmileyUnit;
                    int streamerID = smileyIds[i];
                    replySmileyUnit.Refresh(streamerID, smileyCount[streamerID]);
                }
            }
        }

        void OnClickSmileyUnit(UIContentReplySmileyUnit unit, GameObject clickObj)
        {
            mOnClickSmileyUnit?.Invoke(unit.SmileyId, clickObj);
        }

        #region 布局适配
        public UIChatMaxLayout ChatMaxLayout { get; set; }
        /// <summary>
        /// Limits columns to what fits in ChatMaxLayout's width, or to the child count if that is
        /// smaller. With no ChatMaxLayout, or a width that is not positive, the grid goes back to
        /// Flexible.
        /// </summary>
        void UpdateGridLayoutGroup(int childCount)
        {
            if (mGridLayoutGroupRoot == null)
            {
                return;
            }

            if (ChatMaxLayout != null)
            {
                // 获取可用宽度
                float availableWidth = ChatMaxLayout.MaxWidth > 0 ? ChatMaxLayout.MaxWidth : ((RectTransform)ChatMaxLayout.transform).rect.width;
                // MaxWidth is used when positive, else the layout's rect width; both can still be
                // zero before layout has run.
                if (availableWidth > 0)
                {
                    // 根据可用宽度、单元格宽度和间距计算一行最多能放几个
                    float cellWidth = mGridLayoutGroupRoot.cellSize.x;
                    float spacing = mGridLayoutGroupRoot.spacing.x;
                    // Example: width 400, cell 80, spacing 20 gives floor(400 / 100) = 4 columns,
                    // so 6 children make rows of 4 and 2, while 3 children give 3 columns.
                    int maxColumns = Mathf.FloorToInt(availableWidth / (cellWidth + spacing));

                    // 设置网格约束为固定列数
                    mGridLayoutGroupRoot.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                    mGridLayoutGroupRoot.constraintCount = Mathf.Min(childCount, maxColumns);
                    return;
                }
            }

            // 如果没有设置 ChatMaxLayout 或宽度无效，则恢复为默认的自动排布
            mGridLayoutGroupRoot.constraint = GridLayoutGroup.Constraint.Flexible;
        }
        #endregion

        public UIContentEmojyReply()
        {
        }

        public UIContentEmojyReply(GameObject go)
        {
            base.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoUIContentReplySmileyUnit = mGo.FindByFullPath("Root/UIContentReplySmileyUnit");
            mChildGroupControllerRoot = mGo.GetComponent<ChildGroupController>("Root");
            mGridLayoutGroupRoot = mGo.GetComponent<GridLayoutGroup>("Root");
        }
    }
}
