/*
 * A shop window for one shop group: a row of tabs, one per shop in the group config, above a
 * looping scroll list of that shop's items. OnShown calls RefreshView, which rebuilds the sorted
 * tab IDs, picks the tab to select and switches to it. The tab group's click callback, OnClickTab,
 * stores the chosen shop ID in mShopID and calls RefreshContent, which filters, sorts and redraws
 * the item list. Data.ShopID holds the group ID and mShopID the selected tab's shop ID. Purchases,
 * shop refreshes and finished unlock tasks re-run RefreshView, and each list cell also redraws
 * itself on changes that affect it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using TGS;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Shop/UIBluePrintsShop.prefab", "Window", UILabel.Shop)]
    public class UIBluePrintsShop : UIBase<UIShopTabData>
    {
        /// <summary>
        /// A tab widget that shows the same shop name in both its Select and Normal states, so the
        /// label matches whichever state is visible.
        /// </summary>
        [UINodeDescribe(typeof(UIBluePrintsShop), "Root/Tabs/tabs/TabItem")]
        private class TabItem : UIWidget
        {
            private GARBEZOText mTextSelect;
            private GARBEZOText mTextNormal;

            public TabItem()
            {
            }

            public TabItem(GameObject go)
            {
                this.GameObject = go;
            }

            public GARBEZOText TextSelect => mTextSelect;
            public GARBEZOText TextNormal => mTextNormal;

            private void OnAutoLoad()
            {
                mTextSelect = mGo.GetComponent<GARBEZOText>("Select/Text");
                mTextNormal = mGo.GetComponent<GARBEZOText>("Normal/Text");
            }
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void SetData(int shopID)
            {
                var shopCfg = CShopCfg.I(shopID);
                mTextNormal.text = shopCfg.ShopName;
                mTextSelect.text = shopCfg.ShopName;
            }
        }

        /// <summary>
        /// A list cell for one shop item. BindData stores the item ID, and Refresh fills the cell
        /// from CShopItemCfg and the player's ShopMeta. The cell keeps itself current by listening
        /// for changes to its cost resource and for purchases of its own item.
        /// </summary>
        [UINodeDescribe(typeof(UIBluePrintsShop), "Root/CraftContent/BpList/LoopScrollContent/Viewport/Content/UIBpItem")]
        private class UIBpItem : UIWidget
        {
            private GameObject mGoTier;
            private GameObject mGoItemBgs;
            private GameObject mGoBpBgs;
            private GARBEZOImage mImageIcon;
            private GARBEZOText mTextName;
            private GARBEZOImage mImagePriceIcon;
            private GARBEZOText mTextPriceNum;
            private GARBEZOText mTextTier;
            private GARBEZOText mTextLimit;

            /// <summary>
            /// These hold the shop item this cell shows and the resource its price is paid in. Both
            /// filter incoming events, so a cell redraws only for changes that concern it.
            /// </summary>
            private int mShopItemID;
            private int mCostID;
            /// <summary>
            /// The base price color. OnLoad parses it as white, and Refresh passes it to
            /// SetColorToSpecialOrRed.
            /// </summary>
            private Color mOriColor;

            public UIBpItem()
            {
            }

            public UIBpItem(GameObject go)
            {
                this.GameObject = go;
            }

            public GameObject GoTier => mGoTier;
            public GameObject GoItemBgs => mGoItemBgs;
            public GameObject GoBpBgs => mGoBpBgs;
            public GARBEZOImage ImageIcon => mImageIcon;
            public GARBEZOText TextName => mTextName;
            public GARBEZOImage ImagePriceIcon => mImagePriceIcon;
            public GARBEZOText TextPriceNum => mTextPriceNum;
            public GARBEZOText TextTier => mTextTier;
            public GARBEZOText TextLimit => mTextLimit;

            private void OnAutoLoad()
            {
                mGoTier = mGo.FindByFullPath("Root/BpBgs/Item/Tier");
                mGoItemBgs = mGo.FindByFullPath("Root/ItemBgs");
                mGoBpBgs = mGo.FindByFullPath("Root/BpBgs");
                mImageIcon = mGo.GetComponent<GARBEZOImage>("Root/Icon");
                mTextName = mGo.GetComponent<GARBEZOText>("Root/txt_name");
                mImagePriceIcon = mGo.GetComponent<GARBEZOImage>("Root/Bottom/Prices/Price/Icon");
                mTextPriceNum = mGo.GetComponent<GARBEZOText>("Root/Bottom/Prices/Price/Num");
                mTextTier = mGo.GetComponent<GARBEZOText>("Root/BpBgs/Item/Tier/txt");
                mTextLimit = mGo.GetComponent<GARBEZOText>("Root/txt_limit");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mGo, OnBtnUIBpItemTrigger);
            }
            protected override void OnLoad()
            {
                OnAutoLoad();
                ColorUtility.TryParseHtmlString("#FFFFFF", out mOriColor);
            }

            protected override void RegisterEvent()
            {
                EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
                EventMgr.I.RegisterEvent<int>(TEventType.OnShopItemBuyItem, OnShopItemBuyItem, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }

            private void OnResChanged(int resID, long count, string reason)
            {
                if (resID == mCostID)
                {
                    Refresh();
                }
            }

            private void OnShopItemBuyItem(int shopItemID)
            {
                if (shopItemID != mShopItemID)
                {
                    return;
                }
                Refresh();
            }

            public void BindData(int shopItemID)
            {
                // Renames the cell's GameObject to BluePrintItem_ plus the ID, for example
                // BluePrintItem_1205 for ID 1205. It uses a pooled StringBuilder that the using
                // declaration releases when the method returns.
                using var releaser = StringBuilderCache.Acquire(out var sb, 256);
                sb.Append("BluePrintItem_").Append(shopItemID);
                mGo.name = sb.ToString();
                mShopItemID = shopItemID;
                // The ID is kept even when no config exists, so later events still filter against
                // it, but nothing is drawn.
                if (CShopItemCfg.I(mShopItemID) is null)
                {
                    return;
                }
                Refresh();
            }

            public void Refresh()
            {
                var shopItemCfg = CShopItemCfg.I(mShopItemID);
                if (shopItemCfg is null)
                {
                    return;
                }

                var shopMeta = G.Player.GetMeta<ShopMeta>();
                var itemUnitData = shopMeta.GetShopItemUnitData(mShopItemID);

                // Remaining purchases: a limit of 10 with 3 already bought shows 7.
                var limitItemCount = shopItemCfg.Limit - itemUnitData.buyNum;
                mTextLimit.text = LocalizationMgr.Format("Text_Item_Shop_Purchase_Limit", UIHelper.ThreeDigitsCommaSeparated(limitItemCount));

                // Type 2 items get the blueprint background; every other type gets the plain item
                // background.
                var isBlueprint = shopItemCfg.ItemType == 2;
                mGoBpBgs.SetActive(isBlueprint);
                mGoItemBgs.SetActive(!isBlueprint);

                // Stored so OnResChanged can tell whether a resource change affects this price.
                mCostID = shopItemCfg.ConsumeItem;

                UIHelper.SetItemBasicInfo(shopItemCfg.ItemID, mImageIcon, mTextName);
                UIHelper.SetTierLevel(shopItemCfg.ItemID, mGoTier, mTextTier);

                UIHelper.SetIntText(mTextPriceNum, shopItemCfg.Price);
                // The IsResEnough result for the full price decides the price color through
                // SetColorToSpecialOrRed, with mOriColor as the base color.
                var errorCode = G.Player.GetMeta<ResMeta>().IsResEnough(mCostID, shopItemCfg.Price);
                UIHelper.SetColorToSpecialOrRed(mTextPriceNum, mOriColor, errorCode);
                var costCfg = CItem.I(shopItemCfg.ConsumeItem);
                if (costCfg is not null)
                {
                    UIHelper.SetImageWithDisplayKey(mImagePriceIcon, costCfg.DKIcon);
                }
            }

            /// <summary>
            /// On tap, an item whose ItemID is already an unlocked blueprint only shows a tip.
            /// Otherwise the purchase popup opens with this shop item ID.
            /// </summary>
            private void OnBtnUIBpItemTrigger(GameObject go, PointerEventData data)
            {
                var shopItemCfg = CShopItemCfg.I(mShopItemID);
                if (shopItemCfg is null)
                {
                    D.I?.Error($"shopItemCfg is null, itemID:{mShopItemID}");
                    return;
                }
                var manuMeta = G.Player.GetMeta<ManufactureMeta>();
                if (manuMeta.IsHaveUnlockedBlueprint(shopItemCfg.ItemID))
                {
                    UIHelper.PopTips("Text_Shop_goods_empty_tip");
                    return;
                }
                WndMgr.Show<UIItemShopPop>(new UIItemShopPopData
                {
                    ShopItemID = mShopItemID,
                });
            }
        }

        protected GameObject mGoSoldOutTips;
        protected GameObject mGoUIBpItem;
        protected GameObject mGoTabItem;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GARBEZOImage mImageBg;
        protected GARBEZOText mTextTitle;
        protected GARBEZOText mTextDesc;
        protected EffectDisplay mEffectDisplayRole;
        protected TabGroupController mTabGroup;

        /// <summary>
        /// The shop ID of the selected tab, set in OnClickTab. It is a CShopCfg ID, while
        /// Data.ShopID is a CShopGroupCfg ID.
        /// </summary>
        private int mShopID;

        /// <summary>
        /// Tab shop IDs from the group config, sorted ascending, so index i is tab i. BindTabData
        /// and OnClickTab both index into this list.
        /// </summary>
        List<int> mTabIDs = new();
        /// <summary>
        /// Item IDs left after filtering and sorting, where index i is list cell i. ProvideData
        /// reads it, so totalCount must match its size.
        /// </summary>
        List<int> mShopItemIDs = new();

        private void OnAutoLoad()
        {
            mGoSoldOutTips = GameObject.FindByFullPath("Root/CraftContent/Title/SoldOutTips");
            mGoUIBpItem = GameObject.FindByFullPath("Root/CraftContent/BpList/LoopScrollContent/Viewport/Content/UIBpItem");
            mGoTabItem = GameObject.FindByFullPath("Root/Tabs/tabs/TabItem");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/CraftContent/BpList/LoopScrollContent");
            mImageBg = GameObject.GetComponent<GARBEZOImage>("Root/bg");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/txt_title");
            mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/txt_desc");
            mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/HeroMask/Role");
            mTabGroup = GameObject.GetComponent<TabGroupController>("Root/Tabs/tabs");
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Tab labels are filled by BindTabData, tab clicks go to OnClickTab, and cells are
            // filled by ProvideData. All three read the lists above, so those lists must be
            // rebuilt before the counts are refreshed.
            mTabGroup.AddRefreshBarEvent<TabItem>(BindTabData);
            mTabGroup.AddAnyButtonClickEvent(OnClickTab);
            mLoopScrollContent.Create<UIBpItem>(mGoUIBpItem, ProvideData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int>(TEventType.OnShopItemBuyItem, OnShopItemBuyItem, this);
            EventMgr.I.RegisterEvent(TEventType.OnShopItemRefresh, OnShopItemRefresh, this);
            // OnShopRefresh receives the set of shop IDs that were refreshed.
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnShopRefresh, OnShopRefresh, this);
            EventMgr.I.RegisterEvent<int>(TEventType.FunctionUnlockTaskFinished, OnFunctionUnlockTaskFinished, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Any purchase rebuilds the whole view, including the tab choice, not just the bought
        /// item's cell.
        /// </summary>
        private void OnShopItemBuyItem(int shopItemID)
        {
            RefreshView();
        }

        private void OnShopItemRefresh()
        {
            RefreshView();
        }

        private void OnShopRefresh(HashSet<int> shopIdHashSet)
        {
            // Only reacts when the refreshed set contains this window's group ID.
            if (!shopIdHashSet.Contains(Data.ShopID))
                return;
            RefreshView();
        }

        private void OnFunctionUnlockTaskFinished(int taskID)
        {
            // Only tasks listed in the shop item config's TaskIds trigger a rebuild.
            if (CShopItemCfg.Instance.TaskIds.Contains(taskID))
            {
                RefreshView();
            }
        }

        private void RefreshView()
        {
            var shopGroupCfg = CShopGroupCfg.I(Data.ShopID);
            if (shopGroupCfg is null)
            {
                D.I?.Error($"shopGroupCfg is null, shopID:{Data.ShopID}");
                return;
            }
            DealTabIDs();
            // Keeps the active tab across refreshes. A negative index from the tab group becomes
            // 0.
            var selectTabIndex = Mathf.Max(0, mTabGroup.ActivaIndexGet());
            // When a specific item was requested, the first tab whose shop's legal items contain
            // it is chosen. For example, with tabs [101, 102] and the item sold only in 102, index
            // 1 is selected.
            if (Data.selectedShopItemID != 0)
            {
                var shopMeta = G.Player.GetMeta<ShopMeta>();
                for (var index = 0; index < mTabIDs.Count; index++)
                {
                    var shopID = mTabIDs[index];
                    if (shopMeta.GetShopTypeLegalItemIDs(shopID).Contains(Data.selectedShopItemID))
                    {
                        selectTabIndex = index;
                        break;
                    }
                }
            }
            // The tab count is set before switching, so the selected index falls within the
            // refreshed tabs.
            mTabGroup.RefreshChildCount(mTabIDs.Count);
            mTabGroup.SwitchTab(selectTabIndex, true);
        }

        /// <summary>
        /// Looks the group config up again without a null check. RefreshView checks it first and
        /// returns early when it is missing.
        /// </summary>
        private void DealTabIDs()
        {
            var shopGroupCfg = CShopGroupCfg.I(Data.ShopID);
            mTabIDs.Clear();
            mTabIDs.AddRange(shopGroupCfg.Content);
            mTabIDs.Sort();
        }

        private void BindTabData(int index, TabItem model)
        {
            model.SetData(mTabIDs[index]);
        }

        private void ProvideData(UIBpItem model, int index)
        {
            model.BindData(mShopItemIDs[index]);
        }

        private void RefreshContent()
        {
            // Title, description, background and role display are filled from the group ID and the
            // selected shop ID.
            UIHelper.SetShopBasicInfo(Data.ShopID, mTextTitle,mTextDesc, mImageBg, mEffectDisplayRole, null, null, null, null, mShopID);
            var shopCfg = CShopCfg.I(mShopID);
            if (shopCfg is null)
            {
                D.I?.Error($"shopCfg is null, shopID:{mShopID}");
                return;
            }
            mShopItemIDs.Clear();
            var shopMeta = G.Player.GetMeta<ShopMeta>();
            var legalItemIDs = shopMeta.GetShopTypeLegalItemIDs(mShopID);
            var manufactureMeta = G.Player.GetMeta<ManufactureMeta>();
            foreach (var itemID in legalItemIDs)
            {
                var shopItemCfg = CShopItemCfg.I(itemID);
                if (shopItemCfg is null)
                {
                    D.I?.Error($"shopItemCfg is null, itemID:{itemID}");
                    continue;
                }
                // Non-type-2 items stay listed while purchases remain. A Limit of 0 keeps the item
                // whatever has been bought, while a Limit of 5 with 5 bought drops it.
                if (shopItemCfg.ItemType != 2)
                {
                    var itemUnitData = shopMeta.GetShopItemUnitData(itemID);
                    if (shopItemCfg.Limit == 0 || itemUnitData.buyNum < shopItemCfg.Limit)
                    {
                        mShopItemIDs.Add(itemID);
                    }
                    continue;
                }
                // Type 2 items are listed only while their blueprint is not yet unlocked, whatever
                // their purchase count.
                if (!manufactureMeta.IsHaveUnlockedBlueprint(shopItemCfg.ItemID))
                {
                    mShopItemIDs.Add(itemID);
                }
            }
            mShopItemIDs.Sort(UIHelper.CompareShopItem);
            mLoopScrollContent.totalCount = mShopItemIDs.Count;
            var isCurTabEmpty = mShopItemIDs.Count == 0;
            var selectDataIndex = 0;
            if (!isCurTabEmpty)
            {
                // The requested item's index is passed to RefreshCells, and the request is then
                // cleared so later refreshes and tab choices no longer follow it. On an empty tab
                // the request is kept.
                selectDataIndex = UIShopTabData.GetItemIndex(mShopItemIDs, Data.selectedShopItemID);
                Data.selectedShopItemID = 0;
            }
            mLoopScrollContent.RefreshCells(selectDataIndex);
            // The sold-out tip shows only when no item passed the filter.
            mGoSoldOutTips.SetActive(isCurTabEmpty);
        }
        
        private void OnClickTab(int index)
        {
            // The tab index becomes a shop ID through mTabIDs, the same list BindTabData used for
            // the labels.
            mShopID = mTabIDs[index];
            RefreshContent();
        }
    }
}
