/*
 * Popup for buying an activity's battle pass, listing the pack rewards it unlocks. Each time it is
 * shown, RefreshView reads the activity's kvkBpData: when at least two gift ids exist, the first
 * two fill the left and right purchase buttons with name, description and an optional discount
 * badge. It then gathers the RewardPack id of every reward config under the activity's battle pass
 * config, turns them into preview items and feeds them to a loop scroll list. A successful
 * purchase on either button closes the window; the handlers are attached on show and removed on
 * hide.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.UI;
using TGS;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe(
        "Assets/Res/UI/Prefab/ActvExpdBP/UIExpdBattlePassPop.prefab",
        "Window", UILabel.None
    )]
    [Identifier(-2131698349)]
    public class UIExpdBattlePassPop : UIBase<UIExpdBattlePassPopData>
    {
        private UIBtnPurchase mUIBtnPurchaseLeft;
        private UIBtnPurchase mUIBtnPurchaseRight;
        /// <summary>
        /// Cleared and refilled on every refresh; the scroll list binder reads it by cell index.
        /// </summary>
        private List<EndowItemData> mAllItemDatas = new List<EndowItemData>();

        protected GameObject mGoUIBtnPurchaseLeft;
        protected GameObject mGoUIBtnPurchaseRight;
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoDiscountLeft;
        protected GameObject mGoDiscountRight;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GARBEZOText mTextDiscountLeft;
        protected GARBEZOText mTextDiscountRight;
        protected GARBEZOText mTextPackTitleRight;
        protected GARBEZOText mTextPackDescRight;
        protected GARBEZOText mTextPackTitleLeft;
        protected GARBEZOText mTextPackDescLeft;
        protected GameObject mBtnClose;

        #region 生命周期

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Created once on the nodes found by OnAutoLoad, so this must run after the lookup.
            mUIBtnPurchaseLeft =
                (UIBtnPurchase)WidgetContainer.AddSingle<UIBtnPurchase>(
                    mGoUIBtnPurchaseLeft);
            mUIBtnPurchaseRight =
                (UIBtnPurchase)WidgetContainer.AddSingle<UIBtnPurchase>(
                    mGoUIBtnPurchaseRight);
            // The scroll list draws cells from the template and asks BindBattlePassItemData for
            // each visible index.
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollContent, mGoUIItemTemplate, BindBattlePassItemData, WidgetContainer);
        }

        private void OnAutoLoad()
        {
            mGoUIBtnPurchaseLeft = base.GameObject.FindByFullPath("Animation/Pack/Item1/UIBtnPurchase");
            mGoUIBtnPurchaseRight = base.GameObject.FindByFullPath("Animation/Pack/Item2/UIBtnPurchase");
            mGoUIItemTemplate = base.GameObject.FindByFullPath("Animation/RewardAll/List/Viewport/Content/UIItemTemplate");
            mGoDiscountLeft = base.GameObject.FindByFullPath("Animation/Pack/Item1/Discount");
            mGoDiscountRight = base.GameObject.FindByFullPath("Animation/Pack/Item2/Discount");
            mLoopScrollContent = base.GameObject.GetComponent<LoopVerticalScrollRect>("Animation/RewardAll/List");
            mTextDiscountLeft = base.GameObject.GetComponent<GARBEZOText>("Animation/Pack/Item1/Discount/Txt");
            mTextDiscountRight = base.GameObject.GetComponent<GARBEZOText>("Animation/Pack/Item2/Discount/Txt");
            mTextPackTitleRight = base.GameObject.GetComponent<GARBEZOText>("Animation/Pack/Item2/Title");
            mTextPackDescRight = base.GameObject.GetComponent<GARBEZOText>("Animation/Pack/Item2/Desc");
            mTextPackTitleLeft = base.GameObject.GetComponent<GARBEZOText>("Animation/Pack/Item1/Title");
            mTextPackDescLeft = base.GameObject.GetComponent<GARBEZOText>("Animation/Pack/Item1/Desc");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Animation/btn_close", OnBtnCloseTrigger, out mBtnClose);
        }

        protected override void OnShown()
        {
            base.OnShown();

            RefreshView();

            // Removing before adding keeps one handler per button when the window is shown more
            // than once.
            mUIBtnPurchaseLeft.OnBuySuccessEvent -= this.CloseSelf;
            mUIBtnPurchaseLeft.OnBuySuccessEvent += this.CloseSelf;
            mUIBtnPurchaseRight.OnBuySuccessEvent -= this.CloseSelf;
            mUIBtnPurchaseRight.OnBuySuccessEvent += this.CloseSelf;
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Handlers are removed and the purchase widgets hidden, so a purchase after closing
            // does not call CloseSelf.
            mUIBtnPurchaseLeft.OnBuySuccessEvent -= this.CloseSelf;
            mUIBtnPurchaseLeft.Hide();
            mUIBtnPurchaseRight.OnBuySuccessEvent -= this.CloseSelf;
            mUIBtnPurchaseRight.Hide();
        }

        #endregion

        #region 事件监听

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region RefreshView

        private void RefreshView()
        {
            // The activity id comes from the UIExpdBattlePassPopData passed when the window was
            // opened.
            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.ActivityId);
            if (activityData == null)
            {
                return;
            }

            var kvkBpData = activityData.kvkBpData;
            if (kvkBpData == null)
            {
                return;
            }

            // With fewer than two gift ids the purchase buttons and texts are left untouched, but
            // the reward list below is still rebuilt.
            if (kvkBpData.giftIDs.Count >= 2)
            {
                // 第一项位置
                var giftMeta = G.Player.GetMeta<GiftMeta>();
                var leftGiftId = kvkBpData.giftIDs[0];
                mUIBtnPurchaseLeft.Show(leftGiftId);
                var leftGiftCfg = giftMeta.GetGiftCfg(leftGiftId);
                // If the gift config is missing the button still shows the gift id, while the
                // texts keep their earlier values.
                if (leftGiftCfg != null)
                {
                    mTextPackTitleLeft.text = leftGiftCfg.Name;
                    mTextPackDescLeft.text = leftGiftCfg.Desc;
                    // An empty or null Tag hides the badge; its text is assigned either way.
                    var showPackDiscount = !string.IsNullOrEmpty(leftGiftCfg.Tag);
                    mGoDiscountLeft.SetActive(showPackDiscount);
                    mTextDiscountLeft.text = leftGiftCfg.Tag;
                }

                var rightGiftId = kvkBpData.giftIDs[1];
                // 第二项位置
                mUIBtnPurchaseRight.Show(rightGiftId);
                var rightGiftCfg = giftMeta.GetGiftCfg(rightGiftId);
                // The right slot follows the same rules as the left.
                if (rightGiftCfg != null)
                {
                    mTextPackTitleRight.text = rightGiftCfg.Name;
                    mTextPackDescRight.text = rightGiftCfg.Desc;
                    var showPackDiscount = !string.IsNullOrEmpty(rightGiftCfg.Tag);
                    mGoDiscountRight.SetActive(showPackDiscount);
                    mTextDiscountRight.text = rightGiftCfg.Tag;
                }
            }

            mAllItemDatas.Clear();
            // Holds the RewardPack id of each reward config found below.
            List<int> freeCfgIdList = new List<int>();
            var killStreakBpCfg =
                CActvKVKBP.I(G.Player.GetMeta<ActivityMeta>().GetContentId(Data.ActivityId));
            if (killStreakBpCfg != null &&
                CActvKVKBPReward.Instance.ContentIndexIds.TryGetValue(killStreakBpCfg.Reward,
                    out var indexInner))
            {
                foreach (var index in indexInner.Vals)
                {
                    var killStreakBpRewardCfg = CActvKVKBPReward.I(index);
                    if (killStreakBpRewardCfg != null)
                    {
                        // 付费奖励
                        freeCfgIdList.Add(killStreakBpRewardCfg.RewardPack);
                    }
                }
            }

            // Only the pack reward ids are passed, with an empty second list.
            mAllItemDatas.AddRange(
                EndowHelper.GetPreviewEndowItemsAndMerge(freeCfgIdList, new List<int>(), true));
            // The count is set before RefreshCells so the cells rebind against the new list.
            mLoopScrollContent.totalCount = mAllItemDatas.Count;
            mLoopScrollContent.RefreshCells();
        }

        #endregion

        #region 列表数据绑定

        private void BindBattlePassItemData(UIItemTemplate model, int index)
        {
            var subActivityData = mAllItemDatas[index];
            // The element is an EndowItemData preview item, passed straight to the cell's item
            // view.
            model.ItemUnitView.Refresh(subActivityData);
        }

        #endregion

        #region 按钮事件

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion
    }
}
