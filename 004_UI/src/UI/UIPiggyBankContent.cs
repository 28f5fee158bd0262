/*
 * Shows one piggy bank at a time, taken from the banks grouped under the item the player needs,
 * and lets the player step through them with wrapping arrows. PrefixData runs before
 * RefreshContent on show. It rebuilds mBankInfos from the group's showable banks and picks mIndex
 * as the first bank whose maximum covers the player's shortfall. RefreshContent then fills the
 * name, icons, reward list, purchase button and cooldown slider for mBankInfos[mIndex]. It runs
 * again on each arrow click and on the RefreshPackGiftUI event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GARBEZO.Localization;
using Logic;
using Services;

namespace UI
{
    public partial class UIPiggyBankContent
    {
        /// <summary>
        /// Pairs of piggy bank config id and the second value of GiftUtils.CalBankResNum at the
        /// player's level, kept in the order of groupInfo.Vals; PrefixData scans them in that
        /// order.
        /// </summary>
        private List<(int, long)> mBankInfos = new List<(int, long)>();
        /// <summary>
        /// Reward cells read this list through ProvideItemData, so it must be refilled before the
        /// scroll count is set and the cells refreshed.
        /// </summary>
        private List<EndowItemData> mEndowItemDatas = new List<EndowItemData>();
        private UIBtnPurchase mUIBtnPurchase;

        /// <summary>
        /// Index into mBankInfos; it becomes -1 when the list is empty, which makes RefreshContent
        /// and the info button return early.
        /// </summary>
        private int mIndex;

        private void PrefixData()
        {
            mIndex = 0;
            mBankInfos.Clear();
            
            int playerLevel = G.Player.GetMeta<BasicMeta>().Level;
            
            // The same config id keys both the piggy bank group lookup and the storage count
            // below; with no group, mBankInfos stays empty.
            int itemId = GameCommon.ItemUtils.GetItemCfgID(Data.itemID);
            if (CPiggyBank.Instance.GroupInfo.TryGetValue(itemId, out var groupInfo))
            {
                var giftMeta = G.Player.GetMeta<GiftMeta>();
                foreach (var id in groupInfo.Vals)
                {
                    // Only banks whose pack passes CheckCanShowGift are listed, so mBankInfos can
                    // be shorter than the group.
                    if (giftMeta.CheckCanShowGift(CPiggyBank.I(id).PackID))
                    {
                        long maxNum = GiftUtils.CalBankResNum(id, playerLevel).Item2;
                        mBankInfos.Add((id, maxNum));
                    }
                }
            }
            
            // 当前玩家拥有的钱数
            long itemNum = G.Player.GetMeta<StorageMeta>().GetItemNum(itemId, ItemQualityType.White);
            // 玩家需要的资源的缺失量数
            long lackNum = Data.needCount - itemNum;
            
            // 找到第一个能满足所需资源数量的钱罐 进行展示
            int firstUnlockIndex = -1;
            // Example: needCount 1000 with 300 owned gives lackNum 700; with maxima 500, 800 and
            // 2000 the loop stops at index 1.
            for (int i = 0; i < mBankInfos.Count; i++)
            {
                if (mBankInfos[i].Item2 >= lackNum)
                {
                    firstUnlockIndex = i;
                    break;
                }
            }
            // 一旦没找到能满足的, 则展示最后一个钱罐
            if (firstUnlockIndex == -1)
            {
                // With an empty list this yields -1, so nothing is drawn.
                firstUnlockIndex = mBankInfos.Count - 1;
            }
            mIndex = firstUnlockIndex;
        }

        private void RefreshContent()
        {
            // Guards both the empty list and an index left over from an earlier, longer list.
            if (mIndex < 0 || mIndex >= mBankInfos.Count)
            {
                return;
            }

            var groupInfo = mBankInfos[mIndex];
            var bankId = groupInfo.Item1;
            var conf = CPiggyBank.I(bankId);
            if (null == conf)
            {
                return;
            }
            
            // The arrows only appear when there is another bank to switch to.
            this.mBtnLeft.SetActive(mBankInfos.Count > 1);
            this.mBtnRight.SetActive(mBankInfos.Count > 1);
            
            this.mTextName.text = conf.Name;
            this.mTextTag.text = conf.ValueText;
            mImageMainPigBg.SetImageWithDisplayKey(conf.MainBg);

            // If the item config is missing, the icon and description keep whatever the previous
            // bank set.
            var itemConf = CItem.I(conf.ResourceID);
            if (itemConf != null)
            {
                // 资源图标
                mImageResIcon.SetImageWithDisplayKey(itemConf.DKIcon);
                
                // 破坏提示
                string resName = LocalizationMgr.Get(itemConf.Name);
                mTextBreakDesc.text = LocalizationMgr.Format("Text_Coin_Piggy_Bank_Desc", resName);
            }

            int playerLevel = G.Player.GetMeta<BasicMeta>().Level;
            
            // 总数据量
            var bankResNums = GiftUtils.CalBankResNum(bankId, playerLevel);
            // Shows the same maximum that PrefixData compared against the shortfall.
            mTextResNum.text = bankResNums.Item2.ExchangeValue();

            mEndowItemDatas.Clear();
            UIHelper.GetPackEndowItems(conf.PackID, out _, out var packEndowItemDatas, true);
            mEndowItemDatas.AddRange(packEndowItemDatas);
            // The count must be set before RefreshCells so the loop list builds the right number
            // of cells from mEndowItemDatas.
            mLoopScrollReward.totalCount = mEndowItemDatas.Count;
            mLoopScrollReward.RefreshCells(true);
            
            this.mUIBtnPurchase.Show(conf.PackID);
            this.mUIBtnPurchase.SetPiggyExtraInfo(bankId, playerLevel);
            
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            
            // 上次购买时间
            var buyingTime = giftMeta.GetGiftBuyingTime(conf.PackID);
            // Stops any countdown from the previously shown bank, so an old timer cannot keep
            // writing to the shared text and slider.
            UIHelper.StopTiming(mTextSliderVal);
            // 购买后的冷却时间
            var packConf = CPack.I(conf.PackID);
            var coldTime = packConf.ColdTime;
            var endTime = buyingTime + coldTime;
            // A bank is cooling down only if it was bought before (buying time above 0) and that
            // time plus the pack's ColdTime is still in the future. Example: bought at 1000 with
            // ColdTime 600 and the time now 1300 gives endTime 1600. The remaining time is 300,
            // and the slider shows (600 - 300) / 600 = 0.5.
            if (buyingTime > 0 && endTime > GameTime.Time)
            {
                this.mGoSliderValFull.SetActive(false);
                mUIBtnPurchase.SetEventEnabled(false);
                this.mTextSliderVal.gameObject.SetActive(true);
                // While cooling, purchase clicks are disabled; ShowSliderFinish is passed as the
                // finish callback, so the button is re-enabled when the countdown ends.
                UIHelper.StartTiming(this.mTextSliderVal, endTime, null, null, true, ShowSliderFinish,
                    remainTime =>
                    {
                        mSliderTimer.value = (float)(coldTime - remainTime) / (float)coldTime;
                        return UIHelper.GetFormatTime(remainTime);
                    });
            }
            else
            {
                ShowSliderFinish();
            }
        }

        /// <summary>
        /// Full state: the slider is filled, the countdown text is hidden, the full marker is shown
        /// and the purchase button is clickable again.
        /// </summary>
        private void ShowSliderFinish()
        {
            mSliderTimer.value = 1f;
            mTextSliderVal.text = UIHelper.GetFormatTime(0);
            mTextSliderVal.gameObject.SetActive(false);
            mGoSliderValFull.SetActive(true);
            mUIBtnPurchase.SetEventEnabled(true);
        }

        private void ProvideItemData(UIItemTemplate model, int index)
        {
            model.ItemUnitView.Refresh(mEndowItemDatas[index]);
        }

        private void OnBtnLeftTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Wraps around: with three banks, left from index 0 goes to 2 and right from 2 goes
            // back to 0.
            --mIndex;
            if (mIndex < 0)
            {
                mIndex = mBankInfos.Count - 1;
            }

            RefreshContent();
        }
        
        private void OnBtnRightTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            ++mIndex;
            if (mIndex >= mBankInfos.Count)
            {
                mIndex = 0;
            }
            RefreshContent();
        }
        
        private void OnBtnInfoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (mIndex < 0 || mIndex >= mBankInfos.Count)
            {
                return;
            }

            var groupInfo = mBankInfos[mIndex];
            var bankConf = CPiggyBank.I(groupInfo.Item1);
            if (null == bankConf)
            {
                return;
            }

            var resConf = CItem.I(bankConf.ResourceID);
            if (null == resConf)
            {
                return;
            }
            var resName = LocalizationMgr.Get(resConf.Name);
            var content = LocalizationMgr.Format("Text_Coin_Piggy_Bank_Tip", resName);
            
            // The bubble is anchored below the info button, with its arrow at the top.
            UIHelper.ShowUIBubbleTip("Text_Coin_Piggy_Bank_Tip_Title", content, ArrowDir.Top, this.mBtnInfo.transform as RectTransform);
        }
    }
}
