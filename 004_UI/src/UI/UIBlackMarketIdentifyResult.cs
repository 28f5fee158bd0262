/*
 * Shows the result of identifying a black market item, setting the item the player holds in that
 * slot against the pending item from BlackMarketMeta, and lets the player sell, swap or confirm.
 * OnShown copies the held item of every BmItemType into mBmItemInfos, and RefreshView draws them
 * through two BmIdentifyItem rows. DoChange flips mIsChange, which swaps which info counts as
 * current and which as option, and plays the valuation-change animation. Selling commits Replace
 * if a swap is in effect, otherwise Sell. In auto mode, UpdateAutoIdentify schedules AutoSellItem,
 * which either swaps and reschedules itself or commits, closes and fires StartAutoIdentify to
 * continue.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using Const = GameCommon.Const;
using GameEvent;
using Logic;
using System.Collections.Generic;
using System;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

namespace UI
{

    [Identifier(-478329604)]
    [UIDescribe("Assets/Res/UI/Prefab/BlackMarket/UIBlackMarketIdentifyResult.prefab", "Window", UILabel.None)]
    public class UIBlackMarketIdentifyResult : UIBase<UIBlackMarketIdentifyResultData>
    {
        /// <summary>
        /// 现在的黑市道具
        /// </summary>
        [UINodeDescribe(typeof(UIBlackMarketIdentifyResult), "Root/CollectContent/IdentifyItem")]
        private class BmIdentifyItem : UIWidget
        {
            #region UI Variable Declare

            private GameObject mGoUp;
            
            private GameObject mGoDown;
            
            private GameObject mGoUIBlackMarketItem;
            
            private GameObject mGoLabelCur;
            
            private GameObject mGoLabelOpt;
            
            private GARBEZOText mTextName;
            
            private GARBEZOText mTextPrice;

            public GameObject GoUp { get { return mGoUp; } }
            public GameObject GoDown { get { return mGoDown; } }
            public GameObject GoUIBlackMarketItem { get { return mGoUIBlackMarketItem; } }
            public GameObject GoLabelCur { get { return mGoLabelCur; } }
            public GameObject GoLabelOpt { get { return mGoLabelOpt; } }
            public GARBEZOText TextName { get { return mTextName; } }
            public GARBEZOText TextPrice { get { return mTextPrice; } }

            #endregion

            #region Extern

            /// <summary>
            /// Child widget that draws the icon, series and stars for the item shown in this row.
            /// </summary>
            private UIBlackMarketItem mUIBlackMarketItem;

            /// <summary>
            /// OnAutoLoad must run first, because the child widget is built on
            /// mGoUIBlackMarketItem, which it looks up.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();

                // 子窗口注册
                mUIBlackMarketItem = new UIBlackMarketItem(mGoUIBlackMarketItem);
            }

            protected override void OnHide()
            {
                mUIBlackMarketItem.Hide();
            }

            /// <summary>
            /// Draws one row: bmItemInfo is the item shown and compareBmItemInfo the other side.
            /// Price arrows appear only when isOpt is true. For example, an option at 500 against a
            /// current item at 300 shows Up, at 200 shows Down, and at an equal price shows
            /// neither. With isOpt true and no compare item, Up is shown.
            /// </summary>
            public void Refresh(alteria.BmItemInfo bmItemInfo, alteria.BmItemInfo compareBmItemInfo, bool isOpt = false)
            {
                mGoDown.SetActive(false);
                mGoUp.SetActive(false);

                mUIBlackMarketItem.Show(bmItemInfo);
                mTextPrice.text = LocalizationMgr.Format("Text_BlackMarket_Price_One", bmItemInfo.price);

                // With no config entry for the id, the name text is left as it was from the
                // previous refresh.
                GameCommon.Cfg.CBlackMarketItemCfg cfg = GameCommon.Cfg.CBlackMarketItem.I(bmItemInfo.id);
                if (cfg != null)
                {
                    mTextName.text = cfg.Name;
                }


                mGoUp.SetActive(false);
                mGoDown.SetActive(false);
                if (isOpt)
                {
                    if (compareBmItemInfo != null)
                    {
                        mGoUp.SetActive(bmItemInfo.price > compareBmItemInfo.price);
                        mGoDown.SetActive(bmItemInfo.price < compareBmItemInfo.price);
                    }
                    else
                    {
                        mGoUp.SetActive(true);
                    }
                }

                // The current and option labels are exclusive, so each row is marked as one or the
                // other.
                mGoLabelCur.SetActive(!isOpt);
                mGoLabelOpt.SetActive(isOpt);
            }

            #endregion
            public BmIdentifyItem() { }

            /// <summary>
            /// Binds the widget to a node that already exists in the parent window, not to a
            /// separately loaded prefab.
            /// </summary>
            public BmIdentifyItem(GameObject go)
            {
                GameObject = go;
            }

            /// <summary>
            /// 加载完成后查找所有控件
            /// </summary>
            private void OnAutoLoad()
            {
                // Paths are relative to this row's root; the arrows sit under the Price text node.
                mGoUp = mGo.FindByFullPath("Price/Up");
                mGoDown = mGo.FindByFullPath("Price/Down");
                mGoUIBlackMarketItem = mGo.FindByFullPath("UIBlackMarketItem");
                mGoLabelCur = mGo.FindByFullPath("LabelCur");
                mGoLabelOpt = mGo.FindByFullPath("LabelOpt");
                mTextName = mGo.GetComponent<GARBEZOText>("Name");
                mTextPrice = mGo.GetComponent<GARBEZOText>("Price");
            }


        }

        #region UI Variable Declare

        protected GameObject mGoIdentifyItem;

        protected GameObject mGoIdentifyItemOpt;

        protected GameObject mGoIdentifyItemCur;

        protected GameObject mGoPriceChange;

        protected GameObject mGoPriceUp;

        protected GameObject mGoPriceDown;

        protected GameObject mGoUIBlackMarketAutoIdentifyBtn;

        protected GARBEZOText mTextPriceChange;

        protected GameObject mBtnSell;

        protected GameObject mBtnUse;

        protected GameObject mBtnSure;

        #endregion

        /// <summary>
        /// Row for the item counted as current; it is hidden when there is no pending item.
        /// </summary>
        private BmIdentifyItem mBmIdentifyItemCur;
        /// <summary>
        /// Held item per BmItemType, keyed by the enum's int value and filled in OnShown.
        /// RefreshView overwrites one entry while computing totals and puts it back afterwards.
        /// </summary>
        private Dictionary<int, alteria.BmItemInfo> mBmItemInfos = new Dictionary<int, alteria.BmItemInfo>();
        /// <summary>
        /// Row for the option; it is also used alone to show Data.bmItemInfo when nothing is
        /// pending.
        /// </summary>
        private BmIdentifyItem mBmIdentifyItemOpt;
        /// <summary>
        /// 是否进行了替换
        /// </summary>
        private bool mIsChange;
        /// <summary>
        /// 是否展示加价动画
        /// </summary>
        private bool mShowPriceChange;

        /// <summary>
        /// Every DOTweenAnimation on the price-change node, replayed together on each swap.
        /// </summary>
        private DOTweenAnimation[] mAnims;

        /// <summary>
        /// Lookups must run before the rows are wrapped, because the rows need mGoIdentifyItemCur
        /// and mGoIdentifyItemOpt.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mBmIdentifyItemCur = new BmIdentifyItem(mGoIdentifyItemCur);
            mBmIdentifyItemOpt = new BmIdentifyItem(mGoIdentifyItemOpt);


            mAnims = mGoPriceChange.GetComponents<DOTweenAnimation>();

            AddPartImmediately<UIBlackMarketAutoIdentifyBtn>(mGoUIBlackMarketAutoIdentifyBtn);
        }

        /// <summary>
        /// Both flags are reset on each show, so a reopened window starts unswapped and without the
        /// price animation. The held-item snapshot is taken before RefreshView, which reads it.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mIsChange = false;
            mShowPriceChange = false;
            var blackMarketMeta = G.Player.GetMeta<BlackMarketMeta>();
            // Covers every BmItemType value. The (int) cast gives the same key that
            // Data.bmItemInfo.bmItemType uses in lookups.
            foreach (var bmItemType in Enum.GetValues(typeof(Const.BmItemType)))
            {
                var bmItemInfo = blackMarketMeta.GetBmItemInfo((int)bmItemType);
                mBmItemInfos[(int)bmItemType] = bmItemInfo;
            }
            RefreshView();

            ShowPart<UIBlackMarketAutoIdentifyBtn>();
            // If auto identify is already on when the window opens, the timed flow starts right
            // away.
            if (G.Player.GetMeta<BlackMarketMeta>().IsAutoIdentify)
            {
                UpdateAutoIdentify();
            }
        }

        /// <summary>
        /// Killing the pending delayed call stops AutoSellItem from running after the window has
        /// been hidden.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mBmIdentifyItemCur.Hide();
            mBmIdentifyItemOpt.Hide();
            mTween?.Kill();
            mTween = null;
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // 自动鉴定相关
            EventMgr.I.RegisterEvent(TEventType.StartAutoIdentify, OnStartAutoIdentify, this);
            EventMgr.I.RegisterEvent(TEventType.StopAutoIdentify, OnStopAutoIdentify, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// 开始自动鉴定
        /// </summary>
        private void OnStartAutoIdentify()
        {
            UpdateAutoIdentify();
        }

        /// <summary>
        /// 停止自动鉴定
        /// </summary>
        private void OnStopAutoIdentify()
        {
            mTween?.Kill();
        }


        /// <summary>
        /// Pending auto-identify delayed call, or null when none is scheduled.
        /// </summary>
        private DG.Tweening.Tween mTween;

        /// <summary>
        /// Any earlier call is killed first, so at most one is pending. A new one is scheduled only
        /// while CheckAutoIdentify passes. It runs after 0.75 s, and its last argument makes it use
        /// unscaled time.
        /// </summary>
        private void UpdateAutoIdentify()
        {
            mTween?.Kill();
            if (G.Player.GetMeta<BlackMarketMeta>().CheckAutoIdentify())
            {
                mTween = DOVirtual.DelayedCall(0.75f, () =>
                {
                    // Cleared before AutoSellItem runs, because AutoSellItem may call
                    // UpdateAutoIdentify and store a new call here.
                    mTween = null;
                    // 自动卖出
                    AutoSellItem();
                },
                true);
            }
        }

        /// <summary>
        /// 自动卖出道具
        /// </summary>
        private void AutoSellItem()
        {
            // One automatic step. It either commits a swap already made, or decides between the
            // pending and held item, or just confirms and closes.
            var meta = G.Player.GetMeta<BlackMarketMeta>();
            // A swap from an earlier step is committed as Replace, then the window closes and
            // StartAutoIdentify is fired to go on to the next identification.
            if(mIsChange)
            {
                UIHelper.AutoClickBtn(mBtnSell);
                meta.OperateItem(alteria.OperateType.Replace);
                CloseSelf();
                EventMgr.I.FireEvent(TEventType.StartAutoIdentify);
                return;
            }
            var isNoPending = meta.PendingBmItemInfo == null;
            var destBmItemInfo = mBmItemInfos[Data.bmItemInfo.bmItemType];
            var pendingBmItemInfo = meta.PendingBmItemInfo;
            // Outside auto mode no decision is made, and the code goes straight to closing.
            if(meta.IsAutoIdentify)
            {
                // The Star decision keeps the pricier item. Replace is chosen only when the
                // pending price is strictly higher. For example, pending 800 against held 600
                // swaps; 600 against 600 sells.
                if(meta.DecisionType == GameCommon.Const.DecisionType.Star)
                {
                    if(!isNoPending)
                    {
                        var op = pendingBmItemInfo.price > destBmItemInfo.price ? alteria.OperateType.Replace : alteria.OperateType.Sell;
                        if(op == alteria.OperateType.Replace)
                        {
                            // A swap is not committed here. DoChange sets mIsChange and a new step
                            // is scheduled, so the next step takes the mIsChange branch above and
                            // commits Replace.
                            UIHelper.AutoClickBtn(mBtnUse, DoChange);
                            UpdateAutoIdentify();
                            return;
                        }
                        meta.OperateItem(op);
                    }
                    
                }
                else
                {
                    // For other decision types, the enum's int value is compared with each item's
                    // config Series.
                    var identifyType = (int)meta.DecisionType;
                    if (!isNoPending)
                    {
                        var cfgDestItem = GameCommon.Cfg.CBlackMarketItem.I(destBmItemInfo.id);
                        var cfgPendItem = GameCommon.Cfg.CBlackMarketItem.I(pendingBmItemInfo.id);
                        var op = pendingBmItemInfo.price > destBmItemInfo.price ? alteria.OperateType.Replace : alteria.OperateType.Sell;
                        // A series match outweighs price. If the held item is in the wanted series
                        // and the pending one is not, the pending one is sold even if it is
                        // pricier. In the reverse case it replaces the held item even if it is
                        // cheaper. If both or neither match, price decides.
                        if (cfgDestItem.Series == identifyType && cfgPendItem.Series != identifyType)
                        {
                            op = alteria.OperateType.Sell;
                        }
                        else if(cfgDestItem.Series != identifyType && cfgPendItem.Series == identifyType)
                        {
                            op = alteria.OperateType.Replace;
                        }
                        if (op == alteria.OperateType.Replace)
                        {
                            UIHelper.AutoClickBtn(mBtnUse, DoChange);
                            UpdateAutoIdentify();
                            return;
                        }
                        meta.OperateItem(op);
                    }
                }
            }
            // The shared exit. OperateItem runs on this path only when a Sell decision was made
            // above; with nothing pending the window simply closes.
            UIHelper.AutoClickBtn(mBtnSure);
            UIHelper.AutoClickBtn(mBtnSell);
            CloseSelf();
            EventMgr.I.FireEvent(TEventType.StartAutoIdentify);
        }

        /// <summary>
        /// Without a swap, the current side is the held item and the option is the pending one;
        /// after DoChange the two trade places. Each row is compared with the other, and only the
        /// option row shows arrows.
        /// </summary>
        private void RefreshView()
        {
            // Re-enabled on each refresh, because the sell click disables it.
            UIHelper.SetEventEnabled(mBtnSell, true);
            var blackMarketMeta = G.Player.GetMeta<BlackMarketMeta>();
            var isNoPending = blackMarketMeta.PendingBmItemInfo == null;
            var curBmItemInfo = mIsChange ? blackMarketMeta.PendingBmItemInfo : mBmItemInfos[Data.bmItemInfo.bmItemType];
            var destBmItemInfo = mIsChange ? mBmItemInfos[Data.bmItemInfo.bmItemType] : blackMarketMeta.PendingBmItemInfo;
            mGoPriceChange.SetActive(false);
            if (!isNoPending)
            {
                mBmIdentifyItemCur.Show();
                mBmIdentifyItemCur.Refresh(curBmItemInfo, destBmItemInfo);

                mBmIdentifyItemOpt.Show();
                mBmIdentifyItemOpt.Refresh(destBmItemInfo, curBmItemInfo, true);
                // mShowPriceChange becomes true only through DoChange, so the first display of a
                // showing plays no valuation animation.
                if (mShowPriceChange)
                {
                    // Rewinding, then creating and playing again, restarts the animations from the
                    // start on every swap.
                    Array.ForEach(mAnims, a => a.DORewind());
                    Array.ForEach(mAnims, a =>
                    {
                        a.CreateTween(false, true);
                        a.DOPlay();
                    });

                    // The collection total is computed with each candidate written into the slot,
                    // and the snapshot is then restored. After a swap, lastValue uses the held
                    // item and curValue the pending one. For example, 10,000 and 10,400 give +400
                    // with the Up marker; swapping back gives -400.
                    var tempInfo = mBmItemInfos[Data.bmItemInfo.bmItemType];
                    this.mBmItemInfos[Data.bmItemInfo.bmItemType] = destBmItemInfo;
                    var lastValue = blackMarketMeta.GetTotalPriceByInfos(this.mBmItemInfos);
                    this.mBmItemInfos[Data.bmItemInfo.bmItemType] = curBmItemInfo;
                    var curValue = blackMarketMeta.GetTotalPriceByInfos(this.mBmItemInfos);
                    this.mBmItemInfos[Data.bmItemInfo.bmItemType] = tempInfo;
                    var changeValue = curValue - lastValue;
                    mGoPriceChange.SetActive(changeValue != 0);
                    mGoPriceDown.SetActive(changeValue < 0);
                    mGoPriceUp.SetActive(changeValue > 0);

                    // The format string gives "+400" for positive values, "-400" for negative ones
                    // and "0" for zero.
                    mTextPriceChange.text = LocalizationMgr.Format("Text_BlackMarket_Valuation", changeValue.ToString("+#;-#;0"));
                }

            }
            else
            {
                // With nothing pending, only the identified item is shown, as an option row with
                // the Up arrow and no comparison.
                mBmIdentifyItemCur.Hide();
                mBmIdentifyItemOpt.Show();
                mBmIdentifyItemOpt.Refresh(Data.bmItemInfo, null, true);
            }



            // Sell and Use are offered only when there is a pending item; otherwise only Sure is
            // offered.
            mBtnSell.SetActive(!isNoPending);
            mBtnUse.SetActive(!isNoPending);
            mBtnSure.SetActive(isNoPending);
        }

        /// <summary>
        /// The action runs through UIHelper.CheckAutoIdentify. The button is disabled before
        /// committing so it takes no further clicks while the window closes. The operation is
        /// Replace if the view is currently swapped.
        /// </summary>
        private void OnBtnSellTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.CheckAutoIdentify(() =>
            {
                UIHelper.SetEventEnabled(mBtnSell, false);
                var op = mIsChange ? alteria.OperateType.Replace : alteria.OperateType.Sell;
                G.Player.GetMeta<BlackMarketMeta>().OperateItem(op);
                CloseSelf();
            });
        }

        /// <summary>
        /// Toggling means a second Use returns to the original pairing, and each toggle plays the
        /// valuation animation.
        /// </summary>
        private void DoChange()
        {
            mShowPriceChange = true;
            mIsChange = !mIsChange;
            RefreshView();
        }

        private void OnBtnUseTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.CheckAutoIdentify(DoChange);

        }

        private void OnBtnSureTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.CheckAutoIdentify(CloseSelf);
        }

        #region Auto Functions

        private void OnAutoLoad()
        {
            mGoIdentifyItem = GameObject.FindByFullPath("Root/CollectContent/IdentifyItem");
            mGoIdentifyItemOpt = GameObject.FindByFullPath("Root/CollectContent/Content/IdentifyItemOpt");
            mGoIdentifyItemCur = GameObject.FindByFullPath("Root/CollectContent/Content/IdentifyItemCur");
            mGoPriceChange = GameObject.FindByFullPath("Root/CollectContent/PriceChange");
            mGoPriceUp = GameObject.FindByFullPath("Root/CollectContent/PriceChange/BG/Txt/Up");
            mGoPriceDown = GameObject.FindByFullPath("Root/CollectContent/PriceChange/BG/Txt/Down");
            mGoUIBlackMarketAutoIdentifyBtn = GameObject.FindByFullPath("Root/UIBlackMarketAutoIdentifyBtn");
            mTextPriceChange = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/PriceChange/BG/Txt");

            // AddListener also returns the found button node through the out parameter.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btn/UIBtnCommon", OnBtnSellTrigger, out mBtnSell);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btn/UIBtnUse", OnBtnUseTrigger, out mBtnUse);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btn/UIBtnSure", OnBtnSureTrigger, out mBtnSure);
        }

        #endregion

    }
}
