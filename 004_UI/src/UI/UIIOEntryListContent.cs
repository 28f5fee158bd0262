/*
 * Lists the ways to obtain one item. ShowContent keeps the item's obtain config IDs that pass
 * UIHelper.CanShowItemObtain and are not drop-table entries, sorts them and sets the row count.
 * ProvideData, registered with ChildGroupController, maps a row index to one of those IDs for an
 * ObtainEntry row. A row fills its name, icon or item slot and description from config, then
 * chooses which of its use, buy and jump buttons and multi-count bubble to show. Resource and
 * storage events make the list drop rows that stop qualifying and make rows redraw their buttons,
 * and clicks go to UIHelper with the shared source data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using Logic;
using GameCommon;
using GameCommon.Cfg;
using alteria;
using GameEvent;

namespace UI
{
    /// <summary>
    /// Widget bound to the obtain-list prefab; its OnLoad reads a ChildGroupController from this
    /// same GameObject and drives every row through it, so the prefab root must carry one.
    /// </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/ItemObtain/UIIOEntryListContent.prefab")]
    public class UIIOEntryListContent : UIWidget
    {
        /// <summary>
        /// CItemObtainCfg.ObtainType as the rows name it. Chest, shop and function rows take the
        /// UIParamItemObtain jump types whose helpers they call (Supply, BuyShopItem, Function); the
        /// code gives the others no values, so they follow UIParamItemObtain's last.
        /// </summary>
        private enum ItemObtainType
        {
            Treasure = UIParamItemObtain.UIItemObtainJumpType_Supply,
            Shop = UIParamItemObtain.UIItemObtainJumpType_BuyShopItem,
            FunctionGo = UIParamItemObtain.UIItemObtainJumpType_Function,
            /// <summary>
            /// PlayeLv is pinned one past HeroExchange and the three members below take the next
            /// consecutive values, so inserting or reordering members here changes the numbers that
            /// ObtainType from config is compared against.
            /// </summary>
            PlayeLv = UIParamItemObtain.UIItemObtainJumpType_HeroExchange + 1,
            MageLv,
            MonsterRank,
            Drop,
        }

        /// <summary>
        /// One row of the list, bound to the Obtain child; it keeps the source data and config ID
        /// from its last Refresh so its event and click handlers can use them later.
        /// </summary>
        [UINodeDescribe(typeof(UIIOEntryListContent), "Obtain")]
        private class ObtainEntry : UIWidget
        {
            private GameObject mGoGame;
            public GameObject GoGame { get { return mGoGame; } }
            private GameObject mGoFunction;
            public GameObject GoFunction { get { return mGoFunction; } }
            private GameObject mGoBubble;
            public GameObject GoBubble { get { return mGoBubble; } }
            private GARBEZOText mTextName;
            public GARBEZOText TextName { get { return mTextName; } }
            private ItemUnitView mItemTemplate;
            public ItemUnitView ItemTemplate { get { return mItemTemplate; } }
            private GARBEZOImage mImageFunctionIcon;
            public GARBEZOImage ImageFunctionIcon { get { return mImageFunctionIcon; } }
            private GARBEZOText mTextDesc;
            public GARBEZOText TextDesc { get { return mTextDesc; } }
            private GARBEZOText mTextBtnBubbleUse;
            public GARBEZOText TextBtnBubbleUse { get { return mTextBtnBubbleUse; } }
            private GARBEZOText mTextBubbleBtnBuyNum;
            public GARBEZOText TextBubbleBtnBuyNum { get { return mTextBubbleBtnBuyNum; } }
            private GARBEZOImage mImgBubbleBtnBuyIcon;
            public GARBEZOImage ImgBubbleBtnBuyIcon { get { return mImgBubbleBtnBuyIcon; } }
            private GARBEZOText mTextBubbleBuyTitle;
            public GARBEZOText TextBubbleBuyTitle { get { return mTextBubbleBuyTitle; } }
            private GARBEZOText mTextBtnBuyTitle;
            public GARBEZOText TextBtnBuyTitle { get { return mTextBtnBuyTitle; } }
            private GARBEZOImage mImgBtnBuyIcon;
            public GARBEZOImage ImgBtnBuyIcon { get { return mImgBtnBuyIcon; } }
            private GARBEZOText mTextBtnBuyNum;
            public GARBEZOText TextBtnBuyNum { get { return mTextBtnBuyNum; } }
            private GameObject mBtnBubbleUse;
            public GameObject BtnBubbleUse { get { return mBtnBubbleUse; } }
            private GameObject mBtnBuy;
            public GameObject BtnBuy { get { return mBtnBuy; } }
            private GameObject mBtnUse;
            public GameObject BtnUse { get { return mBtnUse; } }
            private GameObject mBtnJump;
            public GameObject BtnJump { get { return mBtnJump; } }
            private GameObject mBtnBubbleBuy;
            public GameObject BtnBubbleBuy { get { return mBtnBubbleBuy; } }

            private ItemObtainSourceData mSourceData;
            private int mItemObtainCfgID;
            private bool mCanShowBubble; // 根据数量来决定，如果只需要一个道具，则不显示更多按钮

            public ObtainEntry() : base()
            {
            }

            public ObtainEntry(GameObject go) : base()
            {
                GameObject = go;
            }

            /// <summary>
            /// Finds the row's child nodes by path under Game and attaches a pointer-click listener
            /// to each of the five buttons; these paths must match the row prefab's hierarchy.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoGame = mGo.FindByFullPath("Game");
                mGoFunction = mGo.FindByFullPath("Game/Function");
                mGoBubble = mGo.FindByFullPath("Game/Bubble");
                mTextName = mGo.GetComponent<GARBEZOText>("Game/Name");
                mItemTemplate = mGo.GetComponent<ItemUnitView>("Game/UIItemTemplate");
                mImageFunctionIcon = mGo.GetComponent<GARBEZOImage>("Game/Function/Img");
                mTextDesc = mGo.GetComponent<GARBEZOText>("Game/Desc");
                mTextBtnBubbleUse = mGo.GetComponent<GARBEZOText>("Game/Bubble/Btn/UIBtnUse/title");
                mTextBubbleBtnBuyNum = mGo.GetComponent<GARBEZOText>("Game/Bubble/Btn/UIBtnGoldUnlock/CostBg/cost/GoldCost");
                mImgBubbleBtnBuyIcon = mGo.GetComponent<GARBEZOImage>("Game/Bubble/Btn/UIBtnGoldUnlock/CostBg/cost/icon");
                mTextBubbleBuyTitle = mGo.GetComponent<GARBEZOText>("Game/Bubble/Btn/UIBtnGoldUnlock/title");
                mTextBtnBuyTitle = mGo.GetComponent<GARBEZOText>("Game/UIBtnGoldUnlock/title");
                mImgBtnBuyIcon = mGo.GetComponent<GARBEZOImage>("Game/UIBtnGoldUnlock/CostBg/cost/icon");
                mTextBtnBuyNum = mGo.GetComponent<GARBEZOText>("Game/UIBtnGoldUnlock/CostBg/cost/GoldCost");
                mBtnBubbleUse = mGo.FindByFullPath("Game/Bubble/Btn/UIBtnUse");
                UIHelper.AddListener(
                    GARBEZO.EventTriggerType.PointerClick,
                    mBtnBubbleUse,
                    OnBtnBubbleUseTrigger);
                mBtnBuy = mGo.FindByFullPath("Game/UIBtnGoldUnlock");
                UIHelper.AddListener(
                    GARBEZO.EventTriggerType.PointerClick,
                    mBtnBuy,
                    OnBtnBuyTrigger);
                mBtnUse = mGo.FindByFullPath("Game/UIBtnUse");
                UIHelper.AddListener(
                    GARBEZO.EventTriggerType.PointerClick,
                    mBtnUse,
                    OnBtnUseTrigger);
                mBtnJump = mGo.FindByFullPath("Game/UIBtnCommon");
                UIHelper.AddListener(
                    GARBEZO.EventTriggerType.PointerClick,
                    mBtnJump,
                    OnBtnJumpTrigger);
                mBtnBubbleBuy = mGo.FindByFullPath("Game/Bubble/Btn/UIBtnGoldUnlock");
                UIHelper.AddListener(
                    GARBEZO.EventTriggerType.PointerClick,
                    mBtnBubbleBuy,
                    OnBtnBubbleBuyTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                // Both handlers are registered with the row itself as owner, which is the object
                // UnregisterEvent passes to drop them.
                EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
                EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Redraws the buttons only when the changed resource is the currency consumed by the
            /// shop entry named in Value[0], so the price colour follows the player's balance;
            /// configs whose Value[0] resolves to no shop item are ignored.
            /// </summary>
            private void OnResChanged(int resID, long count, string reason)
            {
                CItemObtainCfg obtainCfg = CItemObtain.I(mItemObtainCfgID);
                if (obtainCfg != null &&
                    obtainCfg.Value != null && obtainCfg.Value.Count > 0)
                {
                    CShopItemCfgCfg shopCfg = CShopItemCfg.I(obtainCfg.Value[0]);
                    if (shopCfg != null && shopCfg.ConsumeItem == resID)
                    {
                        RefreshButtons(obtainCfg);
                    }
                }
            }

            /// <summary>
            /// Redraws the buttons when the set of changed storage items contains the config's
            /// first Value entry; an empty or null Value list stops the check before items is read.
            /// </summary>
            private void OnStorageChanged(HashSet<int> items)
            {
                CItemObtainCfg obtainCfg = CItemObtain.I(mItemObtainCfgID);
                if (obtainCfg != null &&
                    obtainCfg.Value != null && obtainCfg.Value.Count > 0
                    && items.Contains(obtainCfg.Value[0]))
                {
                    RefreshButtons(obtainCfg);
                }
            }

            /// <summary>
            /// Called from ProvideData. A missing config hides the row and returns before anything
            /// is stored; otherwise the source data and ID are kept for the handlers. Basic info is
            /// drawn before the buttons because, for chest rows, RefreshBubbleContents redraws the
            /// item slot with the count from UIHelper, replacing the count RefreshBasicInfo drew;
            /// the other order would leave the storage count showing.
            /// </summary>
            public void Refresh(ref ItemObtainSourceData sourceData, int itemObtainCfgID)
            {
                CItemObtainCfg obtainCfg = CItemObtain.I(itemObtainCfgID);
                if (obtainCfg == null)
                {
                    Hide();
                    return;
                }

                mSourceData = sourceData;
                mItemObtainCfgID = itemObtainCfgID;
                Show();

                // 刷新基础信息
                RefreshBasicInfo(obtainCfg);

                // 刷新按钮区
                RefreshButtons(obtainCfg);
            }

            /// <summary>
            /// Fills the item slot or function icon, name and description. The whole Game node
            /// starts hidden and is shown only when a case finds valid data, so an unknown type or
            /// a bad Value entry leaves the row's content hidden, with an error logged in the chest
            /// and shop cases. Unlock prompts are applied afterwards and replace the description.
            /// </summary>
            private void RefreshBasicInfo(CItemObtainCfg obtainCfg)
            {
                // 四种类型的显示不太一样
                mGoGame.SetActive(false);
                // The case numbers here are compared directly with the config value, while
                // RefreshButtons compares the same field through ItemObtainType.
                switch (obtainCfg.ObtainType)
                {
                    case 1:     // 使用宝箱
                        if (obtainCfg.Value != null && obtainCfg.Value.Count > 0)
                        {
                            CItemCfg itemCfg = CItem.I(obtainCfg.Value[0]);
                            if (itemCfg != null)
                            {
                                mGoGame.SetActive(true);
                                mGoFunction.SetActive(false);
                                mItemTemplate.gameObject.SetActive(true);
                                // Chest row: the slot shows how many of the chest the player
                                // holds, read from StorageMeta by the chest's config ID.
                                long backBagCount = G.Player.GetMeta<StorageMeta>().GetItemNum(itemCfg.ID);
                                mItemTemplate.Refresh(itemCfg.ID, backBagCount, 0);
                                mTextName.text = itemCfg.Name;
                                mTextDesc.text = itemCfg.Desc;
                            }
                            else
                            {
                                D.I?.ErrorFormat("ItemObtain配置[{0}] Value字段无效", obtainCfg.ID);
                            }
                        }
                        else
                        {
                            D.I?.ErrorFormat("ItemObtain配置[{0}] Value字段无效", obtainCfg.ID);
                        }
                        break;
                    case 2:     // 购买商城
                        if (obtainCfg.Value != null && obtainCfg.Value.Count > 0)
                        {
                            CShopItemCfgCfg shopCfg = CShopItemCfg.I(obtainCfg.Value[0]);
                            if (shopCfg != null)
                            {
                                mGoGame.SetActive(true);
                                mGoFunction.SetActive(false);
                                mItemTemplate.gameObject.SetActive(true);
                                // Shop row: the slot shows the shop item's ItemID with its BuyNum,
                                // and the buy button shows a single unit price.
                                mItemTemplate.Refresh(shopCfg.ItemID, shopCfg.BuyNum);
                                CItemCfg itemCfg = CItem.I(shopCfg.ItemID);
                                mTextName.text = itemCfg.Name;
                                mTextDesc.text = itemCfg.Desc;
                                CItemCfg consumeCfg = CItem.I(shopCfg.ConsumeItem);
                                if (consumeCfg != null)
                                {
                                    UIHelper.SetImageWithDisplayKey(mImgBtnBuyIcon, consumeCfg.DKIcon);
                                    UIHelper.SetImageWithDisplayKey(mImgBubbleBtnBuyIcon, consumeCfg.DKIcon);
                                }
                                mTextBtnBuyTitle.text = itemCfg.Type == (int)ItemType.StoragebagExpand ? "Text_Btn_Buy_Use" : "Text_Customer_Sell_Btn";
                                mTextBtnBuyNum.text = UIHelper.ExchangeValue(shopCfg.Price, 1, false);
                                long costCount = G.Player.GetMeta<StorageMeta>().GetItemNum(shopCfg.ConsumeItem);
                                // The colour flag is true when the stock of the consume item
                                // covers one unit price; for example, 30 held against a price of
                                // 50 gives false.
                                UIHelper.SetColorToWhiteOrRed(mTextBtnBuyNum, costCount >= shopCfg.Price);
                            }
                            else
                            {
                                D.I?.ErrorFormat("ItemObtain配置[{0}] Value字段无效", obtainCfg.ID);
                            }
                        }
                        else
                        {
                            D.I?.ErrorFormat("ItemObtain配置[{0}] Value字段无效", obtainCfg.ID);
                        }
                        break;
                    case 3:     // 玩家等级
                    case 4:     // 功能前往
                    case 5:     // 法师等级
                    case 6:     // 怪物强度
                        // Cases 3 to 6 hide the item slot and show the config's own icon, name and
                        // description instead.
                        mGoGame.SetActive(true);
                        mItemTemplate.gameObject.SetActive(false);
                        mGoFunction.SetActive(true);
                        UIHelper.SetImageWithDisplayKey(mImageFunctionIcon, obtainCfg.ObtainIcon);
                        mTextName.text = obtainCfg.ObtainName;
                        mTextDesc.text = obtainCfg.ObtainDesc;
                        break;
                }
                // 如果功能未解锁则显示功能解锁文本
                if (!UIHelper.FunctionIsUnlock(obtainCfg.FunctionUnlockID))
                {
                    CFunctionUnlockCfg unlockCfg = CFunctionUnlock.I(obtainCfg.FunctionUnlockID);
                    if (unlockCfg != null)
                    {
                        mTextDesc.text = unlockCfg.Prompt;
                        return;
                    }
                }
                // 如果是商城一级页签，则判断它是否解锁，未解锁则显示配置的解锁文本
                if (obtainCfg.ObtainType == (int)ItemObtainType.FunctionGo)
                {
                    CShopGroupCfgCfg groupCfg = UIHelper.GetShopGroupCfgFromItemObtain(obtainCfg);
                    if (groupCfg != null && !UIHelper.FunctionIsUnlock(groupCfg.UnlockID))
                    {
                        CFunctionUnlockCfg unlockCfg = CFunctionUnlock.I(groupCfg.UnlockID);
                        if (unlockCfg != null)
                        {
                            mTextDesc.text = unlockCfg.Prompt;
                        }
                    }
                }
            }

            /// <summary>
            /// Resets the bubble state first so a bubble left visible by an earlier call does not
            /// carry over, then shows the action buttons for the obtain type; a value matching no
            /// ItemObtainType member leaves the use, buy and jump buttons as they were.
            /// </summary>
            private void RefreshButtons(CItemObtainCfg obtainCfg)
            {
                mCanShowBubble = false;
                mGoBubble.SetActive(false);
                mBtnBubbleUse.SetActive(false);
                mBtnBubbleBuy.SetActive(false);
                switch ((ItemObtainType)obtainCfg.ObtainType)
                {
                    case ItemObtainType.Treasure:       // 宝箱
                        mBtnUse.SetActive(true);
                        mBtnBuy.SetActive(false);
                        mBtnJump.SetActive(false);
                        // The bubble is allowed only when the source asks for a positive count;
                        // RefreshBubbleContents reads this flag, so it has to be set before the
                        // call.
                        mCanShowBubble = mSourceData.needCount > 0;
                        RefreshBubbleContents();
                        break;
                    case ItemObtainType.Shop:           // 商城购买
                        mBtnUse.SetActive(false);
                        mBtnBuy.SetActive(true);
                        mBtnJump.SetActive(false);
                        mCanShowBubble = mSourceData.needCount > 0;
                        RefreshBubbleContents();
                        break;
                    case ItemObtainType.FunctionGo:     // 功能前往
                        mBtnUse.SetActive(false);
                        mBtnBuy.SetActive(false);
                        // The jump button shows only when the function is unlocked and the config
                        // maps to a shop group that is itself unlocked; a function row with no
                        // shop group gets no jump button.
                        bool canJump = false;
                        if (UIHelper.FunctionIsUnlock(obtainCfg.FunctionUnlockID))
                        {
                            // 如果是商城一级界面，则要判断是否解锁
                            CShopGroupCfgCfg groupCfg = UIHelper.GetShopGroupCfgFromItemObtain(obtainCfg);
                            if (groupCfg != null)
                            {
                                canJump = UIHelper.FunctionIsUnlock(groupCfg.UnlockID);
                            }
                        }
                        mBtnJump.SetActive(canJump);
                        break;
                    case ItemObtainType.PlayeLv:        // 玩家等级
                    case ItemObtainType.MageLv:         // 法师等级
                    case ItemObtainType.MonsterRank:    // 怪物战力
                        mBtnUse.SetActive(false);
                        mBtnBuy.SetActive(false);
                        mBtnJump.SetActive(true);
                        break;
                    // Drop rows get no button; ShowContent also leaves them out of the list.
                    case ItemObtainType.Drop:           // 掉落表
                        mBtnUse.SetActive(false);
                        mBtnBuy.SetActive(false);
                        mBtnJump.SetActive(false);
                        break;
                }
            }

            /// <summary>
            /// Draws the bubble for chest and shop rows from the counts UIHelper works out for the
            /// needed amount. It rereads the config by the stored ID and relies on it existing,
            /// which holds on every path here because each caller checks the config first.
            /// </summary>
            private void RefreshBubbleContents()
            {
                CItemObtainCfg obtainCfg = CItemObtain.I(mItemObtainCfgID);
                if (obtainCfg.ObtainType == (int)ItemObtainType.Treasure)
                {
                    UIHelper.CalcSupplyItemNeedTreasureInfo(mSourceData.itemID, mSourceData.needCount, mItemObtainCfgID,
                        out long backCount, out long useCount);
                    if (useCount > 1 && mCanShowBubble)     // 如果需要使用超过1个宝箱，即需要显示气泡
                    {
                        mGoBubble.SetActive(true);
                        mBtnBubbleUse.SetActive(true);
                    }
                    mItemTemplate.Refresh(obtainCfg.Value[0], backCount);
                    // The bubble label formats Text_Obtain_Use_More with useCount when the held
                    // count, capped at ItemUseCountMaxLimit, covers it, and uses
                    // Text_Obtain_Use_All otherwise; for example, 10 held with a cap of 5 gives 5,
                    // so a useCount of 3 keeps the count and 7 falls back.
                    long canUseNum = System.Math.Min(backCount, CConstCfg.Instance.ItemUseCountMaxLimit);
                    mTextBtnBubbleUse.text = canUseNum >= useCount ? LocalizationMgr.Format("Text_Obtain_Use_More", useCount) : "Text_Obtain_Use_All";
                }
                else if (obtainCfg.ObtainType == (int)ItemObtainType.Shop)
                {
                    UIHelper.CalcSupplyItemNeedShopItemInfo(mSourceData.itemID, mSourceData.needCount, mItemObtainCfgID, out int shopItemBuyNum);
                    if (shopItemBuyNum > 1 && mCanShowBubble)               // 如果购买道具数量大于1，即需要显示气泡
                    {
                        mGoBubble.SetActive(true);
                        mBtnBubbleBuy.SetActive(true);
                    }
                    mTextBubbleBuyTitle.text = LocalizationMgr.Format("Text_Obtain_Buy_More", shopItemBuyNum);
                    CItemObtainCfg shopObtainCfg = CItemObtain.I(mItemObtainCfgID);
                    if (shopObtainCfg != null && shopObtainCfg.Value != null && shopObtainCfg.Value.Count > 0)
                    {
                        CShopItemCfgCfg shopCfg = CShopItemCfg.I(shopObtainCfg.Value[0]);
                        if (shopCfg != null)
                        {
                            long costCount = G.Player.GetMeta<StorageMeta>().GetItemNum(shopCfg.ConsumeItem);
                            // Recolours the main buy price against one unit price as
                            // RefreshBasicInfo does, so a balance change caught by OnResChanged,
                            // which only calls RefreshButtons, still updates it.
                            UIHelper.SetColorToWhiteOrRed(mTextBtnBuyNum, costCount >= shopCfg.Price);
                            // The bubble price is the unit price times the buy count, for example
                            // 20 times 3 gives 60, and its colour is judged against the same
                            // stock.
                            int allCost = shopCfg.Price * shopItemBuyNum;
                            mTextBubbleBtnBuyNum.text = UIHelper.ExchangeValue(allCost, 1, false);
                            UIHelper.SetColorToWhiteOrRed(mTextBubbleBtnBuyNum, costCount >= allCost);
                        }
                    }
                }
            }

            /// <summary>
            /// The plain use button passes 1 where the bubble's use button passes null; both pass
            /// mSourceData by reference, so any change UIHelper makes to it stays in this row's
            /// field.
            /// </summary>
            private void OnBtnUseTrigger(GameObject go, PointerEventData data)
            {
                UIHelper.UseTreasureForItemObtain(ref mSourceData, mItemObtainCfgID, 1, null, null);
            }
            private void OnBtnBubbleUseTrigger(GameObject go, PointerEventData data)
            {
                UIHelper.UseTreasureForItemObtain(ref mSourceData, mItemObtainCfgID, null, null, null);
            }

            /// <summary>
            /// Buy buttons follow the same pattern with the shop helper: 1 for the plain button,
            /// null for the bubble.
            /// </summary>
            private void OnBtnBuyTrigger(GameObject go, PointerEventData data)
            {
                UIHelper.BuyShopItemForItemObtain(ref mSourceData, mItemObtainCfgID, 1, null, null);
            }
            private void OnBtnBubbleBuyTrigger(GameObject go, PointerEventData data)
            {
                UIHelper.BuyShopItemForItemObtain(ref mSourceData, mItemObtainCfgID, null, null, null);
            }

            /// <summary>
            /// Jumps through UIHelper and then hides the UIItemObtain window; use and buy clicks
            /// leave the window open.
            /// </summary>
            private void OnBtnJumpTrigger(GameObject go, PointerEventData data)
            {
                UIHelper.ItemObtainJump(ref mSourceData, mItemObtainCfgID);
                CloseUIItemObtain();
            }

            private void CloseUIItemObtain()
            {
                WndMgr.Hide<UIItemObtain>();
            }
        }

        private GameObject mGoObtain;

        private ChildGroupController mChildGroupList;
        /// <summary>
        /// Set by ShowContent and reused by CheckAndRefresh to rerun the visibility test, and
        /// passed to every row.
        /// </summary>
        private ItemObtainSourceData mSourceData;
        private ItemObtainIgnoreData mIgnoreData;
        /// <summary>
        /// Filtered, sorted config IDs in row order; its count is what RefreshChildCount receives
        /// and its index is what ProvideData reads.
        /// </summary>
        private List<int> mShowObtainCfgIDs = new List<int>();

        public UIIOEntryListContent() : base()
        {
        }

        public UIIOEntryListContent(GameObject go) : base()
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoObtain = mGo.FindByFullPath("Obtain");
        }

        /// <summary>
        /// Registers ProvideData as the filler for ObtainEntry rows; ShowContent and
        /// CheckAndRefresh both depend on mChildGroupList being set here.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mChildGroupList = GameObject.GetComponent<ChildGroupController>();
            mChildGroupList.AddRefreshBarEvent<ObtainEntry>(ProvideData);
        }

        /// <summary>
        /// Sets the row count to zero on hide, so no rows stay shown until ShowContent runs again.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            mChildGroupList.RefreshChildCount(0);
        }

        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnResChanged(int resID, long newCount, string reason)
        {
            CheckAndRefresh();
        }

        private void OnStorageChanged(HashSet<int> items)
        {
            CheckAndRefresh();
        }

        /// <summary>
        /// Runs on every resource or storage change. When a positive need is already met by the
        /// stock of the item at its quality, the list is left as it is. Otherwise, including when
        /// needCount is zero or less, each shown ID is retested and rows that no longer pass are
        /// removed. IDs are never added back here, only in ShowContent.
        /// </summary>
        private void CheckAndRefresh()
        {
            if (mSourceData.needCount > 0)  // 不足补充时，如果数量已经足够则不再处理
            {
                // 计算需要的数量和当前数量
                int itemCfgID = ItemUtils.GetItemCfgID(mSourceData.itemID);
                ItemQualityType qualityType = ItemUtils.GetItemQualityType(mSourceData.itemID);
                long num = G.Player.GetMeta<StorageMeta>().GetItemNum(itemCfgID, qualityType);
                if (num >= mSourceData.needCount)
                {
                    return;
                }
            }

            bool refreshView = false;
            // Walks backwards so RemoveAt does not shift entries still to be visited; with [a, b,
            // c] and b failing, c is checked first, then b is removed, leaving [a, c].
            for (int i = mShowObtainCfgIDs.Count - 1; i >= 0; i--)
            {
                int cfgID = mShowObtainCfgIDs[i];
                if (!UIHelper.CanShowItemObtain(mSourceData.itemID, cfgID, mIgnoreData))
                {
                    mShowObtainCfgIDs.RemoveAt(i);
                    refreshView = true;
                }
            }
            if (refreshView)
            {
                mChildGroupList.RefreshChildCount(mShowObtainCfgIDs.Count);
            }
        }

        /// <summary>
        /// When the item has no obtain IDs, the list is cleared and no rows are shown.
        /// </summary>
        public void ShowContent(ItemObtainSourceData sourceData, ItemObtainIgnoreData ignoreData)
        {
            // Shows the widget first if needed, then stores the source and ignore data that
            // CheckAndRefresh reuses later.
            if (!IsActive)
            {
                Show();
            }

            mSourceData = sourceData;
            mIgnoreData = ignoreData;
            // 取出Obtain列表，一项一项检查是否显示
            CItemCfg itemCfg = CItem.I(ItemUtils.GetItemCfgID(sourceData.itemID));
            if (itemCfg == null || itemCfg.ObtainID == null || itemCfg.ObtainID.Count == 0)
            {
                mShowObtainCfgIDs.Clear();
                mChildGroupList.RefreshChildCount(0);
                return;
            }

            mShowObtainCfgIDs.Clear();
            // Each ID must pass CanShowItemObtain for this item and ignore data; drop-table
            // entries are then skipped, matching RefreshButtons, which gives them no button.
            foreach (int cfgID in itemCfg.ObtainID)
            {
                if (UIHelper.CanShowItemObtain(sourceData.itemID, cfgID, ignoreData))
                {
                    CItemObtainCfg obtainCfg = CItemObtain.I(cfgID);
                    if (obtainCfg.ObtainType == (int)ItemObtainType.Drop)   // 掉落表暂不处理
                    {
                        continue;
                    }
                    mShowObtainCfgIDs.Add(cfgID);
                }
            }
            // Sorted before the count is set, because row i is filled from the ID at index i.
            mShowObtainCfgIDs.Sort(UIHelper.CompareItemObtain);
            mChildGroupList.RefreshChildCount(mShowObtainCfgIDs.Count);
            // Forces an immediate layout pass on the list container so its size matches the new
            // row count in this frame rather than at the next layout update.
            LayoutRebuilder.ForceRebuildLayoutImmediate(mChildGroupList.transform as RectTransform);
        }

        /// <summary>
        /// Called with a row index and that row's widget; the index is a position in
        /// mShowObtainCfgIDs, and mSourceData goes to the row by reference.
        /// </summary>
        private void ProvideData(int index, ObtainEntry entry)
        {
            int cfgID = mShowObtainCfgIDs[index];
            entry.Refresh(ref mSourceData, cfgID);
        }
    }
}
