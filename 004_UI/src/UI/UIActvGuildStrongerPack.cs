/*
 * Lists the Event25 gift packs in a vertical loop scroll, with one PackItem row per pack.
 * RefreshView collects the pack ids from GiftMeta and orders them by config priority, highest
 * first, then by config ID. It then resizes the scroll. A RefreshPackGiftUI event rebuilds the
 * list only when it names a pack already listed. Each row shows a purchase button, the pack's
 * first item, its name and discount node, the remaining purchase count and a horizontal list of
 * the other items.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-627071154)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvGuildContest/UIActvGuildStrongerPack.prefab", "Window", UILabel.Window)]
    public class UIActvGuildStrongerPack : UIBase
    {
        /// <summary>
        /// Pack ids in display order; the scroll index selects one id per row.
        /// </summary>
        private List<long> mPackIDs = new List<long>();

        protected GameObject mGoPackPrefab;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GameObject mBtnClose;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // OnAutoLoad must run first so the scroll rect and row prefab are already found.
            LoopScrollFactory.Create<PackItem>(
                mLoopScrollContent,
                mGoPackPrefab,
                BindItemData,
                WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();

            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        private void OnRefreshPackGiftUI(long packID)
        {
            // An id that is not listed causes no rebuild, so a pack added to the type is only
            // picked up on the next show or the next event for a listed pack.
            if (mPackIDs.Contains(packID))
            {
                RefreshView();
            }
        }

        private void RefreshView()
        {
            mPackIDs.Clear();
            var giftMeta = Logic.G.Player.GetMeta<GiftMeta>();
            foreach (var giftInfo in giftMeta.EnumerateGiftInfos((int) PackType.Event25))
            {
                mPackIDs.Add(giftInfo.ID);
            }
            // Higher Priority comes first, and equal priority is ordered by config ID ascending.
            // Example: A (priority 5, ID 10), B (priority 5, ID 7) and C (priority 8) sort as C,
            // B, A.
            mPackIDs.Sort((a, b) =>
            {
                var aCfg = giftMeta.GetGiftCfg(a);
                var bCfg = giftMeta.GetGiftCfg(b);
                if (aCfg.Priority == bCfg.Priority)
                {
                    return aCfg.ID - bCfg.ID;
                }

                return bCfg.Priority - aCfg.Priority;
            });

            // totalCount is set from the freshly sorted list so BindItemData never indexes past
            // it.
            mLoopScrollContent.totalCount = mPackIDs.Count;
            mLoopScrollContent.RefreshCells();
        }

        private void BindItemData(PackItem model, int index)
        {
            model.BindData(mPackIDs[index]);
        }

        #region 事件

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        #endregion

        private void OnAutoLoad()
        {
            mGoPackPrefab = GameObject.FindByFullPath("Root/PackList/Viewport/PackPrefab");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/PackList");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BG/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }

        #region 奖励列表（单个Item）
        
        /// <summary>
        /// One recycled row of the pack list; BindData fully rebinds it for a new pack id.
        /// </summary>
        [UINodeDescribe(typeof(UIActvGuildStrongerPack), "Root/PackList/Viewport/PackPrefab")]
        private class PackItem : UIWidget
        {
            private long mPackID;
            private int mPackCfgID;
            /// <summary>
            /// The pack's items other than the first one, shown in the horizontal reward list.
            /// </summary>
            private List<EndowItemData> mEndowItemDatas = new List<EndowItemData>();
            
            private UIBtnPurchase mUIBtnPurchase;

            private GameObject mGoDiscount;
            private GameObject mGoUIBtnPurchase;
            private GameObject mGoUIItemTemplate;
            private GARBEZOText mGARBEZOTextLimit;
            private LoopHorizontalScrollRect mLoopScrollReward;
            private GARBEZOText mTextPackName;
            private GARBEZOText mTextDiscount;
            private ItemUnitView mItemUnitViewMain;

            public PackItem()
            {
            }

            public PackItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoDiscount => mGoDiscount;
            public GameObject GoUIBtnPurchase => mGoUIBtnPurchase;
            public GameObject GoUIItemTemplate => mGoUIItemTemplate;
            public GARBEZOText GARBEZOTextLimit => mGARBEZOTextLimit;
            public LoopHorizontalScrollRect LoopScrollReward => mLoopScrollReward;
            public GARBEZOText TextPackName => mTextPackName;
            public GARBEZOText TextDiscount => mTextDiscount;
            public ItemUnitView ItemUnitViewMain => mItemUnitViewMain;
            
            protected override void OnLoad()
            {
                OnAutoLoad();
                
                // The purchase button widget is attached after OnAutoLoad has found its node, and
                // Refresh shows it for the bound pack.
                mUIBtnPurchase = (UIBtnPurchase) WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
                
                // The inner reward scroll fills its cells from mEndowItemDatas through
                // ProvideData.
                LoopScrollFactory.Create<UIItemTemplate>(
                    mLoopScrollReward,
                    mGoUIItemTemplate,
                    ProvideData);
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

            public void BindData(long packID)
            {
                mPackID = packID;
                // The config id drives the item split, the name text and the GameObject name; for
                // example, config 12 names the row "GvGPackItem_12".
                mPackCfgID = Logic.G.Player.GetMeta<GiftMeta>().GetGiftCfgID(mPackID);
                using (StringBuilderCache.Acquire(out var sb))
                {
                    sb.Append("GvGPackItem_").Append(mPackCfgID);
                    mGo.name = sb.ToString();
                    Refresh();
                }
            }

            private void Refresh()
            {
                mUIBtnPurchase.Show(mPackID);
                mEndowItemDatas.Clear();
                // Splits the pack into its first item, shown in the main slot, and the rest for
                // the reward list.
                UIHelper.GetPackFirstAndEndowItems(mPackCfgID, out var firstItemData, out var endowItemDatas);
                mEndowItemDatas.AddRange(endowItemDatas);
                mItemUnitViewMain.Refresh(firstItemData);
                
                UIHelper.SetPackBasicInfo(mPackCfgID, 0, mTextPackName, null, null, null, mGoDiscount);
                
                // The limit text shows how many purchases of this pack remain.
                var leftCount = Logic.G.Player.GetMeta<GiftMeta>().GetGiftLeftPurchaseNum(mPackID);
                mGARBEZOTextLimit.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Pack_Limit", leftCount);

                var giftInfo = Logic.G.Player.GetMeta<GiftMeta>().GetGiftInfoByID(mPackID);
                // With no gift info, the method returns before the reward list is resized, so that
                // scroll is not refreshed for this pack.
                if (giftInfo == null)
                {
                    return;
                }
                
                mLoopScrollReward.totalCount = mEndowItemDatas.Count;
                mLoopScrollReward.RefreshCells(true);
            }

            private void ProvideData(UIItemTemplate model, int index)
            {
                // The index ranges over mEndowItemDatas, matching the totalCount set in Refresh.
                model.ItemUnitView.Refresh(mEndowItemDatas[index]);
            }

            private void OnAutoLoad()
            {
                mGoDiscount = mGo.FindByFullPath("Discount");
                mGoUIBtnPurchase = mGo.FindByFullPath("Btn/UIBtnPurchase");
                mGoUIItemTemplate = mGo.FindByFullPath("ItemList/Viewport/UIItemTemplate");
                mGARBEZOTextLimit = mGo.GetComponent<GARBEZOText>("Limit");
                mLoopScrollReward = mGo.GetComponent<LoopHorizontalScrollRect>("ItemList");
                mTextPackName = mGo.GetComponent<GARBEZOText>("textPackName");
                mTextDiscount = mGo.GetComponent<GARBEZOText>("Discount/Txt");
                mItemUnitViewMain = mGo.GetComponent<ItemUnitView>("BuffItem/UIItemTemplate");
            }
        }

        #endregion
    }
}
