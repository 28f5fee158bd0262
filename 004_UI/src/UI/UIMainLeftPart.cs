/*
 * Builds the left column of the main screen. It has a few fixed buttons (activity, wonder list,
 * guild trap, activity group, expedition log) whose visibility comes from player metas, and a
 * ChildGroupController list of UILeftPartPackData entries. OnShown and most registered events lead
 * into OnRefreshPackGiftUI. That method first settles the button states, then calls
 * ShowLeftPartInfo to clear and rebuild mLeftPartDatas in display order and set the child count.
 * ProvideData then binds entries by index. Three texts run countdowns whose end callbacks re-run
 * the method that started them, and OnHidden stops them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using Logic;
using alteria;
using GameCommon;
using GameCommon.Activity;
using Red;
using GameCommon.Cfg;

namespace UI
{
    /// <summary>
    /// The attribute declares UIMain as the owner of this part and content/Left_list as its node
    /// path.
    /// </summary>
    [UINodeDescribe(typeof(UIMain), "content/Left_list")]
    public class UIMainLeftPart : UIPart<UIMainLeftPartData>
    {
        protected GameObject mGiftPackTemplate;

        protected GameObject mGoTask;

        protected GameObject mGoUIGuideSmallTask;

        protected GameObject mGoActivity;

        protected GameObject mGoGuildTrap;

        protected GameObject mGoActivityGroup;

        protected GameObject mGoExpdLog;

        /// <summary>
        /// 奇迹头像
        /// </summary>
        protected GARBEZOImage mGARBEZOImageWonderIcon;

        /// <summary>
        /// 奇迹时间
        /// </summary>
        protected GARBEZOText mGARBEZOTextWonderTime;

        /// <summary>
        /// Holds either a countdown to the end of the trap battle or a localized status string;
        /// ShowUnionTrapInfo clears it on every call before choosing which to show.
        /// </summary>
        protected GARBEZOText mGARBEZOUnionTrapText;

        /// <summary>
        /// 礼包子物体ChildGroupController实例
        /// </summary>
        protected ChildGroupController mChildGroupPack;

        /// <summary>
        /// 活动组时间文本
        /// </summary>
        protected GARBEZOText mTextActivityGroupTime;

        /// <summary>
        /// 活动组
        /// </summary>
        protected GameObject mBtnActivity;

        /// <summary>
        /// 奇迹
        /// </summary>
        protected GameObject mBtnWonderList;

        /// <summary>
        /// 军团陷阱
        /// </summary>
        protected GameObject mBtnGuildTrap;

        /// <summary>
        /// 活动组
        /// </summary>
        protected GameObject mBtnActivityGroup;

        /// <summary>
        /// ShowExpdLogInfo reads this button's activeSelf before and after setting it, so the list
        /// is rebuilt only when the button newly appears.
        /// </summary>
        protected GameObject mBtnExpdLog;

        /// <summary>
        /// 玩家左侧 礼包与活动数据列表
        /// </summary>
        private List<UILeftPartPackData> mLeftPartDatas = new List<UILeftPartPackData>();

        /// <summary>
        /// 玩家左侧 连锁礼包数据列表 和自动打开判断
        /// </summary>
        private List<UILeftPartPackData> mLeftPartChianPackDatas = new List<UILeftPartPackData>();

        /// <summary>
        /// 出现在左侧 连锁礼包按钮 的活动初始化为前显示的活动
        /// </summary>
        private HashSet<long> mActivityChainIds = new HashSet<long>();

        /// <summary>
        /// 需要在主界面显示的活动ID
        /// </summary>
        private HashSet<long> mNeedShowActivityIDs = new HashSet<long>();

        /// <summary>
        /// Both widgets are created once in OnLoad. OnShown shows them only when IsCanShow, but
        /// guide events show the small guide task whatever the status.
        /// </summary>
        private UIGuideSmallTask mGuideSmallTask;
        private TaskBar mTaskBar;

        /// <summary>
        /// The wonder-list button stays hidden unless ActivityMeta's open check passes for this
        /// activity ID.
        /// </summary>
        private const int WONDER_TASK_ACTIVITY_ID = 100201;

        #region 初始化

        /// <summary>
        /// Child paths are relative to this part's GameObject. The out arguments of AddListener are
        /// the only place the mBtn fields are set, so every method that reads an mBtn field depends
        /// on this running first.
        /// </summary>
        private void OnAutoLoad()
        {
            mGiftPackTemplate = GameObject.FindByFullPath("Entrance/pack_template");
            mGoTask = GameObject.FindByFullPath("Task/GuideTask");
            mGoUIGuideSmallTask = GameObject.FindByFullPath("Task/UIGuideSmallTask");
            mGoActivity = GameObject.FindByFullPath("Act/Activity");
            mGoGuildTrap = GameObject.FindByFullPath("Act/GuildTrap");
            mGoActivityGroup = GameObject.FindByFullPath("Act/ActivityGroup");
            mGoExpdLog = GameObject.FindByFullPath("Act/ExpdLog");
            mGARBEZOImageWonderIcon = GameObject.GetComponent<GARBEZOImage>("Act/WonderList/Icon");
            mGARBEZOTextWonderTime = GameObject.GetComponent<GARBEZOText>("Act/WonderList/Time");
            mGARBEZOUnionTrapText = GameObject.GetComponent<GARBEZOText>("Act/GuildTrap/Text");
            mChildGroupPack = GameObject.GetComponent<ChildGroupController>("Entrance");
            mTextActivityGroupTime = GameObject.GetComponent<GARBEZOText>("Act/ActivityGroup/Time/Time");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Act/Activity", OnBtnActivityTrigger, out mBtnActivity);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Act/WonderList", OnBtnWonderListTrigger, out mBtnWonderList);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Act/GuildTrap", OnBtnGuildTrapTrigger, out mBtnGuildTrap);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Act/ActivityGroup", OnBtnActivityGroupTrigger, out mBtnActivityGroup);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Act/ExpdLog", OnBtnExpdLogTrigger, out mBtnExpdLog);
        }

        protected override void OnLoad()
        {
            // Must run before the lines below, which use mChildGroupPack, mBtnActivity and the
            // task objects found here.
            OnAutoLoad();

            // Registers ProvideData as the callback for UIGiftPack children, which binds each
            // child to the entry at its index in mLeftPartDatas.
            mChildGroupPack.AddRefreshBarEvent<UIGiftPack>(ProvideData);

            RedPointComponentHelper.AddRedPoint(mBtnActivity, RedPointType.Activity, RedPointMode.Point, true);

            // AddSingle attaches one widget per object; the created widgets are kept so visibility
            // can be toggled later.
            mGuideSmallTask = WidgetContainer.AddSingle<UIGuideSmallTask>(mGoUIGuideSmallTask);
            mTaskBar = WidgetContainer.AddSingle<TaskBar>(mGoTask);
        }
        #endregion

        /// <summary>
        /// True only in the Shop, WordMap and ExpdMap statuses. In any other status the pack list
        /// is emptied and the task widgets are hidden.
        /// </summary>
        public bool IsCanShow
        {
            get
            {
                return Data.status == UIMainStatus.Shop || Data.status == UIMainStatus.WordMap || Data.status == UIMainStatus.ExpdMap;
            }
        }
        protected override void OnShown()
        {
            base.OnShown();
            mGoActivity.SetActive(G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(GameCommon.Const.FunctionType.Activity));
            // The pack group starts hidden, so it stays hidden outside IsCanShow. Inside IsCanShow
            // it is re-enabled below, and OnRefreshPackGiftUI can hide it again when neither
            // Recharge nor Activity is unlocked.
            mChildGroupPack.gameObject.SetActive(false);
            // The wonder, trap and expedition-log states are set before the list is rebuilt,
            // because ShowLeftPartInfo reads their activeSelf.
            RefreshVisibleOfBtnWonderList();
            ShowUnionTrapInfo();
            // May itself call OnRefreshPackGiftUI if the log button turns from hidden to shown;
            // that call only empties the list when IsCanShow is false.
            ShowExpdLogInfo();
            
            if (IsCanShow)
            {
                mChildGroupPack.gameObject.SetActive(true);
                mTaskBar.Show();
                mGuideSmallTask.Show();
                OnRefreshPackGiftUI();
            }
            else
            {
                mTaskBar.Hide();
                mGuideSmallTask.Hide();
            }

            // A positive activityID in the part's data opens that activity's panel after the
            // column is set up; 0 or less opens nothing.
            if (Data.activityID > 0)
            {
                UIHelper.OpenActivityPanel(Data.activityID);
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Setting zero children clears the list; the three countdowns below are stopped and
            // are restarted by the next OnShown or event-driven refresh.
            mChildGroupPack.RefreshChildCount(0);
            UIHelper.StopTiming<GARBEZOText>(mGARBEZOTextWonderTime);
            UIHelper.StopTiming<GARBEZOText>(mGARBEZOUnionTrapText);
            UIHelper.StopTiming<GARBEZOText>(mTextActivityGroupTime);
        }

        protected override void RegisterEvent()
        {
            // Every handler is registered with this as owner, which lets UnregisterEvent remove
            // them all in one call.
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, OnFunctionStateChange, this);
            EventMgr.I.RegisterEvent(TEventType.OnPlayerUnionClassChanged, OnPlayerUnionClassChanged, this);
            EventMgr.I.RegisterEvent<int, int, long, long>(TEventType.OnTimeCycleStart, OnTimeCycleStart, this);
            EventMgr.I.RegisterEvent(TEventType.OnRefreshActivityUI, OnRefreshActivityUI, this);
            // Registered straight to RefreshVisibleOfBtnWonderList, not to a wrapper method.
            EventMgr.I.RegisterEvent(TEventType.OnUpdateUnionSignUpWonderIds, RefreshVisibleOfBtnWonderList, this);
            EventMgr.I.RegisterEvent(TEventType.SeaAreaChanged, OnSeaAreaChanged, this);
            EventMgr.I.RegisterEvent<long>(TEventType.UnionTrapStartBattle, OnShowUnionTrapInfo, this);
            EventMgr.I.RegisterEvent(TEventType.UpdateUnionTrapInfo, OnUpdateUnionTrapInfo, this);
            // On a day change the trap button state is recomputed from UnionMeta.
            EventMgr.I.RegisterEvent(TEventType.DayUpdate, ShowUnionTrapInfo, this);
            EventMgr.I.RegisterEvent(TEventType.UnionTrapDamageRewardClaimed, OnUnionTrapDamageRewardClaimed, this);
            EventMgr.I.RegisterEvent<List<int>>(TEventType.FunctionUnlockPreview, OnFunctionUnlockPreview, this);
            EventMgr.I.RegisterEvent(TEventType.OpenBlackMarket, OnOpenBlackMarket, this);
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
            EventMgr.I.RegisterEvent<long, int, int>(TEventType.ReceiveSpecialGiftReward, OnReceiveSpecialGiftReward, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent(TEventType.TriggerGuideTask, OnTriggerGuideTask, this);
            EventMgr.I.RegisterEvent(TEventType.GuideNtf, OnGuideNtf, this);
            EventMgr.I.RegisterEvent<int>(TEventType.RefreshRedPointGroupActivity, OnRefreshRedPointGroupActivity, this);
            EventMgr.I.RegisterEvent(TEventType.OnWonderBattleInfoChanged, OnWonderBattleInfoChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnKvkWonderVoteUnionIDsChanged, OnKvkWonderVoteUnionIDsChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.UpdateKvkWonderBattleInfo, OnUpdateKvkWonderBattleInfo, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call removes every handler registered above with this as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnSeaAreaChanged()
        {
            RefreshVisibleOfBtnWonderList();
        }

        //功能状态改变
        private void OnFunctionStateChange(int functionID, bool isUnlock)
        {
            // Any function state change re-checks the wonder button, because it depends on the
            // Activity function being unlocked.
            RefreshVisibleOfBtnWonderList();

            //活动
            if (functionID == 1022)
            {
                // Only function ID 1022 toggles mGoActivity, to its new unlock state; other IDs
                // leave it as OnShown set it.
                mGoActivity.SetActive(isUnlock);
            }
            // Outside IsCanShow the list gets zero children and the rebuild is skipped.
            if (!IsCanShow)
            {
                mChildGroupPack.RefreshChildCount(0);
                return;
            }
            OnRefreshPackGiftUI();
        }

        /// <summary>
        /// 刷新活动入口
        /// </summary>
        private void OnRefreshActivityUI()
        {
            OnRefreshPackGiftUI();
        }

        private void OnFunctionUnlockPreview(List<int> lis)
        {
            OnRefreshPackGiftUI();
        }
        private void OnOpenBlackMarket()
        {
            OnRefreshPackGiftUI();
        }

        private void OnRefreshPackGiftUI(long packID = 0)
        {
            // Runs first so mBtnWonderList.activeSelf is current when ShowLeftPartInfo reads it.
            // It runs even when the list is then emptied.
            RefreshVisibleOfBtnWonderList();
            if (!IsCanShow)
            {
                // The activity-group button is hidden here, and RefreshVisibleOfBtnActivityGroup
                // is not run, so it stays hidden until a refresh in a showable status.
                mBtnActivityGroup.SetActive(false);
                mChildGroupPack.RefreshChildCount(0);
                return;
            }

            var functionMeta = G.Player.GetMeta<FunctionUnlockMeta>();
            // The pack group shows when either Recharge or Activity is unlocked. ShowLeftPartInfo
            // still runs and sets the child count when both are locked, while the group itself is
            // inactive.
            var isopenPack = functionMeta.IsUnlock(GameCommon.Const.FunctionType.Recharge) || functionMeta.IsUnlock(GameCommon.Const.FunctionType.Activity);
            mChildGroupPack.gameObject.SetActive(isopenPack);
            // Sets the activity-group button before ShowLeftPartInfo reads its activeSelf.
            RefreshVisibleOfBtnActivityGroup();
            ShowLeftPartInfo();
        }

        private void OnReceiveSpecialGiftReward(long giftID, int cfgID, int subCfgID)
        {
            OnRefreshPackGiftUI(giftID);
        }

        /// <summary>
        /// 刷新奇迹列表按钮的显示隐藏
        /// </summary>
        private void RefreshVisibleOfBtnWonderList()
        {

            // The previous countdown is stopped first; each exit below either leaves it stopped or
            // starts one new countdown.
            UIHelper.StopTiming(mGARBEZOTextWonderTime);
            if (!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(GameCommon.Const.FunctionType.Activity))
            {
                mBtnWonderList.SetActive(false);
                // Each hide path fires RefreshUIGiftPack with WonderItem and false, and the show
                // path fires it with true, so the event always carries the button's new state.
                EventMgr.I.FireEvent(TEventType.RefreshUIGiftPack, LeftPartItemType.WonderItem, false);
                return;
            }
            if (!G.Player.GetMeta<ActivityMeta>().CheckIsActivityOpen(WONDER_TASK_ACTIVITY_ID))
            {
                mBtnWonderList.SetActive(false);
                EventMgr.I.FireEvent(TEventType.RefreshUIGiftPack, LeftPartItemType.WonderItem, false);
                return;
            }

            (int tmpID, long tmpTime) = G.Player.GetMeta<UnionMeta>().GetWonderNextSignUpTime();
            // An ID of 0 from GetWonderNextSignUpTime means there is nothing to show. Any other ID
            // sets the icon and counts down to tmpTime.
            if (tmpID == 0)
            {
                mBtnWonderList.SetActive(false);
                EventMgr.I.FireEvent(TEventType.RefreshUIGiftPack, LeftPartItemType.WonderItem, false);
                return;
            }
            mBtnWonderList.SetActive(true);
            EventMgr.I.FireEvent(TEventType.RefreshUIGiftPack, LeftPartItemType.WonderItem, true);
            UIHelper.SetWonderImage(tmpID, mGARBEZOImageWonderIcon);
       
            // When the countdown ends this method runs again and re-reads the next sign-up time,
            // so the button moves to the next wonder or hides itself.
            UIHelper.StartTiming(mGARBEZOTextWonderTime, tmpTime, onEnd: RefreshVisibleOfBtnWonderList);
        }

        private void OnPlayerUnionClassChanged()
        {
            RefreshVisibleOfBtnWonderList();
        }

        private void OnTimeCycleStart(int seaArea, int cfgId, long startTime, long endTime)
        {
            // Only time cycles whose cfgId is in the wonder config's TimeSignUpIds refresh the
            // button; the other arguments are not read.
            if (!CUnitConfigWonder.Instance.TimeSignUpIds.Contains(cfgId))
            {
                return;
            }

            RefreshVisibleOfBtnWonderList();
        }

        private void OnUpdateUnionSignUpWonderIds()
        {
            RefreshVisibleOfBtnWonderList();
        }

        private void OnRefreshSubActivityUI(long activityId, int subId)
        {
            
            // Only activities recorded in mNeedShowActivityIDs by the last HandleActivityData call
            // trigger a rebuild. Before the first rebuild, or while Activity is locked, the set is
            // empty and nothing happens.
            if (!mNeedShowActivityIDs.Contains(activityId))
            {
                return;
            }
            OnRefreshPackGiftUI();
        }

        #region 活动组相关
        /// <summary>
        /// 刷新活动组按钮的显示及红点
        /// </summary>
        private void RefreshVisibleOfBtnActivityGroup()
        {
            // Stopped up front; the loop below starts at most one new countdown.
            UIHelper.StopTiming<GARBEZOText>(mTextActivityGroupTime);

            bool haveActivityGroup = false;
            var functionMeta = G.Player.GetMeta<FunctionUnlockMeta>();
            if (functionMeta.IsUnlock(GameCommon.Const.FunctionType.Activity))
            {
                var activityMeta = G.Player.GetMeta<ActivityMeta>();
                // Entries with no activity config or no group config, or with a group ID other
                // than 100, are skipped. The first entry in group 100 ends the loop either way, so
                // only its group's end time is used.
                foreach (var entry in activityMeta.EnumerateActivityInfos())
                {
                    long activityID = entry.activityId;
                    var actvOnlineCfg = activityMeta.GetActivityCfg(activityID);
                    if (actvOnlineCfg == null)
                    {
                        continue;
                    }

                    var entryGroupId = entry.RealGroupID;
                    var cfgActvGroup = CActvGroup.I(entryGroupId);
                    if (cfgActvGroup == null)
                    {
                        continue;
                    }

                    if (cfgActvGroup.ID != 100)
                    {
                        continue;
                    }
                    // 存在活动组
                    haveActivityGroup = true;

                    // 活动组剩余时间
                    long endTime = G.Player.GetMeta<ActivityMeta>().GetGroupActivityEndTime(entryGroupId);
                    // No countdown starts when the end time has passed, is -1, or equals
                    // DateTimeOffset.MaxValue in Unix milliseconds (253402300799999). The button
                    // is still shown, just without a timer.
                    if (endTime <= GameTime.Time || endTime == DateTimeOffset.MaxValue.ToUnixTimeMilliseconds() || endTime == -1)
                    {
                        break;
                    }

                    // When the countdown ends this method runs again. If the entry is still
                    // listed, its end time is now at or before GameTime.Time, so the button stays
                    // visible with no timer.
                    UIHelper.StartTiming(mTextActivityGroupTime, endTime, onEnd: RefreshVisibleOfBtnActivityGroup);
                    break;
                }
            }
            mBtnActivityGroup.SetActive(haveActivityGroup);
            // The group's red point is re-applied on every visibility refresh, through the same
            // path the red-point event uses.
            OnRefreshRedPointGroupActivity(100);
        }

        private void OnRefreshRedPointGroupActivity(int cfgID)
        {
            // Only config ID 100 adds a GroupActivity red point to the activity-group button;
            // other IDs from the event are ignored.
            if (cfgID == 100)
            {
                mBtnActivityGroup.AddRedPoint(RedPointType.GroupActivity, cfgID);
            }
        }
        #endregion

        /// <summary>
        /// The order of additions is the display order: fixed buttons (activity group, activity,
        /// guild trap, wonder, expedition log), then activities, black market, weekly card, gifts,
        /// and finally chain packs. The fixed entries depend on each button's activeSelf, so their
        /// visibility must already be set.
        /// </summary>
        private void ShowLeftPartInfo()
        {
            // Both lists are cleared because the helpers below only append to them.
            // HandleActivityData clears the chain list again before filling it.
            mLeftPartChianPackDatas.Clear();
            mLeftPartDatas.Clear();

            // activeSelf reads only the button's own flag, so an entry is added even if a parent
            // object is inactive.
            if (mBtnActivityGroup.activeSelf)  // 特殊活动组需要添加
            {
                mLeftPartDatas.Add(new UILeftPartPackData { ItemType = LeftPartItemType.HomeActiveGroup, });
            }

            if (mBtnActivity.activeSelf) // 活动显示
            {
                mLeftPartDatas.Add(new UILeftPartPackData
                {
                    ItemType = LeftPartItemType.HomeActiveItem,
                });
            }

            if (mBtnGuildTrap.activeSelf) // 公会陷阱
            {
                mLeftPartDatas.Add(new UILeftPartPackData
                {
                    ItemType = LeftPartItemType.GuildTrapItem,
                });
            }

            if (mBtnWonderList.activeSelf)  // 奇迹按键显示
            {
                mLeftPartDatas.Add(new UILeftPartPackData
                {
                    ItemType = LeftPartItemType.WonderItem,
                });
            }

            if (mBtnExpdLog.activeSelf) // 远扩战略
            {
                mLeftPartDatas.Add(new UILeftPartPackData
                {
                    ItemType = LeftPartItemType.MapScheduleItem,
                });
            }

            // Also fills mNeedShowActivityIDs, mActivityChainIds and the activity half of the
            // chain list, which the later steps and event handlers read.
            HandleActivityData();

            FunctionUnlockMeta functionUnlockMeta = G.Player.GetMeta<FunctionUnlockMeta>();
            // && binds tighter than ||, so preview of function 1057 alone adds the entry.
            // Otherwise BlackMarket must be unlocked and BlackMarketMeta must report it not open.
            // For example, unlocked but already open adds nothing.
            var isPreview = functionUnlockMeta.IsInPreview(1057);
            var isOpen = functionUnlockMeta.IsUnlock(GameCommon.Const.FunctionType.BlackMarket);
            if (isPreview || isOpen && !G.Player.GetMeta<BlackMarketMeta>().IsBlackMarketOpen)
            {
                mLeftPartDatas.Add(new UILeftPartPackData
                {
                    ItemType = LeftPartItemType.BlackMarketItem,
                });
            }
            // 周卡
            if(functionUnlockMeta.IsUnlock(GameCommon.Const.FunctionType.WeeklyCard) && G.Player.GetMeta<GiftMeta>().CheckHaveCanReceiveWeeklyCardReward())
            {
                // The weekly-card entry appears only while the function is unlocked and a
                // weekly-card reward can be received.
                mLeftPartDatas.Add(new UILeftPartPackData
                {
                    ItemType = LeftPartItemType.WeekCardItem,
                });
            }

            HandleGiftData();
            // Must run after HandleActivityData, because it skips chains recorded in
            // mActivityChainIds and appends the activity chain entries gathered there.
            HandleChainPackData();

            // The child count is taken from the finished list; ProvideData reads entries by index
            // from it.
            mChildGroupPack.RefreshChildCount(mLeftPartDatas.Count);
        }

        private void HandleGiftData()
        {
            // Without Recharge unlocked no gift entries are added.
            if (!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(GameCommon.Const.FunctionType.Recharge))
            {
                return;
            }

            GiftMeta giftMeta = G.Player.GetMeta<GiftMeta>();
            List<UIPackCommonData> mainSpecialPack = new List<UIPackCommonData>();
            List<UIPackCommonData> otherSpecialPack = new List<UIPackCommonData>();
            long nowTime = GameTime.Time;
            foreach (GiftInfo giftInfo in giftMeta.EnumerateGiftInfos(0))
            {
                var packCfg = giftMeta.GetGiftCfg(giftInfo.ID);
                // Gifts without a config are skipped unless isArk is set; such ark gifts are kept
                // with priority 0.
                if (!giftInfo.isArk && packCfg == null)
                {
                    continue;
                }

                // A gift whose preview end time is not after now is skipped; for example
                // previewEndTime 1000 at time 1000 gives 0 and is dropped.
                if (giftInfo.previewEndTime - nowTime <= 0)
                {
                    continue;
                }

                var priority = packCfg?.Priority ?? 0;
                UIPackCommonData data = new UIPackCommonData() { CurGiftID = giftInfo.ID, CurCfgID = giftInfo.cfgID, GiftInfoData = giftInfo, Priority = priority };
                // Any gift whose config has a nonzero UIType gets its own entry, whatever the
                // other checks would say.
                if (packCfg != null && packCfg.UIType != 0)
                {
                    mainSpecialPack.Add(data);
                    continue;
                }
                // A gift goes to the paged group when its cfgID is not in MainPackSpecial and
                // HeadShowTime is above 0. For a gift without a config, packCfg?.HeadShowTime is
                // null and null > 0 is false, so it gets its own entry.
                if (!(CConstCfg.Instance.MainPackSpecial.Contains(giftInfo.cfgID)) && packCfg?.HeadShowTime > 0)
                {
                    otherSpecialPack.Add(data);
                } else {
                    mainSpecialPack.Add(data);
                }
            }

            // Sort uses UIPackCommonData's default comparison, which sets the order of the
            // individual gift entries.
            mainSpecialPack.Sort();
            foreach (var giftInfo in mainSpecialPack)
            {
                mLeftPartDatas.Add(new UILeftPartPackData()
                {
                    ItemType = LeftPartItemType.GiftItem,
                    GiftData = giftInfo,
                });
            }
            
            // All paged gifts collapse into one PageGiftItem. It shows the first gift after
            // sorting, with priority 0, and carries every paged gift's info in sorted order. Three
            // such gifts give one entry whose GiftInfos has three items.
            if (otherSpecialPack.Count > 0)
            {
                otherSpecialPack.Sort();
                // 第一个数据显示
                var firstItem = otherSpecialPack.First();
                mLeftPartDatas.Add(new UILeftPartPackData()
                {
                    ItemType = LeftPartItemType.PageGiftItem,
                    GiftData = new UIPackCommonData(){
                        CurGiftID = firstItem.CurGiftID,
                        CurCfgID = firstItem.CurCfgID,
                        GiftInfoData = firstItem.GiftInfoData,
                        Priority = 0,
                        GiftInfos = otherSpecialPack.Select(g => g.GiftInfoData).ToList(),
                    },
                });
            }
        }

        /// <summary>
        /// 处理左侧活动数据
        /// </summary>
        private void HandleActivityData()
        {
            // Cleared even when Activity is locked, so OnRefreshSubActivityUI then ignores every
            // activity and no activity chain entries remain.
            mNeedShowActivityIDs.Clear();
            mLeftPartChianPackDatas.Clear();
            mActivityChainIds.Clear();
            if (!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(GameCommon.Const.FunctionType.Activity))
            {
                return;
            }
            ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
            // Keeps one entry per group: the first activity met in each group, in enumeration
            // order, represents it.
            HashSet<int> hashSetGroups = new HashSet<int>();
            List<UIActivityData> listGroupActive = new List<UIActivityData>();
            List<UIActivityData> listActive = new List<UIActivityData>();
            foreach (var entry in activityMeta.EnumerateActivityInfos())
            {
                long activityID = entry.activityId;
                alteria.ActivityItem activityData = entry;
                CActvOnlineCfg actvOnlineCfg = activityMeta.GetActivityCfg(activityID);
                if (actvOnlineCfg == null)
                {
                    continue;
                }
                CActvGroupCfg cfgActvGroup = CActvGroup.I(activityData.RealGroupID);
                Type activityUiType = activityMeta.GetActivityUIType(activityID);
                // Activities without a UI type are skipped entirely, including the chain-pack
                // handling below.
                if (activityUiType == null)  // 没有活动界面
                {
                    continue;
                }

                var tmpCfg = activityMeta.GetActivityCfg(entry.activityId);
                // Chain packs are considered only for activities outside any group. The same
                // activity can still add a regular activity entry further down.
                if (tmpCfg != null && cfgActvGroup == null)
                {
                    var chainCfg = CChainPack.I(tmpCfg.ChainPackID);
                    if (chainCfg != null && chainCfg.MainBtn)
                    {
                        // 存入 主按钮连锁活动
                        mActivityChainIds.Add(tmpCfg.ChainPackID);
                        if (!activityMeta.CheckBuyAllChainGift(entry.activityId))
                        {
                            mLeftPartChianPackDatas.Add(new UILeftPartPackData()
                            {
                                ItemType = LeftPartItemType.ActivityChainPackItem,
                                ActivityData = new UIActivityData
                                {
                                    ActivityId = entry.activityId,
                                    ActivityUIType = activityUiType,
                                    Priority = actvOnlineCfg.Priority,
                                    CfgId = actvOnlineCfg.ID,
                                }
                            });
                        }
                    }
                }

                if (cfgActvGroup != null)
                {
                    // Group 100 is left out because it has its own button. For other groups,
                    // HashSet.Add returns false on a repeat, so later activities of the same group
                    // are dropped.
                    if (cfgActvGroup.ID != 100 && hashSetGroups.Add(cfgActvGroup.ID))
                    {
                        listGroupActive.Add(new UIActivityData
                        {
                            ActivityId = entry.activityId,
                            ActivityUIType = activityUiType,
                            Priority = cfgActvGroup.Order,
                            CfgId = cfgActvGroup.ID,
                        });
                    }
                    // Grouped activities never reach the single-activity list.
                    continue;
                }
                // Activities of type 2 skip the MainEntrance checks and are not added to
                // mNeedShowActivityIDs. They are listed only when level-growth data exists, with
                // an end time computed from the config ID, that data's start time and the player's
                // level.
                if (actvOnlineCfg.ActvType == 2)
                {
                    // 增长活动单独逻辑
                    if (entry.levelGrowthData != null)
                    {
                        int level = G.Player.GetMeta<BasicMeta>().Level;
                        long endTime = ActivityUtils.GetActvLevelGrowthLimitEndTime(entry.cfgID, entry.levelGrowthData.startTime, level);
                        listActive.Add(new UIActivityData
                        {
                            ActivityId = entry.activityId,
                            ActivityUIType = activityUiType,
                            Priority = actvOnlineCfg.Priority,
                            CfgId = actvOnlineCfg.ID,
                            MainShowEndTime = endTime,
                        });
                    }
                    continue;
                }

                // A MainEntrance of 0 never shows. A value of 2 also needs the open check to
                // return success. Other values reach the red-point check or the list.
                if (actvOnlineCfg.MainEntrance == 0)
                {
                    continue;
                }
                if (actvOnlineCfg.MainEntrance == 2 && activityMeta.CheckIsActivityOpen(activityData.activityId) != ErrCodeCommon.ErrCodeSuccess)
                {
                    continue;
                }
                // Recorded before the red-point check, so a MainEntrance 1 activity hidden for
                // lack of a red point still triggers a rebuild through OnRefreshSubActivityUI, and
                // it appears once the red point can show.
                mNeedShowActivityIDs.Add(activityID);
                if (actvOnlineCfg.MainEntrance == 1 && !activityMeta.CheckCanShowRedPoint(activityID))
                {
                    continue;
                }
                listActive.Add(new UIActivityData
                {
                    ActivityId = activityID,
                    ActivityUIType = activityUiType,
                    Priority = actvOnlineCfg.Priority,
                    CfgId = actvOnlineCfg.ID,
                });
            }

            // Group entries come before single activities; each list is ordered by
            // UIActivityData's default comparison.
            listGroupActive.Sort();
            foreach (var entry in listGroupActive)
            {
                mLeftPartDatas.Add(new UILeftPartPackData { ItemType = LeftPartItemType.GroupActivityItem, ActivityData = entry });
            }

            listActive.Sort();
            foreach (var entry in listActive)
            {
                mLeftPartDatas.Add(new UILeftPartPackData { ItemType = LeftPartItemType.ActivityItem, ActivityData = entry });
            }
        }

        private void HandleChainPackData()
        {
            // Returning here also drops the activity chain entries collected in
            // HandleActivityData, because they are appended only at the end of this method.
            if (!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(GameCommon.Const.FunctionType.Recharge))
            {
                return;
            }
            GiftMeta giftMeta = G.Player.GetMeta<GiftMeta>();
            // A gift is skipped if its chain has no config, MainBtn is off, the chain is already
            // listed through an activity, or the whole chain has been bought.
            foreach (GiftInfo giftinfo in giftMeta.EnumerateGiftInfos(11))
            {
                var chianCfg = CChainPack.I(giftinfo.ChainCfgID);
                if (chianCfg == null || !chianCfg.MainBtn)
                {
                    continue;
                }
                if (mActivityChainIds.Contains(giftinfo.ChainCfgID)) // 活动数据中包含了该连锁礼包
                {
                    continue;
                }
                if (giftMeta.CheckBuyAllChainGift(giftinfo.ID)) // 整个连锁礼包已经被购买 
                {
                    // 移除 连锁礼包按钮
                    continue;
                }
                UIPackCommonData data = new UIPackCommonData() { CurGiftID = giftinfo.ID, CurCfgID = giftinfo.cfgID, GiftInfoData = giftinfo };
                mLeftPartChianPackDatas.Add(new UILeftPartPackData()
                {
                    ItemType = LeftPartItemType.ChainPackItem,
                    GiftData = data,
                });
            }
            // The chain list holds activity chains first, then gift chains, and goes at the end of
            // the column.
            mLeftPartDatas.AddRange(mLeftPartChianPackDatas);
        }

        private void ProvideData(int index, UIGiftPack item)
        {
            // An out-of-range index leaves the item unbound.
            if (index < 0 || index >= mLeftPartDatas.Count)
            {
                return;
            }
            item.BindData(mLeftPartDatas[index]);
        }

        #region 按钮回调

        private void OnBtnActivityTrigger(GameObject go, PointerEventData data)
        {
            //击活动界面
            WndMgr.Show<UIActvMainPanel>();
        }

        private void OnBtnWonderListTrigger(GameObject go, PointerEventData data)
        {
            // 击奇迹面板
            WndMgr.Show<UIActvWonderList>();
        }

        private void OnBtnGuildTrapTrigger(GameObject go, PointerEventData data)
        {
            // 击军团陷阱
            WndMgr.Show<UIAllianceTrap>();
        }

        private void OnBtnExpdLogTrigger(GameObject go, PointerEventData data)
        {
            // Opens the log on tab index 1 with only the schedule tab shown.
            WndMgr.Show<UIExpedMapLog>(new UIExpedMapLogData() { TabIndex = 1, OnlyShowScheduleTab = true });
        }

        private void OnBtnActivityGroupTrigger(GameObject go, PointerEventData data)
        {
            // 击活动组
            ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
            // Finds the first listed activity whose group ID is 100 and opens its panel. If there
            // is none, or its ID is not positive, the click does nothing.
            long activityId = 0;
            foreach (var entry in activityMeta.EnumerateActivityInfos())
            {
                long activityID = entry.activityId;
                var actvOnlineCfg = activityMeta.GetActivityCfg(activityID);
                if (actvOnlineCfg == null)
                {
                    continue;
                }
                var cfgActvGroup = CActvGroup.I(entry.RealGroupID);
                if (cfgActvGroup != null)
                {
                    if(cfgActvGroup.ID == 100)
                    {
                        activityId = activityID;
                        break;
                    }
                }
            }
            if (activityId > 0)
            {
                UIHelper.OpenActivityPanel(activityId, true);
            }
        }
        #endregion

        #region 引导任务相关
        private void OnTriggerGuideTask()
        {
            // Shown whatever the current status, unlike in OnShown, which checks IsCanShow.
            mGuideSmallTask.Show();
        }
        private void OnGuideNtf()
        {
            mGuideSmallTask.Show();
        }

        // 军团陷阱
        private void OnShowUnionTrapInfo(long unitID)
        {
            ShowUnionTrapInfo();
        }

        // 军团陷阱 刷新
        private void OnUpdateUnionTrapInfo()
        {
            ShowUnionTrapInfo();
        }

        private void OnUnionTrapDamageRewardClaimed()
        {
            ShowUnionTrapInfo();
        }

        private void ShowUnionTrapInfo()
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            var battleTime = unionMeta.GetTrapBattleRemainTime();
            var startCD = unionMeta.GetTrapOpenCd();
            var canReward = unionMeta.CheckCanClaimTrapDamageReward();
            // Visible while a battle runs, or when the trap is built and either its cooldown is
            // over or a damage reward can be claimed. For example, battleTime 0, built, startCD 30
            // and no reward leaves it hidden.
            bool isShow = battleTime > 0 || (unionMeta.IsTrapBuilt && (startCD <= 0 || canReward));
            mGoGuildTrap.SetActive(isShow);
            if (isShow)
            {
                // The reward red point is added only while the trap is visible.
                mBtnGuildTrap.AddRedPoint(RedPointType.UnionTrapReward);
            }
            // Text and timer are reset first, so if none of the cases below applies the text stays
            // empty.
            mGARBEZOUnionTrapText.text = string.Empty;
            UIHelper.StopTiming(mGARBEZOUnionTrapText);
            // 军团陷阱 战斗剩余时间
            if (battleTime > 0)
            {
                // battleTime is remaining time, so the end is now plus that. When it runs out this
                // method runs again and picks the next state.
                long endTime = GameTime.Time + battleTime;
                UIHelper.StartTiming(mGARBEZOUnionTrapText, endTime, onEnd: ShowUnionTrapInfo);
             
            }
            // 配置可创建
            else if (startCD <= 0)
            {
                // With the cooldown over, the text shows the claimable string if a reward is
                // waiting, otherwise the can-open string.
                mGARBEZOUnionTrapText.text = LocalizationMgr.Get(canReward ? "Text_DateEvent_Pensionable" : "Text_Actv_Can_Open");
            }
            // CD 中 但是可以领取
            else if (canReward)
            {
                mGARBEZOUnionTrapText.text = LocalizationMgr.Get("Text_DateEvent_Pensionable");
            }
            // Fires the trap's new active state on every call, including when it didn't change.
            EventMgr.I.FireEvent(TEventType.RefreshUIGiftPack, LeftPartItemType.GuildTrapItem, mGoGuildTrap.activeSelf);
        }
        #endregion

        private void OnWonderBattleInfoChanged()
        {
            ShowExpdLogInfo();
        }
        private void OnKvkWonderVoteUnionIDsChanged(int kvkWonderCfgID)
        {
            ShowExpdLogInfo();
        }
        private void OnUpdateKvkWonderBattleInfo(int kvkWonderCfgID)
        {
            ShowExpdLogInfo();
        }
        private void ShowExpdLogInfo()                                                
        {
            var isShow = false;
            var expdMeta = G.Player.GetMeta<ExpdMeta>();
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            var unionID = unionMeta.UnionID;
            // The hint can show only in Shop or WordMap status (not ExpdMap), with a positive
            // season config, KvK season access and a union.
            var isShowWonderHint = (expdMeta.ExpdSeasonCfgID > 0) && expdMeta.CheckHasKvKSeasonAccess() &&
                (Data.status == UIMainStatus.Shop || Data.status == UIMainStatus.WordMap) && unionMeta.HaveUnion;
            if (isShowWonderHint)
            {
                // Any monument in the Opening state shows the button. Monuments with no info, or
                // in any other state than Opening or Voting, are passed over.
                foreach (var monumentID in expdMeta.EnumerateMonumentIDs)
                {
                    var info = expdMeta.GetKvkWonderBattleInfo(monumentID);
                    if (info != null)
                    {
                        // 如果有奇迹开启
                        if (info.monumentState == MonumentVoteState.Opening )
                        {
                            isShow = true;
                            break;
                        }
                        // 如果有奇迹投票中
                        else if (info.monumentState == MonumentVoteState.Voting)
                        {
                            // 没有获得 就展示
                            if (info.unionID > 0)
                            {
                                // 获得的不是自己工会 或者 已经投票 或者 没有权限 就不展示
                                if (info.unionID != unionID || info.voteUnionIDs.Contains(unionID) || !unionMeta.CheckHavePermission(GameCommon.Const.AlliancePermissionEnum.UnionAuthorityWonderRegister))
                                {
                                    continue;
                                }
                                isShow = true;
                                break;
                            }            
                            // 获得的不是自己工会 或者 已经投票 就不展示
                            if(!info.voteUnionIDs.Contains(unionID))
                            {
                                isShow = true;
                                break;
                            }    
                        }
                    }
                }
            }
            // The old and new active states are compared so a rebuild happens only on a
            // hidden-to-shown change; hiding the button does not rebuild the list here.
            var tmpOldActive = mBtnExpdLog.activeSelf;
            mBtnExpdLog.SetActive(isShow);
            var tmpActive = mBtnExpdLog.activeSelf;
            // Fires the button's new state on every call, whether or not it changed.
            EventMgr.I.FireEvent(TEventType.RefreshUIGiftPack, LeftPartItemType.MapScheduleItem, mBtnExpdLog.activeSelf);
            if(tmpActive && !tmpOldActive)
            {
                // 刷新大礼包顺序
                OnRefreshPackGiftUI();
            }
            
        }
    }
}
