/*
 * Lets the player choose how many revive potions to buy for an activity and pays for them with
 * gems. OnLoad wraps the count selector and the gem button. OnShown reads the activity ids from
 * the window data and resolves the content id. RefreshView then sets the range the selector
 * allows, and RefreshContent fills in the item labels, the remaining count and the gem cost. Every
 * change of the count reruns RefreshContent, and confirming the gem button sends the purchase and
 * closes the window if it succeeds.
 */
using System;
using GameCommon;
using GARBEZO;
using GARBEZO.Localization;
using GameCommon.Cfg;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [Identifier(-37333854)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvKvk/UIActvReviveUsePotion.prefab", "Window", UILabel.Window)]
    public class UIActvReviveUsePotion:UIBase<UIActvReviveUsePotionData>
    {
        /// <summary>
        /// Copied from the window data in OnShown and passed to the purchase call in ConfirmBuy.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// Content id from the CActvOnline config of mActivityCfgId; both refresh methods use it to
        /// look up the CActvRevive config.
        /// </summary>
        private int mContentID;

        //选择兑换数量
        private UICommonUseCount mCommonUseCount;

        //钻石解锁按钮
        private UIBtnGemUnlock mBtnGem;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // OnValueChange sends every count change to RefreshContent, so the labels and the cost
            // follow the selector.
            mCommonUseCount = new UICommonUseCount(mGoUseCount)
            {
                OnValueChange = OnCountChanged
            };
            mBtnGem = new UIBtnGemUnlock(mGoUIBtnGemUnlock);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // Must be set before RefreshView, which looks up CActvRevive by this id.
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mBtnGem.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes the EventMgr registrations that were made with this window as their owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshView()
        {
            var activityList = G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.ActivityId);
            var revivedata = activityList?.reviveData;
            // Without activity data or revive data, the selector range and the labels keep
            // whatever they held before.
            if (revivedata == null)
            {
                return;
            }

            var cfg = CActvRevive.I(mContentID);
            if (cfg == null)
            {
                return;
            }

            // Purchases left are the number of PotionValue entries minus the count already used;
            // for example, 5 entries with 3 used gives 2.
            int maxGemNum = cfg.PotionValue.Count - revivedata.usedCount;
            // The upper bound never falls below 1, so with 5 entries and 5 used (0 left) the
            // selector still allows 1.
            int max = Math.Max(1, maxGemNum);
            mCommonUseCount.SetMinMax(1, max);
            // The count resets to 1 on every show, and RefreshContent is then called directly so
            // the labels and the cost match that count.
            mCommonUseCount.Cur = 1;
            RefreshContent();
        }

        private void RefreshContent()
        {
            var cfg = CActvRevive.I(mContentID);
            if (cfg == null)
            {
                return;
            }

            var itemCfg = CItem.I(cfg.ItemID);
            if (itemCfg != null)
            {
                mTextItemName.text = itemCfg.Name;
                mTextItemDesc.text = itemCfg.Desc;
            }

            mItemUnitView.Refresh(cfg.ItemID);
            
            var activityList = G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.ActivityId);
            var revivedata = activityList?.reviveData;
            if (revivedata != null)
            {
                // The same remaining count as in RefreshView, shown in the localized text next to
                // the chosen count.
                int maxGemNum = cfg.PotionValue.Count - revivedata.usedCount;
                long cur = mCommonUseCount.Cur;
                mTextLeftTimes.text = LocalizationMgr.Format("Text_Actv_Revive_Option_Remaining_Time",
                    UIHelper.ThreeDigitsCommaSeparated(cur), maxGemNum);
                // Gem cost of buying cur potions, given how many were used before; a cost of 0 or
                // less hides the button, so no purchase can be confirmed.
                var gem = G.Player.GetMeta<ActivityMeta>().CalBuyRevivePotionCountCost(mContentID, (int)cur, revivedata.usedCount);
                if (gem > 0)
                {
                    mBtnGem.ShowGem(gem, ConfirmBuy);
                }
                else
                {
                    mBtnGem.Hide();
                }
            }
        }

        private void ConfirmBuy()
        {
            // The returned code converts to a bool; a false result shows the matching error tip
            // and leaves the window open.
            var code = G.Player.GetMeta<ActivityMeta>().BuyRevivePotion(mActivityId, mCommonUseCount.Cur);
            if (!code)
            {
                UIHelper.PopErrCodeTips(code);
                return;
            }

            CloseSelf();
        }

        private void OnCountChanged(int last, int cur)
        {
            RefreshContent();
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #region 生成代码

        protected GameObject mGoUIBtnGemUnlock;
        protected GameObject mGoUseCount;
        protected GARBEZO.UI.GARBEZOText mTextLeftTimes;
        protected ItemUnitView mItemUnitView;
        protected GARBEZO.UI.GARBEZOText mTextItemName;
        protected GARBEZO.UI.GARBEZOText mTextItemDesc;
        protected GameObject mBtnReturn;

        private void OnAutoLoad()
        {
            mGoUIBtnGemUnlock = GameObject.FindByFullPath("Root/Animation/UIBtnGemUnlock");
            mGoUseCount = GameObject.FindByFullPath("Root/Animation/UseCount");
            mTextLeftTimes = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Item/txt_Times");
            mItemUnitView = GameObject.GetComponent<ItemUnitView>("Root/Animation/Item/UIItemTemplate");
            mTextItemName = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Item/txt_Name");
            mTextItemDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Item/txt_Desc");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
        }

        #endregion
    }
}
