/*
 * Shows a preview window for an upcoming activity: title, description, image, a countdown to the
 * preview end time and a horizontal list of its reward items. On show it copies the activity id,
 * config id and preview end time from the window data and refreshes the view. When the countdown
 * ends the window closes itself. The reward list reads items from ActivityMeta by config id and
 * hides their amounts.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using GameCommon.Endow;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

using Logic;
using GARBEZO;
using GARBEZO.Localization;
using LocalizationMgr = GARBEZO.Localization.LocalizationMgr;

namespace UI
{
    [Identifier(1046394181)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvPreview.prefab", "Window", UILabel.UIActvPreview)]
    public class UIActvPreview : UIBase<UIActivityData>
    {
        /// <summary>
        /// Stored on show, but the view is built from the config id and the preview end time.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        
        /// <summary>
        /// May be null; both the list count and the provider treat null as an empty list.
        /// </summary>
        private IReadOnlyList<EndowItemData> mEndowItems;

        private long mPreviewEndTime;

        protected override void OnLoad()
        {
            OnAutoLoad();
            
            LoopScrollFactory.Create<UIItemTemplate>(mLoopHorizontalScrollRectRewardList, mGoUIItemTemplate, ProvideData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mPreviewEndTime = Data.PreviewEndTime;

            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops the preview countdown so it neither runs nor closes the window while hidden.
            UIHelper.StopTiming(mGARBEZOTxtTime);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered for this window; RegisterEvent adds none beyond the
            // base ones.
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshView()
        {
            // Sets up the header, the info button and a countdown to mPreviewEndTime that calls
            // OnTimeEnd when it runs out.
            UIHelper.SetPreviewActivityBaseInfo(mPreviewEndTime, mActivityCfgId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTxtTime, mGARBEZOImageImg, mBtnInfo, OnTimeEnd);
            mEndowItems = G.Player.GetMeta<ActivityMeta>().GetPreviewActivityEndowItems(mActivityCfgId);
            mLoopHorizontalScrollRectRewardList.totalCount = mEndowItems?.Count ?? 0;
            mLoopHorizontalScrollRectRewardList.RefreshCells();
        }
        
        private void OnTimeEnd()
        {
            CloseSelf();
        }
        
        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        private void ProvideData(UIItemTemplate model, int index)
        {
            var count = mEndowItems?.Count ?? 0;
            if (index < 0 || index >= count)
            {
                return;
            }

            // Amounts are switched off before Refresh so the setting applies to this item.
            model.ItemUnitView.showAmount = false;
            model.ItemUnitView.Refresh(mEndowItems[index]);
        }

        [SerializeField]
        protected GameObject mGoUIItemTemplate = null;

        [SerializeField]
        protected GARBEZOText mGARBEZOTextTxtTitle = null;

        [SerializeField]
        protected GARBEZOText mGARBEZOTextTxtDesc = null;

        [SerializeField]
        protected GARBEZOText mGARBEZOTxtTime = null;

        [SerializeField]
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList = null;

        [SerializeField]
        protected GARBEZOImage mGARBEZOImageImg = null;

        [SerializeField]
        protected GameObject mBtnInfo = null;

        /// <summary>
        /// Binds fields by path under the window root and wires the info button, storing it in
        /// mBtnInfo, which RefreshView then hands to the base-info helper.
        /// </summary>
        private void OnAutoLoad()
        {
            // field
            mGoUIItemTemplate = GameObject.FindByFullPath("Root/Animation/Reward/RewardList/View/UIItemTemplate");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_title");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_desc");
            mGARBEZOTxtTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Time/txt_time");
            mLoopHorizontalScrollRectRewardList = GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Animation/Reward/RewardList");
            mGARBEZOImageImg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Img");
            // logic code
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/btn_info", OnBtnInfoTrigger, out mBtnInfo);
        }
    }
}
