/*
 * Drives a two-tab expedition transport window: the escort tab shows up to four of the player's
 * own escort ships, and the plunder tab shows five target ships that can be refreshed for a gem
 * cost. OnLoad builds the ShipItem widgets from fixed child names and hooks the tab controller.
 * OnShown reads the activity and content ids and then switches to a tab, and the chosen tab's
 * refresh method fills the shared text, the gem button and the ships. Game events received while
 * the window is registered refresh only the ships or texts that belong to the same activity id
 * and, where checked, to the tab being shown. Each ShipItem remembers whether it last showed an
 * escort or a plunder ship, and that flag decides which events it reacts to and which popup its
 * button opens.
 */
using System;
using System.Collections.Generic;
using TMPro;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Map;
using GARBEZO;
using alteria;
using GARBEZO.UI;
using GARBEZO.Localization;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Cysharp.Threading.Tasks;
using Logic;
using Red;
using UI;
using Utils;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/ActvExpdTransport/UIExpdTransport.prefab", "Window", UILabel.Undefined)]
    [Identifier(-1152320032)]
    public class UIExpdTransport  : UIBase<UIActivityData>
    {
        /// <summary>
        /// Set from the shown data in OnShown; every event handler compares the incoming activity
        /// id with it and ignores other activities.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// Content id looked up for the activity in OnShown; it selects the config rows and the
        /// limits used by both tabs.
        /// </summary>
        private int mContentID;
        /// <summary>
        /// Gem-cost refresh button for the plunder list; the plunder tab shows it and the escort
        /// tab hides it.
        /// </summary>
        private UIBtnGemUnlock mBtnGemUnlock;
        //当前table的index
        private int mTableIndex = -1;
        //奖励tableIndex；
        private const int PLUNER_TABLE_INDEX = 1;
        //护送tableIndex
        private const int ESCORT_TABLE_INDEX = 0;
        //护送展示奖励的itemID
        private const int ESCORT_SHOW_ITEM_OBTAIN_ITEM_ID = 2062;
        //掠夺展示奖励的itemID
        private const int PLUNER_SHOW_ITEM_OBTAIN_ITEM_ID = 2063;

        //掠夺的5艘船
        private List<ShipItem> mPlunderShips = new List<ShipItem>();
        //护送的4艘船
        private List<ShipItem> mEscortModelShips = new List<ShipItem>();

        /// <summary>
        /// Parent of the escort ship children Item01 to Item04; shown only while the escort tab is
        /// selected.
        /// </summary>
        protected GameObject mGoEscortModel;
        /// <summary>
        /// Parent of the plunder ship children Item01 to Item05; shown only while the plunder tab
        /// is selected.
        /// </summary>
        protected GameObject mGoPlunderModel;
        protected GameObject mGoItem;
        protected GameObject mGoCount;
        protected GameObject mGoEscort;
        protected GameObject mGoPlunder;
        protected GameObject mGoUIBtnGemUnlock;
        protected TabGroupController mTabGroupControllerTab;
        /// <summary>
        /// Shared count label: the plunder tab writes the remaining plunder count into it and the
        /// escort tab writes the escort limit.
        /// </summary>
        protected GARBEZOText mGARBEZOTextTxt;
        /// <summary>
        /// Countdown label driven by RefreshTime; OnHidden stops its timer.
        /// </summary>
        protected GARBEZOText mGARBEZOTextCountdown;
        protected GameObject mBtnRally;
        protected GameObject mBtnInfo;
        protected GameObject mBtnBtn;
        protected GameObject mBtnRecord;
        
        protected override void OnLoad()
        {
            // Fields must be bound first, because the loops below read the two model parents.
            OnAutoLoad();
            //初始化5艘掠夺船
            for (int i = 1; i <= 5; i++)
            {
                // The name is built as "Item0" plus the number, so i = 3 gives "Item03"; this
                // pattern only holds while the count stays below ten.
                GameObject item = mGoPlunderModel.FindByFullPath($"Item0{i}");
                mPlunderShips.Add(new ShipItem(item));
            }
            //初始化4艘护送船
            for (int i = 1; i <= 4; i++)
            {
                GameObject item = mGoEscortModel.FindByFullPath($"Item0{i}");
                mEscortModelShips.Add(new ShipItem(item));
            }
            // Must run after OnAutoLoad, which sets the button's root object.
            mBtnGemUnlock =  (UIBtnGemUnlock)WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoUIBtnGemUnlock);
            
            // Every tab button click is routed to OnClickTab, which also swaps the visible ship
            // group.
            mTabGroupControllerTab.AddAnyButtonClickEvent(OnClickTab);
        }
        
        protected override void OnShown()
        {
            base.OnShown();
            
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            ActivityMeta meta = G.Player.GetMeta<ActivityMeta>();
            // Both tabs read limits and counts through this content id, so it has to be set before
            // the tab switch below.
            mContentID = meta.GetContentId(mActivityId);
            //默认选中的tableIndex
            mTableIndex = -1;
            //默认选中的table index
            int selectIndex = ESCORT_TABLE_INDEX;
            //如果护送船只个数已经达到上限，则需要选中奖励table
            int transportEscortLimit = meta.GetTransportEscortLimit(mActivityId, mContentID);
            // A limit of zero or less means no escort can be started, so the window opens on the
            // plunder tab instead.
            if (transportEscortLimit <= 0)
                selectIndex = PLUNER_TABLE_INDEX;
            // mTableIndex was just reset to -1, so OnClickTab's same-tab guard cannot skip this
            // switch even when the same tab as last time is chosen.
            mTabGroupControllerTab.SwitchTab(selectIndex, true);
            // Starts the reset countdown; RefreshTime passes itself as the finish callback, so the
            // timer re-arms each time it runs out.
            RefreshTime();
        }
        
        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops the reset countdown so it does not keep ticking while the window is closed.
            UIHelper.StopTiming(mGARBEZOTextCountdown);
            // Hiding every ship makes each ShipItem cancel its pending player lookup, switch its
            // effect off and stop its own escort timer.
            foreach (ShipItem ship in mPlunderShips)
            {
                ship.Hide();
            }

            foreach (ShipItem ship in mEscortModelShips)
            {
                ship.Hide();
            }
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // The plunder list, the escort list and the two counters are each refreshed by their
            // own event; every handler checks the activity id first.
            EventMgr.I.RegisterEvent(TEventType.RefreshActivityPlunderTroopInfo,(long activityId,List<ServerActivityTransportPlayerTroopInfo> plunderTroopInfos,bool isRefresh) =>
            {
                RefreshActivityPlunderTroopInfo(activityId,plunderTroopInfos,isRefresh);
            },this);
            EventMgr.I.RegisterEvent(TEventType.RefreshActivityAllTransportInfo,(long activityId,Dictionary<int,ActivityTransportInfo> transportInfos) =>
            {
                RefreshActivityAllTransportInfo(activityId,transportInfos);
            },this);
            EventMgr.I.RegisterEvent(TEventType.RefreshActivityPlunderNum,(long activityId) =>
            {
                RefreshActivityPlunderNum(activityId);
            },this);
            
            EventMgr.I.RegisterEvent(TEventType.RefreshActivityEscortNum,(long activityId) =>
            {
                RefreshActivityEscortNum(activityId);
            },this);
            
            //数值改变
            EventMgr.I.RegisterEvent(TEventType.OnNumericChanged, (long numericType,long  oldValue, long newValue) =>
            {
                OnNumericChanged(numericType, oldValue, newValue);
            },this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler this window registered in one call, including the
            // numeric-change handler.
            EventMgr.I.UnregisterEvent(this);
        }
        
        private void OnClickTab(int tabIndex)
        {
            // A click on the tab that is already showing is ignored, so the data is not reloaded
            // and new requests are not sent.
            if (mTableIndex == tabIndex)
                return;
            
            mTableIndex = tabIndex;
            
            // Only one ship group is visible at a time: index 0 shows the escort ships and index 1
            // shows the plunder ships.
            mGoEscortModel.SetActive(tabIndex == ESCORT_TABLE_INDEX);
            mGoPlunderModel.SetActive(tabIndex == PLUNER_TABLE_INDEX);
            switch (tabIndex)
            {
                case ESCORT_TABLE_INDEX:
                    RefreshEscortInfo();
                    break;
                case PLUNER_TABLE_INDEX:
                    RefreshPlunderInfo();
                    break;
            }
        }

        #region Common
        
        /// <summary>
        /// The dictionary's values are not read: each valid key only tells which escort slot to
        /// redraw, and RefreshEscortShip then reads that slot's info from the meta again.
        /// </summary>
        private void RefreshActivityAllTransportInfo(long activityId, Dictionary<int,ActivityTransportInfo> transportInfos)
        {
            if (mActivityId != activityId)
                return;
            foreach (var pair in transportInfos)
            {
                // Keys outside 0 to 3 have no escort widget and are skipped; for example, a key of
                // 4 is dropped.
                if (pair.Key < 0 || pair.Key >= mEscortModelShips.Count)
                    continue;
                mEscortModelShips[pair.Key].RefreshEscortShip(pair.Key,mActivityId,mContentID);
            }
        }
        
        private void RefreshActivityPlunderTroopInfo(long activityId,List<ServerActivityTransportPlayerTroopInfo> plunderTroopInfos,bool isRefresh)
        {
            if(activityId != mActivityId)
                return;
            // The list has to match the five plunder widgets one to one by position; a list of any
            // other length is ignored and the ships keep their previous state.
            if (mPlunderShips.Count != plunderTroopInfos.Count)
                return;
            int index = 0;
            foreach (ShipItem ship in mPlunderShips)
            {
                // Pairs each widget with the list entry at the same position; isRefresh is passed
                // on to the widget's effect.
                ship.RefreshPlunderShip(mActivityId,mContentID,plunderTroopInfos[index++],isRefresh);
            }
        }
        
        //新一天,分发奖励,然后刷新次数
        private void RefreshActivityPlunderNum(long activityId)
        {
            // Both checks must pass: the event has to be for this activity, and the plunder tab
            // has to be the one showing, otherwise nothing is redrawn.
            if(activityId != mActivityId)
                return;
            if (mTableIndex != PLUNER_TABLE_INDEX)
                return;
            
            RefreshPlunderInfo();
        }

        //掠夺船只，护送船只增加，扣除，都会刷新数值
        private void OnNumericChanged(long numericType,long  oldValue, long newValue)
        {
            //对相关数值产生改变才刷新
            if (ActivityConst.ActivtyTransportNumberType.Contains(numericType))
            {
                // Only the tab that is showing is redrawn; while mTableIndex is still -1, neither
                // branch runs.
                if(mTableIndex == ESCORT_TABLE_INDEX)
                    RefreshEscortInfo();
                else if (mTableIndex == PLUNER_TABLE_INDEX)
                    RefreshPlunderInfo();
            }
        }
        #endregion
        

        #region Plunder

        /// <summary>
        /// Fills the plunder tab: the refresh price, the remaining plunder count and a check
        /// request for the ship list.
        /// </summary>
        private void RefreshPlunderInfo()
        {
            //刷新次数消耗
            int cost = CActvTransport.I(mContentID)?.ShipRefreshCost ?? 0;
            // OnBtnRefreshTrigger is the callback, so a press may ask the player to confirm before
            // the refresh request is sent.
            mBtnGemUnlock.ShowGem(cost,OnBtnRefreshTrigger);
            //因为护送不刷新，切到掠夺，不为0，需要隐藏
            foreach (ShipItem ship in mEscortModelShips)
            {
                ship.Hide();
            }
            
            ActivityMeta meta = G.Player.GetMeta<ActivityMeta>();
            RefreshActivityPlunderNum(meta.GetTransportPlunderNum(mActivityId, mContentID));
            //检测船只，是否小于等于下限
            meta.ReqCheckPlunderShipReq(mActivityId);
        }
        
        private void RefreshActivityPlunderNum(int plunderNum)
        {
            mGARBEZOTextTxt.text = LocalizationMgr.Format("Text_KVK_Transport_Looting_Num",plunderNum);
        }
        #endregion
        
        #region Escort

        /// <summary>
        /// Fills the escort tab: hides the plunder widgets, may ask for a new escort ship, writes
        /// the escort limit and redraws the four escort slots.
        /// </summary>
        private void RefreshEscortInfo()
        {
            //隐藏掠夺刷新按钮
            mBtnGemUnlock.Hide();
            //隐藏Plunder船
            foreach (ShipItem ship in mPlunderShips)
            {
                ship.Hide();
            }

            ActivityMeta  meta = G.Player.GetMeta<ActivityMeta>();
            //请求护送船只，就是之前次数如果小于上限 && 剩余护送次数 > 0 ，就主动刷新
            int escortShipNum = meta.GetActivityData(mActivityId)?.transportData?.transportInfos.Count ?? 0;
            // For example, with two ships held and a concurrency limit of three, a refresh is
            // requested; the reply reaches the widgets through the transport events.
            if (escortShipNum < meta.GetTransportConcurrentEscortTimes(mContentID))
            {
                // An index of -1 is passed here rather than a slot number.
                meta.ReqRefreshTransportShipReq(mActivityId, -1);
            }

            // GetTransportEscortLimit yields an int, so this calls the overload that only writes
            // the label.
            RefreshActivityEscortNum(meta.GetTransportEscortLimit(mActivityId, mContentID));
            
            //设置船只
            int index = 0;
            foreach (ShipItem ship in mEscortModelShips)
            {
               // Slot indices 0 to 3 follow list order; each widget hides itself when its slot is
               // beyond the concurrency limit or has no ship info.
               ship.RefreshEscortShip(index++,mActivityId,mContentID);
            }
        }

        /// <summary>
        /// Event version of the escort counter: it is ignored for other activities or when the
        /// escort tab is not showing, and otherwise reads the current limit from the meta.
        /// </summary>
        private void RefreshActivityEscortNum(long activityId)
        {
            if(activityId != mActivityId)
                return;
            if (mTableIndex != ESCORT_TABLE_INDEX)
                return;
            RefreshActivityEscortNum(G.Player.GetMeta<ActivityMeta>().GetTransportEscortLimit(mActivityId,mContentID));
        }

        private void RefreshActivityEscortNum(int escortNum)
        {
            mGARBEZOTextTxt.text = LocalizationMgr.Format("Text_KVK_Transport_Escort_Num",escortNum);
        }
        #endregion
        
        
        #region 通用
        
        private void RefreshTime()
        {
            // Counts down to the next fire time of clock entry 1003, and then calls RefreshTime
            // again to start the next period.
            UIHelper.StartTiming(mGARBEZOTextCountdown,ClockManager.Instance.GetNextFireTime(1003),"Text_KVK_Transport_Reset_Num",null,true,RefreshTime);
        }

        private void OnBtnRefreshTrigger()
        {
            //没有剩余掠夺次数时，需要二次确认
            if (G.Player.GetMeta<ActivityMeta>().GetTransportPlunderNum(mActivityId, mContentID) <= 0)
            {
                UIHelper.ShowMsgBoxOptions("Text_System_Promot_title", "Text_KVK_Transport_Redresh_Plunder", () => { },(HandleBtnRefreshTrigger));
            }
            else
            {
                HandleBtnRefreshTrigger();    
            }
        }

        //刷新掠夺船
        private void HandleBtnRefreshTrigger()
        {
            // A success code only means the request was sent; the new plunder list arrives later
            // through the plunder troop event.
            ErrorCode e = G.Player.GetMeta<ActivityMeta>().ReqRefreshPlunderListReq(mActivityId);
            if (e != ErrCodeCommon.ErrCodeSuccess)
            {
                // A failed request shows the error tip and changes nothing on screen.
                UIHelper.PopErrCodeTips(e);
                return;
            }
        }
        #endregion

        #region Btn
        //通用协助按钮，暂不做了
        private void OnBtnRallyTrigger(GameObject go, PointerEventData data)
        {
            
        }

        //玩法介绍
        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            // Shows the rule text referenced by the transport tips table constant.
            UIHelper.ShowRuleTips(TableConst.ExpdTransportTips);
        }

        //展示奖励
        private void OnBtnBtnTrigger(GameObject go, PointerEventData data)
        {
            //护送展示物品
            if (mTableIndex <= 0)
            {
                UIHelper.ShowItemObtain(ESCORT_SHOW_ITEM_OBTAIN_ITEM_ID);
            }
            //掠夺展示奖励物品
            else
            {
                UIHelper.ShowItemObtain(PLUNER_SHOW_ITEM_OBTAIN_ITEM_ID);
            }
        }

        private void OnBtnRecordTrigger(GameObject go, PointerEventData data)
        {
            // Opens the record popup for this window's activity id.
            WndMgr.Show<UIExpdRecordPop>(new UIExpdRecordPopData() {activityId = mActivityId});
        }
        #endregion

        private void OnAutoLoad()
        {
            mGoEscortModel = GameObject.FindByFullPath("Root/Content/Model/EscortModel");
            mGoPlunderModel = GameObject.FindByFullPath("Root/Content/Model/PlunderModel");
            // Same object as the first escort ship child, Item01.
            mGoItem = GameObject.FindByFullPath("Root/Content/Model/EscortModel/Item01");
            mGoCount = GameObject.FindByFullPath("Root/Content/Count");
            mGoEscort = GameObject.FindByFullPath("Root/Content/Tab/LayoutTab/Escort");
            mGoPlunder = GameObject.FindByFullPath("Root/Content/Tab/LayoutTab/Plunder");
            mGoUIBtnGemUnlock = GameObject.FindByFullPath("Root/Content/UIBtnGemUnlock");
            // Tab buttons are read from this controller; their click order matches the index
            // constants 0 and 1.
            mTabGroupControllerTab = GameObject.GetComponent<TabGroupController>("Root/Content/Tab");
            mGARBEZOTextTxt = GameObject.GetComponent<GARBEZOText>("Root/Content/Count/Time/Txt");
            mGARBEZOTextCountdown = GameObject.GetComponent<GARBEZOText>("Root/Content/Count/Countdown");
            // The rally handler is empty, so this button does nothing when clicked.
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Content/RightBtn/Rally", OnBtnRallyTrigger, out mBtnRally);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Content/Illustrate/Img", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Content/Count/Time/Btn", OnBtnBtnTrigger, out mBtnBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Content/RightBtn/Record", OnBtnRecordTrigger, out mBtnRecord);
        }

        /// <summary>
        /// One ship slot, reused for both plunder and escort display; the index and ids it keeps
        /// decide which transport events it accepts.
        /// </summary>
        [UINodeDescribe(typeof(UIExpdTransport),"Root/Content/Model/EscortModel/Item01")]
        private class ShipItem : UIWidget
        {
            private long mActivityId;
            private int mContentId;
            //是否是护送船
            private bool isEscort;
            /// <summary>
            /// Escort slot number, compared with the index of incoming transport events.
            /// </summary>
            private int mIndex;
            /// <summary>
            /// Last plunder entry shown; it is passed to the details popup.
            /// </summary>
            private ServerActivityTransportPlayerTroopInfo mTroopInfo;
            /// <summary>
            /// Belongs to the current player-name lookup; it is replaced on each new lookup and
            /// cancelled on hide.
            /// </summary>
            private CancellationTokenSource mCts;

            private GameObject mGoEffect;
            private GameObject mGoTime;
            private GARBEZOText mGARBEZOTextTxt;
            private ModelDisplayChild mModelDisplayChildModel;
            private GARBEZOText mGARBEZOTextTime;
            private ChildGroupController mChildGroupControllerStar;
            private GameObject mBtnBtn;

            public GameObject GoEffect => mGoEffect;
            public GameObject GoTime => mGoTime;
            public GARBEZOText GARBEZOTextTxt => mGARBEZOTextTxt;
            public ModelDisplayChild ModelDisplayChildModel => mModelDisplayChildModel;
            public GARBEZOText GARBEZOTextTime => mGARBEZOTextTime;
            public ChildGroupController ChildGroupControllerStar => mChildGroupControllerStar;
            public GameObject BtnBtn => mBtnBtn;

            public ShipItem()
            {
            }

            /// <summary>
            /// Wraps an existing scene object instead of loading a new one; OnLoad then binds its
            /// children.
            /// </summary>
            public ShipItem(GameObject go)
            {
                GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void OnHide()
            {
                base.OnHide();
                // Cancelling here keeps a slow name lookup from writing into a slot that is hidden
                // or already reused.
                CancelCts();
                mGoEffect.SetActive(false);
                UIHelper.StopTiming(mGARBEZOTextTime);
            }

            private void CancelCts()
            {
                if (mCts == null)
                    return;
                // The source is cancelled, disposed and cleared in that order, so a second call
                // returns early at the null check.
                mCts.Cancel();
                mCts.Dispose();
                mCts = null;
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                EventMgr.I.RegisterEvent(TEventType.RefreshActivityTransportInfo, (long activityId, int index, ActivityTransportInfo transportInfo) =>
                {
                    RefreshActivityTransportInfo(activityId, index, transportInfo);
                }, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }

            private void RefreshActivityTransportInfo(long activityId, int index, ActivityTransportInfo transportInfo)
            {
                // Plunder slots and slots of other activities or other indices ignore the event,
                // so only the one matching escort slot redraws.
                if (!isEscort || activityId != mActivityId || index != mIndex)
                    return;
                RefreshEscortInfo(transportInfo);
            }

            //刷新掠夺船
            public void RefreshPlunderShip(long activityId, int contentId, ServerActivityTransportPlayerTroopInfo troopInfo, bool isRefresh)
            {
                isEscort = false;
                mActivityId = activityId;
                mContentId = contentId;
                mTroopInfo = troopInfo;
                Show();
                // The effect is switched off before being set, so a true isRefresh always takes it
                // from inactive to active.
                mGoEffect.SetActive(false);
                mGoEffect.SetActive(isRefresh);
                mGoTime.SetActive(false);
                // Real players are looked up asynchronously by id; robots use the player id as a
                // monster config id and show that monster's localized name at once.
                if (!troopInfo.isRobot)
                {
                    RefreshPlunderPlayerInfo(troopInfo.playerId).Forget();
                }
                else
                {
                    CUnitConfigMonsterCfg monsterCfg = CUnitConfigMonster.I((int)troopInfo.playerId);
                    GARBEZOTextTxt.text = LocalizationMgr.Format("Text_KVK_Transport_Sailing_Escort_Ship", LocalizationMgr.Get(monsterCfg.Name));
                }
                // Plunder ships are always drawn with the move effect.
                RefreshShipModle(mTroopInfo.transportShipId, true);
            }

            public async UniTaskVoid RefreshPlunderPlayerInfo(long playerId)
            {
                // Cancelling the previous lookup first means only the newest request for this slot
                // can write the label.
                CancelCts();
                mCts = new CancellationTokenSource();
                PlayerCacheInfoNew playerInfo = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(playerId, null, false, mCts.Token);
                // If no player info comes back, the name part is filled with an empty string.
                GARBEZOTextTxt.text = LocalizationMgr.Format("Text_KVK_Transport_Sailing_Escort_Ship", playerInfo?.ShowRankName ?? "");
            }

            //刷新护送船
            public void RefreshEscortShip(int index, long activityId, int contentId)
            {
                isEscort = true;
                mActivityId = activityId;
                mContentId = contentId;
                mIndex = index;
                ActivityMeta meta = G.Player.GetMeta<ActivityMeta>();
                // Slots at or beyond the concurrency limit are hidden; for example, with a limit
                // of 2, slots 2 and 3 are hidden.
                if (index >= meta.GetTransportConcurrentEscortTimes(contentId))
                {
                    Hide();
                    return;
                }
                ActivityTransportInfo shipInfo = meta.GetTransportEscortShipInfo(activityId, index);
                if (shipInfo == null)
                {
                    Hide();
                    return;
                }
                // Show is only called when the slot is inactive.
                if (!IsActive)
                    Show();
                // Ties a red point to this slot by activity id and slot index.
                RedPointComponentHelper.AddRedPoint(mGo, RedPointType.ActivityTransportShip, mActivityId, index, RedPointMode.Point, true);
                RefreshEscortInfo(shipInfo);
            }

            public void RefreshEscortInfo(ActivityTransportInfo escortShipInfo)
            {
                // Three states from the times: a start time of zero or less means waiting to open;
                // an end time at or before now means finished; otherwise the ship is escorting.
                // With start 100, end 500 and now 300 it is escorting; at now 600 it is finished.
                long now = GameTime.Time;
                bool isEscorting = false;
                mGoTime.SetActive(false);
                if (escortShipInfo.startTime <= 0)
                {
                    GARBEZOTextTxt.text = LocalizationMgr.Get("Text_KVK_Transport_Wait_Open");
                }
                else if (escortShipInfo.endTime <= now)
                {
                    GARBEZOTextTxt.text = LocalizationMgr.Get("Text_KVK_Transport_Escort_Over");
                }
                else
                {
                    isEscorting = true;
                    mGoTime.SetActive(true);
                    // When the countdown reaches endTime it calls TimeEnd, which redraws the slot,
                    // and the end-time check then gives the finished state.
                    UIHelper.StartTiming(mGARBEZOTextTime, escortShipInfo.endTime, "Text_KVK_Transport_Escort_Time", null, true, TimeEnd);
                    GARBEZOTextTxt.text = LocalizationMgr.Get("Text_KVK_Transport_Escorting");
                }
                // The effect is only switched on by the plunder path, so escort slots always keep
                // it off.
                mGoEffect.SetActive(false);
                // Only a ship that is escorting is drawn with the move effect.
                RefreshShipModle(escortShipInfo.transportShipId, isEscorting);
            }

            public void TimeEnd()
            {
                // A slot hidden before its countdown ended does not redraw.
                if (!IsActive)
                    return;
                // Reads the stored info again instead of reusing the old object, so changes made
                // on the server are picked up; if the info is gone, the slot stays as it is.
                ActivityTransportInfo shipInfo = G.Player.GetMeta<ActivityMeta>().GetTransportEscortShipInfo(mActivityId, mIndex);
                if (shipInfo == null)
                    return;
                RefreshEscortInfo(shipInfo);
            }

            public void RefreshShipModle(int shipCfgId, bool showMoveEffect = false)
            {
                CActvTransportShipCfg shipCfg = CActvTransportShip.I(shipCfgId);
                // An unknown ship id leaves the current model and stars unchanged.
                if (shipCfg == null)
                    return;
                // The number of star children shown equals the ship's quality.
                mChildGroupControllerStar.RefreshChildCount(shipCfg.Quality);
                mModelDisplayChildModel.DisplayKey = shipCfg.Model;
                if (showMoveEffect)
                {
                    // The move effect is attached under the model's "MoveEffectRoot" node.
                    mModelDisplayChildModel.CreateEffect(shipCfg.MoveEffect, "MoveEffectRoot");
                }
                mModelDisplayChildModel.gameObject.SetActive(true);
            }

            private void OnBtnBtnTrigger(GameObject arg0, PointerEventData arg1)
            {
                // Escort slots open the escort popup for their slot index; plunder slots open the
                // ship details popup with the stored troop info.
                if (isEscort)
                {
                    WndMgr.Show<UIExpdEscortPop>(new UIExpdEscortPopData() { activityId = mActivityId, index = mIndex });
                    return;
                }
                WndMgr.Show<UIExpdShipDetailsPop>(new UIExpdShipDetailsPopData() { activityId = mActivityId, troopInfo = mTroopInfo });
            }

            private void OnAutoLoad()
            {
                mGoEffect = mGo.FindByFullPath("Effect");
                mGoTime = mGo.FindByFullPath("Time");
                mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("State/Txt");
                mModelDisplayChildModel = mGo.GetComponent<ModelDisplayChild>("Model");
                mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("Time/Txt");
                mChildGroupControllerStar = mGo.GetComponent<ChildGroupController>("Star");
                mBtnBtn = mGo.FindByFullPath("Btn");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBtn, OnBtnBtnTrigger, false);
            }
        }
    }

    
    
    /// <summary>
    /// Data passed to a map cell view: the scene handle, tile id and position of a map tile.
    /// </summary>
    public class UIExpedMapCellData : UIData
    {
        public MapSceneHandle sceneHandle;
        public int tileID = 0;
        public Vector3 pos;
        //选中占地为空原因
        public string resaon;
        
    }
}
