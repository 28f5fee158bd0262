/*
 * Runs an activity window in which the player climbs a numbered route of levels, opens chapter
 * dialogues and claims rewards when set level thresholds are reached. OnShown stores the activity
 * instance id and config id, then resolves the content config id that nearly every later lookup
 * keys on, so it must run before any refresh or button handler. RefreshView builds the chapter
 * tabs, the horizontal reward strip and the level widget, then calls RefreshLevelView and
 * RefreshChapterView. The nested ChapterItem rows and RewardItem cells are bound by provider
 * callbacks from lists the window fills, and each widget then re-reads the player metas itself.
 * Events from the event manager trigger the narrowest matching partial refresh instead of a full
 * rebuild.
 */
using alteria;
using GameCommon;
using GameEvent;
using System;
using System.Collections.Generic;
using GARBEZO;
using UnityEngine.EventSystems;
using Logic;
using Random = System.Random;
using GameCommon.Cfg;
using GameCommon.Activity;
using GameCommon.Endow;
using GARBEZO.UI;
using JetBrains.Annotations;
using System.Linq;
using Sirenix.Utilities;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [Identifier(1781342737)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvHeroUpRoute.prefab", "Window")]
    public class UIActvHeroUpRoute : UIBase<UIActivityData>
    {
        /// <summary>
        /// One dialogue chapter row in the vertical loop scroll. A provider callback binds a
        /// content id to it, and the row re-reads config and player state on each refresh so that
        /// recycled rows always reflect the id they were last given.
        /// </summary>
        [UINodeDescribe(typeof(UIActvHeroUpRoute), "Root/Actv/Top/Dialogue/Scroll/Viewport/Content/Chapter")]
        private class ChapterItem : UIWidget
        {
            /// <summary>
            /// Key into CDialogueContentInfo. BindData sets it, and both RefreshView and the click
            /// handler read it.
            /// </summary>
            int mDialogueContentId;
            /// <summary>
            /// Cached from config by RefreshView. A value of zero or less means the chapter has no
            /// task gate. The unlock-event filter compares against it, so it only has meaning after
            /// a RefreshView has found the config.
            /// </summary>
            int mUnlockCondition;
            private GameObject mGoSelect;
            private GameObject mGoLock;
            private GameObject mGoBtnReward;
            private GARBEZOText mGARBEZOTextTxtTitle;
            private Image mImageImg;

            public ChapterItem()
            {
            }

            public ChapterItem(GameObject go)
            {
                base.GameObject = go;
            }

            public GameObject GoSelect => mGoSelect;
            public GameObject GoLock => mGoLock;
            public GameObject GoBtnReward => mGoBtnReward;
            public GARBEZOText GARBEZOTextTxtTitle => mGARBEZOTextTxtTitle;
            public Image ImageImg => mImageImg;
            
            /// <summary>
            /// Child lookups are relative to the row root. The click listener is attached to the
            /// row root itself, not to btn_Reward, so a tap anywhere on the row goes through
            /// OnBtnBtnRewardTrigger.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoSelect = mGo.FindByFullPath("Select");
                mGoLock = mGo.FindByFullPath("Lock");
                mGoBtnReward = mGo.FindByFullPath("btn_Reward");
                mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("Bg/txt_title");
                mImageImg = mGo.GetComponent<Image>("bg");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnBtnRewardTrigger, false);
            }
            
            protected override void OnLoad()
            {
                this.OnAutoLoad();
            }
            
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Both events lead to RefreshView. UnregisterEvent removes them together by
                // passing this row as the owner.
                EventMgr.I.RegisterEvent<int>(TEventType.FunctionUnlockTaskFinished, OnFunctionUnlockTaskFinished, this);
                EventMgr.I.RegisterEvent<int>(TEventType.GetPlotReward, OnGetPlotReward, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }
            
            /// <summary>
            /// Only the completion of this row's own gate task refreshes it; other rows ignore the
            /// event.
            /// </summary>
            void OnFunctionUnlockTaskFinished(int taskId)
            {
                if (mUnlockCondition != taskId) return;

                RefreshView();
            }
            
            /// <summary>
            /// Refreshes for any dialogue id, because a claim anywhere may change this row's reward
            /// marker and lock state.
            /// </summary>
            void OnGetPlotReward(int dialogueId)
            {
                RefreshView();
            }

            /// <summary>
            /// The select highlight shows when this row's id equals showSelectId. The window passes
            /// mHasRewardChapterId here, which is 0 when no chapter qualifies.
            /// </summary>
            public void BindData(int dialogueContentId, int showSelectId)
            {
                mDialogueContentId = dialogueContentId;
                mGoSelect.SetActive(showSelectId == mDialogueContentId);
                RefreshView();
            }

            /// <summary>
            /// When the config is missing, the method returns without touching any visuals, so the
            /// row keeps whatever it showed before.
            /// </summary>
            void RefreshView()
            {
                var dialogueContentCfg = CDialogueContentInfo.I(mDialogueContentId);
                if (dialogueContentCfg == null)
                {
                    return;
                }

                mUnlockCondition = dialogueContentCfg.UnlockCondition;
                // The reward marker shows while the guide meta reports the dialogue's reward as
                // not claimed. This call passes false as its second argument, while
                // RefreshChapterView passes true.
                var ifShowRewardFinger = !G.Player.GetMeta<GuideMeta>().CheckClaimReward(dialogueContentCfg.DialogueID, false);
                // A chapter is unlocked when it has no gate (zero or less) or when its gate task
                // is complete. The click handler and the window's chapter scan apply the same
                // test.
                var isUnlock = mUnlockCondition <= 0 || G.Player.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(mUnlockCondition);
                mGoBtnReward.SetActive(ifShowRewardFinger);
                mGoLock.SetActive(!isUnlock);
                mGARBEZOTextTxtTitle.text = dialogueContentCfg.Title;
                UIHelper.SetImageWithDisplayKey(mImageImg, dialogueContentCfg.DKDialogueImg, false);
            }
            
            /// <summary>
            /// Each outcome is logged under the same analytics key, with "error" for a missing
            /// config or dialogue, "fail" for a locked chapter and "success" just before the NPC
            /// dialogue opens at the chapter's DialogueID.
            /// </summary>
            void OnBtnBtnRewardTrigger(GameObject go, PointerEventData data)
            {
                var dialogueContentCfg = CDialogueContentInfo.I(mDialogueContentId);
                if (dialogueContentCfg == null)
                {
                    TgsHelper.Instance.TraceApplicationLog("hero_up_route_chapter", new Dictionary<string, string>
                    {
                        { "dialogueContentId", mDialogueContentId.ToString() },
                        { "show", "error" },
                    });
                    
                    return;
                }

                if (!(dialogueContentCfg.UnlockCondition <= 0 || G.Player.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(dialogueContentCfg.UnlockCondition)))
                {
                    // The tip is built from the gate task's Count field. The task config is read
                    // without a null check.
                    var functionTaskCfg = CFunctionUnlockTask.I(dialogueContentCfg.UnlockCondition);
                    UIHelper.PopTips(LocalizationMgr.Format("Text_HeroUpRoute_Dialogue_Unlock", functionTaskCfg.Count));
                    TgsHelper.Instance.TraceApplicationLog("hero_up_route_chapter", new Dictionary<string, string>
                    {
                        { "dialogueContentId", mDialogueContentId.ToString() },
                        { "show", "fail" },
                    });
                    return;
                }

                // Checks that the dialogue exists before opening it, so the dialogue window is
                // never given an unknown id. A warning is logged when the id is not found.
                if (CDialogue.I(dialogueContentCfg.DialogueID) == null)
                {
                    TgsHelper.Instance.TraceApplicationLog("hero_up_route_chapter", new Dictionary<string, string>
                    {
                        { "dialogueContentId", mDialogueContentId.ToString() },
                        { "show", "error" },
                    });
                    D.I?.WarnFormat("Can not find dialogue by ID {0}", dialogueContentCfg.DialogueID);
                    return;
                }

                TgsHelper.Instance.TraceApplicationLog("hero_up_route_chapter", new Dictionary<string, string>
                {
                    { "dialogueContentId", mDialogueContentId.ToString() },
                    { "show", "success" },
                });
                WndMgr.Show<UINpcDialogue>(new UINpcDialogueData
                {
                    firstDialogueCfgID = dialogueContentCfg.DialogueID
                });
            }
        }

        /// <summary>
        /// One cell of the horizontal progress-reward strip. Each cell covers the level band from
        /// the previous reward's FinishLevelNum up to its own, fills its slider in proportion to
        /// the player's position inside that band, and lets the player claim the reward or preview
        /// it.
        /// </summary>
        [UINodeDescribe(typeof(UIActvHeroUpRoute), "Root/Actv/RouteInfo/TopBox/Loop Horizontal Scroll Rect/Viewport/Content/Item")]
        private class RewardItem : UIWidget
        {
            /// <summary>
            /// Position in the reward group. Index 0 marks the first cell, which uses the "First"
            /// slider and label set and a baseline level of 0.
            /// </summary>
            int mIndex;
            long mActivityId;
            int mRewardId;
            private GameObject mGoFirst;
            private GameObject mGoFirstNotReached;
            private GameObject mGoCommon;
            private GameObject mGoFirstReached;
            private GameObject mGoNotReached;
            private GameObject mGoReached;
            private GameObject mGoEffect;
            private Slider mFirstSliderSlider;
            private Slider mSliderSlider;
            private ItemUnitView mItemUnitViewUIItemTemplate;
            private GARBEZOText mGARBEZOTextFirstNotReach;
            private GARBEZOText mGARBEZOTextFirstReach;
            private GARBEZOText mGARBEZOTextNotReach;
            private GARBEZOText mGARBEZOTextReach;
            private GameObject mBtnUIItemTemplate;

            public RewardItem()
            {
            }

            public RewardItem(GameObject go)
            {
                base.GameObject = go;
            }

            public GameObject GoFirst => mGoFirst;
            public GameObject GoFirstNotReached => mGoFirstNotReached;
            public GameObject GoCommon => mGoCommon;
            public GameObject GoFirstReached => mGoFirstReached;
            public GameObject GoNotReached => mGoNotReached;
            public GameObject GoReached => mGoReached;
            public GameObject GoEffect => mGoEffect;
            public Slider FirstSliderSlider => mFirstSliderSlider;
            public Slider SliderSlider => mSliderSlider;
            public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;
            public GARBEZOText GARBEZOTextFirstNotReach => mGARBEZOTextFirstNotReach;
            public GARBEZOText GARBEZOTextFirstReach => mGARBEZOTextFirstReach;
            public GARBEZOText GARBEZOTextNotReach => mGARBEZOTextNotReach;
            public GARBEZOText GARBEZOTextReach => mGARBEZOTextReach;
            public GameObject BtnUIItemTemplate => mBtnUIItemTemplate;
            
            /// <summary>
            /// Only the reward icon gets a click listener; the rest of the cell does not react to
            /// taps.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoFirst = mGo.FindByFullPath("Common/Value/First");
                mGoFirstNotReached = mGo.FindByFullPath("Common/Value/First/NotReached");
                mGoCommon = mGo.FindByFullPath("Common/Value/Common");
                mGoFirstReached = mGo.FindByFullPath("Common/Value/First/Reached");
                mGoNotReached = mGo.FindByFullPath("Common/Value/Common/NotReached");
                mGoReached = mGo.FindByFullPath("Common/Value/Common/Reached");
                mGoEffect = mGo.FindByFullPath("Reward/Effect");
                mFirstSliderSlider = mGo.GetComponent<Slider>("Common/SliderFirst/Slider");
                mSliderSlider = mGo.GetComponent<Slider>("Common/Slider/Slider");
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("Reward/UIItemTemplate");
                mGARBEZOTextFirstNotReach = mGo.GetComponent<GARBEZOText>("Common/Value/First/NotReached/Txt");
                mGARBEZOTextFirstReach = mGo.GetComponent<GARBEZOText>("Common/Value/First/Reached/Txt");
                mGARBEZOTextNotReach = mGo.GetComponent<GARBEZOText>("Common/Value/Common/NotReached/Txt");
                mGARBEZOTextReach = mGo.GetComponent<GARBEZOText>("Common/Value/Common/Reached/Txt");
                mBtnUIItemTemplate = mGo.FindByFullPath("Reward/UIItemTemplate");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnUIItemTemplate, OnBtnUIItemTemplateTrigger, false);
            }

            protected override void OnLoad()
            {
                this.OnAutoLoad();
            }

            /// <summary>
            /// Called again each time the loop scroll recycles the cell, so all three ids are
            /// overwritten before the refresh.
            /// </summary>
            public   void BindData(long activityId, int index, int rewardId)
            {
                mActivityId = activityId;
                mIndex = index;
                mRewardId = rewardId;
                RefreshView();
            }
            
            /// <summary>
            /// Computes the band start (lastLevel) and end (max), then sets the slider fill, the
            /// reached and not-reached labels, the claim effect and the icon.
            /// </summary>
            void RefreshView()
            {
                var isFirst = mIndex == 0;
                var lastLevel = 0;
                var actvMeta = G.Player.GetMeta<ActivityMeta>();
                var max = 0;
                // Cells after the first look up their predecessor's threshold. They do this by
                // resolving the same progress-reward group that the window used to fill
                // mRewardIds.
                if (mIndex > 0)
                {
                    var contentId = actvMeta.GetContentId(mActivityId);
                    var heroUpRoute = CActvHeroUpRoute.I(contentId);
                    var progressList = heroUpRoute?.ProgressRewardGroupID ?? 0;
                    if (!CProgressReward.Instance.Group2Ids.TryGetValue(progressList, out var list))
                    {
                        // When the group is missing, the method returns before any visuals are
                        // set.
                        return;
                    }

                    // mIndex - 1 stays inside the group because the provider limits indexes to
                    // mRewardIds, which was copied from this group.
                    var lastReward = CProgressReward.I(list.Vals[mIndex - 1]);
                    lastLevel = lastReward.FinishLevelNum;
                }
                
                var progressReward = CProgressReward.I(mRewardId);
                max = progressReward.FinishLevelNum;
                mSliderSlider.gameObject.SetActive(!isFirst);
                mFirstSliderSlider.gameObject.SetActive(isFirst);
                mGoFirst.SetActive(isFirst);
                var level = actvMeta.GetActivityData(mActivityId)?.heroUpRouteData?.routeLevel ?? 0;
                // Example: previous threshold 10, this threshold 20, level 15 gives
                // (15-10)/(20-10) = 0.5. Level 25 gives 1.5, which the Slider clamps to its
                // maximum. Any level at or below 10 gives 0.
                if (level <= lastLevel)
                {
                    mSliderSlider.value = 0;
                    mFirstSliderSlider.value = 0;
                }
                else
                {
                    mSliderSlider.value =  (level - lastLevel) * 1.0f / (max - lastLevel);
                    mFirstSliderSlider.value = (level - lastLevel) * 1.0f / (max - lastLevel);
                }

                var hasReceive = actvMeta.CheckSubActivityReceived(mActivityId, mRewardId);
                // A reward is reached when level ≥ max. The effect shows only when the reward is
                // reached but not yet received, which marks it as claimable.
                mGoFirstReached.SetActive(level >= max);
                mGoReached.SetActive(level >= max);
                mGoFirstNotReached.SetActive(level < max);
                mGoNotReached.SetActive(level < max);
                mGoEffect.SetActive(!hasReceive && !(level < max));
                // The first cell's labels are always set to "0", while the common labels show the
                // threshold.
                mGARBEZOTextFirstReach.text = "0";
                mGARBEZOTextFirstNotReach.text = "0";
                mGARBEZOTextReach.text = $"{max}";
                mGARBEZOTextNotReach.text = $"{max}";
                // The icon is filled from the reward's item config, then overlaid with the
                // received state.
                mItemUnitViewUIItemTemplate.Refresh(progressReward.RewardID);
                mItemUnitViewUIItemTemplate.SetReceived(hasReceive);
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
                base.UnregisterEvent();
            }
            
            /// <summary>
            /// Returns only when all three checks differ: activity id, reward id, and a non-zero
            /// sub id. So an event whose sub id is 0 or equals this reward refreshes the cell
            /// whatever its activity id is.
            /// </summary>
            void OnRefreshSubActivityUI(long activityId, int subActivityId)
            {
                if(activityId != mActivityId && subActivityId!= mRewardId && subActivityId != 0) return;
                
                RefreshView();
            }

            /// <summary>
            /// When the meta allows a claim, the claim request is sent and its error code is shown.
            /// Otherwise a bubble tip previews the reward contents, anchored to the icon with its
            /// arrow pointing down.
            /// </summary>
            void OnBtnUIItemTemplateTrigger(GameObject go, PointerEventData data)
            {
                var actvMeta = G.Player.GetMeta<ActivityMeta>();
                if (actvMeta.CheckCanReceiveActivityReward(mActivityId, mRewardId) ==
                    ErrCodeCommon.ErrCodeSuccess)
                {
                    var errCode = actvMeta.ReceiveActivityReward(mActivityId, mRewardId);
                    UIHelper.CheckErrorCode(errCode, true);
                    return;
                }
                
                var progressReward = CProgressReward.I(mRewardId);
                var rectTransform = ItemUnitViewUIItemTemplate.iconImage.transform as RectTransform;
                WndMgr.Show<UIBubbleTip>(new BubbleTipData
                {
                    title = "",
                    arrowDir = ArrowDir.Down,
                    rectTransform = rectTransform,
                    rewardID = progressReward.RewardID,
                });
            }
        }
        
        /// <summary>
        /// One entry per chapter tab. The mail tab data type is used only for its text.
        /// </summary>
        List<MailTabData> mMailTabDatas = new List<MailTabData>();
        /// <summary>
        /// Backs the horizontal reward strip; its count becomes the loop scroll's totalCount.
        /// </summary>
        List<int> mRewardIds = new List<int>();
        /// <summary>
        /// Backs the vertical chapter list; RefreshChapterView rebuilds it.
        /// </summary>
        List<int> mChapterIds = new List<int>();
        /// <summary>
        /// Preview rewards for the next level's first clear; it is the source for ProvideItemData.
        /// </summary>
        List<EndowItemData> mEndowItems = new List<EndowItemData>();
        /// <summary>
        /// Task ids whose completion should rebuild the chapter list. It holds the pack unlock
        /// tasks plus the chapter gate tasks that the scan in RefreshChapterView visits.
        /// </summary>
        HashSet<int> mTaskIdsSet = new HashSet<int>();
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;
        /// <summary>
        /// Id of the first unlocked chapter that still shows as unclaimed, or 0 if none. The
        /// chapter rows use it for their select highlight.
        /// </summary>
        private int mHasRewardChapterId;
        private int mTabIndex;
        /// <summary>
        /// Created in OnLoad. RefreshView shows it, and OnClickTab binds it to the chosen chapter.
        /// </summary>
        [NotNull] private UIHeroUpRouteLevel mUIHeroUpRouteLevel;

        protected GameObject mGoItem;
        protected GameObject mGoTime;
        protected GameObject mGoChapter;
        protected GameObject mGoBtnInfo;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIHeroUpRouteLevel;
        protected GameObject mGoScroll;
        protected GameObject mGoLevelInfo;
        protected GARBEZOText mGARBEZOTextLevelTxt;
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectLoopHorizontalScrollRect;
        protected GARBEZOText mGARBEZOTextLevelTitle;
        protected GARBEZOText mGARBEZOTextCost;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScroll;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOImage mGARBEZOImageHeroImg;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GARBEZOText mGARBEZOTextTime;
        protected TabGroupController mTabGroupControllerTabChapter;
        protected ScrollRect mScrollRectScroll;
        protected ChildGroupController mChildGroupControllerContent;
        protected GARBEZOText mGARBEZOTextActvDesc;
        protected GARBEZOImage mGARBEZOImageHeroIcon;
        protected GARBEZOText mGARBEZOTextHeroTxt;
        protected GARBEZOText mGARBEZOTextGiftDesc;
        protected GARBEZOImage mGARBEZOImageHeroShowIcon;
        protected GameObject mBtnBtnLeft;
        protected GameObject mBtnBtnRight;
        protected GameObject mBtnUIBtnBattle;
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnUIBtnGift;
        protected GameObject mBtnHeroBtn;
        protected GameObject mBtnReport;
        protected GameObject mBtnDrawGoto;

        /// <summary>
        /// Resolves every node by its full path under the window root. Each AddListener also
        /// returns the button object through its out parameter, so visibility can be toggled later.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoItem = base.GameObject.FindByFullPath("Root/Actv/RouteInfo/TopBox/Loop Horizontal Scroll Rect/Viewport/Content/Item");
            mGoTime = base.GameObject.FindByFullPath("Root/Actv/Top/Time");
            mGoChapter = base.GameObject.FindByFullPath("Root/Actv/Top/Dialogue/Scroll/Viewport/Content/Chapter");
            mGoBtnInfo = base.GameObject.FindByFullPath("Root/Actv/Top/btn_info");
            mGoUIBtnGift = base.GameObject.FindByFullPath("Root/Actv/Top/UIBtnGift");
            mGoUIHeroUpRouteLevel = base.GameObject.FindByFullPath("Root/Actv/RouteInfo/Route/Scroll/Viewport/Content/UIHeroUpRouteLevel");
            mGoScroll = base.GameObject.FindByFullPath("Root/Actv/RouteInfo/Route/Scroll");
            mGoLevelInfo = base.GameObject.FindByFullPath("Root/Actv/RouteInfo/LevelInfo");
            mGARBEZOTextLevelTxt = base.GameObject.GetComponent<GARBEZOText>("Root/Actv/RouteInfo/TopBox/Bg/Txt");
            mLoopHorizontalScrollRectLoopHorizontalScrollRect = base.GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Actv/RouteInfo/TopBox/Loop Horizontal Scroll Rect");
            mGARBEZOTextLevelTitle = base.GameObject.GetComponent<GARBEZOText>("Root/Actv/RouteInfo/LevelInfo/LevelTitle/Txt");
            mGARBEZOTextCost = base.GameObject.GetComponent<GARBEZOText>("Root/Actv/RouteInfo/LevelInfo/FirstBattle/UIBtnBattle/Cost/Time");
            mLoopVerticalScrollRectScroll = base.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Actv/Top/Dialogue/Scroll");
            mGARBEZOTextTxtTitle = base.GameObject.GetComponent<GARBEZOText>("Root/Actv/Top/txt_title");
            mGARBEZOImageHeroImg = base.GameObject.GetComponent<GARBEZOImage>("Root/HeroImg");
            mGARBEZOImageBG = base.GameObject.GetComponent<GARBEZOImage>("Root/BG");
            mGARBEZOTextTime = base.GameObject.GetComponent<GARBEZOText>("Root/Actv/Top/Time/txt");
            mTabGroupControllerTabChapter = base.GameObject.GetComponent<TabGroupController>("Root/Actv/RouteInfo/TabChapter");
            mScrollRectScroll = base.GameObject.GetComponent<ScrollRect>("Root/Actv/RouteInfo/Route/Scroll");
            mChildGroupControllerContent = base.GameObject.GetComponent<ChildGroupController>("Root/Actv/RouteInfo/LevelInfo/Reward/Content");
            mGARBEZOTextActvDesc = base.GameObject.GetComponent<GARBEZOText>("Root/Actv/Top/ActvDesc");
            mGARBEZOImageHeroIcon = base.GameObject.GetComponent<GARBEZOImage>("Root/Actv/RouteInfo/DrawGoto/Icon");
            mGARBEZOTextHeroTxt = base.GameObject.GetComponent<GARBEZOText>("Root/Actv/RouteInfo/DrawGoto/Txt");
            mGARBEZOTextGiftDesc = base.GameObject.GetComponent<GARBEZOText>("Root/Actv/Top/GiftDesc");
            mGARBEZOImageHeroShowIcon = base.GameObject.GetComponent<GARBEZOImage>("Root/Actv/Top/HeroBtn/Icon");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Actv/RouteInfo/BtnLeft", OnBtnBtnLeftTrigger, out mBtnBtnLeft);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Actv/RouteInfo/BtnRight", OnBtnBtnRightTrigger, out mBtnBtnRight);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Actv/RouteInfo/LevelInfo/FirstBattle/UIBtnBattle", OnBtnUIBtnBattleTrigger, out mBtnUIBtnBattle);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Actv/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Actv/Top/UIBtnGift", OnBtnUIBtnGiftTrigger, out mBtnUIBtnGift);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Actv/Top/HeroBtn", OnBtnHeroBtnTrigger, out mBtnHeroBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Actv/RouteInfo/Report", OnBtnReportTrigger, out mBtnReport);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Actv/RouteInfo/DrawGoto", OnBtnDrawGotoTrigger, out mBtnDrawGoto);
        }

        /// <summary>
        /// OnAutoLoad must run first, because every later call here uses the nodes it resolves. The
        /// tab controller gets a bind callback, a click callback and a gate check that grays out
        /// locked tabs.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mTabGroupControllerTabChapter.AddRefreshBarEvent<UIMailTab>(BindTabData);
            mTabGroupControllerTabChapter.AddAnyButtonClickEvent(OnClickTab);
            TabControllerHelper.AddAnyButtonCheckEvent(mTabGroupControllerTabChapter,ButtonStyle.Gray,ButtonCheck);
            mUIHeroUpRouteLevel = (UIHeroUpRouteLevel)WidgetContainer.AddSingle<UIHeroUpRouteLevel>(mGoUIHeroUpRouteLevel);
            // Each loop scroll pairs a widget type with its template node and its provider
            // callback. The created widgets go into WidgetContainer.
            LoopScrollFactory.Create<RewardItem>(mLoopHorizontalScrollRectLoopHorizontalScrollRect, mGoItem, ProvideRewardItemData, WidgetContainer);
            LoopScrollFactory.Create<ChapterItem>(mLoopVerticalScrollRectScroll, mGoChapter, ProvideChapterData, WidgetContainer);
            mChildGroupControllerContent.AddRefreshBarEvent<UIItemTemplate>(this.ProvideItemData);
         }

        /// <summary>
        /// The ids are re-read on every show, so reopening the window for another activity instance
        /// rebinds everything. The CActvOnline lookup is used without a null check.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;
            RefreshView();
        }

        /// <summary>
        /// Sets the shared header, then rebuilds the tabs, the reward strip, the hero icons, the
        /// level view and the chapter view, in that order. A missing chapter group or reward group
        /// returns early and skips everything that comes after it.
        /// </summary>
        void RefreshView()
        {
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle,mGARBEZOTextActvDesc, mGARBEZOTextTime,mGARBEZOImageHeroImg, goTime:mGoTime);
            var config = CActvHeroUpRoute.I(mContentID);
            if (!CChapterInfo.Instance.Group2Ids.TryGetValue(config.ChapterContent, out var group))
            {
                return;
            }

            // On a first open, the configured opening dialogue pops up, but only when its id is
            // positive.
            if (Data.FirstStatus)
            {
                if (config.OpenDialogueID > 0)
                {
                    WndMgr.Show<UINpcDialogue>(new UINpcDialogueData
                    {
                        firstDialogueCfgID = config.OpenDialogueID
                    });
                }
            }

            mGARBEZOTextGiftDesc.text = config.GiftDesc;
            mGARBEZOTextGiftDesc.gameObject.SetActive(!string.IsNullOrEmpty(config.GiftDesc));
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageBG, config.ActvBg, false);
            // Tab texts come from the chapter-info group keyed by ChapterContent. Their count sets
            // the number of tabs.
            mMailTabDatas.Clear();
            foreach (var id in group.Vals)
            {
                mMailTabDatas.Add(new MailTabData
                {
                    MailBoxText = CChapterInfo.I(id).Chapter,
                });
            }

            mTabGroupControllerTabChapter.RefreshChildCount(mMailTabDatas.Count, false);
            
            if (!CProgressReward.Instance.Group2Ids.TryGetValue(config.ProgressRewardGroupID, out var list))
            {
                return;
            }

            
            // The draw shortcut appears only when the config names a draw card target.
            mBtnDrawGoto.SetActive(CActvHeroUpRoute.I(mContentID)?.DrawCardGoto > 0);
            
            mRewardIds.Clear();
            mRewardIds.AddRange(list.Vals);
            // Setting totalCount before RefreshCells makes the visible cells rebind through
            // ProvideRewardItemData with the new list.
            mLoopHorizontalScrollRectLoopHorizontalScrollRect.totalCount = mRewardIds.Count;
            mLoopHorizontalScrollRectLoopHorizontalScrollRect.RefreshCells();
            
            mUIHeroUpRouteLevel.Show();
            // A missing hero or skin config falls back to an empty display key.
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageHeroIcon, CHero.I(config.HeroID)?.DKHeadIcon ?? "", false);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageHeroShowIcon, CHeroSkin.I(config.HeroPreviewID)?.DKHeadIcon ?? "", false);
            mGARBEZOTextHeroTxt.text = LocalizationMgr.Format("Text_HeroUpRoute_Draw_Goto", LocalizationMgr.Get(CHero.I(config.HeroID)?.Name ?? ""));
            RefreshLevelView();
            RefreshChapterView();
        }

        /// <summary>
        /// Reads the dialogue-content group that uses the same ChapterContent key as the tabs but
        /// comes from a different table. It fills mChapterIds and picks the highlighted chapter,
        /// then redraws the vertical list.
        /// </summary>
        void RefreshChapterView()
        {
            var config = CActvHeroUpRoute.I(mContentID);
            if (config == null)
            {
                return;
            }

            if (!CDialogueContentInfo.Instance.Group2Ids.TryGetValue(config.ChapterContent, out var group))
            {
                return;
            }

            mChapterIds.Clear();
            mHasRewardChapterId = 0;
            mChapterIds.AddRange(group.Vals);
            var guideMeta = G.Player.GetMeta<GuideMeta>();
            
            // The set is rebuilt from scratch, so tasks from a previous content config do not
            // linger.
            mTaskIdsSet.Clear();
            mTaskIdsSet.AddRange(config.UnlockPack);
            // Example: chapter A has no gate and is claimed, B's gate is complete and B is
            // unclaimed, C follows. The result is mHasRewardChapterId = B. The loop stops at B, so
            // C's gate is not added to mTaskIdsSet.
            foreach (var id in mChapterIds)
            {
                var chapterCfg = CDialogueContentInfo.I(id);
                if (chapterCfg == null)
                {
                    continue;
                }

                if (chapterCfg.UnlockCondition > 0)
                {
                    mTaskIdsSet.Add(chapterCfg.UnlockCondition);
                }

                var isUnlock = chapterCfg.UnlockCondition <= 0 || G.Player.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(chapterCfg.UnlockCondition);
                // Locked chapters are skipped, as are chapters for which CheckClaimReward(…, true)
                // returns true.
                if (!isUnlock || guideMeta.CheckClaimReward(chapterCfg.DialogueID, true))
                {
                    continue;
                }

                mHasRewardChapterId = id;
                break;
            }

            mLoopVerticalScrollRectScroll.totalCount = mChapterIds.Count;
            mLoopVerticalScrollRectScroll.RefreshCells();
        }

        /// <summary>
        /// Shows the current level, selects the matching chapter tab, toggles the gift button, and
        /// fills the next-level preview rewards and the remaining challenge count.
        /// </summary>
        void RefreshLevelView()
        {
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            var actv = actvMeta.GetActivityData(mActivityId);
            var level = actv?.heroUpRouteData?.routeLevel ?? 0;
            var challengeTime = actv?.heroUpRouteData?.challengeTime ?? 0;
            var maxLevel = ActivityHotfixUtils.GetMaxRouteLevel(mContentID);
            // The level shown is the next one, capped at the route maximum. Level 7 with max 30
            // shows 8; level 30 shows 30.
            var routeShowLevel = Math.Min(level + 1, maxLevel);
            mBtnHeroBtn.SetActive(true);
            mGoUIBtnGift.SetActive(actvMeta.HeroUpRouteCheckShowGiftButton(mActivityId));
            // Ten levels per tab, capped at the last tab. Level 25 with 3 tabs selects tab 2, and
            // so does level 35. With zero tabs the computed index is -1.
            mTabGroupControllerTabChapter.SwitchTab(Math.Min(level / 10, mMailTabDatas.Count - 1), true);
            mGARBEZOTextLevelTxt.text = LocalizationMgr.Format("Text_HeroUpRoute_Level", level);
            var checkMaxLevelFinish = actvMeta.CheckHeroUpMaxLevelFinish(mActivityId);
            mGoLevelInfo.SetActive(!checkMaxLevelFinish);
            // Once the maximum level is finished, the info panel is hidden and the preview and
            // cost stay as they were.
            if (checkMaxLevelFinish)
            {
                return;
            }
            
            mGARBEZOTextLevelTitle.text = LocalizationMgr.Format("Text_HeroUpRoute_Level_Info", routeShowLevel);
            var cfg = CActvHeroUpRoute.I(mContentID);
            if (cfg == null)
            {
                return;
            }

            // The level config id is derived from the route id and the level shown. A missing
            // level config leaves the preview list empty.
            var routeLevelCfgId = RouteUtils.GetRouteLevelCfgId(cfg.RouteID, routeShowLevel);
            
            mEndowItems.Clear();
            var routeLevelCfg = CRouteLevels.I(routeLevelCfgId);
            if (routeLevelCfg != null)
            {
                mEndowItems.AddRange(EndowHelper.GetPreviewEndowItems(routeLevelCfg.FirstReward, false));
            }
            
            mChildGroupControllerContent.RefreshChildCount(mEndowItems.Count);
            
            // Remaining attempts equal the configured ChallengeTime minus the attempts already
            // used, so 5 configured and 2 used shows 3.
            mGARBEZOTextCost.text = LocalizationMgr.Format("Text_Route_Battle_Time", cfg.ChallengeTime - challengeTime);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// Each event maps to the narrowest refresh: challenge-time changes and whole-activity
        /// updates go to the level view, unlocks and plot rewards go to the chapter view, and gift
        /// updates toggle only the gift button.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.OnActivityHeroUpRouteChangeTimeUpdate, OnActivityHeroUpRouteChangeTimeUpdate, this);
            EventMgr.I.RegisterEvent<int>(TEventType.FunctionUnlockTaskFinished, OnFunctionUnlockTaskFinished, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent<int>(TEventType.GetPlotReward, OnGetPlotReward, this);
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void BindTabData(int index, UIMailTab model)
        {
            model.Show(mMailTabDatas[index]);
        }

        /// <summary>
        /// Only the first index is checked. It returns false for an empty list or an index past the
        /// tabs, true for a chapter without an UnlockChapter task, and otherwise whether that task
        /// is complete. A tip appears only when tips is true and the chapter is locked.
        /// </summary>
        bool ButtonCheck(List<int> index, bool tips)
        {
            if (index == null || index.Count <= 0)
            {
               return false;
            }

            var idx = index[0];
            if (idx >= mMailTabDatas.Count)
            {
                return false;
            }
            
            var config = CActvHeroUpRoute.I(mContentID);
            if (!CChapterInfo.Instance.Group2Ids.TryGetValue(config.ChapterContent, out var group))
            {
                return false;
            }

            var chapterCfg = CChapterInfo.I(group.Vals[idx]);
            if (chapterCfg.UnlockChapter <= 0)
            {
                return true;
            }

            var isUnlock = G.Player.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(chapterCfg.UnlockChapter);
            if (tips && !isUnlock)
            {
                UIHelper.PopTips(UIHelper.GetTaskDesc(CFunctionUnlockTask.I(chapterCfg.UnlockChapter)));
            }
            
            return isUnlock;
        }
        
        /// <summary>
        /// Repeats the chapter gate so that a locked tab never binds the level widget. On success
        /// it passes the chapter id, the tab index and the content id to the widget.
        /// </summary>
        void OnClickTab(int index)
        {
            var config = CActvHeroUpRoute.I(mContentID);
            if (config == null)
            {
                return;
            }

            if (!CChapterInfo.Instance.Group2Ids.TryGetValue(config.ChapterContent, out var group))
            {
                return;
            }

            if (index < 0 || index >= group.Vals.Count)
            {
                return;
            }

            var id = group.Vals[index];
            var lockId = CChapterInfo.I(id).UnlockChapter;
            if (lockId > 0 && !G.Player.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(lockId))
            {
                return;
            }

            mTabIndex = index;
            mUIHeroUpRouteLevel.BindData(mActivityId, id, index, mContentID);
        }

        void ProvideChapterData(ChapterItem item, int index)
        {
            if (index < 0 || index >= mChapterIds.Count)
            {
                return;
            }

            // mHasRewardChapterId is passed so that each row decides its own highlight.
            item.BindData(mChapterIds[index], mHasRewardChapterId);
        }

        /// <summary>
        /// No bounds check is done here; the index stays in range because RefreshChildCount is
        /// always given mEndowItems.Count.
        /// </summary>
        void ProvideItemData(int index, UIItemTemplate model)
        {
            model.ItemUnitView.Refresh(mEndowItems[index]);
        }
        
        void ProvideRewardItemData(RewardItem item, int index)
        {
            if (index < 0 || index >= mRewardIds.Count)
            {
                return;
            }

            item.BindData(mActivityId, index, mRewardIds[index]);
        }

        /// <summary>
        /// Ignores updates for other activity instances.
        /// </summary>
        void OnActivityHeroUpRouteChangeTimeUpdate(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            RefreshLevelView();
        }

        /// <summary>
        /// Rebuilds the chapters only for tasks collected in mTaskIdsSet.
        /// </summary>
        void OnFunctionUnlockTaskFinished(int taskId)
        {
            if (!mTaskIdsSet.Contains(taskId))
            {
                return;
            }

            RefreshChapterView();
        }

        void OnGetPlotReward(int dialogueId)
        {
            RefreshChapterView();
        }
        
        /// <summary>
        /// Acts only when the updated gift is the activity's current gift. The activity data is
        /// read here without a null check.
        /// </summary>
        void OnRefreshPackGiftUI(long giftId)
        {
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            var actv = actvMeta.GetActivityData(mActivityId);
            var id = actv.heroUpRouteData?.giftId ?? 0;
            if (giftId != id)
            {
                return;
            }
            
            mGoUIBtnGift.SetActive(actvMeta.HeroUpRouteCheckShowGiftButton(mActivityId));
        }
        
        void OnRefreshSubActivityUI(long activityId, int subId)
        {
            // Unlike RewardItem, the window refreshes only on whole-activity updates, meaning sub
            // id 0 of its own activity.
            if(activityId != mActivityId || subId != 0) return;
            
            RefreshLevelView();
        }

        void OnBtnBtnLeftTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.SetScrollViewToTargetPosition(mScrollRectScroll, TargetScrollPos.LEFT);
        }

        void OnBtnBtnRightTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.SetScrollViewToTargetPosition(mScrollRectScroll, TargetScrollPos.RIGHT);
        }

        /// <summary>
        /// Checks whether the next level, level + 1, can be challenged. An unfinished gate shows
        /// that chapter's unlock task, any other error shows its code tip, and success opens troop
        /// setup for the route.
        /// </summary>
        void OnBtnUIBtnBattleTrigger(GameObject go, PointerEventData data)
        {
            var config = CActvHeroUpRoute.I(mContentID);
            if (config == null)
            {
                return;
            }

            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            var level = actvMeta.GetActivityData(mActivityId)?.heroUpRouteData?.routeLevel ?? 0;
            var errCode = actvMeta.CheckCanHeroUpRouteChallenge(mActivityId,level+1);
            
            if (errCode == ErrCode.ErrCodeTaskNotFinished)
            {
                // Example: level 19 gives 19 / 10 + 1 = 2, and level 9 gives 1. This index is one
                // higher than the tab index used in RefreshLevelView.
                var index = level / 10 + 1;
                var chapterId = ActivityHotfixUtils.GetChapterInfoId(config.ChapterContent, index);
                var functionTaskCfg = CFunctionUnlockTask.I(CChapterInfo.I(chapterId).UnlockChapter);
                UIHelper.PopTips(LocalizationMgr.Format("Text_HeroUpRoute_Unlock_Tips", UIHelper.GetTaskDesc(functionTaskCfg)));
                return;
            }
            
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errCode);
                return;
            }
            
            UIHelper.ShowHeroUpCreateTroopByRouteAndChallenge(mActivityId,config.RouteID);
        }

        void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        void OnBtnHeroBtnTrigger(GameObject go, PointerEventData data)
        {
            // Opens the skin preview for the configured preview skin. The content config is read
            // without a null check.
            WndMgr.Show<UIHeroSkinPreview>(new UIHeroSkinPreviewData
            {
                SkinID = CActvHeroUpRoute.I(mContentID).HeroPreviewID
            });
        }
        
        /// <summary>
        /// When the current gift exists and can be bought, the pack window opens. Otherwise
        /// giftIdForIndex picks an entry in UnlockPack, and the handler stops if that index is out
        /// of range or tells the player how to unlock that pack.
        /// </summary>
        void OnBtnUIBtnGiftTrigger(GameObject go, PointerEventData data)
        {
            var actvMeta = G.Player.GetMeta<ActivityMeta>();
            var actv = actvMeta.GetActivityData(mActivityId);
            if (actv == null)
            {
                return;
            }

            var giftId = actv.heroUpRouteData?.giftId ?? 0;
            if (giftId > 0 && G.Player.GetMeta<GiftMeta>().CheckCanBuyGift(giftId) == ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.ShowPackCommon(giftId);
                return;
            }
            
            var packIndex = actv.heroUpRouteData?.giftIdForIndex ?? 0;
            var config = CActvHeroUpRoute.I(mContentID);
            if (packIndex >= config.UnlockPack.Count)
            {
                return;
            }
            
            var packId = config.UnlockPack[packIndex];
            var isUnlock = G.Player.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(packId);
            if (!isUnlock)
            {
                var taskCfg = CFunctionUnlockTask.I(packId);
                UIHelper.PopTips(UIHelper.GetTaskDesc(taskCfg));
                return;
            }
        }

        void OnBtnReportTrigger(GameObject go, PointerEventData data)
        {
            // When the content config is missing, route id 0 is passed.
            var routeId = CActvHeroUpRoute.I(mContentID)?.RouteID ?? 0;
            UIHelper.ShowRouteReport(routeId, mActivityId);
        }

        void OnBtnDrawGotoTrigger(GameObject go, PointerEventData data)
        {
            // Records whether the player already owns the featured hero before opening the lottery
            // at the configured draw card id.
            var hasHero = G.Player.GetMeta<HeroMeta>().IsHaveHero(CActvHeroUpRoute.I(mContentID)?.HeroID ?? 0);
            TgsHelper.Instance.TraceApplicationLog("hero_up_route_lottery", new Dictionary<string, string>
            {
                { "activityId", mActivityId.ToString() },
                { "actvCfgId", mActivityCfgId.ToString() },
                { "hasHero", hasHero.ToString() },
            });
            WndMgr.Show<UIHeroLottery>(new UIHeroLotteryData()
            {
                selectedDrawCardID = CActvHeroUpRoute.I(mContentID)?.DrawCardGoto ?? 0
            });
        }
    }
}
