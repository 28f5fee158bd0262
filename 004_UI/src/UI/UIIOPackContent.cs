/*
 * Shows buyable gift packs that contain a requested item, one at a time, with the pack's name,
 * discount, purchase limit, contents and a purchase button. The public ShowContent narrows the
 * item's obtain entries to single-gift ones. The private overload then gathers the matching packs,
 * sorts them by how much of the item each grants and picks a starting pack. Refresh draws the pack
 * at mCurGiftPackIndex, and the arrows rerun it after moving that index. The loop list draws cells
 * through ProvidePackEndow, which reads the data Refresh leaves behind.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/ItemObtain/UIIOPackContent.prefab")]
    public partial class UIIOPackContent : UIWidget
    {
        /// <summary>
        /// Candidate pack config IDs, in ascending order of the amount of the source item each
        /// grants; mCurGiftPackIndex points into this list.
        /// </summary>
        private List<int> mGiftPackCfgIDs = new List<int>();
        // fix Endow item position
        private List<int> mEndowItemIndexes = new List<int>();
        /// <summary>
        /// Scratch list for the obtain config IDs that pass the filter in the public ShowContent;
        /// it is cleared and reused on each call.
        /// </summary>
        private List<int> mFastBuyGiftObtainCfgIDs = new List<int>();
        public UIIOPackContent() { }

        public UIIOPackContent(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoDiscount = mGo.FindByFullPath("Discount");
            mGoUIBtnPurchase = mGo.FindByFullPath("UIBtnPurchase");
            mGoUIItemTemplate = mGo.FindByFullPath("LoopList/Viewport/Content/UIItemTemplate");
            mGoArrow = mGo.FindByFullPath("Arrow");
            mTextPackName = mGo.GetComponent<GARBEZOText>("Name");
            mTextLimitCount = mGo.GetComponent<GARBEZOText>("Limit");
            mLoopListPackEndow = mGo.GetComponent<LoopHorizontalScrollRect>("LoopList");
            mBtnLeft = mGo.FindByFullPath("Arrow/Left");
            UIHelper.AddListener(EventTriggerType.PointerDown, mBtnLeft, OnBtnLeftTrigger, false);
            mBtnRight = mGo.FindByFullPath("Arrow/Right");
            UIHelper.AddListener(EventTriggerType.PointerDown, mBtnRight, OnBtnRightTrigger, false);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            // The loop list fills each cell through ProvidePackEndow, so mPackEndowItemDatas and
            // mEndowItemIndexes must be set before its count is refreshed.
            LoopScrollFactory.Create(mLoopListPackEndow, mGoUIItemTemplate, ProvidePackEndow);
        }
        
        protected override void OnHide()
        {
            base.OnHide();
            mBtnPurchase.Hide();
        }
        
        public void ShowContent(ItemObtainSourceData sourceData, ItemObtainIgnoreData ignoreData, Action actionBuySuccess = null)
        {
            var itemCfg = GameCommon.Cfg.CItem.I(ItemUtils.GetItemCfgID(sourceData.itemID));
            // Returns without hiding when the item has no obtain entries at all; only a list that
            // filters down to nothing hides the widget below.
            if (itemCfg == null || itemCfg.ObtainID == null || itemCfg.ObtainID.Count <= 0) return;
            mFastBuyGiftObtainCfgIDs.Clear();
            foreach (var obtainCfgID in itemCfg.ObtainID)
            {
                if (!UIHelper.CanShowItemObtain(sourceData.itemID, obtainCfgID, ignoreData)) continue;
                var obtainCfg = GameCommon.Cfg.CItemObtain.I(obtainCfgID);
                // Only single-gift obtain entries feed the pack list; other obtain types are
                // skipped.
                if (obtainCfg.ObtainType == UIParamItemObtain.UIItemObtainJumpType_SingleGift)
                {
                    mFastBuyGiftObtainCfgIDs.Add(obtainCfgID);
                }
            }

            if (mFastBuyGiftObtainCfgIDs.Count == 0)
            {
                Hide();
                return;
            }
            
            ShowContent(sourceData, mFastBuyGiftObtainCfgIDs, actionBuySuccess);
        }

        private void ShowContent(ItemObtainSourceData sourceData, List<int> obtainCfgIDs, Action actionBuySuccess = null)
        {
            if (!IsActive)
            {
                Show();
            }
            
            mSourceData = sourceData;
            mActionBuySuccess = actionBuySuccess;

            mGiftPackCfgIDs.Clear();
            // nums maps a pack config ID to the amount of the source item that pack grants. Both
            // pooled collections go back to their pools when the using blocks end, so only
            // mGiftPackCfgIDs outlives them.
            using (DictionaryPool<int, long>.Get(out var nums))
            {
                using (HashSetPool<int>.Get(out var uniqueGiftPackCfgIDs))
                {
                    // union all payIDs
                    foreach (var obtainCfgID in obtainCfgIDs)
                    {
                        var obtainCfg = GameCommon.Cfg.CItemObtain.I(obtainCfgID);
                        if (obtainCfg == null) continue;
                        // Unioning into a set keeps a pack that several obtain entries share from
                        // appearing twice.
                        uniqueGiftPackCfgIDs.UnionWith(UIHelper.EnumerateBuyableGiftPackCfgIDs(sourceData.itemID, obtainCfg));
                    }
                
                    foreach (var giftPackCfgID in uniqueGiftPackCfgIDs)
                    {
                        UIHelper.GetPackEndowItems(giftPackCfgID, out var _, out var endowItems, true);
                        foreach (var endowItem in endowItems)
                        {
                            // A pack is kept only if it grants the source item; the first matching
                            // endow entry sets its amount.
                            if (endowItem.itemID == sourceData.itemID)
                            {
                                nums[giftPackCfgID] = endowItem.num;
                                mGiftPackCfgIDs.Add(giftPackCfgID);
                                break;
                            }
                        }
                    }
                    // 得道具按从小到大的顺序排序
                    mGiftPackCfgIDs.Sort((a, b) => nums[a].CompareTo(nums[b]));
                    
                    // Starts at the largest pack, then takes the first, smallest pack that covers
                    // needCount. With packs granting 10, 50 and 100 and a needCount of 30, index 1
                    // is chosen; with 200, none covers it and index 2 stays. An empty list leaves
                    // -1, and Refresh then hides the widget.
                    mCurGiftPackIndex = mGiftPackCfgIDs.Count - 1;
                    for (int i = 0; i < mGiftPackCfgIDs.Count; i++)
                    {
                        var giftPackCfgId = mGiftPackCfgIDs[i];
                        if (nums[giftPackCfgId] >= sourceData.needCount)
                        {
                            mCurGiftPackIndex = i;
                            break;
                        }
                    }

                    mGoArrow.SetActive(mGiftPackCfgIDs.Count > 1);
                    Refresh();
                }
            }
        }

        private void Refresh()
        {
            // Guards against an empty pack list or a stale index.
            if (mCurGiftPackIndex < 0 || mCurGiftPackIndex >= mGiftPackCfgIDs.Count)
            {
                Hide();
                return;
            }
            var giftCfgID = mGiftPackCfgIDs[mCurGiftPackIndex];
            var giftCfg = GameCommon.Cfg.CPack.I(giftCfgID);
            mTextPackName.text = giftCfg.Name;
            UIHelper.SetPackBasicInfo(giftCfgID, 0, null, null, null, null,
                mGoDiscount, null, null, mTextLimitCount);
            UIHelper.GetPackEndowItems(mGiftPackCfgIDs[mCurGiftPackIndex], out var _, out  mPackEndowItemDatas, true);
            mEndowItemIndexes.Clear();
            var defaultIndex = 0;
            // Builds an identity index order and notes where the source item sits; if it appears
            // more than once, the last match wins.
            for (int i = 0; i < mPackEndowItemDatas.Count; i++)
            {
                if (mPackEndowItemDatas[i].itemID == mSourceData.itemID)
                {
                    defaultIndex = i;
                }
                
                mEndowItemIndexes.Add(i);
            }
            // exchange position
            if(defaultIndex > 0)
            {
                (mEndowItemIndexes[0], mEndowItemIndexes[defaultIndex]) = (mEndowItemIndexes[defaultIndex], mEndowItemIndexes[0]);
            }
            // By now the source item's index has been swapped to the front: for endow items [A, B,
            // target, C], defaultIndex is 2 and the order becomes [2, 1, 0, 3]. The total is set
            // before RefreshCells redraws.
            mLoopListPackEndow.totalCount = mPackEndowItemDatas.Count;
            mLoopListPackEndow.RefreshCells();
            
            var giftInfo = G.Player.GetMeta<GiftMeta>().GetGiftInfoByCfgId(giftCfgID);
            // Buys through the player's gift record ID when one exists for this pack, and falls
            // back to the pack config ID otherwise.
            var goodID =  giftInfo == null ? giftCfgID : giftInfo.ID;
            mBtnPurchase.Show(goodID);
            // This handler is replaced on every Refresh. The captured giftCfgID is checked against
            // the current selection, so discount and limit are redrawn only if that pack is still
            // on display; the caller's callback runs either way.
            mBtnPurchase.OnBuySuccessEvent = () =>
            {
                // refresh endow item count
                if (giftCfgID == mGiftPackCfgIDs[mCurGiftPackIndex])
                {
                    UIHelper.SetPackBasicInfo(giftCfgID, 0, null, null, null, null,
                        mGoDiscount, null, null, mTextLimitCount);
                }
                mActionBuySuccess?.Invoke();
            };
        }
        private void ProvidePackEndow(Transform trans, int index)
        {
            if (trans.TryGetComponent(out ItemUnitView itemView))
            {
                // The cell index is mapped through the reordered list, so cell 0 shows the source
                // item.
                var realIndex = mEndowItemIndexes[index];
                var endowItem = mPackEndowItemDatas[realIndex];
                itemView.Refresh(endowItem);
            } 
        }
        
        private void OnBtnLeftTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // With three packs, moving left from index 0 wraps to 2.
            mCurGiftPackIndex--;
            if (mCurGiftPackIndex < 0)
            {
                mCurGiftPackIndex = mGiftPackCfgIDs.Count - 1;
            }
            Refresh();
        }

        private void OnBtnRightTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Moving right past the last pack wraps back to index 0.
            mCurGiftPackIndex++;
            if (mCurGiftPackIndex >= mGiftPackCfgIDs.Count)
            {
                mCurGiftPackIndex = 0;
            }
            Refresh();
        }
    }
}
