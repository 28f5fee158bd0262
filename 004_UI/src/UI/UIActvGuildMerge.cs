/*
 * Shows a full-screen guild merge activity window. On show it reads the activity and config ids
 * from its data, starts the gift, property and daily-gift widgets, and fills a vertical list with
 * one reward row per guild-merge config key. It also asks the server for a recommended guild, and
 * the answer comes back through events that show or hide the suggestion panel. The member count
 * event is handled twice: the window writes the number into its text, and each reward row marks
 * itself when the count falls in its range. Joining or leaving a union triggers a full refresh,
 * because the buttons and the count panel depend on membership.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using UnityEngine;
using Logic;
using alteria;

namespace UI
{
    [Identifier(-1171891864)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvGuildMerge/UIActvGuildMerge.prefab", "Window", UILabel.FullScreen)]
    public class UIActvGuildMerge : UIBase<UIActivityData>
    {
        #region auto generate
        /// <summary>
        /// One row of the reward list, created by the loop scroll factory and bound by config key.
        /// Each row listens for the member-count event itself, so it can mark its own range without
        /// the window tracking which rows are visible.
        /// </summary>
        [UINodeDescribe(typeof(UIActvGuildMerge), "Root/Animation/Reward/RewardList/Viewport/Content/RewardTemplate")]
        class RewardTemplateItem : UIWidget
        {
            /// <summary>
            /// Inclusive member-count range of the bound config; both stay 0 until BindData finds a
            /// config.
            /// </summary>
            private int mBeginNum;
            private int mEndNum;
            private GameObject mGoBgCurrent;
            private GARBEZOText mGARBEZOTextTxtNum;
            private LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();

                EventMgr.I.RegisterEvent<int, int>(TEventType.RefreshActivityUnionMergeActivityNum, RefreshActivityNum, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();

                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Inclusive on both ends: with begin 5 and end 10, a count of 10 shows the marker and
            /// 11 hides it. The max argument is not used here.
            /// </summary>
            private void RefreshActivityNum(int activityNum, int maxNum)
            {
                mGoBgCurrent.SetActive(activityNum >= mBeginNum && activityNum <= mEndNum);
            }

            /// <summary>
            /// Loads the config row for the key, keeps its member range for RefreshActivityNum,
            /// writes the range label and hands the config's reward id to the horizontal reward
            /// list. An unknown key returns before anything changes.
            /// </summary>
            public void BindData(int keyId)
            {
                var cfg = CActvGuildMerge.I(keyId);
                if (cfg == null)
                {
                    return;
                }

                mBeginNum = cfg.MenberNumBegin;
                mEndNum = cfg.MenberNumEnd;
                // An end of 999 or more is shown as open-ended: begin 20 with end 999 gives "20+",
                // while begin 5 with end 10 gives "5~10".
                if (mEndNum >= 999)
                {
                    mGARBEZOTextTxtNum.text = $"{mBeginNum}+";
                }
                else
                {
                    mGARBEZOTextTxtNum.text = $"{mBeginNum}~{mEndNum}";
                }
                ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectRewardList.gameObject, cfg.RewardID);
            }

            public RewardTemplateItem() { }

            public RewardTemplateItem (GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoBgCurrent { get { return mGoBgCurrent; } }
            public GARBEZOText GARBEZOTextTxtNum { get { return mGARBEZOTextTxtNum; } }
            public LoopHorizontalScrollRect LoopHorizontalScrollRectRewardList { get { return mLoopHorizontalScrollRectRewardList; } }

            /// <summary>
            /// Child paths are relative to the row's own object, so every recycled row resolves its
            /// own nodes.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoBgCurrent = mGo.FindByFullPath("bg_current");
                mGARBEZOTextTxtNum = mGo.GetComponent<GARBEZOText>("txt_num");
                mLoopHorizontalScrollRectRewardList = mGo.GetComponent<LoopHorizontalScrollRect>("RewardList");
            }
        }

        protected GameObject mGoGuildMergeTemplate;
        protected GameObject mGoTime;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoDailyGift;
        protected GameObject mGoTipDesc;
        protected GameObject mGoRewardTemplate;
        protected GameObject mGoSuggest;
        protected GameObject mGoActvNum;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageBG;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtNum;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectRewardList;
        protected GameObject mBtnInfo;
        protected GameObject mBtnBtninfo;
        protected GameObject mBtnBtnGuildList;
        protected GameObject mBtnBtnMergePopup;
        protected GameObject mBtnBtnJoinGuild;

        /// <summary>
        /// The widgets and the list factory need the nodes found by OnAutoLoad, so that call must
        /// come first. BindItemData is the callback that fills a row when the list shows it.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mGuildMergeTemplate = WidgetContainer.AddSingle<GuildMergeTemplate>(mGoGuildMergeTemplate);
            LoopScrollFactory.Create<RewardTemplateItem>(mLoopVerticalScrollRectRewardList, mGoRewardTemplate, BindItemData, WidgetContainer);
        }

        private void OnAutoLoad()
        {
            mGoGuildMergeTemplate = GameObject.FindByFullPath("Root/Animation/Suggest/GuildMergeTemplate");
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGoTipDesc = GameObject.FindByFullPath("Root/Animation/ActvNum/btninfo/TipDesc");
            mGoRewardTemplate = GameObject.FindByFullPath("Root/Animation/Reward/RewardList/Viewport/Content/RewardTemplate");
            mGoSuggest = GameObject.FindByFullPath("Root/Animation/Suggest");
            mGoActvNum = GameObject.FindByFullPath("Root/Animation/ActvNum");
            mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/Role");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/BG");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_desc");
            mGARBEZOTextTxt = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Time/txt");
            mGARBEZOTextTxtNum = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/ActvNum/txt _num");
            mLoopVerticalScrollRectRewardList = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Animation/Reward/RewardList");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/ActvNum/btninfo", OnBtnBtninfoTrigger, out mBtnBtninfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Bottom/BtnGuildList", OnBtnBtnGuildListTrigger, out mBtnBtnGuildList);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Bottom/BtnMergePopup", OnBtnBtnMergePopupTrigger, out mBtnBtnMergePopup);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Bottom/BtnJoinGuild", OnBtnBtnJoinGuildTrigger, out mBtnBtnJoinGuild);
        }
        #endregion

        /// <summary>
        /// Set from Data each time the window is shown, and used by every later request and button.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;
        /// <summary>
        /// Guild-merge config keys sorted ascending. The reward list's row index maps into this
        /// list, so the list is rebuilt before totalCount is set.
        /// </summary>
        List<int> rewardTemplateIds = new List<int>();

        UIBtnGift mUIBtnGift;
        UIBtnProperty mUIBtnProperty;
        DailyGift mDailyGift;
        GuildMergeTemplate mGuildMergeTemplate;

        /// <summary>
        /// The ids are read before anything else because every widget call and RefreshView depend
        /// on them. The suggestion panel is hidden until a recommendation event arrives with a
        /// guild.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            mContentID = CActvOnline.I(mActivityCfgId).ContentID;

            mGoSuggest.SetActive(false);
            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Left);
            mDailyGift.Show(mActivityId);
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTxt, mGARBEZOImageBG, mBtnInfo, null, mGoTime,
                null, mEffectDisplayRole);

            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// Besides the window's own events, it subscribes to a global click hook so any click can
        /// close the info tip.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            EventMgr.I.RegisterEvent<int, int>(TEventType.RefreshActivityUnionMergeActivityNum, RefreshActivityNum, this);
            EventMgr.I.RegisterEvent<ActivityUnionInfo, int, int, HashSet<long>>(TEventType.RefreshActivityUnionMergeRecommendUnionInfo, RefreshRecommendUnion, this);
            EventMgr.I.RegisterEvent<List<UnionMergeActivityVoteInfo>>(TEventType.RefreshActivityUnionMergeVoteInfo, RefreshUnionMergeVoteInfo, this);
            EventMgr.I.RegisterEvent<bool>(TEventType.OnJoinUnion, OnJoinUnion, this);
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, OnExitUnion, this);
            EventTriggerListener.onClickAny.AddListener(OnClickAny);
        }

        /// <summary>
        /// The global click listener is removed by hand, because EventMgr.UnregisterEvent(this)
        /// only covers events registered through EventMgr.
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventTriggerListener.onClickAny.RemoveListener(OnClickAny);
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Requests a fresh recommendation, whose reply arrives through RefreshRecommendUnion. It
        /// then swaps the buttons by union membership: members see the count panel, the merge
        /// button and the guild list, and others see only the join button. Finally it rebuilds the
        /// sorted reward keys, resizes and redraws the list, and updates the merge button's gray
        /// state.
        /// </summary>
        private void RefreshView()
        {
            G.Player.GetMeta<ActivityMeta>().ReqActivityUnionRecommendReq(mActivityId);
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            mGoActvNum.SetActive(unionMeta.HaveUnion);
            mBtnBtnMergePopup.SetActive(unionMeta.HaveUnion);
            mBtnBtnGuildList.SetActive(unionMeta.HaveUnion);
            mBtnBtnJoinGuild.SetActive(!unionMeta.HaveUnion);
            rewardTemplateIds.Clear();
            rewardTemplateIds.AddRange(CActvGuildMerge.Instance.Configs.Keys);
            rewardTemplateIds.Sort();
            mLoopVerticalScrollRectRewardList.totalCount = rewardTemplateIds.Count;
            mLoopVerticalScrollRectRewardList.RefreshCells();
            RefreshBtnMergeBtn();
        }

        void RefreshActivityNum(int activityNum, int maxNum)
        {
            mGARBEZOTextTxtNum.text = activityNum.ToString();
        }

        void OnJoinUnion(bool a)
        {
            RefreshView();
        }

        void OnExitUnion()
        {
            RefreshView();
        }

        /// <summary>
        /// The merge button is grayed while the first merge vote's begin value is 0 or less. The
        /// click handler repeats the same check, so a grayed button shows a tip instead of opening
        /// the window.
        /// </summary>
        void RefreshBtnMergeBtn()
        {
            bool isActivityTime = G.Player.GetMeta<ActivityMeta>().GetFirstMergeVoteBegin(mActivityId) > 0;
            UIHelper.SetGray(mBtnBtnMergePopup, !isActivityTime);
        }

        /// <summary>
        /// The vote list itself is not read. Any vote update only re-evaluates whether the merge
        /// button is active.
        /// </summary>
        void RefreshUnionMergeVoteInfo(List<UnionMergeActivityVoteInfo> voteInfos)
        {
            RefreshBtnMergeBtn();
        }

        /// <summary>
        /// A null guild hides the suggestion panel. Otherwise the template gets the guild, the
        /// count, the maximum and the set of guild ids that have voted.
        /// </summary>
        void RefreshRecommendUnion(ActivityUnionInfo activityUnionInfo, int activityNum, int maxNum, HashSet<long> voteUnionIds)
        {
            if (activityUnionInfo == null)
            {
                mGoSuggest.SetActive(false);
                return;
            }

            mGoSuggest.SetActive(true);

            mGuildMergeTemplate.BindData(mActivityId, activityUnionInfo, activityNum, maxNum, voteUnionIds);
        }
        
        /// <summary>
        /// Indexes outside the current key list are ignored, which guards against cells asked for
        /// before or after a rebuild.
        /// </summary>
        void BindItemData(RewardTemplateItem model, int index)
        {
            if (index < 0 || index >= rewardTemplateIds.Count)
            {
                return;
            }
            model.BindData(rewardTemplateIds[index]);
        }

        /// <summary>
        /// Any click outside the tip's button closes the tip. A click on that button is skipped, so
        /// opening the tip through OnBtnBtninfoTrigger isn't immediately undone by this global
        /// handler.
        /// </summary>
        void OnClickAny(GameObject go, PointerEventData data)
        {
            if (go.GetInstanceID() == mBtnBtninfo.gameObject.GetInstanceID())
            {
                return;
            }

            mGoTipDesc.SetActive(false);
        }

        void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        void OnBtnBtninfoTrigger(GameObject go, PointerEventData data)
        {
            mGoTipDesc.SetActive(true);
        }

        void OnBtnBtnGuildListTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIGuildMergeList>(Data);
        }

        /// <summary>
        /// Checks again at click time, because the vote state may have changed since the last gray
        /// refresh.
        /// </summary>
        void OnBtnBtnMergePopupTrigger(GameObject go, PointerEventData data)
        {
            bool isActivityTime = G.Player.GetMeta<ActivityMeta>().GetFirstMergeVoteBegin(mActivityId) > 0;
            if (isActivityTime == false)
            {
                UIHelper.PopTips("Text_None_Vote_In_Progress");
                return;
            }

            WndMgr.Show<UIGuildMerge>(Data);
        }

        /// <summary>
        /// The button is hidden for union members, but the handler still returns early if the
        /// player already has a union.
        /// </summary>
        void OnBtnBtnJoinGuildTrigger(GameObject go, PointerEventData data)
        {
            var playerUnionMeta = G.Player.GetMeta<UnionMeta>();
            if (playerUnionMeta.HaveUnion)
            {
                return;
            }
            WndMgr.Show<UIAllianceList>();
        }
    }
}
