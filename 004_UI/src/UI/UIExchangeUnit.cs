/*
 * Shows one exchange offer of an activity: the reward item, its price in a cost item with that
 * item's icon, the exchanges left, and an unlock marker when the reward is a hero piece for a hero
 * the player does not own. BindData stores the activity and exchange IDs and calls RefreshView.
 * RefreshView reads the exchange config and the player's storage, activity and hero data.
 * Resource, storage and sub-activity refresh events call RefreshView again when they concern this
 * offer. Clicking the root opens the item shop popup for the exchange, unless that hero is still
 * locked.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GARBEZO.Localization;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class UIExchangeUnit : UIWidget
    {
        private long mActivityId;
        private int mExchangeID;
        /// <summary>
        /// Cost item ID, copied from the config in RefreshView; the resource and storage handlers
        /// compare against it, so they match the right item only after BindData has run.
        /// </summary>
        private int mNeedItemID;
        /// <summary>
        /// Normal price text colour, parsed once in OnLoad and passed to the colour helper on every
        /// RefreshView.
        /// </summary>
        private Color mOriColor;

        private GameObject mGoUnlock;
        private ItemUnitView mItemUnitView;
        private GARBEZOText mTextLimit;
        private GARBEZOText mTextPrice;
        private GARBEZOImage mImagePriceIcon;
        private GameObject mBtnRoot;

        public UIExchangeUnit()
        {
        }

        public UIExchangeUnit(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUnlock = mGo.FindByFullPath("Root/Unlock");
            mItemUnitView = mGo.GetComponent<ItemUnitView>("Root/UIItemTemplate");
            mTextLimit = mGo.GetComponent<GARBEZOText>("Root/Limit");
            mTextPrice = mGo.GetComponent<GARBEZOText>("Root/Price/TextPrice");
            mImagePriceIcon = mGo.GetComponent<GARBEZOImage>("Root/Price/TextPrice/PriceIcon");
            mBtnRoot = mGo.FindByFullPath("Root");
            // The whole Root object acts as the click target for the offer.
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnRoot, OnBtnRootTrigger, false);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            ColorUtility.TryParseHtmlString("#F7EDD6", out mOriColor);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
            base.UnregisterEvent();
        }

        private void OnResChanged(int resID, long count, string reason)
        {
            if (mNeedItemID == resID)
            {
                RefreshView();
            }
        }

        private void OnStorageChanged(HashSet<int> itemIDs)
        {
            if (itemIDs.Contains(mNeedItemID))
            {
                RefreshView();
            }
        }

        private void OnRefreshSubActivityUI(long activityId, int subItemId)
        {
            // Both IDs must match, so refreshes for other offers or other activities are ignored.
            if (activityId == mActivityId && subItemId == mExchangeID)
            {
                RefreshView();
            }
        }

        public void BindData(long activityId, int exchangeID)
        {
            mActivityId = activityId;
            mExchangeID = exchangeID;
            RefreshView();
        }

        private void RefreshView()
        {
            // A missing config returns early and leaves the view as it was last drawn.
            CActvExchangeCfg cfg = CActvExchange.I(mExchangeID);
            if (cfg == null)
                return;

            mNeedItemID = cfg.NeedItem;
            mItemUnitView.Refresh(cfg.ChangeItem, cfg.ChangeItemNum);

            // The enough-check result picks the price colour, with mOriColor passed as the colour
            // for the normal case.
            ErrorCode errCode = G.Player.GetMeta<StorageMeta>().CheckItemEnough(mNeedItemID, cfg.NeedItemNum);
            UIHelper.SetColorToSpecialOrRed(mTextPrice, mOriColor, errCode);
            UIHelper.SetLongText(mTextPrice, cfg.NeedItemNum);

            CItemCfg item = CItem.I(mNeedItemID);
            mImagePriceIcon.gameObject.SetActive(item != null);
            if (item != null)
            {
                UIHelper.SetImageWithDisplayKey(mImagePriceIcon, item.DKIcon);
            }

            int exchangedNum = G.Player.GetMeta<ActivityMeta>().GetActivityExchangeNum(mActivityId, mExchangeID);
            // Exchanges left: for example, Limit 5 with 2 already exchanged shows 3; a Limit of 0
            // or less hides the text, though it is still filled in.
            int hasLimit = cfg.Limit - exchangedNum;

            mTextLimit.gameObject.SetActive(cfg.Limit > 0);
            mTextLimit.text = LocalizationMgr.Format("Text_Item_Shop_Purchase_Limit", UIHelper.ThreeDigitsCommaSeparated(hasLimit));

            // if is Hero Piece, need Unlock
            if (CHero.Instance.Piece2Hero.TryGetValue(cfg.ChangeItem, out int heroId))
            {
                bool isHaveHero = G.Player.GetMeta<HeroMeta>().IsHaveHero(heroId);
                mTextPrice.gameObject.SetActive(isHaveHero);
                mGoUnlock.SetActive(!isHaveHero);
            }
            else
            {
                // Rewards that are not hero pieces always show the price and never the unlock
                // marker.
                mTextPrice.gameObject.SetActive(true);
                mGoUnlock.SetActive(false);
            }
        }

        private void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            CActvExchangeCfg cfg = CActvExchange.I(mExchangeID);
            if (cfg == null)
                return;

            // if is Hero Piece, but not unlock
            if (CHero.Instance.Piece2Hero.TryGetValue(cfg.ChangeItem, out int heroId) &&
                !G.Player.GetMeta<HeroMeta>().IsHaveHero(heroId))
            {
                // This tip replaces the shop popup, matching the unlock marker that RefreshView
                // shows for the same case.
                UIHelper.PopTips("Text_Actv_Hero_Exchange_Unlock_Tips");
                return;
            }

            // Only the activity and exchange IDs are passed; price and limit are not taken from
            // this widget.
            WndMgr.Show<UIItemShopPop>(new UIItemShopPopData
            {
                PopType = ItemPopType.ExchangeHeroPieceActivity,
                ActivityID = mActivityId,
                ExchangeItemID = mExchangeID,
            });
        }
    }
}
