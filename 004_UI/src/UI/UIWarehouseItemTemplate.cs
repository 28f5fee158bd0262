/*
 * Renders one warehouse item taken from a shared list. Each refresh first hides every optional
 * part and then turns on what the item's configured type needs: a lock toggle for equipment
 * fragments, the lock plus a gold price for quality-up items, and key name, icon, count and an
 * open-or-quest hint for chest keys. ShowList keeps the whole list so that a click can open item
 * details with every ID in it, while Show and Refresh bind a single entry. A gift red dot shows
 * whether any hero can receive the item; it is recomputed after a refresh and on HeroGiftGive
 * events for the same item. An expiry countdown runs on the life text while the item has not
 * expired, and it is stopped on hide and at the start of each refresh.
 */
namespace UI
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using GARBEZO;
    using GARBEZO.UI;
    using alteria;
    using GameCommon;
    using GameCommon.Cfg;
    using Logic;

    #region Code-behind
    /// <summary>
    /// 自定义代码块，重载以更改面板函数行为
    /// </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Warehouse/UIWarehouseItemTemplate.prefab")]
    public class UIWarehouseItemTemplate : UIWidget
    {
        private GameObject mGobtn_lock;
        private GameObject mGoOff;
        private GameObject mGoon;
        private GameObject mGobtn_info;
        private GameObject mGoKeyInfo;
        private GameObject mGocost_gold;
        private GameObject mGoTipsToQuest;
        private GameObject mGoTipsOpen;
        private GameObject mGoValidityPeriod;
        private GameObject mGoGiftRed;
        private GameObject mGoTxtLife;
        private ItemUnitView mItemUnitViewcost_gold;
        private GARBEZOImage mImageKeyIcon;
        private GARBEZOText mTextKeyName;
        private GARBEZOText mTextKeyCount;
        private GARBEZOImage mImageToQuest;
        private GARBEZOText mTextPopularity;
        private GARBEZOText mTextValidityPeriod;
        private GARBEZOText mGARBEZOTextTxtLife;
        private GameObject mBtnBtnLock;

        /// <summary>
        /// When false, equipment fragments and quality-up items show no lock toggle; defaults to
        /// true.
        /// </summary>
        public bool IsShowLock { get; set; } = true;
        /// <summary>
        /// Holds the list reference passed to ShowList; it is only read to collect IDs for the
        /// detail view.
        /// </summary>
        private List<ItemData> mItemDatas = new List<ItemData>();

        public UIWarehouseItemTemplate()
        {
        }

        public UIWarehouseItemTemplate(GameObject go)
        {
            this.GameObject = go;
        }

        private void OnAutoLoad()
        {
            this.mGobtn_lock = mGo.FindByFullPath("btn_lock");
            this.mGoOff = mGo.FindByFullPath("btn_lock/off");
            this.mGoon = mGo.FindByFullPath("btn_lock/on");
            this.mGobtn_info = mGo.FindByFullPath("Bottom/Btninfo");
            this.mGoKeyInfo = mGo.FindByFullPath("cost_key");
            this.mGocost_gold = mGo.FindByFullPath("cost_gold");
            this.mGoTipsToQuest = mGo.FindByFullPath("Bottom/Tips/Txt/txt_quest");
            this.mGoTipsOpen = mGo.FindByFullPath("Bottom/Tips/Txt/txt_open");
            this.mGoValidityPeriod = mGo.FindByFullPath("ValidityPeriod");
            this.mGoGiftRed = mGo.FindByFullPath("GiftRed");
            this.mGoTxtLife = mGo.FindByFullPath("Bottom/Tips/Txt/txt_Life");
            this.mItemUnitViewcost_gold = mGo.GetComponent<ItemUnitView>("cost_gold");
            this.mImageKeyIcon = mGo.GetComponent<GARBEZOImage>("cost_key/icon");
            this.mTextKeyName = mGo.GetComponent<GARBEZOText>("cost_key/txt_name");
            this.mTextKeyCount = mGo.GetComponent<GARBEZOText>("cost_key/txt_minidesc");
            this.mImageToQuest = mGo.GetComponent<GARBEZOImage>("Img_icon/bg/QuestIcon");
            this.mTextPopularity = mGo.GetComponent<GARBEZOText>("Bottom/Tips/Txt/txt_Popularity");
            this.mTextValidityPeriod = mGo.GetComponent<GARBEZOText>("ValidityPeriod/Txt");
            this.mGARBEZOTextTxtLife = mGo.GetComponent<GARBEZOText>("Bottom/Tips/Txt/txt_Life");
            this.mBtnBtnLock = mGo.FindByFullPath("btn_lock");
            // The lock button is the same node as mGobtn_lock, so hiding that node in Refresh also
            // removes the button.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, this.mBtnBtnLock, OnBtnBtnLockTrigger, false);
        }

        protected override void OnLoad()
        {
            this.OnAutoLoad();
            // The root ItemUnitView sits on the widget object itself; SetClickEvent relies on
            // OnLoad having run first.
            this.mItemUnitView = mGo.GetComponent<ItemUnitView>();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<ErrorCode, long, long>(GameEvent.TEventType.HeroGiftGive, OnHeroGiftGive, this);
        }

        protected override void UnregisterEvent()
        {
            GameEvent.EventMgr.I.UnregisterEvent(this);
            base.UnregisterEvent();
        }
        protected override void OnHide()
        {
            base.OnHide();
            // Stops the countdown so the life text is not updated while the widget is hidden.
            UIHelper.StopTiming(this.mGARBEZOTextTxtLife);
        }
        private void OnHeroGiftGive(ErrorCode errorCode, long heroID, long itemID)
        {
            // The dot is refreshed only when errorCode evaluates to true and the event's item ID
            // matches the bound item; with no item bound, the lifted comparison is false.
            if (errorCode)
            {
                if (itemID == this.mItemData?.ID)
                {
                    RefreshGiftRed();
                }
            }
        }

        #region data
        private ItemData mItemData;
        #endregion

        #region view
        private ItemUnitView mItemUnitView;
        #endregion

        #region api
        private void Show(ItemData itemData)
        {
            mItemData = itemData;
            this.Refresh();
        }

        /// <summary>
        /// An index outside the list leaves the previous item bound even though the list reference
        /// is replaced; index 5 in a list of 5 shows nothing new.
        /// </summary>
        public void ShowList(List<ItemData> itemDatas, int index)
        {
            mItemDatas = itemDatas;
            if (index >= 0 && index < mItemDatas.Count)
            {
                Show(mItemDatas[index]);
            }
        }

        /// <summary>
        /// Refresh sets onClick back to OnBtnItemTrigger, so a handler set here is lost on the next
        /// ShowList and must be set after it.
        /// </summary>
        public void SetClickEvent(System.Action<ItemUnitView> action)
        {
            this.mItemUnitView.onClick = action;
        }

        /// <summary>
        /// Refresh hides the popularity text again, so call this after ShowList.
        /// </summary>
        public void SetPopularity(int popularity)
        {
            mTextPopularity.gameObject.SetActive(true);
            mTextPopularity.text = popularity.ToString();
        }
        #endregion

        #region inner
        private void Refresh()
        {
            // Names the object after the item ID, so ID 1024 gives Item_1024.
            mGo.name = string.Format("Item_{0}", mItemData.ID);
            // The template is reused for different items, so every optional part is hidden before
            // the type-specific ones are enabled.
            this.mGobtn_lock.SetActive(false);
            this.mItemUnitView.Refresh(mItemData);
            this.mItemUnitView.onClick = OnBtnItemTrigger;

            this.mGocost_gold.SetActive(false);
            this.mGoKeyInfo.SetActive(false);
            this.mGoTipsOpen.SetActive(false);
            this.mGoTipsToQuest.SetActive(false);
            this.mImageToQuest.gameObject.SetActive(false);
            this.mItemUnitView.SetDescLabel(string.Empty);
            this.mTextPopularity.gameObject.SetActive(false);
            mGoTxtLife.SetActive(false);
            UIHelper.StopTiming(this.mGARBEZOTextTxtLife);
            mGoValidityPeriod.SetActive(false);
            // A countdown starts only when an expiry is set and still in the future; an expireTime
            // of 0 or less means no timer.
            if (mItemData.expireTime > 0 && mItemData.expireTime > GameTime.Time)
            {
                mGoTxtLife.SetActive(true);
                UIHelper.StartTiming(mGARBEZOTextTxtLife, mItemData.expireTime, null, null, true, null, null, false, 1f, null, 1);
            }

            CItemCfg cfg = UIHelper.GetItemCfgByID(mItemData.ID);
            if (cfg == null)
            {
                GARBEZO.D.I?.ErrorFormat("can't find item cfg by id: {0}", mItemData.ID);
                // With no config, the type-specific parts and the gift dot are left as the reset
                // above set them, while the base item view is already refreshed.
                return;
            }

            switch (cfg.Type)
            {
                case (int)EItemType.EquipFragment:
                    if (IsShowLock)
                    {
                        this.mGobtn_lock.SetActive(true);
                        this.mGoOff.SetActive(!mItemData.locked);
                        this.mGoon.SetActive(mItemData.locked);
                    }
                    break;
                case (int)EItemType.QualityUp_All:
                    {
                        if (IsShowLock)
                        {
                            this.mGobtn_lock.SetActive(true);
                            this.mGoOff.SetActive(!mItemData.locked);
                            this.mGoon.SetActive(mItemData.locked);
                        }
                        this.mGocost_gold.SetActive(true);
                        // The gold price comes from StorageMeta for this item ID and is drawn
                        // through the cost_gold item view.
                        StorageMeta storageMeta = G.Player.GetMeta<StorageMeta>();
                        int price = storageMeta.GetItemPriceByID(mItemData.ID);
                        this.mItemUnitViewcost_gold.Refresh((int)EMoneyType.Gold, price, 0);
                    }
                    break;
                case (int)EItemType.ChestKey:
                    {
                        mGoKeyInfo.SetActive(true);
                        ChestMeta chestMeta = G.Player.GetMeta<ChestMeta>();
                        // Key data is looked up in ChestMeta by the item's cfgID, whereas the lock
                        // and price use its ID.
                        CItemCfg keyCfg = chestMeta.GetKeyItemCfg(mItemData.cfgID);
                        mTextKeyName.text = keyCfg.Name;
                        UIHelper.SetImageWithDisplayKey(mImageKeyIcon, keyCfg.DKIcon, false);

                        long keyCount = chestMeta.GetKeyCount(mItemData.cfgID);
                        mTextKeyCount.text = keyCount.ToString();

                        // A key count above 0 shows the open hint. A count of 0 or less shows
                        // the quest hint and its icon instead.
                        mGoTipsOpen.SetActive(keyCount > 0);
                        mGoTipsToQuest.SetActive(keyCount <= 0);
                        this.mImageToQuest.gameObject.SetActive(keyCount <= 0);
                    }
                    break;
            }

            // Runs for every item whose config was found, whatever its type.
            this.RefreshGiftRed();
        }

        private void RefreshGiftRed()
        {
            // The dot is shown when at least one hero config ID is returned.
            List<int> giveHeroCfgIDs = G.Player.GetMeta<HeroMeta>().GetAllCanGiveGiftHeroCfgIDs(mItemData.ID);
            this.mGoGiftRed.SetActive(giveHeroCfgIDs.Count > 0);
        }

        private void OnBtnItemTrigger(ItemUnitView itemUnitView)
        {
            if (mItemData == null)
            {
                return;
            }
            // IDs are gathered in list order so the detail view can page through the whole list,
            // with the clicked item's ID as the starting entry.
            List<long> itemIds = new List<long>();
            foreach (ItemData itemData in mItemDatas)
            {
                itemIds.Add(itemData.ID);
            }
            UIHelper.ShowItemDetailInfo(mItemData.ID, itemIds, ItemInfoFrom.Warehouse);
        }

        private void OnBtnBtnLockTrigger(GameObject arg0, PointerEventData arg1)
        {
            if (mItemData == null)
            {
                return;
            }
            // Sends the inverted lock flag to StorageMeta; this handler does not change the on and
            // off markers itself.
            G.Player.GetMeta<StorageMeta>().SetItemUnlock(mItemData.ID, !mItemData.locked);
        }
        #endregion
    }
    #endregion
}
