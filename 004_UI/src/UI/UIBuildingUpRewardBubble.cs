/*
 * Bubble previewing the reward of the building's next reward level. It shows a title with the
 * building name and level, and a horizontal loop scroll of reward items. Show stores the ID and
 * refreshes. RefreshView fetches the next reward config, builds the preview item list, sets the
 * scroll count and refreshes the cells, which calls ProvideData with a cell transform and index.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using alteria;
using GameCommon.Endow;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// 升级奖励气泡
    /// </summary>
    [UINodeDescribe(typeof(UIBuildingPopup), "Root/Dynamic/DownList/Reward/RewardInfo")]
    public class UIBuildingUpRewardBubble : UIWidget
    {
        private int mBuildingID;
        
        private const string KEY_UPGRADE_DESC = "Text_Building_upgrade_desc";
        /// <summary>
        /// 奖励物品信息
        /// </summary>
        private IReadOnlyList<EndowItemData> mEndowItems;

        private GameObject          mGoUIItemTemplate;
        private GARBEZOText             mTextTitle;
        private LoopHorizontalScrollRect mLoopScrollReward;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Binds ProvideData as the cell callback for the template. This depends on OnAutoLoad
            // having found the scroll and the template.
            LoopScrollFactory.Create(mLoopScrollReward, mGoUIItemTemplate, ProvideData, null);
        }

        public bool IsShow => GameObject.activeSelf;

        public void Show(int buildingID)
        {
            Show();
            this.mBuildingID = buildingID;
            RefreshView();
        }

        private void RefreshView()
        {
            BuildingMeta buildingMeta = G.Player.GetMeta<BuildingMeta>();
            CBuildingCfg nextBuildingCfg = buildingMeta.GetNextRewardBuildingCfg(mBuildingID);
            // When there is no next reward config, the method returns and leaves the previous
            // title and items unchanged.
            if (nextBuildingCfg == null)
            {
                return;
            }

            mTextTitle.text = LocalizationMgr.Format(KEY_UPGRADE_DESC, LocalizationMgr.Get(nextBuildingCfg.Name),
                nextBuildingCfg.Level);
            // The list is kept in a field so ProvideData can index it. totalCount is set from the
            // same list, so the two stay in step.
            mEndowItems = EndowHelper.GetPreviewEndowItems(nextBuildingCfg.Reward, false);
            mLoopScrollReward.totalCount = mEndowItems.Count;
            mLoopScrollReward.RefreshCells(true);
        }

        private void ProvideData(Transform trans, int index)
        {
            ItemUnitView itemUnitView = trans.GetComponentInChildren<ItemUnitView>();
            // Cells without an ItemUnitView are skipped.
            if (itemUnitView == null)
            {
                return;
            }

            // The index is used directly into mEndowItems, so it depends on totalCount matching
            // the list's count.
            itemUnitView.Refresh(mEndowItems[index]);
        }

        public UIBuildingUpRewardBubble()
        {
        }

        public UIBuildingUpRewardBubble(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIItemTemplate = mGo.FindByFullPath("LoopScroll/Viewport/Content/UIItemTemplate");
            mTextTitle = mGo.GetComponent<GARBEZOText>("TxtTitle");
            mLoopScrollReward = mGo.GetComponent<LoopHorizontalScrollRect>("LoopScroll");
        }
    }
}
