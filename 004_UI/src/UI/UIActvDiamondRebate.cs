/*
 * Shows a diamond-rebate activity window with two timed stages: before startTime + DurationCost it
 * shows diamonds spent against a cap plus a scrolling list of shortcut entries, and after that it
 * shows five day slots whose rebates unlock one RebateTime apart. OnLoad binds the prefab nodes,
 * creates one DayItem per day slot and sets up the loop scroll that GotoItem rows fill. OnShown
 * reads the activity ids and then calls RefreshView, which rebuilds everything from ActivityMeta
 * and the rebate config on each call. Event handlers and countdown callbacks call RefreshView
 * again, so stage changes and claims show up without reopening the window.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;
using Utils;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using alteria;

namespace UI
{
    [Identifier(-245399084)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvDiamondRebate.prefab", "Window", UILabel.ActivityListUIClosed)]
    public class UIActvDiamondRebate : UIBase<UIActivityData>
    {
        /// <summary>
        /// Set in OnShown from the window data; the refresh logic and the cost-update event filter
        /// both key on these ids.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;
        private UIBtnGift mUIBtnGift;

        /// <summary>
        /// One day slot in stage 2. It keeps only the activity id and day number, and reads all
        /// other state from ActivityMeta each time it refreshes.
        /// </summary>
        [UINodeDescribe(typeof(UIActvDiamondRebate), "Root/Actv/CostInfo/BG/Stage2/Content/Day1")]
        private class DayItem : UIWidget
        {
            private long mActivityId;
            private int mDay;
            private GameObject mGoFinish;//btn/Finish
            private GameObject mGoBtnRoot;//btn
            private GARBEZOText mTextRebateNum;//Num
            private GameObject mBtnGet;//btn/btn_Get
            private GameObject mBtnLocked;//btn/btn_Locked
            public GameObject GoFinish { get { return mGoFinish; } }
            public GameObject GoBtnRoot { get { return mGoBtnRoot; } }
            public GARBEZOText TextRebateNum { get { return mTextRebateNum; } }
            public GameObject BtnGet { get { return mBtnGet; } }
            public GameObject BtnLocked { get { return mBtnLocked; } }
            public DayItem()
            {
            }
            public DayItem(GameObject go)
            {
                GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Shows the slot if it was hidden, then stores the ids before RefreshView, because the
            /// view reads them.
            /// </summary>
            public void SetData(long activityId, int day)
            {
                if (!IsActive)
                {
                    Show();
                }
                
                mActivityId = activityId;
                mDay = day;
                RefreshView();
            }

            private void RefreshView()
            {
                ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
                ActivityItem activityData = activityMeta.GetActivityData(mActivityId);
                // Creates an empty rebate record if there is none, so the received-days lookup
                // below has an object to read from.
                activityData.diamondRebateData ??= new ActivityDiamondRebateData();
                
                // 刷新返还数量
                long dayRebateNum = activityMeta.GetDayRebateNum(mActivityId, mDay);
                UIHelper.SetLongText(mTextRebateNum, dayRebateNum);
                
                // A day with a rebate of zero hides the whole button group, so none of the locked,
                // claim or finished states appear.
                mGoBtnRoot.SetActive(dayRebateNum > 0);

                // Day N unlocks once the rebate stage has run N-1 full RebateTime periods: with
                // DurationCost 100 and RebateTime 50, day 1 opens at startTime+100 and day 3
                // at startTime+200. The comparison is inclusive, so at exactly that instant the
                // slot already shows as unlocked.
                CDiamondRebateMainCfg cfg = CDiamondRebateMain.I(activityMeta.GetContentId(mActivityId));
                if (cfg != null)
                {
                    // 计算是否解锁
                    bool unLocked = GameTime.Time >= activityData.startTime 
                                                 + cfg.DurationCost 
                                                 + (mDay - 1) * cfg.RebateTime;
                    
                    bool received = activityData.diamondRebateData.receivedDays.Contains(mDay);

                    // The three states do not overlap: locked, then claimable while not yet
                    // received, then finished once received.
                    mBtnLocked.SetActive(!unLocked);
                    mBtnGet.SetActive(unLocked && !received);
                    mGoFinish.SetActive(unLocked && received);
                }
            }
            
            private void OnBtnGetTrigger(GameObject go, PointerEventData data)
            {
                // The ErrorCode converts to bool; only a failure shows a tip. Nothing is refreshed
                // here; the slot changes when the window handles the
                // ActivityDiamondRebateReceiveReward event.
                ErrorCode ret = G.Player.GetMeta<ActivityMeta>().ReceiveDiamondRebateDayReward(mActivityId, mDay);
                if (!ret)
                {
                    UIHelper.PopErrCodeTips(ret);
                }
            }

            private void OnBtnLockedTrigger(GameObject go, PointerEventData data)
            {
                UIHelper.PopTips("Text_Diamond_Rebate_Locked_Tips");
            }

            private void OnAutoLoad()
            {
                mGoFinish = mGo.FindByFullPath("btn/Finish");
                mGoBtnRoot = mGo.FindByFullPath("btn");
                mTextRebateNum = mGo.GetComponent<GARBEZOText>("Num");
                mBtnGet = mGo.FindByFullPath("btn/btn_Get");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnGet, OnBtnGetTrigger, false);
                mBtnLocked = mGo.FindByFullPath("btn/btn_Locked");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnLocked, OnBtnLockedTrigger, false);
            }
        }
        
        /// <summary>
        /// One row of the stage-1 shortcut list. The loop scroll reuses rows, so BindData can be
        /// called again on the same instance with a different id.
        /// </summary>
        [UINodeDescribe(typeof(UIActvDiamondRebate), "Root/Actv/CostInfo/BG/Stage1/Goto/Scroll/Viewport/Content/GotoDetails")]
        private class GotoItem : UIWidget
        {
            private int mGotoID;
            private ItemObtainSourceData mSourceData;
            private Image mImageGotoIcon;//Icon
            private GARBEZOText mTextGotoTitle;//txt_title
            private GameObject mBtnGoto;//btn_Goto
            public Image ImageGotoIcon { get { return mImageGotoIcon; } }
            public GARBEZOText TextGotoTitle { get { return mTextGotoTitle; } }
            public GameObject BtnGoto { get { return mBtnGoto; } }
            public GotoItem()
            {
            }
            public GotoItem(GameObject go)
            {
                GameObject = go;
            }
            
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void BindData(int gotoID)
            {
                mGotoID = gotoID;
                RefreshView();
            }

            private void RefreshView()
            {
                CDiamondCostGotoCfg cfg = CDiamondCostGoto.I(mGotoID);
                // An id with no config returns early and leaves the row showing whatever it last
                // held.
                if (cfg == null)
                {
                    return;
                }
                
                UIHelper.SetImageWithDisplayKey(mImageGotoIcon, cfg.GotoIcon, false);
                mTextGotoTitle.text = cfg.GotoDesc;
            }
            
            private void OnBtnGotoTrigger(GameObject go, PointerEventData data)
            {
                CDiamondCostGotoCfg cfg = CDiamondCostGoto.I(mGotoID);
                if (cfg == null)
                {
                    return;
                }
                
                // mSourceData is passed by ref, so the jump helper can fill or update it, and the
                // row keeps it for the next click.
                UIHelper.ItemObtainJump(ref mSourceData, cfg.ItemObtainID);
            }

            private void OnAutoLoad()
            {
                mImageGotoIcon = mGo.GetComponent<Image>("Icon");
                mTextGotoTitle = mGo.GetComponent<GARBEZOText>("txt_title");
                mBtnGoto = mGo.FindByFullPath("btn_Goto");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnGoto, OnBtnGotoTrigger, false);
            }
        }

        #region Override Method

        protected override void OnLoad()
        {
            OnAutoLoad();
            
            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            // Keys 1 to 5 match the day numbers that RefreshView passes to SetData and uses in its
            // unlock loop.
            mDayItems[1] = WidgetContainer.AddSingle<DayItem>(mGoDay1);
            mDayItems[2] = WidgetContainer.AddSingle<DayItem>(mGoDay2);
            mDayItems[3] = WidgetContainer.AddSingle<DayItem>(mGoDay3);
            mDayItems[4] = WidgetContainer.AddSingle<DayItem>(mGoDay4);
            mDayItems[5] = WidgetContainer.AddSingle<DayItem>(mGoDay5);
            
            // BindItemData maps each scroll cell index to an entry of mGotoIDs.
            LoopScrollFactory.Create<GotoItem>(mLoopScrollGoto, mGoGotoDetails, BindItemData, null);
        }

        protected override void OnShown()
        {
            base.OnShown();
            
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;

            // ContentID selects the CDiamondRebateMain row that RefreshView reads; refill is true
            // on show so the scroll list is rebuilt from the start.
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;
            RefreshView(true);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
            // Cost updates carry an activity id and are filtered against mActivityId; reward
            // claims refresh the view with no filter.
            EventMgr.I.RegisterEvent<long>(TEventType.ActivityDiamondRebateTotalCostDiamondUpdate,
                OnActivityDiamondRebateTotalCostDiamondUpdate, this);
            EventMgr.I.RegisterEvent(TEventType.ActivityDiamondRebateReceiveReward,
                OnActivityDiamondRebateReceiveReward, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            
            // Removes every registration made with this window as owner, covering both events
            // above.
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region Event

        private void OnActivityDiamondRebateTotalCostDiamondUpdate(long activityID)
        {
            if (activityID == mActivityId)
            {
                RefreshView();
            }
        }
        
        private void OnActivityDiamondRebateReceiveReward()
        {
            RefreshView();
        }
        
        #endregion

        #region Interface

        /// <summary>
        /// Rebuilds the whole window from current data. It does nothing past the gift button and
        /// base info if the config or the activity record is missing.
        /// </summary>
        private void RefreshView(bool refill = false)
        {
            mUIBtnGift.ShowGift(mActivityId);

            UIHelper.SetActivityBaseInfo(mActivityId, mTextTitle, null, null, mImageBG, mBtnInfo, null, null, null,
                mEffectDisplayRole);

            CDiamondRebateMainCfg cfg = CDiamondRebateMain.I(mContentID);
            if (cfg != null)
            {
                ActivityItem activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
                if (activityData == null)
                {
                    return;
                }

                activityData.diamondRebateData ??= new ActivityDiamondRebateData();
                
                // 刷新进度条
                long fakeTotalCostDiamond = Math.Min(activityData.diamondRebateData.totalCostDiamond, cfg.LimitNum);
                mTextCostNum.text = UIHelper.ThreeDigitsCommaSeparated(fakeTotalCostDiamond) + "/" + 
                                    UIHelper.ThreeDigitsCommaSeparated(cfg.LimitNum);
                // The cast to float comes before the division so the fraction is not cut to zero:
                // 250 spent of 1000 gives 0.25.
                mSliderCost.value = (float)fakeTotalCostDiamond / cfg.LimitNum;
                
                // 刷新返还量显示
                long fakeRebateNum = activityData.diamondRebateData.totalCostDiamond;
                if (fakeRebateNum < 5L)
                {
                    fakeRebateNum = 0L;
                }
                else if (fakeRebateNum >= cfg.LimitNum)
                {
                    fakeRebateNum = cfg.LimitNum;
                }
                UIHelper.SetLongText(mTextGainNum, fakeRebateNum);
                
                // 刷新阶段显示
                mGoStage1Time.SetActive(false);
                mGoStage2Time.SetActive(false);
                mGoStage1.SetActive(false);
                mGoStage2.SetActive(false);
                UIHelper.StopTiming(mTextStage1Time);
                UIHelper.StopTiming(mTextStage2Time);
                // The time is read once, so every comparison below uses the same instant.
                long curTime = GameTime.Time;
                long stage1EndTime = activityData.startTime + cfg.DurationCost;
                if (curTime < stage1EndTime)
                {
                    mGoStage1.SetActive(true);
                    mGoStage1Time.SetActive(true);
                    // When the stage-1 countdown ends, its callback calls RefreshView again, and
                    // that call moves the window into stage 2.
                    UIHelper.StartTiming(mTextStage1Time, stage1EndTime, "Text_Diamond_Rebate_Stage1_Time", null, true,
                        () => { RefreshView(); });
                    
                    // 刷新跳转指引
                    mGotoIDs.Clear();
                    mGotoIDs.AddRange(cfg.GotoId);
                    mLoopScrollGoto.totalCount = mGotoIDs.Count;
                    mLoopScrollGoto.RefreshCells(refill);
                }
                else
                {
                    mGoStage2.SetActive(true);
                    mGoStage2Time.SetActive(true);
                    
                    // 刷新DayItem
                    int curDay = 1;
                    for (int i = 1; i <= 5; i++)
                    {
                        if (mDayItems.TryGetValue(i, out DayItem cur))
                        {
                            cur.SetData(mActivityId, i);
                        }

                        if (curTime >= stage1EndTime + (i - 1) * cfg.RebateTime)
                        {
                            curDay = i;
                        }
                    }
                    
                    // 刷新倒计时
                    long curDayEndTime = stage1EndTime + curDay * cfg.RebateTime;
                    if (curDayEndTime > curTime)
                    {
                        // Days 1 to 4 count down to the next day's unlock with the stage-2 text;
                        // day 5 uses the general remaining-time text.
                        string prefix = curDay < 5 ? "Text_Diamond_Rebate_Stage2_Time" : "Text_Actv_Remaining_Time";
                        UIHelper.StartTiming(mTextStage2Time, curDayEndTime, prefix, null, true, () =>
                        {
                            RefreshView();
                        });
                    }
                }
            }
        }
        
        #endregion

        #region Event Handle
        
        /// <summary>
        /// data is the cell index given by the loop scroll and must be below mGotoIDs.Count, which
        /// RefreshView sets as totalCount.
        /// </summary>
        private void BindItemData(GotoItem model, int data)
        {
            model.BindData(mGotoIDs[data]);
        }

        void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }
        
        #endregion
        
        #region CreateByCodeGen

        protected GameObject mGoStage2;//Root/Actv/CostInfo/BG/Stage2
        protected GameObject mGoGotoDetails;//Root/Actv/CostInfo/BG/Stage1/Goto/Scroll/Viewport/Content/GotoDetails
        protected GameObject mGoStage1Time;//Root/Actv/Top/Stage1Time
        protected GameObject mGoStage2Time;//Root/Actv/Top/Stage2Time
        protected GameObject mGoUIBtnGift;//Root/Actv/Top/UIBtnGift
        protected GameObject mGoStage1;//Root/Actv/CostInfo/BG/Stage1
        protected GameObject mGoDay1;//Root/Actv/CostInfo/BG/Stage2/Content/Day1
        protected GameObject mGoDay2;//Root/Actv/CostInfo/BG/Stage2/Content/Day2
        protected GameObject mGoDay3;//Root/Actv/CostInfo/BG/Stage2/Content/Day3
        protected GameObject mGoDay4;//Root/Actv/CostInfo/BG/Stage2/Content/Day4
        protected GameObject mGoDay5;//Root/Actv/CostInfo/BG/Stage2/Content/Day5
        protected GARBEZOText mTextTitle;//Root/Actv/Top/txt_title
        protected GARBEZOText mTextStage1Time;//Root/Actv/Top/Stage1Time/txt
        protected GARBEZOText mTextStage2Time;//Root/Actv/Top/Stage2Time/txt
        protected EffectDisplay mEffectDisplayRole;//Root/Actv/Top/HeroSpine
        protected GARBEZOText mTextGainNum;//Root/Actv/CostInfo/Info/Gain/Num
        protected LoopVerticalScrollRect mLoopScrollGoto;//Root/Actv/CostInfo/BG/Stage1/Goto/Scroll
        protected GARBEZOImage mImageBG;//Root/BG
        protected Slider mSliderCost;//Root/Actv/CostInfo/Info/Cost/Slider
        protected GARBEZOText mTextCostNum;//Root/Actv/CostInfo/Info/Cost/Slider/Num
        protected GameObject mBtnInfo;//Root/Actv/Top/btn_info
        /// <summary>
        /// Filled once in OnLoad. The stage-2 loop looks up each day with TryGetValue and skips any
        /// day that is missing.
        /// </summary>
        private Dictionary<int, DayItem> mDayItems = new Dictionary<int, DayItem>();
        /// <summary>
        /// Reused list that the loop scroll reads by index; RefreshView replaces its contents only
        /// during stage 1.
        /// </summary>
        private readonly List<int> mGotoIDs = new List<int>();

        void OnAutoLoad()
        {
            mGoStage2 = GameObject.FindByFullPath("Root/Actv/CostInfo/BG/Stage2");
            mGoGotoDetails = GameObject.FindByFullPath("Root/Actv/CostInfo/BG/Stage1/Goto/Scroll/Viewport/Content/GotoDetails");
            mGoStage1Time = GameObject.FindByFullPath("Root/Actv/Top/Stage1Time");
            mGoStage2Time = GameObject.FindByFullPath("Root/Actv/Top/Stage2Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Actv/Top/UIBtnGift");
            mGoStage1 = GameObject.FindByFullPath("Root/Actv/CostInfo/BG/Stage1");
            mGoDay1 = GameObject.FindByFullPath("Root/Actv/CostInfo/BG/Stage2/Content/Day1");
            mGoDay2 = GameObject.FindByFullPath("Root/Actv/CostInfo/BG/Stage2/Content/Day2");
            mGoDay3 = GameObject.FindByFullPath("Root/Actv/CostInfo/BG/Stage2/Content/Day3");
            mGoDay4 = GameObject.FindByFullPath("Root/Actv/CostInfo/BG/Stage2/Content/Day4");
            mGoDay5 = GameObject.FindByFullPath("Root/Actv/CostInfo/BG/Stage2/Content/Day5");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Actv/Top/txt_title");
            mTextStage1Time = GameObject.GetComponent<GARBEZOText>("Root/Actv/Top/Stage1Time/txt");
            mTextStage2Time = GameObject.GetComponent<GARBEZOText>("Root/Actv/Top/Stage2Time/txt");
            mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/Actv/Top/HeroSpine");
            mTextGainNum = GameObject.GetComponent<GARBEZOText>("Root/Actv/CostInfo/Info/Gain/Num");
            mLoopScrollGoto = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Actv/CostInfo/BG/Stage1/Goto/Scroll");
            mImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            mSliderCost = GameObject.GetComponent<Slider>("Root/Actv/CostInfo/Info/Cost/Slider");
            mTextCostNum = GameObject.GetComponent<GARBEZOText>("Root/Actv/CostInfo/Info/Cost/Slider/Num");
            // Besides adding the click handler, this call outputs the button object into mBtnInfo,
            // which RefreshView passes to SetActivityBaseInfo.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Actv/Top/btn_info", OnBtnInfoTrigger, out mBtnInfo);
        }
        #endregion
    }
}
