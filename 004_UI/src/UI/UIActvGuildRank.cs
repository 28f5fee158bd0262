/*
 * Shows the guild contest ranking of unions as a recycled vertical list. On show, the window reads
 * the activity ids from Data, empties the list and draws it. It then asks for rank data, but only
 * when the player belongs to a union. The rank ack for this activity replaces the list with its
 * entries and sorts them with the GvG comparer before redrawing. The loop scroll then asks
 * BindRankSlotItemData for each visible row, and each ContestRankTemplate row takes its displayed
 * rank from its position in that sorted list. The schedule button opens the schedule window with
 * the same Data.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [Identifier(1590978237)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvGuildContest/UIActvGuildRank.prefab", "Window", UILabel.Window)]
    public class UIActvGuildRank : UIBase<UIActivityData>
    {
        /// <summary>
        /// Activity instance id taken from Data on each show; rank acks carrying any other id are
        /// dropped.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;

        protected GameObject mGoUIContestRankTemplate;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GameObject mBtnClose;
        protected GameObject mBtnSchedule;

        /// <summary>
        /// Sorted rank entries; a row at index i shows entry i as rank i + 1, so the scroll's
        /// totalCount must always match this list's Count.
        /// </summary>
        private List<GvGUnionRankSlotItem> mRankSlotItems = new List<GvGUnionRankSlotItem>();

        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // OnAutoLoad has to run first, because the factory needs the scroll rect and row
            // template it finds.
            LoopScrollFactory.Create<ContestRankTemplate>(
                mLoopScrollContent,
                mGoUIContestRankTemplate,
                BindRankSlotItemData);
        }
        
        protected override void OnShown()
        {
            base.OnShown();

            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;
            
            // Emptying the list before drawing means ranks from an earlier opening are not shown
            // while the new request is pending.
            mRankSlotItems.Clear();
            RefreshView();
            
            // 主动获得下数据
            ReqPullGvGActivityRankInfo();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Rank acks arrive through OnPullGvGActivityMatchUnionRankAck until UnregisterEvent
            // removes every handler registered for this window.
            EventMgr.I.RegisterEvent<PullGvGActivityMatchUnionRankAck>(TEventType.OnPullGvGActivityMatchUnionRankAck, OnPullGvGActivityMatchUnionRankAck, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void ReqPullGvGActivityRankInfo()
        {
            var player = Logic.G.Player;
            // A player without a union sends no request, so the list stays empty.
            if (!player.GetMeta<UnionMeta>().HaveUnion)
            {
                return;
            }
            player.GetMeta<ActivityMeta>().ReqPullGvGActivityMatchUnionRank(mActivityId);
        }

        private void RefreshView()
        {
            // The count is set before RefreshCells so the scroll asks for exactly one row per
            // entry.
            mLoopScrollContent.totalCount = mRankSlotItems.Count;
            mLoopScrollContent.RefreshCells(true);
        }

        private void BindRankSlotItemData(ContestRankTemplate model, int index)
        {
            // The index comes from the scroll and lies in 0..totalCount-1, which matches the list
            // after RefreshView.
            var rankSlotItem = mRankSlotItems[index];
            model.SetData(rankSlotItem, index);
        }

        private void OnPullGvGActivityMatchUnionRankAck(PullGvGActivityMatchUnionRankAck ack)
        {
            // Acks for another activity are ignored, so a different contest never overwrites this
            // window's list.
            if (ack.activityID != mActivityId)
            {
                return;
            }

            mRankSlotItems.Clear();
            // The entries come from ranks.Values in no order the code relies on; Sort with the GvG
            // comparer fixes the order, and that order becomes the shown rank.
            mRankSlotItems.AddRange(ack.ranks.Values); 
            mRankSlotItems.Sort(Utils.GvGUtils.CompareGvGUnionRankSlotItem);
            RefreshView();
        }

        #region 事件
        
        private void OnBtnScheduleTrigger(GameObject go, PointerEventData data)
        {
            // Opens the schedule window with the same activity data this window received.
            WndMgr.Show<UIActvGuildSchedule>(Data);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        #endregion

        private void OnAutoLoad()
        {
            mGoUIContestRankTemplate = GameObject.FindByFullPath("Root/Animation/RankList/Viewport/Content/UIContestRankTemplate");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/RankList");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Down/BtnSchedule", OnBtnScheduleTrigger, out mBtnSchedule);
        }

        /// <summary>
        /// One recycled row of the rank list; the scroll binds it again with a new entry and index
        /// whenever it is reused.
        /// </summary>
        [UINodeDescribe(typeof(UIActvGuildRank), "Root/Animation/RankList/Viewport/Content/UIContestRankTemplate")]
        private class ContestRankTemplate : UIWidget
        {
            private GvGUnionRankSlotItem mSlotItem;
            private UIAllianceSymbolUnit mUIAllianceSymbolUnit;
            /// <summary>
            /// Zero-based position of the entry in the sorted list; it drives the medal-or-number
            /// choice.
            /// </summary>
            private int mIndex;

            private GameObject mGoRank1;
            private GameObject mGoBgSelf;
            private GameObject mGoRank2;
            private GameObject mGoRank3;
            private GameObject mGoUIAllianceSymbolUnit;
            private GameObject mGoRanks;
            private GARBEZOText mTextRank;
            private GARBEZOText mTextGuildName;
            private GARBEZOText mTextFlagNum;
            private GARBEZOText mTextScore;
            private GARBEZOText mTextKillScore;
            private GameObject mBtnTouch;

            public ContestRankTemplate()
            {
            }

            public ContestRankTemplate(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoRank1 => mGoRank1;
            public GameObject GoBgSelf => mGoBgSelf;
            public GameObject GoRank2 => mGoRank2;
            public GameObject GoRank3 => mGoRank3;
            public GameObject GoUIAllianceSymbolUnit => mGoUIAllianceSymbolUnit;
            public GameObject GoRanks => mGoRanks;
            public GARBEZOText TextRank => mTextRank;
            public GARBEZOText TextGuildName => mTextGuildName;
            public GARBEZOText TextFlagNum => mTextFlagNum;
            public GARBEZOText TextScore => mTextScore;
            public GARBEZOText TextKillScore => mTextKillScore;
            public GameObject BtnTouch => mBtnTouch;

            protected override void OnLoad()
            {
                OnAutoLoad();
                // The alliance symbol widget is attached to the node that OnAutoLoad found, so
                // this line must follow OnAutoLoad.
                mUIAllianceSymbolUnit =
                    WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Rows are recycled, so every call rewrites all shown fields from the new entry
            /// instead of keeping anything from the previous one.
            /// </summary>
            public void SetData(GvGUnionRankSlotItem slotItem, int index)
            {
                mSlotItem = slotItem;
                mIndex = index;

                RefreshView();
            }

            private void RefreshView()
            {
                // The top three positions show medal objects and hide the number; for example,
                // index 1 shows only Rank2, and index 3 hides the medals and shows "4".
                if (mIndex >= 3)
                {
                    mGoRanks.SetActive(false);
                    mTextRank.gameObject.SetActive(true);
                    mTextRank.text = $"{mIndex + 1}";
                }
                else
                {
                    mGoRanks.SetActive(true);
                    mTextRank.gameObject.SetActive(false);

                    mGoRank1.SetActive(mIndex == 0);
                    mGoRank2.SetActive(mIndex == 1);
                    mGoRank3.SetActive(mIndex == 2);
                }

                // Points, flag count and defeat count are each formatted by
                // UIHelper.ThreeDigitsCommaSeparated; the first two are also placed into localized
                // strings.
                mTextScore.text = GARBEZO.Localization.LocalizationMgr.Format("Text_GvG_Points", UIHelper.ThreeDigitsCommaSeparated(mSlotItem.score));
                mTextFlagNum.text = GARBEZO.Localization.LocalizationMgr.Format("Text_GvG_FlagNumble", UIHelper.ThreeDigitsCommaSeparated(mSlotItem.flagScore));
                mTextKillScore.text = UIHelper.ThreeDigitsCommaSeparated(mSlotItem.defeatCount);

                // The guild name text and symbol are filled by UIHelper from the union id alone.
                UIHelper.ShowUnionBasicCacheInfo(mSlotItem.unionId, mTextGuildName, mUIAllianceSymbolUnit);
            }

            #region 事件

            /// <summary>
            /// Uses the entry that was bound last, so a recycled row opens the union it currently
            /// shows.
            /// </summary>
            private void OnBtnTouchTrigger(GameObject go, PointerEventData data)
            {
                // 打开联盟界面，需要根据服务器ID判断
                UIHelper.ShowUnionInfo(mSlotItem.unionId, mSlotItem.serverId);
            }

            #endregion

            private void OnAutoLoad()
            {
                mGoRank1 = mGo.FindByFullPath("Bg/Ranks/Rank1");
                mGoBgSelf = mGo.FindByFullPath("Bg/BgSelf");
                mGoRank2 = mGo.FindByFullPath("Bg/Ranks/Rank2");
                mGoRank3 = mGo.FindByFullPath("Bg/Ranks/Rank3");
                mGoUIAllianceSymbolUnit = mGo.FindByFullPath("UIAllianceSymbolUnit");
                mGoRanks = mGo.FindByFullPath("Bg/Ranks");
                mTextRank = mGo.GetComponent<GARBEZOText>("txt_order");
                mTextGuildName = mGo.GetComponent<GARBEZOText>("txt_name");
                mTextFlagNum = mGo.GetComponent<GARBEZOText>("txt_flag");
                mTextScore = mGo.GetComponent<GARBEZOText>("txt_score");
                mTextKillScore = mGo.GetComponent<GARBEZOText>("KillScore");
                mBtnTouch = mGo.FindByFullPath("Touch");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnTouch, OnBtnTouchTrigger, false);
            }
        }
    }
}
