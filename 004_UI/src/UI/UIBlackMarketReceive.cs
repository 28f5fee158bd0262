/*
 * Shows a popup that sums up a black market collection: one slot per item type, up to two bonus
 * rows, and the total price after bonuses. It can also press its own OK button automatically.
 * OnLoad binds the prefab nodes and builds the slot and bonus widgets. OnShown fills them from the
 * data's item infos and may start an auto round, and OnHidden hides them and stops any pending
 * timer. An auto round runs while BlackMarketMeta reports auto identify: a three-second tween
 * clicks OK, closes the window and fires StartAutoIdentify, and a StopAutoIdentify event kills
 * that tween.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameEvent;
using Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine.EventSystems;

namespace UI
{
    public class UIBlackMarketReceiveData : UIData
    {
        /// <summary>
        /// Keyed by item type as an int. RefreshView looks entries up with (int)BmItemType and
        /// shows a missing key as an empty slot.
        /// </summary>
        public Dictionary<int, alteria.BmItemInfo> bmItemInfos;
    }

    [GameCommon.Identifier(-1494733936)]
    [UIDescribe("Assets/Res/UI/Prefab/BlackMarket/UIBlackMarketReceive.prefab", "Window", UILabel.Popup)]
    public class UIBlackMarketReceive : UIBase<UIBlackMarketReceiveData>
    {
        /// <summary>
        /// Maps each of the five shown item types to its slot widget; RefreshView gives no slot to
        /// an enum value that is not in this map.
        /// </summary>
        private Dictionary<GameCommon.Const.BmItemType, UIBlackMarketItem> mItemDict = new Dictionary<GameCommon.Const.BmItemType, UIBlackMarketItem>();
        private AdditionItem mAdditionItem1;
        private AdditionItem mAdditionItem2;
        /// <summary>
        /// The pending auto-click delay. It is killed and cleared on hide, on StopAutoIdentify and
        /// before a new one starts, so at most one is live.
        /// </summary>
        private DG.Tweening.Tween mTween;

        protected GameObject mGoUIBlackMarketItem1;
        protected GameObject mGoUIBlackMarketItem3;
        protected GameObject mGoUIBlackMarketItem2;
        protected GameObject mGoUIBlackMarketItem4;
        protected GameObject mGoUIBlackMarketItem5;
        protected GameObject mGoAdditionItem1;
        protected GameObject mGoAdditionItem2;
        protected GameObject mGoAdditionItem;
        protected GameObject mGoUIBlackMarketAutoIdentifyBtn;
        protected GARBEZOText mTextPrice;
        protected GARBEZOText mTextAddPrice;
        protected GameObject mBtnOK;

        /// <summary>
        /// One bonus row: a description of the bonus, an optional series icon and the price
        /// multiplier text.
        /// </summary>
        [UINodeDescribe(typeof(UIBlackMarketReceive), "Root/CollectContent/AdditionItem")]
        private class AdditionItem : UIWidget
        {
            private GARBEZOText mTextAddition;
            private GARBEZOImage mImageIcon;
            private GARBEZOText mTextFactor;

            public GARBEZOText TextAddition => this.mTextAddition;
            public GARBEZOImage ImageIcon => this.mImageIcon;
            public GARBEZOText TextFactor => this.mTextFactor;

            public AdditionItem()
            {
            }

            public AdditionItem(GameObject go)
            {
                this.GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Always writes the multiplier, and hides the icon first; the icon comes back only for
            /// a Series bonus whose series config exists. For Series, tid packs the series and the
            /// star count as tid / 10 and tid % 10, so tid 34 means series 3 with 4 stars. MinStar
            /// uses tid directly as the star count in the text. Any other bonus type, or a Series
            /// bonus with no config, leaves the previous description text in place.
            /// </summary>
            public void Refresh(GameCommon.Const.AdditionType aType, int tid, float factor)
            {
                this.mImageIcon.gameObject.SetActive(false);
                this.mTextFactor.text = LocalizationMgr.Format("Text_BlackMarket_Price_Multiple", factor);
                switch (aType)
                {
                    case GameCommon.Const.AdditionType.Series:
                        var series = tid / 10;
                        var starCount = tid % 10;
                        var cfg = GameCommon.Cfg.CBlackMarketSeriesWelfare.I(series);
                        if (cfg != null)
                        {
                            this.mImageIcon.gameObject.SetActive(true);
                            UIHelper.SetImageWithDisplayKey(this.mImageIcon, cfg.DKIcon);
                            string name = LocalizationMgr.Get(cfg.Name);
                            this.mTextAddition.text = LocalizationMgr.Format("Text_BlackMarket_Series_Addition", name, starCount);
                        }
                        break;
                    case GameCommon.Const.AdditionType.MinStar:
                        this.mTextAddition.text = LocalizationMgr.Format("Text_BlackMarketReceiveStar", tid);
                        break;
                }
            }

            private void OnAutoLoad()
            {
                this.mTextAddition = mGo.GetComponent<GARBEZOText>("Txt");
                this.mImageIcon = mGo.GetComponent<GARBEZOImage>("Txt/Img");
                this.mTextFactor = mGo.GetComponent<GARBEZOText>("Multiple/Txt");
            }
        }

        /// <summary>
        /// OnAutoLoad must run first so the GameObjects exist. Slots are keyed by item type rather
        /// than by node number, so Earring uses node 2 and Necklace uses node 3 whatever order the
        /// fields are declared in.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mItemDict[GameCommon.Const.BmItemType.Headwear] = new UIBlackMarketItem(mGoUIBlackMarketItem1);
            mItemDict[GameCommon.Const.BmItemType.Earring] = new UIBlackMarketItem(mGoUIBlackMarketItem2);
            mItemDict[GameCommon.Const.BmItemType.Necklace] = new UIBlackMarketItem(mGoUIBlackMarketItem3);
            mItemDict[GameCommon.Const.BmItemType.Face] = new UIBlackMarketItem(mGoUIBlackMarketItem4);
            mItemDict[GameCommon.Const.BmItemType.Ring] = new UIBlackMarketItem(mGoUIBlackMarketItem5);
            this.mAdditionItem1 = new AdditionItem(this.mGoAdditionItem1);
            this.mAdditionItem2 = new AdditionItem(this.mGoAdditionItem2);
            AddPartImmediately<UIBlackMarketAutoIdentifyBtn>(this.mGoUIBlackMarketAutoIdentifyBtn);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
            ShowPart<UIBlackMarketAutoIdentifyBtn>();
            // Runs after RefreshView so the view is filled before any auto click can be scheduled.
            CheckAutoNextRound();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            this.mAdditionItem1.Hide();
            this.mAdditionItem2.Hide();
            foreach (var pair in this.mItemDict)
            {
                pair.Value.Hide();
            }
            // Stops a pending auto click so it cannot fire on a hidden window.
            this.mTween?.Kill();
            this.mTween = null;
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.StartAutoIdentify, this.OnStartAutoIdentify, this);
            EventMgr.I.RegisterEvent(TEventType.StopAutoIdentify, this.OnStopAutoIdentify, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnStartAutoIdentify()
        {
            // Re-entering the auto check from the event lets a window that is already open
            // schedule its own click.
            CheckAutoNextRound();
        }

        private void OnStopAutoIdentify()
        {
            this.mTween?.Kill();
            this.mTween = null;
        }

        private void CheckAutoNextRound()
        {
            if (G.Player.GetMeta<BlackMarketMeta>().IsAutoIdentify)
            {
                AutoNextRound();
            }
        }

        private void AutoNextRound()
        {
            var blackMarketMeta = G.Player.GetMeta<BlackMarketMeta>();
            // Killing first means repeated calls restart the three-second wait instead of stacking
            // clicks.
            this.mTween?.Kill();
            // When CheckAutoIdentify returns false, no click is scheduled and the window stays
            // open until OK is pressed.
            if (blackMarketMeta.CheckAutoIdentify())
            {
                this.mTween = DOVirtual.DelayedCall(3f, () =>
                {
                    // Cleared before the click so the finished tween is not killed again later.
                    this.mTween = null;
                    UIHelper.AutoClickBtn(this.mBtnOK, () =>
                    {
                        this.CloseSelf();
                        EventMgr.I.FireEvent(TEventType.StartAutoIdentify);
                    });
                });
            }
        }

        /// <summary>
        /// Bonuses come from BlackMarketMeta for the current item infos. Only the first two get a
        /// row, but every bonus factor is applied to the price in list order.
        /// </summary>
        private void RefreshView()
        {
            this.mAdditionItem1.Hide();
            this.mAdditionItem2.Hide();
            var list = G.Player.GetMeta<BlackMarketMeta>().GetTotalAdditionByInfos(Data.bmItemInfos);
            var priceBase = Data.bmItemInfos.Values.Sum(item => item.price);
            var price = priceBase;
            for (int i = 0; i < list.Count; i++)
            {
                var (addType, cid, factor) = list[i];
                switch (i)
                {
                    case 0:
                        this.mAdditionItem1.Show();
                        this.mAdditionItem1.Refresh(addType, cid, factor);
                        break;
                    case 1:
                        this.mAdditionItem2.Show();
                        this.mAdditionItem2.Refresh(addType, cid, factor);
                        break;
                }

                // The price is truncated to int after each factor. For example, a base of 1000
                // with factors 1.5 and 1.2 gives 1500 and then 1800, so the added text is +800; a
                // base of 999 gives 1498 and then 1797.
                price = (int)(price * factor);
            }
                
            this.mTextPrice.text = LocalizationMgr.Format("Text_BlackMarket_Price", UIHelper.ThreeDigitsCommaSeparated(price));

            var add = price - priceBase;
            this.mTextAddPrice.text = string.Format("+{0}", add);
            // The added-price text is hidden when the factors leave the price unchanged or lower
            // it.
            this.mTextAddPrice.gameObject.SetActive(add > 0);

            // Visits every enum value. A mapped type with no info is shown as a blank item with id
            // 0 and price 0, so every slot is refreshed on each call.
            foreach (var itemType in Enum.GetValues(typeof(GameCommon.Const.BmItemType)))
            {
                if (this.mItemDict.TryGetValue((GameCommon.Const.BmItemType)itemType, out var item))
                {
                    if (!Data.bmItemInfos.TryGetValue((int)itemType, out var itemInfo))
                    {
                        itemInfo = new alteria.BmItemInfo()
                        {
                            bmItemType = (int)itemType,
                            id = 0,
                            price = 0
                        };
                    }
                    item.Show(itemInfo);
                }
            }
        }

        private void OnBtnOKTrigger(GameObject go, PointerEventData data)
        {
            // CloseSelf is passed as the callback to UIHelper.CheckAutoIdentify rather than called
            // here directly.
            UIHelper.CheckAutoIdentify(CloseSelf);
        }

        private void OnAutoLoad()
        {
            this.mGoUIBlackMarketItem1 = this.GameObject.FindByFullPath("Root/CollectContent/Item/UIBlackMarketItem1");
            this.mGoUIBlackMarketItem3 = this.GameObject.FindByFullPath("Root/CollectContent/Item/UIBlackMarketItem3");
            this.mGoUIBlackMarketItem2 = this.GameObject.FindByFullPath("Root/CollectContent/Item/UIBlackMarketItem2");
            this.mGoUIBlackMarketItem4 = this.GameObject.FindByFullPath("Root/CollectContent/Item/UIBlackMarketItem4");
            this.mGoUIBlackMarketItem5 = this.GameObject.FindByFullPath("Root/CollectContent/Item/UIBlackMarketItem5");
            this.mGoAdditionItem1 = this.GameObject.FindByFullPath("Root/CollectContent/Addition/AdditionItem1");
            this.mGoAdditionItem2 = this.GameObject.FindByFullPath("Root/CollectContent/Addition/AdditionItem2");
            this.mGoAdditionItem = this.GameObject.FindByFullPath("Root/CollectContent/AdditionItem");
            this.mGoUIBlackMarketAutoIdentifyBtn = this.GameObject.FindByFullPath("Root/UIBlackMarketAutoIdentifyBtn");
            this.mTextPrice = this.GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Price/Txt");
            this.mTextAddPrice = this.GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Price/AddTxt");
            UIHelper.AddListener((GARBEZO.EventTriggerType)2, this.GameObject, "Root/UIBtnUse", OnBtnOKTrigger, out this.mBtnOK);
        }
    }
}
