/*
 * Shows a bubble tip that lists two reward sets for one route level: the first-clear rewards and
 * the raid rewards. OnLoad resolves the bubble, the two child groups and the touch listener, then
 * binds each group's item callback to its own backing list. Each time the window is shown,
 * RefreshView rebuilds both lists from the level config, resizes the groups to match and positions
 * the bubble against the anchor passed in the window data. Touching the Touch node closes the
 * window.
 */
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;

namespace UI
{
    [Identifier(841561760)]
    [UIDescribe("Assets/Res/UI/Prefab/Route/UIRouteLevelItemTips.prefab", nameof(UILayer.Window),
        Label = UILabel.ALabel)]
    public class UIRouteLevelItemTips : UIBase<UIRouteLevelItemTipsData>
    {
        /// <summary>
        /// Backing lists for the two child groups. They are rebuilt on every show and read by index
        /// in the bind callbacks, so their counts must match what RefreshChildCount was given.
        /// </summary>
        private List<EndowItemData> mFirstEndowItems = new List<EndowItemData>();
        private List<EndowItemData> mRaidEndowItems = new List<EndowItemData>();

        #region UINodeDeclaration

        #region ComponentVarDeclaration

        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
        protected ChildGroupController mChildGroupFirstReward;

        protected ChildGroupController mChildGroupRaidReward;



        #endregion // ComponentVarDeclaration

        #region CachedGameObjectVarDeclaration
        #endregion // CachedGameObjectVarDeclaration

        #region EventListenerVarDeclaration

        protected GameObject mBtnTouch;
        
        private void OnAutoLoad()
        {
            mAutoFollowBubbleTipRoot = GameObject.GetComponent<AutoFollowBubbleTip>("Touch/UIBubbleTipUnit/Root");
            mChildGroupFirstReward = GameObject.GetComponent<ChildGroupController>("Touch/UIBubbleTipUnit/Root/FirstReward/viewport/ItemList");
            mChildGroupRaidReward = GameObject.GetComponent<ChildGroupController>("Touch/UIBubbleTipUnit/Root/RaidReward/viewport/ItemList");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Touch", OnBtnTouchTrigger, out mBtnTouch);
        }

        #endregion // EventListenerVarDeclaration

        #endregion // UINodeDeclaration

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Bound once at load; each group calls its callback with an index into its own list.
            mChildGroupFirstReward.AddRefreshBarEvent<UIItemTemplate>(BindFirstItemData);
            mChildGroupRaidReward.AddRefreshBarEvent<UIItemTemplate>(BindRaidItemData);
        }

        protected override void OnShown()
        {
            base.OnShown();

            RefreshView();
        }

        private void RefreshView()
        {
            // Cleared before the lookup so that a missing level config leaves both groups empty
            // instead of showing the previous level's items.
            mFirstEndowItems.Clear();
            mRaidEndowItems.Clear();

            int cfgId = RouteUtils.GetRouteLevelCfgId(Data.routeCfgID, Data.level);
            var routeLevelCfg = CRouteLevels.I(cfgId);
            if (routeLevelCfg != null)
            {
                var firstEndowItems = EndowHelper.GetPreviewEndowItems(routeLevelCfg.FirstReward, false);
                mFirstEndowItems.AddRange(firstEndowItems);
                // Raid rewards are item id to count pairs and are all treated as plain items; a
                // pair (id, 5) becomes one entry with num 5.
                foreach (var raidRewardItem in routeLevelCfg.RaidRewardItems)
                {
                    var itemID = raidRewardItem.Key;
                    mRaidEndowItems.Add(new EndowItemData
                    {
                        itemID = itemID,
                        num = raidRewardItem.Value,
                        itemType = (int)EndowItemType.ITEMTYPE_ITEM,
                    });
                }
            }

            // Counts are set after both lists are filled so the bind callbacks read the new
            // entries.
            mChildGroupFirstReward.RefreshChildCount(mFirstEndowItems.Count);
            mChildGroupRaidReward.RefreshChildCount(mRaidEndowItems.Count);
            // Positioning runs asynchronously and is not awaited; Forget lets RefreshView return
            // at once.
            mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.pos, Data.rectTransform, Data.arrowDir).Forget();
        }

        private void BindFirstItemData(int index, UIItemTemplate model)
        {
            model.Refresh(mFirstEndowItems[index]);
        }

        private void BindRaidItemData(int index, UIItemTemplate model)
        {
            model.Refresh(mRaidEndowItems[index]);
        }

        private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
