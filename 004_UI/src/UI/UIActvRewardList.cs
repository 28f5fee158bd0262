/*
 * Shows a scrolling list of reward entries handed in through the window data, with a tip line and
 * a label for the empty case. OnLoad binds the loop scroll to the item template and uses
 * ProvideData to fill cells. Each show sets the cell count from EndowList and redraws the list.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO.Localization;
using GARBEZO;

namespace UI
{
    public class UIActvRewardListData : UIData
    {
        /// <summary>
        /// Must not be null when the window is shown, because RefreshView reads its Count.
        /// </summary>
        public List<alteria.EndowItemData> EndowList;
    }

    [GameCommon.Identifier(1989125584)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvRewardList.prefab", "Window", UILabel.Window)]
    public class UIActvRewardList:UIBase<UIActvRewardListData>
    {
        protected override void OnLoad()
        {
            OnAutoLoad();
            // ProvideData fills a template cell with the list entry at the index it is given.
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScroll, mGoUIItemTemplate, ProvideData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }
        
        private void RefreshView()
        {
            // The empty label appears only when the list has no entries; the scroll then gets a
            // count of 0.
            mTextEmpty.gameObject.SetActive(Data.EndowList.Count == 0);
            // The tip is formatted with the configured ActvRandomRewardLogCount.
            mTextTips.text = LocalizationMgr.Format("Text_Actv_Random_Reward_tips", CConstCfg.Instance.ActvRandomRewardLogCount);
            mLoopScroll.totalCount = Data.EndowList.Count;
            mLoopScroll.RefreshCells();
        }

        private void ProvideData(UIItemTemplate model, int index)
        {
            // index is expected to stay below the totalCount set in RefreshView, which is the
            // list's Count.
            model.Refresh(Data.EndowList[index]);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #region 生成代码

        protected GameObject mGoUIItemTemplate;
        protected LoopVerticalScrollRect mLoopScroll;
        protected GARBEZO.UI.GARBEZOText mTextTips;
        protected GARBEZO.UI.GARBEZOText mTextEmpty;
        protected GameObject mBtnClose;

        private void OnAutoLoad()
        {
            mGoUIItemTemplate = GameObject.FindByFullPath("Root/Animation/Reward/Viewport/Content/UIItemTemplate");
            mLoopScroll = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Reward");
            mTextTips = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Txt");
            mTextEmpty = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Txt_empty");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }

        #endregion
    }
}
