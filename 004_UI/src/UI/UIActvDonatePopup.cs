/*
 * Shows a popup for donating one configured item to an activity. On show it reads the donate-item
 * config and the player's activity record, then limits the donatable count to the stock held and,
 * when a daily maximum is set, to what is left of today's allowance. It feeds that range to a
 * count selector. Every change of the selector recomputes the score line as the per-item score
 * times the chosen count. The donate button sends the chosen count through ActivityMeta and closes
 * the popup only when the request succeeds.
 */
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using alteria;
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-149541254)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvDonatePopup.prefab", "Window", UILabel.NeverClose)]
    public class UIActvDonatePopup : UIBase<UIActvDonatePopupData>
    {
        protected GameObject mGoUseCount;
        protected ItemUnitView mItemUnitViewUIItemTemplate;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtName;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtNum;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtValue;
        protected GameObject mBtnBtnDonate;
        protected GameObject mBtnReturnBtn;

        private long mActivityId;
        private int mItemId;
        private int mDonateItemCfgId;

        private UICommonUseCount mCommonUseCount;

        /// <summary>
        /// Per-item score, computed once in OnShown; RefreshUseCount multiplies it by the selected
        /// count.
        /// </summary>
        private long mScore;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // The selector wraps the UseCount node, and its change callback is wired here so that
            // each move of the slider rewrites the score text. OnShown relies on this selector
            // existing.
            mCommonUseCount = new UICommonUseCount(mGoUseCount);
            mCommonUseCount.OnValueChange = OnSliderValueChange;
        }

        protected override void OnShown()
        {
            base.OnShown();

            mActivityId = Data.activityId;
            mDonateItemCfgId = Data.donateItemCfgId;
            
            var donateItemCfg = CActvDonateItem.I(mDonateItemCfgId);

            var activityInfo = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            // With either record missing the method returns early, so the labels and selector keep
            // whatever they showed before.
            if (donateItemCfg == null || activityInfo == null)
            {
                return;
            }

            // Creates an empty donation record when there is none, so the daily-count lookups
            // below have something to read; this changes the cached activity data.
            activityInfo.donateData ??= new ActivityDonateData();
            
            mItemId = donateItemCfg.ItemID;
            var itemNum = G.Player.GetMeta<StorageMeta>().GetItemNum(mItemId);

            if (donateItemCfg.MaxDonateNum > 0)
            {
                // Example: 50 held, MaxDonateNum 20 and 15 already donated today gives min(50, 5)
                // = 5. A MaxDonateNum of zero or less skips this, so only the stock limits the
                // count.
                itemNum = Math.Min(itemNum, donateItemCfg.MaxDonateNum - activityInfo.donateData.dayDonateItems.GetValueOrDefault(donateItemCfg.ItemID, 0L));
            }

            mScore = ActivityUtils.GetActivityDonateItemScore(activityInfo.startTime, mDonateItemCfgId, 
                    G.Player.GetMeta<NumericMeta>().NumericData.ActvDonateScoreAdd, 
                    G.Player.GetMeta<ActivityMeta>().GetContentId(mActivityId));
            
            mGARBEZOTextTxtName.text = LocalizationMgr.Get(CItem.I(mItemId).Name);
            mGARBEZOTextTxtDesc.text = LocalizationMgr.Get(CItem.I(mItemId).Desc);
            
            // The icon shows the full stock held, not the capped itemNum used for the selector.
            var num = G.Player.GetMeta<StorageMeta>().GetItemNum(mItemId);
            mItemUnitViewUIItemTemplate.Refresh(new EndowItemData
            {
                itemType = (int)EndowType.EndowItemTypeItem,
                itemID = donateItemCfg.ItemID,
                num = num,
            });
            
            // The range starts at 0, so with nothing donatable the selector sits at 0; otherwise
            // it starts at 1 (itemNum 5 gives Cur 1, itemNum 0 gives Cur 0).
            mCommonUseCount.SetMinMax(0, (int)itemNum);
            mCommonUseCount.Cur = Math.Min(1, (int)itemNum);
            // The daily-limit label is shown only when a cap exists, even though its text is set
            // in every case.
            mGARBEZOTextTxtNum.gameObject.SetActive(donateItemCfg.MaxDonateNum > 0);
            mGARBEZOTextTxtNum.text = LocalizationMgr.Format("Text_Actv_Donate_Limit", activityInfo.donateData.dayDonateItems.GetValueOrDefault(donateItemCfg.ItemID), donateItemCfg.MaxDonateNum);
            
            RefreshUseCount();
        }

        private void RefreshUseCount()
        {
            // Example: mScore 120 and Cur 5 give 600, shown with comma grouping.
            mGARBEZOTextTxtValue.text = LocalizationMgr.Format("Text_worker_attribute_info", UIHelper.ThreeDigitsCommaSeparated(mScore * mCommonUseCount.Cur));
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            
            EventMgr.I.UnregisterEvent(this);
        }
        
        /// <summary>
        /// Both slider arguments are ignored; RefreshUseCount reads the count from
        /// mCommonUseCount.Cur.
        /// </summary>
        private void OnSliderValueChange(int arg1, int arg2)
        {
            RefreshUseCount();
        }

        private void OnBtnBtnDonateTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The request returns an error code; on failure a tip pops up and the popup stays open
            // so the count can be changed.
            var ret = G.Player.GetMeta<ActivityMeta>().ReqStartActivityDonate(mActivityId, mItemId, mCommonUseCount.Cur);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
                return;
            }
            
            CloseSelf();
        }

        private void OnBtnReturnBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            // These paths must match the prefab hierarchy; renaming a node breaks the lookup.
            mGoUseCount = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/UseCount");
            mItemUnitViewUIItemTemplate = GameObjectExtensions.GetComponent<ItemUnitView>(GameObject, "Root/Animation/Item/UIItemTemplate");
            mGARBEZOTextTxtName = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/Item/txt_Name");
            mGARBEZOTextTxtDesc = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/Item/txt_Desc");
            mGARBEZOTextTxtNum = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/Item/txt_Num");
            mGARBEZOTextTxtValue = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/txt_reward/Score/txt_value");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnDonate", OnBtnBtnDonateTrigger, out mBtnBtnDonate);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn);
        }
    }
}
