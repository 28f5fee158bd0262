/*
 * Shows the growth-fund window for pack 40001. The top section holds the purchase button, the
 * discount tag, the role effect and the player's level, and below it a vertical loop list has one
 * BattlePassItem row per growth-fund config. OnShown rebuilds the ID list from the CGrowthFund
 * configs sorted by Level, refreshes both sections, then picks a row to bring up from the player's
 * GiftMeta progress. Each row is bound with its own ID and the previous row's ID, so it can draw
 * the level span between the two tiers. The window and each row widget subscribe to the same gift
 * and level events and refresh separately.
 */
using System.Collections.Generic;
using alteria;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace UI
{
    /// <summary>
    /// 成长基金
    /// </summary>
    [GameCommon.Identifier(-1208289347)]
    [UIDescribe("Assets/Res/UI/Prefab/Recharge/UIRechargeGrowthFundBP.prefab", nameof(UILayer.Window), UILabel.None)]
    public class UIRechargeGrowthFundBP : UIBase
    {
        protected UnityEngine.GameObject mGoUIBtnPurchase;
        protected UnityEngine.GameObject mGoBattlePassItem;
        protected UnityEngine.GameObject mGoDiscount;
        protected UnityEngine.GameObject mGoLock;
        protected EffectDisplay mEffectDisplayRole;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GARBEZOText mTextDiscount;
        protected GARBEZOText mTextValueNum;
        protected GARBEZOImage mImageBG;
        /// <summary>
        /// Created in OnLoad from mGoUIBtnPurchase, shown for pack 40001 in RefreshTop and hidden
        /// in OnHidden.
        /// </summary>
        private UIBtnPurchase mUIBtnPurchase;
        /// <summary>
        /// Growth-fund config IDs in ascending Level order. A list index equals a loop-scroll cell
        /// index, so the list must be filled and sorted before RefreshContent sets totalCount.
        /// </summary>
        private List<int> mGrowthFundIDs = new List<int>();

        /// <summary>
        /// Resolves widgets by fixed paths under the prefab root, so these strings must match the
        /// prefab hierarchy.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIBtnPurchase = GameObject.FindByFullPath("Root/Animation/Top/Btn/UIBtnPurchase");
            mGoBattlePassItem = GameObject.FindByFullPath("Root/Animation/Content/List/View/Content/BattlePassItem");
            mGoDiscount = GameObject.FindByFullPath("Root/Animation/Content/Title/Pack/Discount");
            mGoLock = GameObject.FindByFullPath("Root/Animation/Content/Title/Pack/Txt/Img");
            mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/Animation/Top/Role");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Content/List");
            mTextDiscount = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Title/Pack/Discount/Txt");
            mTextValueNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Title/Value/Num");
            mImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // OnAutoLoad must run first, because the purchase widget and the loop list are built
            // on the objects it resolves. The loop factory uses mGoBattlePassItem as the row
            // template and calls BindBattlePassItemData for each cell it fills.
            mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            LoopScrollFactory.Create<BattlePassItem>(mLoopScrollContent, mGoBattlePassItem, BindBattlePassItemData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Rebuilt on every show so the list follows the current config keys, and Clear stops
            // keys from being added twice.
            mGrowthFundIDs.Clear();
            mGrowthFundIDs.AddRange(CGrowthFund.Instance.Configs.Keys);
            // List.Sort is not stable, so configs with equal Level may come out in either order,
            // which also changes which tier a row treats as the previous one.
            mGrowthFundIDs.Sort((a, b) =>
            {
                CGrowthFundCfg aConfig = CGrowthFund.I(a);
                CGrowthFundCfg bConfig = CGrowthFund.I(b);
                return aConfig.Level.CompareTo(bConfig.Level);
            });
            // Runs after sorting, since RefreshContent takes the count and each cell indexes into
            // this list.
            RefreshView();

            //滑动到不同的地方
            GiftMeta giftMeta = G.Player.GetMeta<GiftMeta>();
            // This is null when pack 40001 has no extra info, and the null-conditional chain below
            // then treats every tier as unfinished.
            GiftGrowthFoundExtraInfo extraInfo = giftMeta.GetGiftExtraInfo(40001)?.growthFoundInfo;
            int targetGrowthFundID = 0;
            int lastGrowthFundID = 0;
            // Walks the sorted tiers while each one is finished. The first finished tier whose
            // free reward is unclaimed, or for which CheckCanReceiveSpecialGiftReward returns
            // true, becomes the target, and the first unfinished tier stops the walk.
            foreach (var growthFundID in mGrowthFundIDs)
            {
                GiftRewardItem rewardItem = extraInfo?.rewardItems.GetValueOrDefault(growthFundID);
                // Comparing with != true treats a missing reward item the same as an unfinished
                // one.
                if (rewardItem?.finished != true)
                {
                    break;
                }

                // Remembers the furthest finished tier as the fallback target.
                lastGrowthFundID = growthFundID;

                bool receivedFreeRewards = giftMeta.CheckReceivedFreeGrowthFoundReward(growthFundID);
                if (!receivedFreeRewards)
                {
                    targetGrowthFundID = growthFundID;
                    break;
                }

                bool receivedPackRewards = giftMeta.CheckCanReceiveSpecialGiftReward(growthFundID, 0);
                if (receivedPackRewards)
                {
                    targetGrowthFundID = growthFundID;
                    break;
                }
            }

            // No claimable tier was found, so fall back to the last finished tier. Example: with
            // sorted IDs [A, B, C], A and B finished with nothing left to claim and C unfinished,
            // the target is B, at index 1.
            if (targetGrowthFundID == 0)
            {
                targetGrowthFundID = lastGrowthFundID;
            }

            // If no tier is finished the target stays 0, so IndexOf gives -1 (unless 0 is itself a
            // config ID) and RefreshCells(index) is skipped.
            int index = mGrowthFundIDs.IndexOf(targetGrowthFundID);
            if (index >= 0)
            {
                mLoopScrollContent.RefreshCells(index);
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Hides the purchase widget that RefreshTop shows on each show.
            mUIBtnPurchase.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Each event redraws a different part. A pack refresh redraws only the top, a received
            // reward redraws the top and the list, and a level change redraws only the top,
            // because the rows follow level changes themselves.
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
            EventMgr.I.RegisterEvent<long, int, int>(TEventType.ReceiveSpecialGiftReward, OnReceiveSpecialGiftReward, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call removes every handler this window registered under itself as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshPackGiftUI(long packID)
        {
            if (packID == 40001)
            {
                RefreshTop();
            }
        }

        private void OnReceiveSpecialGiftReward(long packID, int arg2, int arg3)
        {
            if (packID == 40001)
            {
                RefreshTop();
                // Rebinds every visible row, not only the tier whose reward was received.
                RefreshContent();
            }
        }

        private void OnPlayerLevelChanged(int oldLv, int newLv)
        {
            RefreshTop();
        }

        private void RefreshView()
        {
            RefreshTop();
            RefreshContent();
        }

        private void RefreshTop()
        {
            // When the pack config is missing, the whole top section, purchase button included,
            // keeps its previous state.
            CPackCfg packConfig = CPack.I(40001);
            if (packConfig == null)
            {
                return;
            }

            // The discount badge shows only when the config Tag has text.
            mGoDiscount.SetActive(!string.IsNullOrEmpty(packConfig.Tag));
            mTextDiscount.text = packConfig.Tag;

            mUIBtnPurchase.Show(40001);

            bool userRole = !string.IsNullOrEmpty(packConfig.UseSpine);
            // The role effect object is hidden when UseSpine is empty, but DisplayKey is still set
            // to that value.
            mEffectDisplayRole.gameObject.SetActive(userRole);
            mEffectDisplayRole.DisplayKey = packConfig.UseSpine;

            int level = G.Player.GetMeta<BasicMeta>().Level;
            // Shows the player's current level, which is why a level change calls RefreshTop.
            UIHelper.SetIntText(mTextValueNum, level);
        }

        private void RefreshContent()
        {
            // Sets the cell count from the sorted ID list, then redraws the cells through
            // BindBattlePassItemData.
            mLoopScrollContent.totalCount = mGrowthFundIDs.Count;
            mLoopScrollContent.RefreshCells();
        }

        private void BindBattlePassItemData(BattlePassItem model, int index)
        {
            // The first row gets 0 as its previous ID, and BattlePassItem reads 0 as the starting
            // tier.
            int lastGrowthFundID = index > 0 ? mGrowthFundIDs[index - 1] : 0;
            model.BindData(mGrowthFundIDs[index], lastGrowthFundID);
        }

        /// <summary>
        /// One tier row. It shows a level badge, a slider for progress across the levels between
        /// the previous tier and this one, and two child groups listing this tier's free and paid
        /// rewards.
        /// </summary>
        private class BattlePassItem : UIWidget
        {
            private UnityEngine.GameObject mGoNotReached;

            private UnityEngine.GameObject mGoReached;

            private Slider mPassSlider;

            private GARBEZOText mTextNotReachedLv;

            private GARBEZOText mTextReachedLv;

            private ChildGroupController mChildGroupFree;

            private ChildGroupController mChildGroupPack;

            private Slider mSliderShort;

            /// <summary>
            /// The tier this row shows, with the tier before it in mLastGrowthFundID (0 for the
            /// first row). Both are set only through BindData.
            /// </summary>
            private int mGrowthFundID;

            private int mLastGrowthFundID;

            /// <summary>
            /// Reward lists that BindFreeItemData and BindPackItemData read by index; each Refresh
            /// replaces them.
            /// </summary>
            private IReadOnlyList<EndowItemData> mFreeEndowItems;

            private IReadOnlyList<EndowItemData> mPackEndowItems;

            public BattlePassItem()
            {
            }

            public BattlePassItem(GameObject go)
            {
                GameObject = go;
            }

            public UnityEngine.GameObject GoNotReached
            {
                get { return mGoNotReached; }
            }

            public UnityEngine.GameObject GoReached
            {
                get { return mGoReached; }
            }

            public Slider PassSlider
            {
                get { return mPassSlider; }
            }

            public GARBEZOText TextNotReachedLv
            {
                get { return mTextNotReachedLv; }
            }

            public GARBEZOText TextReachedLv
            {
                get { return mTextReachedLv; }
            }

            public ChildGroupController ChildGroupFree
            {
                get { return mChildGroupFree; }
            }

            public ChildGroupController ChildGroupPack
            {
                get { return mChildGroupPack; }
            }

            public Slider SliderShort
            {
                get { return mSliderShort; }
            }

            private void OnAutoLoad()
            {
                mGoNotReached = mGo.FindByFullPath("Level/NotReached");
                mGoReached = mGo.FindByFullPath("Level/Reached");
                mPassSlider = mGo.GetComponent<Slider>("Slider");
                mTextNotReachedLv = mGo.GetComponent<GARBEZOText>("Level/NotReached/Txt");
                mTextReachedLv = mGo.GetComponent<GARBEZOText>("Level/Reached/Txt");
                mChildGroupFree = mGo.GetComponent<ChildGroupController>("Free");
                mChildGroupPack = mGo.GetComponent<ChildGroupController>("Pack");
                mSliderShort = mGo.GetComponent<Slider>("SliderShort");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // The child groups call these binders for each reward slot after RefreshChildCount
                // sets the count.
                mChildGroupFree.AddRefreshBarEvent<BattlePassRwdItem>(BindFreeItemData);
                mChildGroupPack.AddRefreshBarEvent<BattlePassRwdItem>(BindPackItemData);
            }

            protected override void RegisterEvent()
            {
                EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
                EventMgr.I.RegisterEvent<long, int, int>(TEventType.ReceiveSpecialGiftReward, OnReceiveSpecialGiftReward,
                    this);
                EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }

            private void OnRefreshPackGiftUI(long packID)
            {
                if (packID == 40001)
                {
                    Refresh();
                }
            }

            /// <summary>
            /// Only the row whose ID equals subCfgID redraws. For pack 40001 the enclosing window
            /// also rebinds all rows.
            /// </summary>
            private void OnReceiveSpecialGiftReward(long giftID, int cfgID, int subCfgID)
            {
                if (subCfgID == mGrowthFundID)
                {
                    Refresh();
                }
            }

            private void OnPlayerLevelChanged(int oldLv, int newLv)
            {
                // Every row redraws on a level change, because the slider and the reached badge
                // depend on the player's level.
                Refresh();
            }

            public void BindData(int growthFundID, int lastGrowthFundID)
            {
                mGrowthFundID = growthFundID;
                mLastGrowthFundID = lastGrowthFundID;

                //起始档位
                bool startFundID = mLastGrowthFundID == 0;

                // The starting tier (previous ID 0) shows the short slider and hides the regular
                // one, and every other row does the reverse. Refresh gives both sliders the same
                // value.
                mPassSlider.gameObject.SetActive(!startFundID);
                mSliderShort.gameObject.SetActive(startFundID);

                Refresh();
            }

            private void Refresh()
            {
                // Nothing is redrawn when no config comes back for this ID.
                CGrowthFundCfg currentConfig = CGrowthFund.I(mGrowthFundID);
                if (currentConfig == null)
                {
                    return;
                }

                // lastLv stays 0 for the first row or when the previous config is missing, so the
                // bar then counts from level 0.
                int lastLv = 0;
                if (mLastGrowthFundID > 0)
                {
                    CGrowthFundCfg lastConfig = CGrowthFund.I(mLastGrowthFundID);
                    if (lastConfig != null)
                    {
                        lastLv = lastConfig.Level;
                    }
                }

                int curLv = G.Player.GetMeta<BasicMeta>().Level;
                // Progress is the part of the span, from the previous tier's level to this tier's
                // level, that the player has covered, clamped to 0..total. Example: previous 10,
                // this 20 and player 14 give total 10, lv 4 and value 0.4, while player 25 gives 1
                // and player 8 gives 0.
                int total = currentConfig.Level - lastLv;
                int lv = curLv - lastLv;
                if (lv > total)
                {
                    lv = total;
                }
                else if (lv < 0)
                {
                    lv = 0;
                }

                // The float cast stops integer division from truncating the fraction to 0.
                mPassSlider.value = (float)lv / total;
                mSliderShort.value = mPassSlider.value;

                // Only one of the reached and not-reached badges is active, and both texts carry
                // the tier's level so the active one shows it.
                bool isReached = curLv >= currentConfig.Level;
                mGoNotReached.SetActive(!isReached);
                mGoReached.SetActive(isReached);
                mTextReachedLv.text = string.Format("{0}", currentConfig.Level);
                mTextNotReachedLv.text = string.Format("{0}", currentConfig.Level);

                //免费奖励
                mFreeEndowItems = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(currentConfig.FreeRewardID, false);
                // The free list is stored before RefreshChildCount, since the child binder reads
                // it by index.
                mChildGroupFree.RefreshChildCount(mFreeEndowItems.Count);

                //付费奖励
                mPackEndowItems = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(currentConfig.RewardID, false);
                // The same step for the paid rewards, taken from RewardID.
                mChildGroupPack.RefreshChildCount(mPackEndowItems.Count);
            }

            private void BindFreeItemData(int index, BattlePassRwdItem model)
            {
                // The two binders differ only in the list they read and the BattlePassRwdItemType
                // they pass, along with pack 40001 and this tier's ID.
                model.BindDataGrowthFund(40001, mGrowthFundID, mFreeEndowItems[index], BattlePassRwdItemType.Free);
            }

            private void BindPackItemData(int index, BattlePassRwdItem model)
            {
                model.BindDataGrowthFund(40001, mGrowthFundID, mPackEndowItems[index], BattlePassRwdItemType.Pack);
            }
        }
    }
}
