/*
 * Shows one manufacture order slot: the crafted item's icon, its place in the waiting queue, a
 * countdown with a progress slider, and the finished and double-output markers. SetData stores the
 * order and RefreshView first clears the progress widgets, then ShowManufacture rebuilds them from
 * the order state and uses ShowItemInfo for the icons. A countdown text timer and a slider tween
 * are shared state; they are released before each rebuild and on hide. A click either asks for
 * double output on a finished order or tries to collect the order, and turns error codes into tips
 * or follow-up windows.
 */
using System;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using Debug = UnityEngine.Debug;
using alteria;
using GameEvent;
using Map;
using Utils;
using DG.Tweening;
using Const = GameCommon.Const;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Public/UIUnlockSlotItem.prefab")]
    public class UIUnlockSlotItem : UIWidget
    {
        GameObject mGoTimeSlider = null;
        GameObject mGoIcon = null;
        GameObject mGoEffect = null;
        GameObject mGoDoubleCraft = null;
        GameObject mGoHalfTimeIcon = null;
        GameObject mGoDoubleCraftTween = null;
        GameObject mGoCouner = null;
        GraphicGreyModifier mGraphicGreyModifierItem = null;
        Slider mSliderTime = null;
        GARBEZOImage mImageItemIcon = null;
        GARBEZOText mTextTime = null;
        GARBEZOText mTextReady = null;
        GARBEZOImage mGARBEZOImageIconLeft = null;
        GARBEZOText mTextIndex = null;
        GameObject mBtnItem = null;

        /// <summary>
        /// Order data for this slot, set by SetData and read by every display and click method, so
        /// SetData must run before any refresh or click.
        /// </summary>
        UIUnlockSlotItemData mData = null;
        /// <summary>
        /// Slider tween that runs from the current progress to 1 over the remaining time; it is
        /// kept so ReleaseTween can kill it before a new one starts or when the widget hides.
        /// </summary>
        private Tweener mSliderTimeTween = null;

        public UIUnlockSlotItem()
        {
        }

        public UIUnlockSlotItem(GameObject go)
        {
            GameObject = go;
        }

        /// <summary>
        /// Caches child objects and components by their paths under the slot root and hooks the
        /// click on the item node, so later methods can use the fields directly.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTimeSlider = mGo.FindByFullPath("item/TimeSlider");
            mGoIcon = mGo.FindByFullPath("item/Icon");
            mGoEffect = mGo.FindByFullPath("item/Effect");
            mGoDoubleCraft = mGo.FindByFullPath("item/DoubleCraft");
            mGoHalfTimeIcon = mGo.FindByFullPath("item/TextTime/HalfTimeIcon");
            mGoDoubleCraftTween = mGo.FindByFullPath("item/DoubleCraftTween");
            mGoCouner = mGo.FindByFullPath("item/Couner");
            mGraphicGreyModifierItem = mGo.GetComponent<GraphicGreyModifier>("item");
            mSliderTime = mGo.GetComponent<Slider>("item/TimeSlider");
            mImageItemIcon = mGo.GetComponent<GARBEZOImage>("item/Icon");
            mTextTime = mGo.GetComponent<GARBEZOText>("item/TextTime");
            mTextReady = mGo.GetComponent<GARBEZOText>("item/TextReady");
            mGARBEZOImageIconLeft = mGo.GetComponent<GARBEZOImage>("item/DoubleCraft/IconLeft");
            mTextIndex = mGo.GetComponent<GARBEZOText>("item/Couner/TextIndex");
            mBtnItem = mGo.FindByFullPath("item");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnItem, OnBtnItemTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShow()
        {
        }

        protected override void OnHide()
        {
            ReleaseTween();
        }

        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<long, bool>(TEventType.OnMakeItemDoubleChanged, OnMakeItemDoubleChanged, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Stops both the countdown text timer and the slider tween; it is called before each new
        /// countdown so two never run on the same widgets at once.
        /// </summary>
        public void ReleaseTween()
        {
            UIHelper.StopTiming(mTextTime);
            if (mSliderTimeTween != null)
            {
                mSliderTimeTween.Kill();
                mSliderTimeTween = null;
            }
        }

        public UIUnlockSlotItemData Data
        {
            get { return mData;}
        }

        public void SetData(UIUnlockSlotItemData data)
        {
            mData = data;
            RefreshView();
        }

        /// <summary>
        /// The order matters: ShowManufacture only sets the widgets its state branch needs, so the
        /// reset first hides the ready text and effect left over from an earlier Finish state.
        /// </summary>
        public void RefreshView()
        {
            ResetProgress();
            ShowManufacture();
        }

        void ShowManufacture()
        {
            ReleaseTween();
            mGo.name = $"MF_{mData.mfData.cfgID}";
            switch (mData.mfData.orderState)
            {
                // Queued order: it is greyed out and shows its 1-based position among all waiting
                // orders; the slider stays empty and the time text shows the waiting status key.
                case OrderState.Waiting:
                    mGraphicGreyModifierItem.SetToGrey();
                    var orderTasks = G.Player.GetMeta<ManufactureMeta>().GetAllOrderTasksByState(OrderState.Waiting);
                    // Finds this order by ID in the player's waiting list; for example, being
                    // third in the list gives index 2, and the counter shows 3.
                    var index = orderTasks.FindIndex(o => { return o.orderID == mData.mfData.orderID;});
                    if (index >= 0)
                    {
                        mGoCouner.SetActive(true);
                        mTextIndex.text = $"{index+1}";
                    }
                    mTextTime.text = "Text_Craft_Order_Waiting_Status";
                    mGoTimeSlider.SetActive(true);
                    mSliderTime.value = 0;
                    mTextReady.gameObject.SetActive(false);
                    break;
                case OrderState.Making:
                    mGraphicGreyModifierItem.SetToNormal();
                    mGoCouner.SetActive(false);
                    mGoTimeSlider.SetActive(true);
                    mTextReady.gameObject.SetActive(false);
                    
                    var endTime = mData.mfData.startTime + mData.mfData.durationTime;
                    HandleProgress(mData.mfData.startTime, endTime);
                    break;
                // Finished order: the slider is full and the ready text and effect are shown;
                // ShowItemInfo applies the same settings again for this state.
                case OrderState.Finish:
                    mGraphicGreyModifierItem.SetToNormal();
                    mGoCouner.SetActive(false);
                    mSliderTime.value = 1;
                    mTextReady.gameObject.SetActive(true);
                    mGoEffect.SetActive(true);
                    break;
                default:
                    break;
            }
            
            ShowItemInfo();
            
            // Half-time orders get the half-time icon and green time text; other orders go back to
            // white, because the same widget is reused for different orders.
            if (mData.mfData.isHalfTimeCost)
            {
                mGoHalfTimeIcon.SetActive(true);
                UIHelper.SetColorToGreen(mTextTime);
            }
            else
            {
                mGoHalfTimeIcon.SetActive(false);
                UIHelper.SetColorToWhite(mTextTime);
            }
            
            // Doubled orders move the double-craft tween objects to their end and other orders
            // rewind them; only OnMakeItemDoubleChanged restarts the animation.
            if (mData.mfData.isDouble)
            {
                UIHelper.GoToEndAllTweenAnims(mGoDoubleCraftTween);
            }
            else
            {
                UIHelper.RewindAllTweenAnims(mGoDoubleCraftTween);
            }
        }

        /// <summary>
        /// Sets the item icon from the blueprint's linked item config and shows the second
        /// double-craft icon only for a doubled order. OnMakeItemDoubleChanged also calls it on its
        /// own, so it applies the finished visuals itself.
        /// </summary>
        private void ShowItemInfo()
        {
            CItemCfg item = CItem.I(CBlueprints.I(mData.mfData.cfgID).ItemLink);
            UIHelper.SetImageWithDisplayKey(mImageItemIcon, item.DKIcon);
            
            if (mData.mfData.isDouble)
            {
                mGoDoubleCraft.SetActive(true);
                UIHelper.SetImageWithDisplayKey(mImageItemIcon, item.DKIcon);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageIconLeft, item.DKIcon);
            }
            else
            {
                mGoDoubleCraft.SetActive(false);
            }

            if (mData.mfData.orderState == OrderState.Finish)
            {
                ReleaseTween();
                mTextTime.text = string.Empty;
                mGoCouner.SetActive(false);
                mSliderTime.value = 1;
                mTextReady.gameObject.SetActive(true);
                mGoEffect.SetActive(true);
            }
        }

        private void OnMakeItemDoubleChanged(long orderID, bool isDouble)
        {
            if (mData.mfData.orderID != orderID)
            {
                return;
            }

            mData.mfData.isDouble = isDouble;
            ShowItemInfo();
            // Only a change to doubled plays the double-craft tween from the start; a change back
            // leaves the tween as it is.
            if (isDouble)
            {
               UIHelper.RestartAllTweenAnims(mGoDoubleCraftTween);
            }
        }
        
        private void ResetProgress()
        {
            mSliderTime.value = 0;
            mTextTime.text = string.Empty;
            mTextReady.gameObject.SetActive(false);
            mGoEffect.SetActive(false);
        }

        /// <summary>
        /// Starts the countdown text and a linear slider tween to the end time, or shows the ready
        /// state at once when the end time has already passed.
        /// </summary>
        private void HandleProgress(long startTime, long endTime)
        {
           ReleaseTween();
           
           var deltaTime = endTime - GameTime.Time;
           mGoTimeSlider.SetActive(true);
           mSliderTime.gameObject.SetActive(true);
           if (deltaTime > 0)
           {
               UIHelper.StartTiming(mTextTime, endTime, null, string.Empty, true, OnTimeEnd, OnUpdateFormat);
               mTextReady.gameObject.SetActive(false);
               mGoEffect.SetActive(false);
               
               // Sets the slider to the fraction already elapsed, and the tween runs the rest.
               // Example: start 1000, end 61000, now 31000 gives 30000 / 60000 = 0.5, and the
               // tween then moves it to 1 over 30000 / 1000 = 30 seconds.
               mSliderTime.value = (GameTime.Time - startTime) / (float)(endTime - startTime);

               var tween = deltaTime  / 1000f;
               mSliderTimeTween = mSliderTime.DOValue(1, tween).SetEase(Ease.Linear);
           }
           else
           {
               mSliderTime.value = 1;
               mTextReady.gameObject.SetActive(true);
               mGoEffect.SetActive(true);
           }
        }

        private string OnUpdateFormat(long deltaTime)
        {
            return UIHelper.FormatTimeStr(deltaTime);
        }
        
        /// <summary>
        /// Countdown callback handed over in HandleProgress: it shows the finished look and hides
        /// the half-time icon, then has ManufactureMeta process the order info.
        /// </summary>
        private void OnTimeEnd()
        {
            // 打造时间结束，显示打造结束
            mTextReady.gameObject.SetActive(true);
            mGoEffect.SetActive(true);
            mGoHalfTimeIcon.SetActive(false);
            
            G.Player.GetMeta<ManufactureMeta>().DealOrderInfo();
            
            // 刷新活动queststate
            EventMgr.I.FireEvent(TEventType.OnBPTaskRefresh);
        }
        
        /// <summary>
        /// A finished order that is not yet doubled, while the player still has double uses left,
        /// requests double output with energy as the speed-up type; every other case goes to
        /// collecting the order.
        /// </summary>
        private void OnBtnItemTrigger(GameObject gameObject, PointerEventData pointerEventData)
        {
            if(mData.mfData.orderState == OrderState.Finish && G.Player.GetMeta<NumericMeta>().NumericData.MakeItemDoubleNum > 0 && !mData.mfData.isDouble)
            {
                var errorCode = G.Player.GetMeta<ManufactureMeta>().SelectDoubleItem(mData.mfData.orderID, false, SpeedupMFType.Energy);
                
                if (errorCode != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                }
                
            }
            else
            {
                DoFinishManufacture(pointerEventData);
            }
        }
        
        private void DoFinishManufacture(PointerEventData pointerEventData)
        {
            var isGuide = false;
            var itemQualityType = ItemQualityType.White;
            // A CustomPointerEventData carries guide data; an ordinary pointer event leaves
            // isGuide false and the quality at White.
            var customPointerEvent = pointerEventData as CustomPointerEventData;
            if (customPointerEvent != null)
            {
                isGuide = ((GuideCustomData)customPointerEvent.CustomData).isGuide;
                // The guide extra data is split on '|' and its second field is parsed as the
                // quality enum value; for example 'a|3' gives quality 3, and a single field keeps
                // White. A non-numeric second field makes int.Parse throw.
                var extraParams = ((GuideCustomData)customPointerEvent.CustomData).guideExtraData.Split("|");
                if (extraParams.Length > 1)
                {
                    var qualityType = int.Parse(extraParams[1]);
                    itemQualityType = (ItemQualityType)qualityType; 
                }
            }
            var orderID = mData.mfData?.orderID ?? 0;
            if (orderID == 0)
            {
                return;
            }
            
            var errorCode = G.Player.GetMeta<ManufactureMeta>().GetFinishOrder(orderID, isGuide, itemQualityType);
            // Not finished yet: during guidance the guide is marked as broken and the error is
            // shown. Otherwise the speed-up window opens only if that function is unlocked, and
            // nothing is shown if it is locked.
            if (errorCode == ErrCode.ErrCodeManufatureUnfinished)
            {
                if (customPointerEvent != null)
                {
                    ((GuideCustomData)customPointerEvent.CustomData).isBreak = true;
                    UIHelper.PopErrCodeTips(errorCode);
                }else if (G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(Const.FunctionType.MakeSpeedUp))
                {
                    
                    WndMgr.Show<UICraftSpeedup>(new UICraftSpeedupData
                    {
                        orderID = orderID
                    });
                }
            }
            else if (errorCode == ErrCode.ErrCodeStorageNotSpace)
            {
                // Storage full: the error is shown, then the obtain panel for this item ID.
                var recommendItemID = 2064L;
                
                UIHelper.PopErrCodeTips(errorCode);
                // 弹出拓展背包仓库推荐道具
                UIHelper.ShowItemObtain(recommendItemID, 0, 0, true, default(ItemObtainIgnoreData), false);
            }
            else if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }
    }
}
