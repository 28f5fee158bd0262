/*
 * Shows a popup bubble with one island's details for a voyage activity: its name, story, level and
 * experience, the events offered at a chosen level with their weights, and a treasure box item
 * when the treasure sits on this island. OnShown reads the activity id and island index from Data
 * and looks up the player's current island level, then calls RefreshView, which rebuilds the whole
 * view from config tables. The left and right buttons step mIslandLevel and call RefreshView
 * again, so the event list can preview other levels. The event list is a looping scroll view whose
 * recycled UIEventTemplate cells are filled by BindEventData from mEventList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Activity;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(508854485)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvVoyage/UIActvGridBubble.prefab", "Window", UILabel.DEFAULT)]
    public class UIActvGridBubble : UIBase<UIActvGridBubbleData>
    {
        /// <summary>
        /// One row of the event list; the scroll view creates and recycles these from the
        /// EventTemplate node.
        /// </summary>
        [UINodeDescribe(typeof(UIActvGridBubble), "Touch/Root/Event/EventList/viewport/Content/EventTemplate")]
        class UIEventTemplate : UIWidget
        {
            private UIItemTemplate mUIItemTemplate;

            public UIEventTemplate()
            {
            }

            public UIEventTemplate(GameObject go)
            {
                base.GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                // Wraps the child node found by OnAutoLoad, so OnAutoLoad has to run first or the
                // wrapper gets no object.
                mUIItemTemplate = new UIItemTemplate(mGoUIItemTemplate);
            }

            /// <summary>
            /// Fills a row from an event config id, choosing which part to show by the event's
            /// EventType.
            /// </summary>
            public void BindData(int eventId)
            {
                var eventCfg = CActvVoyageEvent.I(eventId);
                // An unknown event id leaves the row exactly as it was.
                if (eventCfg == null)
                {
                    return;
                }
                // Hides the item, exp icon and return icon first so a recycled row drops whatever
                // the previous event showed; only the case for this event's type turns its part
                // back on.
                mUIItemTemplate.Hide();
                mGARBEZOImageImgExp.gameObject.SetActive(false);
                mGARBEZOImageImgReturn.gameObject.SetActive(false);
                // WeightPercent is stored in ten-thousandths, so 2500 becomes 0.25 before it is
                // formatted with two decimals.
                mGARBEZOTextTxtNum.text = UIHelper.FormatPercentage(eventCfg.WeightPercent / 10000d, 2);
                switch (eventCfg.EventType)
                {
                    case 3:
                        // Type 3 shows the exp icon and puts EventParameter1 into the description.
                        mGARBEZOImageImgExp.gameObject.SetActive(true);
                        mGARBEZOTextTxtLeft.text = LocalizationMgr.Format("Text_ActvVoyage_Event_Desc_3", eventCfg.EventParameter1);
                        break;
                    case 1:
                        // Type 1 treats EventParameter1 as an item id and EventParameter2 as its
                        // count, shown both in the item view and in the text; a missing item
                        // config gives an empty name instead of failing.
                        mUIItemTemplate.ItemUnitView.Refresh(eventCfg.EventParameter1, eventCfg.EventParameter2);
                        mUIItemTemplate.Show();
                        mGARBEZOTextTxtLeft.text = LocalizationMgr.Format("Text_ActvVoyage_Event_Desc_2", LocalizationMgr.Get(CItem.I(eventCfg.EventParameter1)?.Name ?? ""), eventCfg.EventParameter2);
                        break;
                    case 2:
                        // Type 2 shows the return icon and puts EventParameter1 into the
                        // description.
                        mGARBEZOImageImgReturn.gameObject.SetActive(true);
                        mGARBEZOTextTxtLeft.text = LocalizationMgr.Format("Text_ActvVoyage_Event_Desc_1", eventCfg.EventParameter1);
                        break;
                    default:
                        break;
                }
            }

            #region Auto Generate
            private void OnAutoLoad()
            {
                mGoUIItemTemplate = mGo.FindByFullPath("UIItemTemplate");
                mGARBEZOImageImgExp = mGo.GetComponent<GARBEZOImage>("Img_exp");
                mGARBEZOImageImgReturn = mGo.GetComponent<GARBEZOImage>("Img_return");
                mGARBEZOTextTxtLeft = mGo.GetComponent<GARBEZOText>("txt_Left");
                mGARBEZOTextTxtNum = mGo.GetComponent<GARBEZOText>("txt_num");
            }

            private GameObject mGoUIItemTemplate;
            private GARBEZOImage mGARBEZOImageImgExp;
            private GARBEZOImage mGARBEZOImageImgReturn;
            private GARBEZOText mGARBEZOTextTxtLeft;
            private GARBEZOText mGARBEZOTextTxtNum;

            public GameObject GoUIItemTemplate
            {
                get { return mGoUIItemTemplate; }
            }

            public GARBEZOImage GARBEZOImageImgExp
            {
                get { return mGARBEZOImageImgExp; }
            }

            public GARBEZOImage GARBEZOImageImgReturn
            {
                get { return mGARBEZOImageImgReturn; }
            }

            public GARBEZOText GARBEZOTextTxtLeft
            {
                get { return mGARBEZOTextTxtLeft; }
            }

            public GARBEZOText GARBEZOTextTxtNum
            {
                get { return mGARBEZOTextTxtNum; }
            }
            #endregion
        }

        private long mActivityId;
        /// <summary>
        /// Level whose events are being previewed; it starts at the island's real level but the
        /// arrow buttons move it, and it is 0 for islands that cannot level.
        /// </summary>
        private int mIslandIndex;
        private int mIslandLevel;
        /// <summary>
        /// Highest level in the island's exp group, or 1 when the island cannot level.
        /// </summary>
        private int mMaxLevel;
        /// <summary>
        /// Event ids for the previewed level, indexed by scroll cell position in BindEventData.
        /// </summary>
        private List<int> mEventList = new List<int>();
        private UIItemTemplate mUIBoxItemTemplate;
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Each visible cell is passed to BindEventData with its index whenever the scroll view
            // refreshes.
            LoopScrollFactory.Create<UIEventTemplate>(mLoopVerticalScrollRectEventList, mGoEventTemplate, BindEventData);
            mUIBoxItemTemplate = new UIItemTemplate(mGoUIBoxItemTemplate);
        }

        protected override void OnShown()
        {
            base.OnShown();
            this.mActivityId = Data.ActivityId;
            this.mIslandIndex = Data.IslandIndex;
            // Each failed lookup logs a trace and returns before RefreshView, so the bubble shows
            // no island data.
            if (G.Player == null)
            {
                GARBEZO.TraceExceptionUtils.TraceWithStacktrace("UIActvGridBubble player is null", "UIActvGridBubble player is null");
                return;
            }
            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activityItem == null)
            {
                GARBEZO.TraceExceptionUtils.TraceWithStacktrace("UIActvGridBubble activityItem is null", "UIActvGridBubble activityItem is null");
                return;
            }
            if (activityItem.voyageData == null)
            {
                GARBEZO.TraceExceptionUtils.TraceWithStacktrace("UIActvGridBubble activityItem.voyageData is null", "UIActvGridBubble activityItem.voyageData is null");
                return;
            }
            activityItem.voyageData.landExp.TryGetValue(mIslandIndex, out var landInfo);
            // An island with no entry in landExp counts as level 1.
            this.mIslandLevel = landInfo?.level ?? 1;
            RefreshView();
            // Places the bubble next to the tapped element from Data.rectTransform; the returned
            // task is not awaited.
            mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.rectTransform, ArrowDir.YAxis).Forget();
        }

        /// <summary>
        /// Reads the activity data again on every call, so the level and exp text always show the
        /// real current values, while mIslandLevel drives only the event list, the reward title and
        /// the arrow buttons.
        /// </summary>
        protected void RefreshView()
        {
            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            var contentId = G.Player.GetMeta<ActivityMeta>().GetContentId(mActivityId);
            if (activityItem == null || activityItem.voyageData == null)
            {
                return;
            }
            var voyageCfg = CActvVoyage.I(contentId);
            if (voyageCfg == null)
            {
                return;
            }
            var islandCfg = CActvVoyageIsland.I(ActivityUtils.GetActvVoyageIsLandCfgId(contentId, mIslandIndex));
            if (islandCfg == null)
            {
                return;
            }
            activityItem.voyageData.landExp.TryGetValue(mIslandIndex, out var landInfo);
            mGARBEZOTextTxt.text = islandCfg.IslandName;
            mGARBEZOTextTxtDesc.text = islandCfg.IslandStory;
            mGoLv.SetActive(false);
            mGoTop.SetActive(false);
            this.mMaxLevel = 1;
            // Only island types listed as able to level up, and with an exp group in the level
            // table, get the level row and arrow header; the max level is the largest key in that
            // group's level-to-exp map.
            if (ActivityConst.ACTIVITY_VOYAGE_CAN_LEVEL_UP_LAND_TYPE.Contains(islandCfg.IslandType) && CActvVoyageLevel.Instance.Group2Exp.TryGetValue(islandCfg.ExpGroup, out var levelDict))
            {
                mGoTop.SetActive(true);
                mGoLv.SetActive(true);
                this.mMaxLevel = levelDict.Vals.Keys.Max();
                mGARBEZOTextTxtLv.text = LocalizationMgr.Format("Text_Kvk_Tower_Level", landInfo?.level ?? 1);
                // At the max level there is no next threshold, so the exp text is hidden.
                if (mMaxLevel == (landInfo?.level ?? 1))
                {
                    mGARBEZOTextTxtExp.gameObject.SetActive(false);
                }
                else
                {
                    mGARBEZOTextTxtExp.gameObject.SetActive(true);
                    // Shows current exp over the value stored for the current level, for example
                    // level 2 with 30 exp and a stored 100 gives 30/100; a level missing from the
                    // map shows int.MaxValue.
                    mGARBEZOTextTxtExp.text = LocalizationMgr.Format("Text_ActvVoyage_Island_Exp", $"{landInfo?.exp ?? 0}/{levelDict.Vals.GetValueOrDefault(landInfo?.level ?? 1, int.MaxValue)}");
                }
                mGARBEZOTextTxtTitle.text = LocalizationMgr.Format("Text_ActvVoyage_Island_Reward_Title", mIslandLevel);
            }
            else
            {
                // Islands that cannot level look up events with level 0; their arrow buttons sit
                // under the hidden Top node.
                this.mIslandLevel = 0;
            }
            // Type 1 islands get no event list at all.
            var eventGroupList = islandCfg.IslandType == 1 ? null : ActivityUtils.GetActvVoyageIsLandEventList(islandCfg.EventGroupID, mIslandLevel);
            mEventList.Clear();
            if (eventGroupList != null)
            {
                mEventList.AddRange(eventGroupList);
            }
            // The whole event section hides when there are no events, and the scroll view is only
            // resized and refreshed when there are rows to show.
            mGoEvent.SetActive(mEventList.Count > 0);
            if (mEventList.Count > 0)
            {
                mLoopVerticalScrollRectEventList.totalCount = mEventList.Count;
                mLoopVerticalScrollRectEventList.RefreshCells();
            }
            // The treasure box only appears on the island whose index matches treasureIndex.
            mGoBoxReward.SetActive(activityItem.voyageData.treasureIndex == mIslandIndex);
            if (activityItem.voyageData.treasureIndex == mIslandIndex)
            {
                mUIBoxItemTemplate.Refresh(voyageCfg.TreasureItemID);
            }
            // The left arrow stops working at level 1 and the right arrow at mMaxLevel, which
            // keeps the preview within the exp group's levels.
            UIHelper.SetEventEnabled(mBtnBtnLeft, mIslandLevel != 1);
            UIHelper.SetEventEnabled(mBtnBtnRight, mIslandLevel != mMaxLevel);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Drops every handler this window registered with the global event manager.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        void BindEventData(UIEventTemplate eventTemplate, int index)
        {
            // Guards against indexes the scroll view asks for outside the current event list.
            if (index < 0 || index >= mEventList.Count)
            {
                return;
            }
            eventTemplate.BindData(mEventList[index]);
        }

        void OnBtnBtnLeftTrigger(GameObject go, PointerEventData data)
        {
            // Level 1 is the lowest level that can be previewed.
            if (mIslandLevel == 1)
            {
                return;
            }
            mIslandLevel--;
            RefreshView();
        }

        void OnBtnBtnRightTrigger(GameObject go, PointerEventData data)
        {
            // The upper bound is enforced only by RefreshView turning this button off at
            // mMaxLevel.
            mIslandLevel++;
            RefreshView();
        }

        void OnBtnTouchTrigger(GameObject go, PointerEventData data)
        {
            // Tapping the outer Touch area closes the bubble.
            CloseSelf();
        }

        #region Auto Generate
        /// <summary>
        /// Looks up child nodes by their path from the prefab root, so these paths must match the
        /// prefab; the button objects returned by AddListener are the ones RefreshView enables and
        /// disables.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoEventList = base.GameObject.FindByFullPath("Touch/Root/Event/EventList");
            mGoEventTemplate = base.GameObject.FindByFullPath("Touch/Root/Event/EventList/viewport/Content/EventTemplate");
            mGoBoxReward = base.GameObject.FindByFullPath("Touch/Root/BoxReward");
            mGoUIBoxItemTemplate = base.GameObject.FindByFullPath("Touch/Root/BoxReward/ItemList/UIItemTemplate");
            mGoLv = base.GameObject.FindByFullPath("Touch/Root/Lv");
            mGoEvent = base.GameObject.FindByFullPath("Touch/Root/Event");
            mGoTop = base.GameObject.FindByFullPath("Touch/Root/Event/Top");
            mGARBEZOTextTxt = base.GameObject.GetComponent<GARBEZOText>("Touch/Root/Title/txt");
            mGARBEZOTextTxtLv = base.GameObject.GetComponent<GARBEZOText>("Touch/Root/Lv/txt_lv");
            mGARBEZOTextTxtExp = base.GameObject.GetComponent<GARBEZOText>("Touch/Root/Lv/txt_exp");
            mGARBEZOTextTxtDesc = base.GameObject.GetComponent<GARBEZOText>("Touch/Root/txt_desc");
            mGARBEZOTextTxtTitle = base.GameObject.GetComponent<GARBEZOText>("Touch/Root/Event/Top/txt_title");
            mLoopVerticalScrollRectEventList = base.GameObject.GetComponent<LoopVerticalScrollRect>("Touch/Root/Event/EventList");
            mHorizontalLayoutGroupItemList = base.GameObject.GetComponent<HorizontalLayoutGroup>("Touch/Root/BoxReward/ItemList");
            mAutoFollowBubbleTipRoot = base.GameObject.GetComponent<AutoFollowBubbleTip>("Touch/Root");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Touch/Root/Event/Top/BtnLeft", OnBtnBtnLeftTrigger, out mBtnBtnLeft);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Touch/Root/Event/Top/BtnRight", OnBtnBtnRightTrigger, out mBtnBtnRight);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Touch", OnBtnTouchTrigger, out mBtnTouch);
        }

        protected GameObject mGoEventList;
        protected GameObject mGoEventTemplate;
        protected GameObject mGoBoxReward;
        protected GameObject mGoUIBoxItemTemplate;
        protected GameObject mGoLv;
        protected GameObject mGoEvent;
        protected GameObject mGoTop;
        protected GARBEZOText mGARBEZOTextTxt;
        protected GARBEZOText mGARBEZOTextTxtLv;
        protected GARBEZOText mGARBEZOTextTxtExp;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectEventList;
        protected HorizontalLayoutGroup mHorizontalLayoutGroupItemList;
        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
        protected GameObject mBtnBtnLeft;
        protected GameObject mBtnBtnRight;
        protected GameObject mBtnTouch;
        #endregion
    }
}
