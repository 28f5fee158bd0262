/*
 * Hosts the activity hub: a tab list and, in the Pages area, the sub-window of the selected
 * activity tab. Each show first requests progress scores. ShowActivityInfos then applies the
 * group's title and frame images and rebuilds mActivityDatas through DealNormalData from a
 * calendar entry, running activities, announced previews and upcoming ark activities. It sorts the
 * list, picks the tab to select and tells the tab controller how many tabs there are. The
 * controller calls BindItemData to fill each UIActvMainSlotItem and OnClickActivityTab on
 * selection, which opens that activity's UI type under the pages transform. Level changes,
 * function unlocks and the activity refresh event all rerun the whole rebuild.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using Const = GameCommon.Const;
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
    /// <summary>
    /// The defaults open the ungrouped list with no preset selection. A nonzero groupId picks a
    /// group config for the title and frames, and with the Group open type it also filters the
    /// list.
    /// </summary>
    public class UIActvMainPanelData : UIData
    {
        public ActivityOpenType openType = ActivityOpenType.Normal;
        public int groupId = 0;
        public long selectedActivityId = 0;
    }

    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvMainPanel.prefab", "Window", UILabel.Activity)]
    [Identifier(0x43552608)]
    public class UIActvMainPanel : UIBase<UIActvMainPanelData>
    {
        private Transform mParent = null;
        /// <summary>
        /// Holds -1 after a rebuild when no tab matched the selection rules.
        /// </summary>
        private int mSelectTabIndex = 0;
        /// <summary>
        /// Rebuilt on every ShowActivityInfos. Tab indices from the controller index straight into
        /// it, so its order after Sort is the tab order.
        /// </summary>
        private List<UIActivityData> mActivityDatas = new();
        private UITopResourceActiveConfig mTopResourceActiveConfig = null;
        protected GameObject mGoPages;
        protected GameObject mGoTabItem;
        protected GameObject mGoTableMask;
        protected GARBEZOImage mImageReturnBtn;
        protected TabGroupController mTabGroupControllerContent;
        protected GARBEZOText mTextTitle;
        protected GARBEZOImage mImageTop;
        protected GARBEZOImage mImageBottom;
        protected GARBEZOImage mImageMask;
        protected GARBEZOScrollRect mScrollRectTab;
        protected GameObject mBtnReturn;
        public override bool IsInputDataRequired => false;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // This component may be absent, and OnClickActivityTab checks for null before using
            // it.
            mTopResourceActiveConfig = GetComponent<UITopResourceActiveConfig>();
            mTabGroupControllerContent.AddRefreshBarEvent<UIActvMainSlotItem>(BindItemData);
            mTabGroupControllerContent.AddAnyButtonClickEvent(OnClickActivityTab);
            // Parent transform under which ShowSub places the selected activity's sub-window.
            mParent = mGoPages.transform;
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Requested on every show, before the tab list is rebuilt.
            G.Player.GetMeta<ActivityMeta>().ReqGetActivityProgressScores();
            ShowActivityInfos();
            // The carousel mask starts hidden on each show, and the SetActivityMainTabMaskVisible
            // event can turn it on later.
            SetActivityMainTabMaskVisible(false);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // All four handlers are owned by this window, so UnregisterEvent removes them
            // together.
            EventMgr.I.RegisterEvent(TEventType.OnRefreshActivityUI, OnRefreshActivityUI, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
            EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, OnFunctionStateChange, this);
            EventMgr.I.RegisterEvent<bool>(TEventType.SetActivityMainTabMaskVisible, SetActivityMainTabMaskVisible, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        protected override void OnDestroyed()
        {

        }

        private void OnClickActivityTab(int index)
        {
            if (index < 0 || index >= mActivityDatas.Count)
            {
                return;
            }
            // The selection is stored in Data, so a later rebuild triggered by an event reselects
            // the same activity by ID.
            Data.selectedActivityId = mActivityDatas[index].ActivityId;
            // Per-role pref keyed by activity ID, 0 when never set; activity 5 reads key
            // "Activity_5". A positive value sets FirstStatus, and any nonzero value clears the
            // activity's red point after the sub-window opens.
            int hasShow = GamePlayerPrefs.GetIntByRole("Activity_" + Data.selectedActivityId.ToString(), 0);
            mActivityDatas[index].FirstStatus = hasShow > 0;
            // The sub-window receives the tab's own UIActivityData, including the FirstStatus just
            // set.
            ShowSub(mActivityDatas[index].ActivityUIType, mParent, mActivityDatas[index]);
            if (hasShow != 0)
            {
                G.Player.GetMeta<ActivityMeta>().ResetActivityRedPoint(Data.selectedActivityId, 0);
            }

            // 检查是否需要显示顶部资源栏
            if (mTopResourceActiveConfig != null)
            {
                // An activity without a config or without a TopResource list gets an empty array,
                // which is passed on like any other list.
                var topResIds = G.Player.GetMeta<ActivityMeta>().GetActivityCfg(mActivityDatas[index].ActivityId)?.TopResource ?? Array.Empty<int>();
                mTopResourceActiveConfig.SetResIDsAndTryShow(topResIds);
            }
        }

        private void ShowActivityInfos()
        {
            // With the activity function locked, the window closes before touching any view.
            if(!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(Const.FunctionType.Activity))
            {
                CloseSelf();
                return;
            }
            // The title and the four image keys start at defaults. A found group config always
            // sets the title and replaces each image only where its field is nonempty.
            mTextTitle.text = "Text_System_Name_2";
            string bgConfig1 = "DK_img_cm_bg_1";
            string bgConfig2 = "DK_img_cm_bg_2";
            string bgConfig3 = "DK_img_cm_anniu_return";
            string bgConfig4 = "DK_img_Activity_bg";
            var groupCfg = CActvGroup.I(Data.groupId);
            if (groupCfg != null)
            {
                mTextTitle.text = groupCfg.MainEntranceName;
                if (!string.IsNullOrEmpty(groupCfg.TopFrame))
                {
                    bgConfig1 = groupCfg.TopFrame;
                }
                if (!string.IsNullOrEmpty(groupCfg.BottomFrame))
                {
                    bgConfig2 = groupCfg.BottomFrame;
                }
                if (!string.IsNullOrEmpty(groupCfg.ExitBtn))
                {
                    bgConfig3 = groupCfg.ExitBtn;
                }

                if (!string.IsNullOrEmpty(groupCfg.BgMask))
                {
                    bgConfig4 = groupCfg.BgMask;
                }
            }
            
            UIHelper.SetImageWithDisplayKey(mImageTop, bgConfig1);
            UIHelper.SetImageWithDisplayKey(mImageBottom, bgConfig2);
            UIHelper.SetImageWithDisplayKey(mImageReturnBtn, bgConfig3);
            UIHelper.SetImageWithDisplayKey(mImageMask, bgConfig4);

            // Any other open type leaves mActivityDatas as the previous build left it.
            switch (Data.openType)
            {
                case ActivityOpenType.Normal:
                    DealNormalData();
                    break;
                case ActivityOpenType.Group:
                    DealNormalData(true);
                    break;
                default:
                    break;
            }

            if (mActivityDatas.Count <= 0)
            {
                CloseSelf();
            }

            {
                // The order comes from UIActivityData's own comparison.
                mActivityDatas.Sort();
                mSelectTabIndex = -1;
                // With no preset selection, the first tab after sorting whose red point can show
                // is chosen. Otherwise the tab holding the preset activity ID is chosen.
                if(Data.selectedActivityId == 0)
                {
                    var activityMeta = Logic.G.Player.GetMeta<ActivityMeta>();
                    int i = 0;
                    foreach (var activityData in mActivityDatas)
                    {
                        if (activityMeta.CheckCanShowRedPoint(activityData.ActivityId))
                        {
                            mSelectTabIndex = i;
                            Data.selectedActivityId = activityData.ActivityId;
                            break;
                        }
                        i++;
                    }
                }
                else
                {
                    int i = 0;
                    foreach (var activityData in mActivityDatas)
                    {
                        if(activityData.ActivityId == Data.selectedActivityId)
                        {
                            mSelectTabIndex = i;
                            break;
                        }
                        i++;
                    }
                }
                // The child count is set before SwitchTab so the index refers to the new tab list;
                // when nothing matched, -1 is passed.
                mTabGroupControllerContent.RefreshChildCount(mActivityDatas.Count);
                mTabGroupControllerContent.SwitchTab(mSelectTabIndex);
                // Scrolling to the selection happens only when there are two or more tabs.
                if (mActivityDatas.Count > 1)
                {
                    UIHelper.SetScrollViewToTargetPosition(mScrollRectTab, mSelectTabIndex);
                }
            }
        }

        private void DealNormalData(bool filterGroup = false)
        {
            mActivityDatas.Clear();
            // The calendar entry uses ID -1 and priority 1000. In the Group view it appears only
            // when the group config has Calendar set.
            if (!filterGroup || (GameCommon.Cfg.CActvGroup.I(Data.groupId) is { Calendar: true }))
            {
                mActivityDatas.Add(new UIActivityData(){ActivityId = -1, ActivityUIType = typeof(UIActvCalendar), Priority = 1000, CfgId = 0});
            }

            var activityMeta = Logic.G.Player.GetMeta<ActivityMeta>();
            HashSet<long> set = new HashSet<long>();
            var nowTime = GameCommon.GameTime.Time;
            // 活动信息
            foreach (var activityInfo in activityMeta.EnumerateActivityInfos(true))
            {
                // A running activity is skipped when it has no config, when the group check
                // rejects it, or when no UI type maps to it.
                var actCfg = activityMeta.GetActivityCfg(activityInfo.activityId);
                if (actCfg == null || CheckGroupContinue(filterGroup, activityInfo.RealGroupID))
                {
                    continue;
                }
                var uiType = activityMeta.GetActivityUIType(activityInfo.activityId, true);
                if (uiType == null)
                {
                    continue;
                }
                
                // Kept IDs are recorded so the preview and ark loops below add no second tab for
                // an activity already running.
                set.Add(activityInfo.activityId);

                var activityData = new UIActivityData()
                {
                    ActivityId = activityInfo.activityId,
                    ActivityUIType = uiType,
                    Priority = actCfg.Priority,
                    CfgId = actCfg.ID
                };
                
                // The tab state is derived from the instance's start and end times.
                activityData.SetUIActivityState(activityInfo.startTime, activityInfo.endTime);
                
                mActivityDatas.Add(activityData);
            }
            
            Type previewType = typeof(UIActvPreview);
            // 活动预告信息
            foreach (var preview in activityMeta.EnumeratePreviewActivityInfos())
            {
                // The preview value serves as both the activity ID and the config ID.
                int actCfgId = (int)preview;
                var actCfg = CActvOnline.I((int)preview);
                if (actCfg == null || set.Contains(preview) || CheckGroupContinue(filterGroup, actCfg.GroupId))
                {
                    continue;
                }

                mActivityDatas.Add(new UIActivityData()
                {
                    ActivityId = preview,
                    ActivityUIType = previewType,
                    Priority = actCfg.Priority,
                    CfgId = actCfgId,
                    mUIState = UIActivityState.NotStart
                });
            }
            
            // 方舟活动展示信息
            foreach (var arkInfo in activityMeta.EnumerateArkActivityInfos())
            {
                // 在活动预览时间内，要显示活动预告
                if(nowTime > arkInfo.startTime)
                {
                    // Ark activities that have already started are left out here; only the
                    // announcement window before the start is handled below.
                    continue;
                }

                var arkCfgId = arkInfo.activityId;
                var cfgId = arkInfo.cfgID;
                var arkCfg = CActvOnline.I(cfgId);
                if(arkCfg == null || arkCfg.PreviewTime == 0)
                {
                    continue;
                }
                
                // The announcement window opens PreviewTime before the start. With startTime 10000
                // and PreviewTime 3600 the window opens at 6400, so the tab shows from 6400 up to
                // 10000 inclusive. A PreviewTime of 0 was already skipped above.
                var previewTime = arkInfo.startTime - arkCfg.PreviewTime;
                if(nowTime < previewTime)
                {
                    continue;
                }

                // Skipped when a running activity with the same ID is already listed or when the
                // group check rejects it.
                if (set.Contains(arkCfgId) || CheckGroupContinue(filterGroup, arkInfo.RealGroupID))
                {
                    continue;
                }
                // Ark previews use the same preview UI as announced activities, with
                // PreviewEndTime carrying the start time.
                mActivityDatas.Add(new UIActivityData()
                {
                    ActivityId = arkCfgId,
                    ActivityUIType = previewType,
                    Priority = arkCfg.Priority,
                    CfgId = cfgId,
                    PreviewEndTime = arkInfo.startTime
                });
            }
        }

        /// <param name="groupId">配置中的group id</param>
        /// <returns>Contiue返回true</returns>
        private bool CheckGroupContinue(bool filterGroup, int groupId)
        {
            // Returns true when the caller should skip the entry. The Group view keeps only
            // entries whose group has a config and equals Data.groupId. The normal view skips any
            // entry whose group has a config, so grouped activities appear only in their own group
            // view.
            var groupCfg = CActvGroup.I(groupId);

            if (filterGroup)
            {
                // 自己group的话
                if (groupCfg == null || groupId != Data.groupId)
                {
                    return true;
                }
            }
            else if (CActvGroup.I(groupId) != null)
            {
                return true;
            }
            return false;
        }

        private void OnPlayerLevelChanged(int oldLevel, int level)
        {
            ShowActivityInfos();
        }

        private void OnFunctionStateChange(int functionID, bool unlock)
        {
            // Unlocking any function triggers a rebuild; locks are ignored.
            if (!unlock)
            {
                return;
            }
            ShowActivityInfos();
        }

        private void OnRefreshActivityUI()
        {
            ShowActivityInfos();
        }

        /// <summary>
        /// 设置签到轮播图黑幕表现
        /// </summary>
        private void SetActivityMainTabMaskVisible(bool visible)
        {
            mGoTableMask.SetActive(visible);
        }
        
        private void BindItemData(int index, UIActvMainSlotItem slot)
        {
            // An index outside the current list leaves the slot unbound.
            if (index >= mActivityDatas.Count || index < 0)
            {
                return;
            }

            slot.BindData(mActivityDatas[index]);
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoPages = GameObject.FindByFullPath("Panel/Pages");
            mGoTabItem = GameObject.FindByFullPath("Panel/TitleList/View/TabItem");
            mGoTableMask = GameObject.FindByFullPath("Panel/TableMask");
            mImageReturnBtn = GameObject.GetComponent<GARBEZOImage>("Panel/Bottom/ReturnBtn");
            mTabGroupControllerContent = GameObject.GetComponent<TabGroupController>("Panel/TitleList/View/Content");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Panel/Top/TxtTitle");
            mImageTop = GameObject.GetComponent<GARBEZOImage>("Panel/Top");
            mImageBottom = GameObject.GetComponent<GARBEZOImage>("Panel/Bottom");
            mImageMask = GameObject.GetComponent<GARBEZOImage>("Panel/Mask");
            mScrollRectTab = GameObject.GetComponent<GARBEZOScrollRect>("Panel/TitleList");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Panel/Bottom/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
        }
    }
    
    /// <summary>
    /// Tab button for one activity. The on and off states share the same icon and name but each
    /// gets its own background, and the button carries a red point bound to the activity ID.
    /// </summary>
    [UINodeDescribe(typeof(UIActvMainPanel), "Panel/TitleList/View/TabItem")]
    public class UIActvMainSlotItem : UIWidget
    {
        private UIActivityData mData;
        private Image mImageOffIcon;
        private GARBEZOText mGARBEZOOffText;
        private Image mImageOnIcon;
        private GARBEZOText mGARBEZOOnText;
        private Image mImageBgOff;
        private Image mImageBgOn;

        public UIActvMainSlotItem()
        {
        }

        public UIActvMainSlotItem(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void BindData(UIActivityData data)
        {
            mData = data;
            string forbidStrConfig = "DK_img_gift_btn_1";
            string selectStrConfig = "DK_img_gift_btn_2";
            var activityId = mData.ActivityId;
            // -1 is the calendar entry built in DealNormalData; it has no activity config and uses
            // fixed keys.
            if (activityId == -1)
            {
                UIHelper.SetImageWithDisplayKey(mImageOnIcon, "DK_icon_actv_calendar");
                UIHelper.SetImageWithDisplayKey(mImageOffIcon, "DK_icon_actv_calendar");
                mGARBEZOOffText.text = "Text_Actv_Calendar_name";
                mGARBEZOOnText.text = "Text_Actv_Calendar_name";
            }
            else if (CActvOnline.I(mData.CfgId) is { } actCfg )
            {
                UIHelper.SetImageWithDisplayKey(mImageOnIcon, actCfg.ActvIcon);
                UIHelper.SetImageWithDisplayKey(mImageOffIcon, actCfg.ActvIcon);
                mGARBEZOOffText.text = actCfg.ActvName;
                mGARBEZOOnText.text = actCfg.ActvName;
                var groupId = actCfg.GroupId;
                // When the player has data for this activity, the running instance's RealGroupID
                // overrides the config's GroupId.
                if (G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId) is { } actData)
                {
                    groupId = actData.RealGroupID;
                }
                // The group's LightTab ends up on the On background and DarkTab on the Off
                // background; empty fields keep the defaults.
                if(CActvGroup.I(groupId) is { } groupCfg ) {
                    if (!string.IsNullOrEmpty(groupCfg.LightTab))
                    {
                        forbidStrConfig = groupCfg.LightTab;
                    }

                    if (!string.IsNullOrEmpty(groupCfg.DarkTab))
                    {
                        selectStrConfig = groupCfg.DarkTab;
                    }
                }
            }

            // These lines run for every entry, so a CfgId with no config still gets the default
            // backgrounds but keeps whatever icon and text it had.
            UIHelper.SetImageWithDisplayKey(mImageBgOn, forbidStrConfig);
            UIHelper.SetImageWithDisplayKey(mImageBgOff, selectStrConfig);
            // The calendar tab's red point is registered under -1 as well.
            mGo.AddRedPoint(RedPointType.Activity, activityId, redPointMode: RedPointMode.Point);
        }

        //Node [Panel/TitleList/View/TabItem] Generating Code
        private void OnAutoLoad()
        {
            mImageOffIcon = mGo.GetComponent<Image>("Off/icon");
            mGARBEZOOffText = mGo.GetComponent<GARBEZOText>("Off/Text");
            mImageOnIcon = mGo.GetComponent<Image>("On/icon");
            mGARBEZOOnText = mGo.GetComponent<GARBEZOText>("On/Text");
            mImageBgOff = mGo.GetComponent<Image>("Off/bg");
            mImageBgOn = mGo.GetComponent<Image>("On/bg");
        }
        //Node [Panel/TitleList/View/TabItem] Generating End
    }
}
