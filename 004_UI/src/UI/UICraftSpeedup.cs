/*
 * Shows one manufacture order, picked by Data.orderID, with actions that depend on its state. A
 * waiting order can be cancelled or sped up with gems. A making order can be sped up with energy
 * or gems. A finished order can be collected. RefreshView runs from OnShown and from the
 * OnBPTaskRefresh event; it hides every state control and then turns on only those for the current
 * state. For a making order, HandleProgress starts a countdown on the time text and a linear
 * DOTween on the bar; each countdown tick reprices both speedup buttons, and the countdown end
 * makes ManufactureMeta process orders and fires the refresh event, which redraws this window.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using alteria;
using GARBEZO;
using GARBEZO.UI;
using DG.Tweening;
using GameCommon;
using Cfg = GameCommon.Cfg;
using GameEvent;
using Logic;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// The window is opened with a UICraftSpeedupData, and orderID is the only field of it read
    /// here; every handler looks the order up again through ManufactureMeta rather than caching it.
    /// </summary>
    [Identifier(774453956)]
    [UIDescribe("Assets/Res/UI/Prefab/Manufacture/UICraftSpeedup.prefab", "Window", default(UILabel))]
    public class UICraftSpeedup : UIBase<UICraftSpeedupData>
    {
        #region refers

        ///UITitle
        protected GameObject mGoUITitle = null;
        ///按钮节点
        protected GameObject mGoUIBtnEnergySpeedup = null;
        ///按钮节点
        protected GameObject mGoUIBtnGemSpeedup = null;
        ///物品名称
        protected GARBEZOText mTextName = null;
        ///显示
        protected GARBEZOImage mImageItemIcon = null;
        protected GameObject mGoItem = null;
        ///计时time
        protected GameObject mGoTimer = null;
        ///取消tips
        protected GameObject mGoCancelTips = null;
        ///计时提示文本
        protected GARBEZOText mTextReady = null;
        ///制造任务倒计时
        protected GARBEZOText mTextTime = null;
        ///进度条
        protected Slider mSliderTime = null;
        protected GARBEZOImage mImageItemBg = null;
        ///产出材料滚动列表控制器
        protected ChildGroupController mGroupRes = null;
        /// <summary>
        /// Collect button, made visible for finished orders or when the countdown is already over;
        /// a click runs OnBtnStoredTrigger.
        /// </summary>
        protected GameObject mBtnStored = null;
        ///取消订单提示按钮
        protected GameObject mBtnCancel = null;
        #endregion

        /// <summary>
        /// Built in OnLoad around mGoUITitle and destroyed in OnDestroyed.
        /// </summary>
        private UITitle mUITitle;
        private UIBtnEnergySpeedup mBtnEnergySpeedup;
        /// <summary>
        /// The gem speedup button reuses the gem unlock widget type; ShowGem sets its price and
        /// click callback.
        /// </summary>
        private UIBtnGemUnlock mBtnGemSpeedup;
        /// <summary>
        /// Tween that fills the progress bar; it is kept so ReleaseTween can kill it before a new
        /// one starts, so that at most one tween drives the slider.
        /// </summary>
        private Tweener mSliderTimeTween;
        /// <summary>
        /// Copy of the waiting order's manufactureRes, read by index in OnRefreshBackResItem; it is
        /// cleared and refilled on each refresh of a waiting order.
        /// </summary>
        private List<alteria.ManufactureRes> mBackResList = new List<alteria.ManufactureRes>();

        #region Event

        /// <summary>
        /// Resolves prefab nodes by path under the window root. OnLoad calls it first because every
        /// later method reads these fields.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUITitle = GameObject.FindByFullPath("Root/UITitle");
            mGoUIBtnEnergySpeedup = GameObject.FindByFullPath("Root/blow_btn/UIBtnEnergySpeedup");
            mGoUIBtnGemSpeedup = GameObject.FindByFullPath("Root/blow_btn/UIBtnGemSpeedup");
            mGoItem = GameObject.FindByFullPath("Root/ResContent/Root/Item");
            mGoTimer = GameObject.FindByFullPath("Root/Timer");
            mGoCancelTips = GameObject.FindByFullPath("Root/CancelTips");
            mTextReady = GameObject.GetComponent<GARBEZOText>("Root/Timer/Ready");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Timer/TextTime");
            mTextName = GameObject.GetComponent<GARBEZOText>("Root/Name/txt");
            mImageItemIcon = GameObject.GetComponent<GARBEZOImage>("Root/ItemIcon/Item");
            mSliderTime = GameObject.GetComponent<Slider>("Root/Timer/Bar");
            mImageItemBg = GameObject.GetComponent<GARBEZOImage>("Root/BG/Bg1");
            mGroupRes = GameObject.GetComponent<ChildGroupController>("Root/ResContent");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/blow_btn/Stored", this.OnBtnStoredTrigger, out mBtnStored);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/blow_btn/UIBtnDelete", this.OnBtnCancelTrigger, out mBtnCancel);
        }

        /// <summary>
        /// The helper widgets wrap nodes that OnAutoLoad has just found, so the order of these
        /// calls matters.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUITitle = new UITitle(mGoUITitle);
            mBtnEnergySpeedup = new UIBtnEnergySpeedup(mGoUIBtnEnergySpeedup);
            mBtnGemSpeedup = new UIBtnGemUnlock(mGoUIBtnGemSpeedup);
            // From now on, each RefreshChildCount on mGroupRes calls OnRefreshBackResItem once per
            // child index.
            mGroupRes.AddRefreshBarEvent<BackResItem>(OnRefreshBackResItem);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Both buttons are shown here, but RefreshView hides them straight away and shows
            // again only what the order state needs.
            mBtnEnergySpeedup.Show();
            mBtnGemSpeedup.Show();
            RefreshView();
        }

        protected override void OnHidden()
        {
            // Stops the countdown that HandleProgress started on mTextTime.
            UIHelper.StopTiming(mTextTime);
            mBtnEnergySpeedup.Hide();
            mBtnGemSpeedup.Hide();
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Any OnBPTaskRefresh event, including the one OnTimeEnd fires, redraws this window.
            EventMgr.I.RegisterEvent(TEventType.OnBPTaskRefresh, OnBPTaskRefresh, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every EventMgr registration owned by this window, not just OnBPTaskRefresh.
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
            ReleaseTween();
            mUITitle.Destroy();
            mUITitle = null;
            base.OnDestroyed();
        }

        private void OnBPTaskRefresh()
        {
            RefreshView();
        }

        /// <summary>
        /// Kills the bar tween if one exists and clears the reference, so calling it again does
        /// nothing; RefreshView and HandleProgress both call it before the bar is set again.
        /// </summary>
        public void ReleaseTween()
        {
            if (mSliderTimeTween != null)
            {
                mSliderTimeTween.Kill();
                mSliderTimeTween = null;
            }
        }

        #endregion

        /// <summary>
        /// Every state-specific control is hidden first, so a switch between states leaves nothing
        /// from the previous one. If GetOrderTaskData returns null, only the title is set, and the
        /// item icon and name keep whatever they showed before.
        /// </summary>
        private void RefreshView()
        {
            mBtnGemSpeedup.Hide();
            mBtnEnergySpeedup.Hide();
            mBtnStored.SetActive(false);
            mBtnCancel.SetActive(false);
            mGoTimer.SetActive(false);
            mGroupRes.gameObject.SetActive(false);
            mGoCancelTips.SetActive(false);
            ReleaseTween();

            mUITitle.SetData(new UITitleData(), CloseSelf);
            var manufactureMeta = G.Player.GetMeta<ManufactureMeta>();
            var orderData = manufactureMeta.GetOrderTaskData(Data.orderID);
            if (orderData == null) return;
            switch (orderData.orderState)
            {
                // A waiting order offers cancel and gem speedup and lists its output resources;
                // the energy button and timer stay hidden.
                case OrderState.Waiting:
                    {
                        mBtnCancel.SetActive(true);
                        // A waiting order has not started, so the gem cost comes from its full
                        // duration (milliseconds), priced as the making order's remaining time is.
                        var gemNum = Utils.M.CalGemCraft(orderData.durationTime);
                        mBtnGemSpeedup.ShowGem(gemNum, OnBtnGemSpeedup);
                        mGoCancelTips.SetActive(true);
                        mGroupRes.gameObject.SetActive(true);
                        // The list is filled before RefreshChildCount, because that call reads
                        // mBackResList by index through OnRefreshBackResItem.
                        mBackResList.Clear();
                        mBackResList.AddRange(orderData.manufactureRes);
                        mGroupRes.RefreshChildCount(mBackResList.Count);
                    }
                    break;
                // A making order gets the energy button with its events turned back on, since
                // OnBtnEnergySpeedup turns them off while a request runs. The gem button is not
                // shown here; OnUpdateFormat calls ShowGem on it at each countdown tick.
                case OrderState.Making:
                    {
                        UIHelper.SetEventEnabled(mBtnEnergySpeedup.GameObject, true);
                        mBtnEnergySpeedup.Show();
                        mGoTimer.SetActive(true);
                        // Example: startTime 10,000 ms and durationTime 60,000 ms give endTime
                        // 70,000 ms.
                        long endTime = orderData.startTime + orderData.durationTime;
                        HandleProgress(orderData.startTime, endTime);
                    }
                    break;
                // A finished order shows the collect button, the ready text and a full bar with no
                // time text.
                case OrderState.Finish:
                    {
                        mBtnStored.SetActive(true);
                        mTextReady.gameObject.SetActive(true);
                        mGoTimer.SetActive(true);
                        mSliderTime.value = 1f;
                        mTextTime.text = string.Empty;
                    }
                    break;
            }
            // The blueprint config of the order gives the item whose icon and name are shown,
            // whatever the state.
            var itemCfg = GameCommon.Cfg.CBlueprints.I(orderData.cfgID);
            UIHelper.SetItemBasicInfo(itemCfg.ItemLink, mImageItemIcon, mTextName, null, default, null, false, null, false);
        }

        /// <summary>
        /// index always lies below mBackResList.Count, because RefreshView sets the child count
        /// from that list.
        /// </summary>
        private void OnRefreshBackResItem(int index, BackResItem model)
        {
            model.SetData(mBackResList[index]);
        }

        /// <summary>
        /// The countdown starts in both branches, with OnTimeEnd and OnUpdateFormat as its
        /// callbacks. Example: start 10,000, end 70,000, now 40,000 gives leftTime 30,000, so the
        /// bar starts at 30,000 / 60,000 = 0.5 and tweens linearly to 1 over 30 seconds. If
        /// leftTime is zero or less, the layout is the same as for Finish.
        /// </summary>
        private void HandleProgress(long startTime, long endTime)
        {
            ReleaseTween();
            var leftTime = endTime - GameTime.Time;
            mSliderTime.gameObject.SetActive(true);
            UIHelper.StartTiming(mTextTime, endTime, null, string.Empty, true, OnTimeEnd, OnUpdateFormat, false, 1.0f, null, 1);
            if (leftTime > 0)
            {
                mTextReady.gameObject.SetActive(false);
                mSliderTime.value = (GameTime.Time - startTime) / (float)(endTime - startTime);
                var second = leftTime / 1000f;
                mSliderTimeTween = mSliderTime.DOValue(1, second).SetEase(Ease.Linear);
            }
            else
            {
                mBtnStored.SetActive(true);
                mTextReady.gameObject.SetActive(true);
                mGoTimer.SetActive(true);
                mSliderTime.value = 1f;
                mTextTime.text = string.Empty;
            }
        }

        /// <summary>
        /// Runs on each countdown tick. It reads the order again and reprices both buttons from the
        /// time left: the full duration for Waiting, end minus now for Making, and 0 for any other
        /// state. It returns deltaTime formatted as the visible time text.
        /// </summary>
        private string OnUpdateFormat(long deltaTime)
        {
            var manufactureMeta = G.Player.GetMeta<ManufactureMeta>();
            var orderData = manufactureMeta.GetOrderTaskData(Data.orderID);
            if (orderData != null)
            {
                long leftTime = 0;
                switch (orderData.orderState)
                {
                    case OrderState.Waiting:
                        leftTime = orderData.durationTime;
                        break;
                    case OrderState.Making:
                        leftTime = orderData.startTime + orderData.durationTime - GameTime.Time;
                        break;
                }
                var energySpeedup = manufactureMeta.CalEnergySpeedup(orderData.cfgID, leftTime);
                mBtnEnergySpeedup.Refresh(energySpeedup, OnBtnEnergySpeedup);
                var gemNum = Utils.M.CalGemCraft(leftTime);
                mBtnGemSpeedup.ShowGem(gemNum, OnBtnGemSpeedup);
            }
            return UIHelper.FormatTimeStr(deltaTime);
        }

        /// <summary>
        /// When the countdown ends, ManufactureMeta processes order info and the refresh event
        /// makes RefreshView draw the order's current state.
        /// </summary>
        private void OnTimeEnd()
        {
            var manufactureData = G.Player.GetMeta<ManufactureMeta>();
            manufactureData.DealOrderInfo();
            EventMgr.I.FireEvent(TEventType.OnBPTaskRefresh);
        }

        /// <summary>
        /// If the player still has MakeItemDoubleNum left and this order is not yet doubled, the
        /// click goes to SelectDoubleItem with the Energy type instead of a direct speedup.
        /// Otherwise SpeedupFinishMakeItem runs; button events are off while it runs and come back
        /// on only on failure, so the player can retry, while success closes the window.
        /// </summary>
        private void OnBtnEnergySpeedup()
        {
            var manufactureMeta = G.Player.GetMeta<ManufactureMeta>();
            var orderInfo = manufactureMeta.GetOrderTaskData(Data.orderID);
            if (G.Player.GetMeta<NumericMeta>().NumericData.MakeItemDoubleNum > 0 && !orderInfo.isDouble)
            {
                var code = manufactureMeta.SelectDoubleItem(Data.orderID, true, SpeedupMFType.Energy);
                if (code == ErrCodeCommon.ErrCodeSuccess)
                    CloseSelf();
                else UIHelper.PopErrCodeTips(code);
            }
            else
            {
                var code = G.Player.GetMeta<ManufactureMeta>().SpeedupFinishMakeItem(Data.orderID, SpeedupMFType.Energy);
                UIHelper.SetEventEnabled(mBtnEnergySpeedup.GameObject, false);
                if (code == ErrCodeCommon.ErrCodeSuccess)
                {
                    CloseSelf();
                }
                else
                {
                    UIHelper.SetEventEnabled(mBtnEnergySpeedup.GameObject, true);
                    UIHelper.PopErrCodeTips(code);
                }
            }
        }

        /// <summary>
        /// Same branching as the energy handler with the Gem type, except that the button's events
        /// are never turned off.
        /// </summary>
        private void OnBtnGemSpeedup()
        {
            var manufactureMeta = G.Player.GetMeta<ManufactureMeta>();
            var orderInfo = manufactureMeta.GetOrderTaskData(Data.orderID);
            if (G.Player.GetMeta<NumericMeta>().NumericData.MakeItemDoubleNum > 0 && !orderInfo.isDouble)
            {
                var code = manufactureMeta.SelectDoubleItem(Data.orderID, true, SpeedupMFType.Gem);
                if (code == ErrCodeCommon.ErrCodeSuccess)
                    CloseSelf();
                else UIHelper.PopErrCodeTips(code);
            }
            else
            {
                var code = G.Player.GetMeta<ManufactureMeta>().SpeedupFinishMakeItem(Data.orderID, SpeedupMFType.Gem);
                if (code == ErrCodeCommon.ErrCodeSuccess)
                {
                    CloseSelf();
                }
                else
                    UIHelper.PopErrCodeTips(code);
            }
        }

        private void OnBtnStoredTrigger(GameObject gameObject, PointerEventData arg1)
        {
            // Claims the finished order with false and White quality as passed; the window closes
            // on success, otherwise an error tip shows the code.
            var code = G.Player.GetMeta<ManufactureMeta>().GetFinishOrder(Data.orderID, false, ItemQualityType.White);
            if (code == ErrCodeCommon.ErrCodeSuccess)
            {
                CloseSelf();
            }
            else
                UIHelper.PopErrCodeTips(code);
        }

        private void OnBtnCancelTrigger(GameObject gameObject, PointerEventData arg1)
        {
            // On success the window closes; otherwise the error code is shown as a tip and the
            // window stays open.
            var code = G.Player.GetMeta<ManufactureMeta>().CancelOrder(Data.orderID);
            if (code == ErrCodeCommon.ErrCodeSuccess)
            {
                CloseSelf();
            }
            else
                UIHelper.PopErrCodeTips(code);
        }

        /// <summary>
        /// One row of a waiting order's output list: item icon, amount, and an amount color that
        /// shows whether receiving it would fit.
        /// </summary>
        private class BackResItem : UIWidget
        {
            private GARBEZOImage mImageBackIcon;
            private GARBEZOText mTextBackCount;
            /// <summary>
            /// Text color captured at load, so SetColorToSpecialOrRed can return to it when the
            /// amount fits.
            /// </summary>
            private Color mOriColor;

            public BackResItem() { }

            public BackResItem(GameObject go) => GameObject = go;

            public GARBEZOImage ImageBackIcon => mImageBackIcon;

            public GARBEZOText TextBackCount => mTextBackCount;

            private void OnAutoLoad()
            {
                mImageBackIcon = GameObject.GetComponent<GARBEZOImage>("ImgIcon");
                mTextBackCount = GameObject.GetComponent<GARBEZOText>("TxtCount");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // OnAutoLoad must run before the color is read, since it finds mTextBackCount.
                mOriColor = mTextBackCount.color;
            }

            /// <summary>
            /// If the item config is missing, the row keeps its previous icon and text. For
            /// resource types it compares against the cap: current 900, amount 150, max 1,000 gives
            /// 1,050 &gt; 1,000, so isEnough is false. Other items ask StorageMeta whether storage
            /// can hold the amount.
            /// </summary>
            public void SetData(alteria.ManufactureRes backRes)
            {
                var itemCfgID = ItemUtils.GetItemCfgID(backRes.itemID);
                var itemCfg = GameCommon.Cfg.CItem.I(itemCfgID);
                if (itemCfg == null) return;
                UIHelper.SetImageWithDisplayKey(mImageBackIcon, itemCfg.DKIcon, false);
                mTextBackCount.text = string.Format("{0}", backRes.num);
                bool isEnough;
                if (GameCommon.Const.StorageConst.IsResType(itemCfg.Type))
                {
                    var resMeta = G.Player.GetMeta<ResMeta>();
                    long maxCount = resMeta.GetResMaxCount(itemCfg.ID);
                    isEnough = resMeta.GetRes(itemCfg.ID) + backRes.num <= maxCount;
                }
                else
                {
                    isEnough = (bool)G.Player.GetMeta<StorageMeta>().CheckStorageContainEnough(itemCfgID, backRes.num, false, null);
                }
                UIHelper.SetColorToSpecialOrRed(mTextBackCount, mOriColor, isEnough);
            }
        }
    }

}
