/*
 * Represents one gift cell: it shows an item's icon, count, tier and favor gain, and runs a
 * two-step give. The first click broadcasts HeroGiftGiveSelect with this item's ID, which puts
 * this cell in its confirm look and every other cell back to normal. A click on the selected cell
 * asks HeroMeta to give the item, going through a confirm window first if the item is locked.
 * After a request, mCanTouch blocks further clicks until a failed HeroGiftGive result for this
 * item arrives or Show rebinds the cell.
 */
using UnityEngine;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using UnityEngine.EventSystems;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using GameEvent;
using TGS;
using UnityEngine.UI;

namespace UI
{
    public class UIHeroGiftGiveItem : UIWidget
    {
        private GameObject mGoBgConfirm;
        private GameObject mGoTier;
        private GameObject mGoConfirm;
        private GameObject mGoPower;
        private GameObject mGoHave;

        private GARBEZOImage mImageItemIcon;
        private GARBEZOText mTextCount;
        private GARBEZOText mTextTier;
        private GARBEZOText mTextPower;
        private GARBEZOText mTextItemName;
        private GARBEZOText mTextTipsConfirm;
        private GARBEZOText mTextTips;
        
        private int mHeroCfgID;
        private long mItemID;
        
        /// <summary>
        /// True while the cell shows its confirm state; the next click on it gives the item.
        /// </summary>
        private bool mIsSelect = false;
        /// <summary>
        /// False until Show runs and after a give request; OnClickTrigger ignores clicks while it
        /// is false.
        /// </summary>
        private bool mCanTouch = false;

        public UIHeroGiftGiveItem()
        { }

        public UIHeroGiftGiveItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoBgConfirm = mGo.FindByFullPath("bgconfirm");
            mGoTier = mGo.FindByFullPath("Tier");
            mGoConfirm = mGo.FindByFullPath("Confirm");
            mGoPower = mGo.FindByFullPath("Power");
            mGoHave = mGo.FindByFullPath("Img_icon/have");
            
            mImageItemIcon = mGo.GetComponent<GARBEZOImage>("Img_icon");
            mTextCount = mGo.GetComponent<GARBEZOText>("Img_icon/have/txt_count");
            mTextTier = mGo.GetComponent<GARBEZOText>("Tier/txt");
            mTextPower = mGo.GetComponent<GARBEZOText>("Power/txt_power");
            mTextItemName = mGo.GetComponent<GARBEZOText>("Item_name/txt_name");
            mTextTipsConfirm = mGo.GetComponent<GARBEZOText>("Bottom/Tips/Content/txt_tips_confirm");
            mTextTips = mGo.GetComponent<GARBEZOText>("Bottom/Tips/Content/txt_tips");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The pointer-up listener sits on the cell root, so a click anywhere in the cell
            // counts.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, mGo, OnClickTrigger);
        }

        /// <summary>
        /// Called by the window's loop scroll on each bind. It re-enables touch and draws the cell
        /// in its normal state.
        /// </summary>
        public void Show(int heroCfgID, long itemID)
        {
            mHeroCfgID = heroCfgID;
            mItemID = itemID;

            mCanTouch = true;
            
            RefreshView();
        }

        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<GameCommon.ErrorCode, long, long>(TEventType.HeroGiftGive, OnHeroGiftGive, this);
            EventMgr.I.RegisterEvent<long>(TEventType.HeroGiftGiveSelect, OnHeroGiftGiveSelect, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnHeroGiftGive(GameCommon.ErrorCode errorCode, long heroID, long itemID)
        {
            // An error code that converts to false is a failure, the same test GiveHeroGift uses,
            // so touch is re-enabled only after a failed give of this item. After a success, the
            // window's refresh rebinds the cell through Show.
            if (!(bool)errorCode && itemID == mItemID)
            {
                mCanTouch = true;
            }
        }

        private void OnHeroGiftGiveSelect(long selectID)
        {
            // Every cell handles the broadcast, so only the cell whose ID matches turns to its
            // selected look.
            if (selectID == mItemID)
            {
                ShowSelect();
            }
            else
            {
                ShowNormal();
            }
        }
        
        private void RefreshView()
        {
            var itemNum = G.Player.GetMeta<StorageMeta>().GetItemNumByID(mItemID);
            // The count label is written as "x" followed by the stored item number.
            UIHelper.SetItemBasicInfo(mItemID, mImageItemIcon, mTextItemName, mImageItemIcon, $"x{itemNum}", mTextCount);
            UIHelper.SetTierLevel(mItemID, mGoTier, mTextTier);
            
            ShowNormal();
        }

        /// <summary>
        /// Recomputes the favor gain each time it draws, since the quality recorded on the hero can
        /// change between draws.
        /// </summary>
        private void ShowNormal()
        {
            mIsSelect = false;
            
            mGoBgConfirm.SetActive(false);
            mGoConfirm.SetActive(false);
            mTextTips.gameObject.SetActive(true);
            mTextTipsConfirm.gameObject.SetActive(false);
            
            mGoPower.SetActive(true);
            var itemCfgID = ItemUtils.GetItemCfgID(mItemID);
            var itemQualityType = (int)ItemUtils.GetItemQualityType(mItemID);
            var hero = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(mHeroCfgID);
            // A quality recorded on the hero for this item config overrides the item's own
            // quality, as in the window's preview.
            if (hero != null && hero.giftItemIDs!.TryGetValue(itemCfgID, out var recordedQuality))
            {
                itemQualityType = recordedQuality;
            }
            var collectVaule = ItemUtils.GetItemFavorAddExp(mItemID, itemQualityType);
            mTextPower.text = UIHelper.ThreeDigitsCommaSeparated(collectVaule);
        }
        
        private void ShowSelect()
        {
            mIsSelect = true;
            
            mGoBgConfirm.SetActive(true);
            mGoConfirm.SetActive(true);
            mTextTips.gameObject.SetActive(false);
            mTextTipsConfirm.gameObject.SetActive(true);
            
            mGoPower.SetActive(false);
        }

        /// <summary>
        /// On failure, it shows the error tip, reverts to the normal look and leaves touch enabled.
        /// On success, it blocks touch until the cell is rebound.
        /// </summary>
        private void GiveHeroGift()
        {
            var ret = G.Player.GetMeta<HeroMeta>().GiveHeroGift(mHeroCfgID, mItemID);
            if (!ret)
            {
                UIHelper.PopErrCodeTips(ret);

                ShowNormal();

                return;
            }

            mCanTouch = false;
        }

        private void OnClickTrigger(GameObject go, PointerEventData data)
        {
            if (!mCanTouch)
            {
                return;
            }
            
            if (mIsSelect)
            {
                var itemData = G.Player.GetMeta<StorageMeta>().GetItemDataByID(mItemID);
                // A locked item opens a UICostItem confirm window with GiveHeroGift as the confirm
                // callback; an unlocked item is given at once.
                if (itemData != null && itemData.locked)
                {
                    WndMgr.Show<UICostItem>(new UICostItemData()
                    {
                        onConfirm = GiveHeroGift,
                        costItems =
                        {
                            [mItemID] = UIHelper.TipsItemType.Locked,
                        }
                    });
                    return;
                }
                GiveHeroGift();
            }
            else
            {
                // Selection is broadcast, not set locally, so the window and every other cell
                // update from the same event.
                EventMgr.I.FireEvent(TEventType.HeroGiftGiveSelect, mItemID);
            }
        }
    }
}
