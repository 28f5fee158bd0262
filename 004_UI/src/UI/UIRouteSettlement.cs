/*
 * Shows the result window after a route run: a localized progress line naming the finished level,
 * and a scrolling list of that level's total raid reward items. On each show, RefreshView rebuilds
 * mEndowItems from the level config chosen by route id and finished level, then sizes the scroll
 * list to match. BindItemData fills each row from that list by index. The confirm button only
 * closes the window.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using AssetType = GARBEZO.AssetType;
using EventTriggerType = GARBEZO.EventTriggerType;
using Text = UnityEngine.UI.Text;

namespace UI
{
    [Identifier(-1805471560), UIDescribe(@"Assets/Res/UI/Prefab/Route/UIRouteSettlement.prefab", @"Window", UILabel.UI25)]
    public class UIRouteSettlement : UIBase<UIRouteSettlementData>
    {
        protected UnityEngine.GameObject mGoUIItemTemplate;
        protected GARBEZOText mTextProgress;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopScrollReward;
        protected UnityEngine.GameObject mBtnConfirm;

        private void OnAutoLoad()
        {
            // Generated code: auto-generated-codegen
            mGoUIItemTemplate = GameObject.FindByFullPath("Root/CollectContent/UIItemTemplate");
            mTextProgress = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/LevelNum/Txt");
            mLoopScrollReward = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/CollectContent/ItemScroll");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Btn/CollectBtn", OnBtnConfirmTrigger, out mBtnConfirm);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Rows are created under this window's widget container and filled by BindItemData.
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward, mGoUIItemTemplate,BindItemData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        /// <summary>
        /// Reward rows for the current data, rebuilt on each show.
        /// </summary>
        private List<EndowItemData> mEndowItems = new List<EndowItemData>();
        void RefreshView()
        {
            // Passing false and 0 formats the level name without activity context.
            var levelName = UIHelper.GetRouteLevelStr(Data.finishLevel, false, 0);
            mTextProgress.text = LocalizationMgr.Format("Text_Route_Battle_Schedule", levelName);
            // The level config id is derived from both the route id and the finished level, so
            // another finished level on the same route can select a different level config.
            var levelCfg = CRouteLevels.I(Utils.RouteUtils.GetRouteLevelCfgId(Data.routeCfgID, Data.finishLevel));
            // Cleared so rewards from an earlier show are not kept.
            mEndowItems.Clear();
            foreach (var kv in levelCfg.TotalRaidRewardItems)
            {
                var itemId = kv.Key;
                // One row per reward entry, with the key as item id and the value as count;
                // itemType is always 1 here.
                var item = new EndowItemData
                {
                    itemID = itemId,
                    num = kv.Value,
                    itemType = 1
                };
                mEndowItems.Add(item);
            }

            // The count is set before RefreshCells so the list rebuilds to the new number of
            // rewards.
            mLoopScrollReward.totalCount = mEndowItems.Count;
            mLoopScrollReward.RefreshCells();
        }

        private void BindItemData(UIItemTemplate model, int index)
        {
            model.Refresh(mEndowItems[index]);
        }

        void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
