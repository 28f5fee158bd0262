/*
 * A window that lists date-memory activities in a scroll view, shows the memory nodes of the
 * selected activity, and shows the chosen memory's details. From there the player can claim a
 * memory or draw once or ten times. On each show, RefreshUI builds the ordered activity ID list
 * and picks a default activity. RefreshActivity then reuses or grows the memory node pool and
 * picks the activity's current memory, and RefreshMemoryNodeSelected, RefreshMemory and
 * RefreshCostInfo redraw the selection, details and draw costs. The shared state is mCurActivityID
 * and mCurMemoryID, which are changed by scroll selection, cell or node clicks and game events;
 * each event refreshes only the parts tied to the ID it carries. The nested UIDateActivity draws
 * one scroll cell and reports taps back through a callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.DateMemory;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace UI
{
    [Identifier(0x52C06697)]
    [UIDescribe("Assets/Res/UI/Prefab/Memory/UIDateEvent.prefab", "Window", UILabel.FusionBlur)]
    public class UIDateEvent : UIBase
    {
        /// <summary>
        /// Activity config IDs in display order; scroll index i maps to mActivities[i]. They are
        /// stored as long and cast back to int on every read.
        /// </summary>
        private List<long> mActivities = new List<long>();
        /// <summary>
        /// A node pool that only grows, up to the largest memory count seen, and is reused across
        /// activities. Surplus nodes are hidden, and nodes are released only in OnDestroyed.
        /// </summary>
        private List<UIDateMemoryNode> mDateMemoryNodes = new List<UIDateMemoryNode>();
        /// <summary>
        /// Kept parallel to mDateMemoryNodes: slot 0 holds null because the first node has no arrow
        /// before it, so mArrows[i] always pairs with node i.
        /// </summary>
        private List<GameObject> mArrows = new List<GameObject>();
        
        private int mCurActivityID;
        /// <summary>
        /// Starts as the activity's current memory but can point at any memory of the activity
        /// after a node click. RefreshMemory and the draw and claim buttons act on it.
        /// </summary>
        private int mCurMemoryID;

        protected GameObject mGoListDateActivity;
        protected GameObject mGoBtnDraw;
        protected GameObject mGoScoreBar;
        protected GameObject mGoUIDateActivityTemplate;
        protected GameObject mGoDateMemoryNodeArrow;
        protected GameObject mGoUIDateMemoryNode;
        protected GameObject mGoTextLocked;
        protected GameObject mGoTextDrawOneFree;
        protected GameObject mGoDraw1Cost;
        protected GameObject mGoAllDone;
        protected GameObject mGoGot;
        protected GARBEZOText mTextTitle;
        protected FancySelectScrollView mFancyScrollActivity;
        protected GARBEZOImage mImageMemoryImage;
        protected HorizontalLayoutGroup mHGroupMemoryList;
        protected GARBEZOText mTextCountdown;
        protected GARBEZOText mTextMemoryTitle;
        protected GARBEZOText mTextMemoryDesc;
        protected Slider mSliderScore;
        protected GARBEZOText mTextScore;
        protected GARBEZOText mTextFreeCountdown;
        protected GARBEZOText mTextDraw1CostItemNum;
        protected GARBEZOText mTextDraw10CostItemNum;
        protected GARBEZOText mTextProperty;
        protected GameObject mBtnBack;
        protected GameObject mBtnLeft;
        protected GameObject mBtnRight;
        protected GameObject mBtnPreview;
        protected GameObject mBtnPack;
        protected GameObject mBtnProbability;
        protected GameObject mBtnGet;
        protected GameObject mBtnDraw1;
        protected GameObject mBtnDraw10;
        protected GameObject mBtnInfo;
        
        /// <summary>
        /// OnAutoLoad must run first because the scroll helper and the SetActive calls use the
        /// fields it fills. The two templates stay hidden, and visible copies are instantiated from
        /// them under the same parent.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            FancySelectScrollHelper.Create<UIDateActivity>(mFancyScrollActivity, mGoUIDateActivityTemplate,
                OnProvideDateActivity, OnDateActivityIdxSelected);
            mGoUIDateMemoryNode.SetActive(false);
            mGoDateMemoryNodeArrow.SetActive(false);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshUI();
        }

        /// <summary>
        /// Stops both countdown timers so they do not keep rewriting text while hidden. RefreshUI
        /// starts them again on the next show.
        /// </summary>
        protected override void OnHidden()
        {
            UIHelper.StopTiming(mTextFreeCountdown);
            UIHelper.StopTiming(mTextCountdown);
            
            base.OnHidden();
        }

        /// <summary>
        /// Each node's callback is removed before the node is destroyed. The null check skips arrow
        /// slot 0, which never held an object.
        /// </summary>
        protected override void OnDestroyed()
        {
            foreach (var node in mDateMemoryNodes)
            {
                node.OnMemorySelected -= OnMemorySwitched;
                node.Destroy();
            }
            mDateMemoryNodes.Clear();
            foreach (var arrow in mArrows)
            {
                if (arrow != null)
                {
                    UnityEngine.Object.Destroy(arrow);
                }
            }
            mArrows.Clear();
            
            base.OnDestroyed();
        }

        /// <summary>
        /// Every handler is registered with this as owner, which lets UnregisterEvent drop them all
        /// with a single call.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.RefreshDateMemoryActivityState,
                                               OnRefreshDateMemoryActivityState, this);
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.DateMemoryScoreChanged,
                                                         OnDateMemoryScoreChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int,int>(GameEvent.TEventType.NewDateMemoryClaimed,
                                                          OnNewDateMemoryClaimed,this);
            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged,
                                                                  OnResChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.DateMemoryActivityScoreChanged,
                                                         OnDateMemoryActivityScoreChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.DateMemoryActivityFreeCountChanged,
                                                         OnDateMemoryActivityFreeCountChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<UIItemReceiveData>(GameEvent.TEventType.ItemReceiveCollected,
                                                                  OnItemReceiveCollected, this);
        }

        private void OnRefreshDateMemoryActivityState()
        {
            RefreshUI();
        }

        /// <summary>
        /// Claiming in the shown activity can move that activity's current memory forward, so the
        /// ID is re-read and the node highlight moves with it. For other activities, only the
        /// detail panel is redrawn, and only when it shows the claimed memory.
        /// </summary>
        void OnNewDateMemoryClaimed(int memoryID, int activityID)
        {
            if(mCurActivityID == activityID)
            {
                var dateMetaData = G.Player.GetMeta<DateMemoryMeta>();
                mCurMemoryID = dateMetaData.GetCurrentMemory(activityID);
                RefreshMemoryNodeSelected();
                RefreshMemory();
            }
            else if (memoryID == mCurMemoryID)
            {
                RefreshMemory();
            }
        }

        void OnDateMemoryActivityFreeCountChanged(int activityID, int freeCount)
        {
            if(mCurActivityID == activityID)
            {
                RefreshCostInfo();
            }
        }

        /// <summary>
        /// Ignores receipts from any other source. With a transition it flies resource 1021;
        /// otherwise it flies 1019 toward the score slider's world position. Both use
        /// data.chipCount.
        /// </summary>
        void OnItemReceiveCollected(UIItemReceiveData data)
        {
            if(data.source != UIItemReceiveData.Source.DateMemory)
                return;
            if (data.hasTransition)
            {
                UIResourceFly.Fly(1021, data.chipCount);
            }
            else
            {
                UIResourceFly.Fly(1019, data.chipCount, null,
                                  new UIResourceFly.FlyPositionData
                                  {
                                      pos = mSliderScore.transform.position
                                  });
            }
        }

        void OnDateMemoryActivityScoreChanged(int activity, int score)
        {
            if (mCurActivityID == activity)
            {
                RefreshMemory();
            }
        }

        /// <summary>
        /// Only resource 1022 matters here, the same resource whose amount RefreshCostInfo colours
        /// and TryDate checks.
        /// </summary>
        void OnResChanged(int resID, long value, string reason)
        {
            if (resID == 1022)
            {
                RefreshCostInfo();
            }
        }

        void OnDateMemoryScoreChanged(int memoryID, int newScore)
        {
            if (mCurMemoryID == memoryID)
            {
                RefreshMemory();
            }
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Rebuilds everything from the DateMemoryMeta. The activities are copied into a new list
        /// so that sorting does not reorder the meta's own collection. With no activities the
        /// window closes itself.
        /// </summary>
        void RefreshUI()
        {
            mActivities.Clear();
            var dateMetaData = G.Player.GetMeta<DateMemoryMeta>();
            List<alteria.DateMemoryActivityItem> activities =
                new List<alteria.DateMemoryActivityItem>(dateMetaData.GetDateMemoryActivities());

            if (activities.Count == 0)
            {
                CloseSelf();
                return;
            }

            // Display order puts the later startTime first and breaks ties by the larger cfgId.
            // For example, starts 200, 100, 200 with IDs 5, 7, 9 give the order 9, 5, 7.
            activities.Sort((a, b) =>
            {
                if (a.startTime != b.startTime)
                {
                    return b.startTime.CompareTo(a.startTime);
                }

                return b.cfgId.CompareTo(a.cfgId);
            });
            activities.ForEach(activity => { mActivities.Add(activity.cfgId); });
            mFancyScrollActivity.RefreshChildCount(mActivities.Count);
            // With a single activity, both wrap-around arrows would land on the same cell, so they
            // are hidden.
            mBtnLeft.gameObject.SetActive(mActivities.Count > 1);
            mBtnRight.gameObject.SetActive(mActivities.Count > 1);
            //选中回忆数最多的事件
            activities.Sort(SelectCompare);
            mCurActivityID = activities[0].cfgId;
            mFancyScrollActivity.Select(mActivities.IndexOf(mCurActivityID));
            RefreshActivity();
        }

        /// <summary>
        /// Ranks activities that have any free draw left first, then those with any claimable
        /// memory, then by display order. Only the "more than zero" flags count, so 3 free draws
        /// and 1 free draw tie. For example, A with no free draw but a claimable memory ranks after
        /// B with a free draw.
        /// </summary>
        private int SelectCompare(alteria.DateMemoryActivityItem a, alteria.DateMemoryActivityItem b)
        {
            var dateMetaData = G.Player.GetMeta<DateMemoryMeta>();
            int freeA = dateMetaData.GetFreeDateLeftTimes(a.cfgId) > 0 ? 1 : 0;
            int freeB = dateMetaData.GetFreeDateLeftTimes(b.cfgId) > 0 ? 1 : 0;
            if (freeA != freeB)
            {
                return freeB.CompareTo(freeA);
            }

            int claimA = dateMetaData.GetCanClaimMemoryCount(a.cfgId) > 0 ? 1 : 0;
            int claimB = dateMetaData.GetCanClaimMemoryCount(b.cfgId) > 0 ? 1 : 0;
            if (claimA != claimB)
            {
                return claimB.CompareTo(claimA);
            }

            if (a.startTime != b.startTime)
            {
                return b.startTime.CompareTo(a.startTime);
            }

            return b.cfgId.CompareTo(a.cfgId);
        }

        /// <summary>
        /// Fills the scroll cell at display index idx and gives it OnDateActivityIDSelected, so
        /// tapping the cell selects by ID.
        /// </summary>
        private void OnProvideDateActivity(UIDateActivity dateActivity, int idx)
        {
            dateActivity.RefreshUI((int) mActivities[idx], OnDateActivityIDSelected);
        }

        /// <summary>
        /// Scroll-selection path. Returning early when the ID is already current means landing on
        /// the activity already shown does not rebuild its nodes a second time.
        /// </summary>
        void OnDateActivityIdxSelected(int idx)
        {
            int selectActivityID = (int)mActivities[idx];
            if (mCurActivityID == selectActivityID)
            {
                return;
            }

            mCurActivityID = selectActivityID;
            RefreshActivity();
        }

        /// <summary>
        /// Cell-tap path: sets the ID first, then scrolls to its index, then rebuilds. Any
        /// selection callback that follows sees an equal ID.
        /// </summary>
        void OnDateActivityIDSelected(int activityID)
        {
            mCurActivityID = activityID;
            mFancyScrollActivity.Select(mActivities.IndexOf(mCurActivityID));
            RefreshActivity();
        }

        /// <summary>
        /// The old countdown is stopped before anything else so a previous activity's timer cannot
        /// overwrite the text. If the config is missing, the method returns and leaves the previous
        /// nodes and mCurMemoryID in place.
        /// </summary>
        void RefreshActivity()
        {
            UIHelper.StopTiming(mTextCountdown);
            
            CDateEventCfg cfg = CDateEvent.I(mCurActivityID);
            if (null == cfg)
            {
                return;
            }

            var dateMetaData = G.Player.GetMeta<DateMemoryMeta>();
            mCurMemoryID = dateMetaData.GetCurrentMemory(mCurActivityID);
            
            mTextTitle.text = cfg.Name;
            var endTime = dateMetaData.GetActivityEndTime(mCurActivityID);
            // A countdown is shown only for a positive end time. The text is formatted once from
            // endTime minus GameTime.Time, and StartTiming then reformats it with the same key on
            // every tick through the lambda.
            if (endTime > 0)
            {
                long leftTime = endTime - GameTime.Time;
                mTextCountdown.text =
                    LocalizationMgr.Format("Text_Guild_Trap_State_3",
                                           UIHelper.GetFormatTime(leftTime, true, true, true));
                
                UIHelper.StartTiming(mTextCountdown, endTime, null, "", true, null, 
                                     (lt)=>LocalizationMgr.Format("Text_Guild_Trap_State_3", UIHelper.GetFormatTime(lt, true, true, true)), false);
            }
            
            // Only creates the missing nodes. For example, with 3 pooled nodes and 5 memories,
            // nodes 3 and 4 and two arrows are made; a later activity with 2 memories shows nodes
            // 0 and 1 and hides nodes 2 to 4.
            int memoryNum = cfg.MemoryList.Count;
            for (int i = mDateMemoryNodes.Count; i < memoryNum; i++)
            {
                // Only the very first node created takes the null arrow slot, which keeps arrow
                // and node indices aligned.
                if (i ==  0)
                {
                    mArrows.Add(null);
                }
                else
                {
                    var arrow = UnityEngine.Object.Instantiate(mGoDateMemoryNodeArrow, mGoDateMemoryNodeArrow.transform.parent);
                    mArrows.Add(arrow);
                }
                UIDateMemoryNode dateMemoryNode = new UIDateMemoryNode(UnityEngine.Object.Instantiate(mGoUIDateMemoryNode,mGoUIDateMemoryNode.transform.parent));
                dateMemoryNode.OnMemorySelected += OnMemorySwitched;
                mDateMemoryNodes.Add(dateMemoryNode);
            }

            // Walks the whole pool, not just memoryNum. An arrow shows only for a node in use, and
            // ?. skips slot 0.
            for (int i = 0; i < mDateMemoryNodes.Count; i++)
            {
                mArrows[i]?.SetActive(i < memoryNum);
                if (i < memoryNum)
                {
                    mDateMemoryNodes[i].Show();
                    mDateMemoryNodes[i].RefreshUI(cfg.MemoryList[i], mCurActivityID);
                }
                else
                {
                    mDateMemoryNodes[i].Hide();
                }
            }

            // Must follow the node refresh and the mCurMemoryID update above, because both redraws
            // read them.
            RefreshMemoryNodeSelected();
            RefreshMemory();
        }

        /// <summary>
        /// A node click on the memory already shown is ignored. Otherwise only the highlight and
        /// detail panel change; the activity stays the same.
        /// </summary>
        void OnMemorySwitched(int memoryID)
        {
            if (mCurMemoryID == memoryID)
            {
                return;
            }

            mCurMemoryID = memoryID;
            RefreshMemoryNodeSelected();
            RefreshMemory();
        }

        /// <summary>
        /// Loops over the config's memory count, which RefreshActivity has already ensured the pool
        /// covers. Every node whose memory ID equals mCurMemoryID is marked selected.
        /// </summary>
        void RefreshMemoryNodeSelected()
        {
            CDateEventCfg cfg = CDateEvent.I(mCurActivityID);
            int memoryNum = cfg.MemoryList.Count;
            for (int i = 0; i < memoryNum; i++)
            {
                mDateMemoryNodes[i].SetSelected(cfg.MemoryList[i] == mCurMemoryID);
            }
        }

        /// <summary>
        /// Every state widget is hidden first and then re-enabled for the current state, so nothing
        /// from the previously shown memory stays visible.
        /// </summary>
        void RefreshMemory()
        {
            D.Logger v = D.I;
            v?.InfoFormat("RefreshMemory, activityID: {0}, memoryID: {1}", mCurActivityID,
                          mCurMemoryID);

            CMemoryCfg memoryCfg = CMemory.I(mCurMemoryID);
            mTextMemoryTitle.text = memoryCfg.Name;
            mTextMemoryDesc.text = memoryCfg.Desc;
            UIHelper.SetImageWithDisplayKey(mImageMemoryImage, memoryCfg.DKImageBig, false);

            // The property line comes from the data config for AttriData and 1. Without such a
            // config the text is cleared.
            CMemoryDataCfg memoryDataCfg =
                CMemoryData.I(DateMemoryUtils.GenMemoryDataID(memoryCfg.AttriData, 1));
            if (memoryDataCfg != null)
            {
                string propertyValue = LocalizationMgr.Get(UIHelper.GetAffixName(memoryDataCfg.BuffTemplate));
                mTextProperty.text = propertyValue;
            }
            else
            {
                mTextProperty.text = string.Empty;
            }

            //是否能够抽取
            mGoTextLocked.SetActive(false);
            mGoGot.SetActive(false);
            mGoAllDone.SetActive(false);

            mGoBtnDraw.SetActive(false);
            mBtnGet.gameObject.SetActive(false);

            mGoScoreBar.SetActive(false);
            var dateMetaData = G.Player.GetMeta<DateMemoryMeta>();
            DateMemoryState state = dateMetaData.GetMemoryState(mCurMemoryID);
            // True only when the shown memory is the activity's current one. Only then are the
            // draw button offered and the activity score added.
            bool isCurActivityRecord = dateMetaData.GetCurrentMemory(mCurActivityID) == mCurMemoryID;
            // A claimed memory that is not current shows Got and returns, skipping the score bar,
            // draw button and locked text. A claimed current memory shows AllDone and goes on to
            // the draw button.
            if (state == DateMemoryState.Claimed)
            {
                if (!isCurActivityRecord)
                {
                    mGoGot.SetActive(true);
                    return;
                }

                mGoAllDone.SetActive(true);
            }

            if (state == DateMemoryState.CanClaim)
            {
                mBtnGet.gameObject.SetActive(true);
                global::RedPointComponentHelper.AddRedPoint(mBtnGet, Red.RedPointType.DateMemory, mCurMemoryID, Red.RedPointMode.Point, true);
            }

            // The slider clamps memoryScore / ShardsCount to 0..1, while the text also adds the
            // activity score for the current memory. For example, 6 memory points, 3 activity
            // points and 10 shards give a slider at 0.6 and the text "9/10".
            if (state != DateMemoryState.Claimed)
            {
                mGoScoreBar.SetActive(true);
                int memoryScore = dateMetaData.GetMemoryScore(mCurMemoryID);
                var cfgMemory = CMemory.I(mCurMemoryID);
                mSliderScore.value = Mathf.Clamp01((float)memoryScore / cfgMemory.ShardsCount);
                int activityScore = 0;
                if (isCurActivityRecord)
                {
                    activityScore = dateMetaData.GetActivityScore(mCurActivityID);
                }

                mTextScore.text = $"{memoryScore + activityScore}/{cfgMemory.ShardsCount}";
            }

            // For a memory that is not current, the locked label shows unless the memory is
            // claimable. Claimed memories that are not current have already returned above.
            if (isCurActivityRecord)
            {
                mGoBtnDraw.SetActive(true);
                RefreshCostInfo();
            }
            else
            {
                bool isLocked = state != DateMemoryState.Claimed && state != DateMemoryState.CanClaim;
                mGoTextLocked.SetActive(isLocked);
            }
        }

        /// <summary>
        /// The red point is attached before any check. When the shown memory is not the activity's
        /// current one, the method returns and leaves the draw labels untouched.
        /// </summary>
        private void RefreshCostInfo()
        {
            global::RedPointComponentHelper.AddRedPoint(mBtnDraw1, Red.RedPointType.DateFreeDraw, mCurActivityID, Red.RedPointMode.Point, true);
            var dateMetaData = G.Player.GetMeta<DateMemoryMeta>();
            //是否为当前可选活动记忆
            if (dateMetaData.GetCurrentMemory(mCurActivityID) != mCurMemoryID)
            {
                return;
            }

            // The free countdown is stopped and hidden first, so it reappears only on the paid
            // path with a positive update time.
            UIHelper.StopTiming(mTextFreeCountdown);
            mTextFreeCountdown.gameObject.SetActive(false);
            
            long scoreNum = G.Player.GetMeta<ResMeta>().GetRes(1022);
            // With a free draw left, the single-draw cost is hidden. Otherwise the cost text turns
            // red or white depending on whether at least 1 of resource 1022 is held.
            if (dateMetaData.GetFreeDateLeftTimes(mCurActivityID) > 0)
            {
                mGoTextDrawOneFree.SetActive(true);
                mGoDraw1Cost.SetActive(false);
            }
            else
            {
                mGoTextDrawOneFree.SetActive(false);
                mGoDraw1Cost.SetActive(true);
                UIHelper.SetColorToWhiteOrRed(mTextDraw1CostItemNum, scoreNum >= 1);
                long updateTime = dateMetaData.GetFreeDateTimeUpdateTime(mCurActivityID);
                if (updateTime > 0)
                {
                    mTextFreeCountdown.gameObject.SetActive(true);
                    long leftTime = updateTime - GameTime.Time;

                    mTextFreeCountdown.text = LocalizationMgr.Format("Text_Lucky_Wheel_Free_Time", UIHelper.GetFormatTime(leftTime, true, true, true));
                    //倒计时归零后，服务器会进行刷新，可通过刷新新的免费抽刷新倒计时时间
                    UIHelper.StartTiming(mTextFreeCountdown, updateTime, null, "", true, RefreshCostInfo,
                                         (lt) => LocalizationMgr.Format("Text_Lucky_Wheel_Free_Time", UIHelper.GetFormatTime(lt, true, true, true)), false);
                }
            }
            //红色代表不够
            UIHelper.SetColorToWhiteOrRed(mTextDraw10CostItemNum, scoreNum >= 10);
        }

        #region connect with ui

        private void OnBtnBackTrigger(GameObject g, PointerEventData p)
        {
            CloseSelf();
        }

        /// <summary>
        /// Wraps backwards; adding Count before subtracting keeps the left operand non-negative.
        /// With 4 activities at index 0, (0 + 4 - 1) % 4 = 3. Only the scroll selection changes
        /// here; mCurActivityID is not set directly.
        /// </summary>
        private void OnBtnLeftTrigger(GameObject g, PointerEventData p)
        {
            int preActivityIdx = mActivities.IndexOf(mCurActivityID);
            preActivityIdx = (preActivityIdx + mActivities.Count - 1) % mActivities.Count;
            mFancyScrollActivity.Select(preActivityIdx);
        }

        /// <summary>
        /// Wraps forwards. With 4 activities at index 3, (3 + 1) % 4 = 0.
        /// </summary>
        private void OnBtnRightTrigger(GameObject g, PointerEventData p)
        {
            int nextActivityIdx = mActivities.IndexOf(mCurActivityID);
            nextActivityIdx = (nextActivityIdx + 1) % mActivities.Count;
            mFancyScrollActivity.Select(nextActivityIdx);
        }

        private void OnBtnPreviewTrigger(GameObject g, PointerEventData p)
        {
            WndMgr.Show<UIMemoryMain>(new UIMemoryMainData
            {
                memoryID = mCurMemoryID
            });
        }

        private void OnBtnPackTrigger(GameObject g, PointerEventData p)
        {
            WndMgr.Show<UIDatePackList>();
        }

        private void OnBtnProbabilityTrigger(GameObject g, PointerEventData p)
        {
            CDateEventCfg cfgDateEvent = CDateEvent.I(mCurActivityID);
            UIHelper.ShowEndowRewardProb(cfgDateEvent.Reward);
        }

        /// <summary>
        /// Only failure is handled here, by showing the error code's tips. This method does no
        /// refresh of its own.
        /// </summary>
        private void OnBtnGetTrigger(GameObject g, PointerEventData p)
        {
            var dateMetaData = G.Player.GetMeta<DateMemoryMeta>();
            ErrorCode ecode = dateMetaData.TryClaimMemory(mCurMemoryID, mCurActivityID);
            if (!(bool)ecode)
            {
                UIHelper.PopErrCodeTips(ecode);
            }
        }

        void OnBtnInfoTrigger(GameObject g, PointerEventData p)
        {
            UIHelper.ShowRuleTips(30001);
        }

        void OnBtnDraw1Trigger(GameObject g, PointerEventData p)
        {
            TryDate(1);
        }

        void OnBtnDraw10Trigger(GameObject g, PointerEventData p)
        {
            TryDate(10);
        }

        /// <summary>
        /// diff is the shortfall of resource 1022. A single draw sets diff to 1 only when none is
        /// held and no free draw is left. Ten draws need 10 held, so 7 held gives diff 3 and 12
        /// held gives -2, which means no purchase; free draws do not count toward ten.
        /// </summary>
        void TryDate(int times)
        {
            var dateMetaData = G.Player.GetMeta<DateMemoryMeta>();
            long freeRemain = G.Player.GetMeta<ResMeta>().GetRes(1022);
            int diff = 0;
            if (times == 1)
            {
                if (freeRemain <= 0 && dateMetaData.GetFreeDateLeftTimes(mCurActivityID) <= 0)
                {
                    diff = 1;
                }
            }
            else
            {
                diff = (int)(10 - freeRemain);
            }

            // On a shortfall, the fast-buy window opens for diff items when the shop limit allows
            // buying that many. Otherwise a tip and the pack list appear. Either way, no draw is
            // sent.
            if (diff > 0)
            {
                if ((bool)G.Player.GetMeta<ShopMeta>()
                         .CheckBuyItemLimit(CConstCfg.Instance.DateItemInShop, diff))
                {
                    WndMgr.Show<UIDateItemFastBuy>(new UIDateItemFastBuyData{count = diff});
                }
                else
                {
                    UIHelper.PopTips("Text_Date_NotEnoughItem");
                    WndMgr.Show<UIDatePackList>();
                }
                return;
            }
            
            // The draw is sent for the shown memory and activity. A false ErrorCode conversion
            // means failure and shows its tips.
            ErrorCode ecode = dateMetaData.TryDate(mCurMemoryID, mCurActivityID, times);
            if (!(bool)ecode)
            {
                UIHelper.PopErrCodeTips(ecode);
            }
        }

        #endregion

        /// <summary>
        /// Binds every field by full path from the window root, so these paths must match the
        /// prefab. Each AddListener also outputs the button object it hooked.
        /// </summary>
        private void OnAutoLoad()
        {
            GameObject root = base.GameObject;
            mGoListDateActivity = root.FindByFullPath("Root/Parts/Pools/ListDateActivity");
            mGoBtnDraw = root.FindByFullPath("Root/Parts/BtnDraw");
            mGoScoreBar = root.FindByFullPath("Root/Parts/ScoreBar");
            mGoUIDateActivityTemplate = root.FindByFullPath("Root/Parts/Pools/ListDateActivity/Viewport/UIDateActivity");
            mGoDateMemoryNodeArrow = root.FindByFullPath("Root/Parts/MemoryList/DateMemoryNodeArrow");
            mGoUIDateMemoryNode = root.FindByFullPath("Root/Parts/MemoryList/UIDateMemoryNode");
            mGoTextLocked = root.FindByFullPath("Root/Parts/TextLocked");
            mGoTextDrawOneFree = root.FindByFullPath("Root/Parts/BtnDraw/1/Cost/TextDrawOneFree");
            mGoDraw1Cost = root.FindByFullPath("Root/Parts/BtnDraw/1/Cost/Draw1Cost");
            mGoAllDone = root.FindByFullPath("Root/Parts/AllDone");
            mGoGot = root.FindByFullPath("Root/Parts/Got");
            mTextTitle = root.GetComponent<GARBEZOText>("Root/Parts/ForeGround/TextTitle");
            mFancyScrollActivity = root.GetComponent<FancySelectScrollView>("Root/Parts/Pools/ListDateActivity");
            mImageMemoryImage = root.GetComponent<GARBEZOImage>("Root/Parts/MemoryImage");
            mHGroupMemoryList = root.GetComponent<HorizontalLayoutGroup>("Root/Parts/MemoryList");
            mTextCountdown = root.GetComponent<GARBEZOText>("Root/Parts/Countdown/TextCountdown");
            mTextMemoryTitle = root.GetComponent<GARBEZOText>("Root/Parts/Texts/MemoryTitle");
            mTextMemoryDesc = root.GetComponent<GARBEZOText>("Root/Parts/Texts/MemoryDesc");
            mSliderScore = root.GetComponent<Slider>("Root/Parts/ScoreBar/SliderScore");
            mTextScore = root.GetComponent<GARBEZOText>("Root/Parts/ScoreBar/TextScore");
            mTextFreeCountdown = root.GetComponent<GARBEZOText>("Root/Parts/BtnDraw/1/TextFreeCountdown");
            mTextDraw1CostItemNum = root.GetComponent<GARBEZOText>("Root/Parts/BtnDraw/1/Cost/Draw1Cost/Draw1CostItemNum");
            mTextDraw10CostItemNum = root.GetComponent<GARBEZOText>("Root/Parts/BtnDraw/10/Cost/bg/Draw10CostItemNum");
            mTextProperty = root.GetComponent<GARBEZOText>("Root/Parts/Texts/Property/TextProperty");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, root, "Root/Parts/ForeGround/BtnBack", OnBtnBackTrigger, out mBtnBack);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, root, "Root/Parts/Pools/BtnLeft", OnBtnLeftTrigger, out mBtnLeft);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, root, "Root/Parts/Pools/BtnRight", OnBtnRightTrigger, out mBtnRight);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, root, "Root/Parts/BtnPreview", OnBtnPreviewTrigger, out mBtnPreview);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, root, "Root/Parts/BtnPack", OnBtnPackTrigger, out mBtnPack);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, root, "Root/Parts/BtnProbability", OnBtnProbabilityTrigger, out mBtnProbability);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, root, "Root/Parts/BtnGet", OnBtnGetTrigger, out mBtnGet);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, root, "Root/Parts/BtnDraw/1", OnBtnDraw1Trigger, out mBtnDraw1);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, root, "Root/Parts/BtnDraw/10", OnBtnDraw10Trigger, out mBtnDraw10);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, root, "Root/Parts/ForeGround/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
        }

        /// <summary>
        /// One scroll cell. RefreshUI stores the activity ID and a select callback, and a tap on
        /// the background reports that ID back. Hiding a cell clears the callback, so a hidden,
        /// reused cell reports nothing.
        /// </summary>
        private class UIDateActivity : UIWidget
        {
            private int mDateEventID;
            private Action<int> OnActivitySelected;

            private GameObject mGoSelected;
            private GameObject mGoRoot;
            private GARBEZOText mTextName;
            private GARBEZOImage mImageActivity;
            private GameObject mBtnRoot0;

            public UIDateActivity()
            {
            }

            public UIDateActivity(GameObject go)
            {
                base.GameObject = go;
            }

            public GameObject GoSelected => mGoSelected;
            public GameObject GoRoot => mGoRoot;
            public GARBEZOText TextName => mTextName;
            public GARBEZOImage ImageActivity => mImageActivity;
            public GameObject BtnRoot0 => mBtnRoot0;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// A missing config only logs an error and leaves the old name and image, but the ID,
            /// the callback and the red point keyed by the ID are still set.
            /// </summary>
            public void RefreshUI(int dateEventID, Action<int> onActivitySelected)
            {
                mDateEventID = dateEventID;
                OnActivitySelected = onActivitySelected;

                CDateEventCfg cfg = CDateEvent.I(dateEventID);
                if (null != cfg)
                {
                    mTextName.text = cfg.Name;
                    UIHelper.SetImageWithDisplayKey(mImageActivity, cfg.DKImage, false);
                }
                else
                {
                    D.I?.ErrorFormat("can't find date event cfg {0}", dateEventID);
                }
            
                global::RedPointComponentHelper.AddRedPoint(mGoRoot, Red.RedPointType.Date, mDateEventID, Red.RedPointMode.Point, true);
            }

            protected override void OnHide()
            {
                OnActivitySelected = null;
                base.OnHide();
            }

            private void OnBtnRoot0Trigger(GameObject go, PointerEventData data)
            {
                OnActivitySelected?.Invoke(mDateEventID);
            }

            /// <summary>
            /// The same Bg object serves as both the activity image and the click target.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoSelected = mGo.FindByFullPath("Root/Normal/Selected");
                mGoRoot = mGo.FindByFullPath("Root");
                mTextName = mGo.GetComponent<GARBEZOText>("Root/Normal/TextName");
                mImageActivity = mGo.GetComponent<GARBEZOImage>("Root/Normal/Bg");
                mBtnRoot0 = mGo.FindByFullPath("Root/Normal/Bg");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnRoot0, OnBtnRoot0Trigger, false);
            }
        }
    }
}
