/*
 * Drives the guild-internal score activity window. OnLoad resolves nodes, creates the gift,
 * property, daily gift and top-three rank child widgets, and wires the reward strip's per-child
 * binder. OnShown reads the IDs from Data, takes RankID and ContentID from the activity config,
 * then calls RefreshGroup, RefreshGuildView and RefreshView in that order, so the reward ID list
 * exists before the slider reads its last entry. Score, sub-activity and guild join or exit events
 * re-run the refreshes, filtered by activity ID when the event carries one. mRewardCfgIDs is the
 * shared state: RefreshGroup fills it, and both the box binder and RefreshView read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameEvent;
using GameCommon.Cfg;
using alteria;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// UIActvScoreGuildInternal
    /// </summary>
    [GameCommon.Identifier(182436033)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvScoreGuildInternal.prefab", nameof(UILayer.Window))]
    public partial class UIActvScoreGuildInternal : UIBase<UIActivityData>
    {

        #region member properties

        /// <summary>
        /// Runtime activity instance ID, used for meta lookups and event filtering; mActivityCfgId
        /// is the config row ID.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// Reward config IDs of the current server group in config order; index i is bound to box
        /// child i.
        /// </summary>
        private List<int>  mRewardCfgIDs = new List<int>();
        private int mRankType;
        /// <summary>
        /// Selects the CActvScoreGuidInternal row that supplies both the reward group and the task
        /// list.
        /// </summary>
        private int mContentID;
        
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        private DailyGift mDailyGift;
        
        private UIRankTopThree mUIRankTopThree;
        
        
        protected GameObject mGoUIRankTopThree = null;
        protected GameObject mGoItem = null;
        protected GameObject mGoTime = null;
        protected GameObject mGoUIBtnGift = null;
        protected GameObject mGoUIBtnProperty = null;
        protected GameObject mGoDailyGift = null;
        protected Slider mSliderSlider = null;
        protected ChildGroupController mChildGroupControllerBoxGroup = null;
        protected Image mImageIcon = null;
        protected GARBEZOText mGARBEZOTextTxt = null;
        protected GARBEZOText mGARBEZOTextTxtCondition = null;
        protected GARBEZOText mGARBEZOTextTxtTitle = null;
        protected GARBEZOImage mGARBEZOImageBG = null;
        protected GARBEZOText mGARBEZOTextTime = null;
        protected GARBEZOText mGARBEZOTextTxtDesc = null;
        protected GameObject mBtnUIBtnAttack = null;
        protected GameObject mBtnInfo = null;
        protected GameObject mBtnBtnRank = null;
        protected GameObject mBtnBtnJoinGuild = null;
        #endregion


        #region member methods
        /// <summary>
        /// Runs once per load. The child widgets are created here but only filled in OnShown, and
        /// each box the ChildGroupController creates is bound through BindRewardItemData.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad(); 
            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mUIRankTopThree = WidgetContainer.AddSingle<UIRankTopThree>(mGoUIRankTopThree);
            mChildGroupControllerBoxGroup.AddRefreshBarEvent<RewardItem>(BindRewardItemData);
        }
        
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // Config lookups repeat on every show, so a different activity passed in Data is
            // picked up when the window is reopened.
            var cfg = CActvOnline.I(mActivityCfgId);
            mRankType = cfg.RankID;
            mContentID = cfg.ContentID;
            mUIRankTopThree.BindRankType(mRankType, mActivityId);
            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId);
            mDailyGift.Show(mActivityId);
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG, mBtnInfo, null, mGoTime);
            // The order matters: RefreshView reads mRewardCfgIDs and expects the guild widgets'
            // visibility to be set already.
            RefreshGroup();
            RefreshGuildView();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The three activity events carry the activity ID as their first argument and are
            // filtered in their handlers; the two guild events always refresh.
            EventMgr.I.RegisterEvent<long, long, long>(TEventType.OnUpdateActivityProgressScore, OnUpdateActivityProgressScore, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnUpdateActivityActvScoreGuidInternalUI, OnUpdateActivityActvScoreGuidInternalUI, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            EventMgr.I.RegisterEvent<bool>(TEventType.OnJoinUnion, OnJoinUnion, this);
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, OnExitUnion, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        
        
        /// <summary>
        /// Indexes outside mRewardCfgIDs leave the box unbound; with 5 reward IDs only indexes 0 to
        /// 4 are bound.
        /// </summary>
        private void BindRewardItemData(int index, RewardItem model)
        {
            if (index < 0 || index >= mRewardCfgIDs.Count)
                return;
            
            model.BindData(mActivityId, mRewardCfgIDs[index]);
        }
        
        /// <summary>
        /// Joining shows the guild-only widgets, and RefreshView then fills them, because it skips
        /// that part while the player has no guild.
        /// </summary>
        private void OnJoinUnion(bool _)
        {
            RefreshGuildView();
            RefreshView();
        }

        /// <summary>
        /// Once HaveUnion is false, RefreshView's guild part would return early, so only the
        /// visibility flip and the rank widget refresh run here.
        /// </summary>
        private void OnExitUnion()
        {
            RefreshGuildView();
            mUIRankTopThree.Refresh();
        }
        
        /// <summary>
        /// Any sub-activity change of this activity refreshes the whole view, because the condition
        /// text depends on which rewards have been received.
        /// </summary>
        private void OnRefreshSubActivityUI(long activityId, int _)
        {
            if (activityId != mActivityId)
                return;
            RefreshView();
        }

        private void OnUpdateActivityActvScoreGuidInternalUI(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshView();
        }
        
        /// <summary>
        /// score and oldScore are ignored; RefreshView re-reads the score from ActivityMeta.
        /// </summary>
        private void OnUpdateActivityProgressScore(long activityId, long score, long oldScore)
        {
            if (activityId != mActivityId)
                return;
            RefreshView();
        }
        
        /// <summary>
        /// Rebuilds the reward ID list from the content config's server reward group, resizes the
        /// box strip to match, and hands each box and its threshold to UpdateChildrenPosX together
        /// with the largest threshold. If the group has no entry, the list stays empty and the
        /// strip keeps its previous child count.
        /// </summary>
        private void RefreshGroup()
        {
            mRewardCfgIDs.Clear();
            var serverGroup = CActvScoreGuidInternal.I(mContentID).ServerReward;
            if(!CActvScoreGuidInternalReward.Instance.Group2Ids.TryGetValue(serverGroup, out var listInt32))
                return;
            
            mRewardCfgIDs.AddRange(listInt32.Vals);
            // The strip is resized before the loop so that GetChildGameObject has a child for
            // every index.
            mChildGroupControllerBoxGroup.RefreshChildCount(mRewardCfgIDs.Count);
            List<long> scoreList = new List<long>();
            List<GameObject> gameObjectList = new List<GameObject>();
            var dataIndex = 0;
            // Starts at 0. Thresholds 100, 300 and 600 give scoreList [100, 300, 600] and a
            // maximum of 600.
            var maxConditionScore = 0;
            foreach (var cfgID in mRewardCfgIDs)
            {
                var actvCfg = CActvScoreGuidInternalReward.I(cfgID);
                scoreList.Add(actvCfg.ScoreCondition);
                if (maxConditionScore < actvCfg.ScoreCondition)
                    maxConditionScore = actvCfg.ScoreCondition;
                var go = mChildGroupControllerBoxGroup.GetChildGameObject(dataIndex++);
                gameObjectList.Add(go);
            }
            UIHelper.UpdateChildrenPosX(mChildGroupControllerBoxGroup.transform, maxConditionScore, scoreList, gameObjectList);
        }

        /// <summary>
        /// The total score, the condition text and the attack button show only with a guild; the
        /// join button shows only without one.
        /// </summary>
        private void RefreshGuildView()
        {
            var isJoin = G.Player.GetMeta<UnionMeta>().HaveUnion;
            mGARBEZOTextTxt.gameObject.SetActive(isJoin);
            mGARBEZOTextTxtCondition.gameObject.SetActive(isJoin);
            mBtnBtnJoinGuild.SetActive(!isJoin);
            mBtnUIBtnAttack.SetActive(isJoin);
        }
        
        /// <summary>
        /// Returns early, leaving the previous display, when there is no activity data. The slider
        /// target is the threshold of the last ID in mRewardCfgIDs: progressScore 450 against 600
        /// gives 0.75, and 600 or more clamps to 1.
        /// </summary>
        private void RefreshView()
        {
            var activity = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activity == default)
                return;
            
            if (mRewardCfgIDs.Count > 0)
            {
                var actvCfg = CActvScoreGuidInternalReward.I(mRewardCfgIDs.Last());
                if (activity.progressScore >= actvCfg.ScoreCondition)
                    mSliderSlider.value = 1f;
                else
                    mSliderSlider.value = (float)activity.progressScore / actvCfg.ScoreCondition;
            }
            
            // The rank widget is refreshed before the guild check, so it updates even for a player
            // without a guild.
            mUIRankTopThree.Refresh();
            
            if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
                return;
            
            // The condition text is hidden first, then shown for the first reward in list order
            // whose sub-item is missing or not received. Once it is active, the remaining rewards
            // are skipped, and if every reward is received it stays hidden.
            mGARBEZOTextTxtCondition.gameObject.SetActive(false);
            foreach (var cfgID in mRewardCfgIDs)
            {
                var cfg = CActvScoreGuidInternalReward.I(cfgID);
                if (!mGARBEZOTextTxtCondition.IsActive())
                {
                    activity.finishSubItems.TryGetValue(cfgID, out var item);
                    if (item == null || !item.received)
                    {
                        mGARBEZOTextTxtCondition.gameObject.SetActive(true);
                        // The player's guild-internal score, or 0 when scoreGuildInternalData is
                        // null, is shown against that reward's PersonalConditon.
                        mGARBEZOTextTxtCondition.text = LocalizationMgr.Format("Text_Actv_Claim_Score_condition", UIHelper.ThreeDigitsCommaSeparated(activity.scoreGuildInternalData?.score ?? 0), UIHelper.ThreeDigitsCommaSeparated(cfg.PersonalConditon));
                    }
                }
            }
            // The total shown is the activity's progressScore, the same value that drives the
            // slider.
            mGARBEZOTextTxt.text = LocalizationMgr.Format("Text_Actv_Guild_total_score", UIHelper.ThreeDigitsCommaSeparated(activity.progressScore));
        }
        #endregion


        #region UI event handlers
        private void OnBtnUIBtnAttackTrigger(GameObject go, PointerEventData data)
        {
            // Opens the score task view for the TaskID of this activity's content config.
            UIHelper.ShowActivityScoreTask(CActvScoreGuidInternal.I(mContentID).TaskID);
        }
        
        private void OnBtnBtnJoinGuildTrigger(GameObject go, PointerEventData data)
        {
            // Membership is rechecked at click time, so a player already in a guild gets no guild
            // list.
            if (G.Player.GetMeta<UnionMeta>().HaveUnion)
            {
                return;
            }

            WndMgr.Show<UIAllianceList>();
        }
        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }
        private void OnBtnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRank(mActivityId);
        }
        #endregion


        #region auto load
        /// <summary>
        /// Paths are relative to the window root. The four buttons get click listeners here, and
        /// their objects come back through out parameters so RefreshGuildView can toggle them.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIRankTopThree = GameObject.FindByFullPath("Root/Animation/Content/UIRankTopThree");
            mGoItem = GameObject.FindByFullPath("Root/Animation/Content/Reward/Detailed/BoxGroup/Item");
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mSliderSlider = GameObject.GetComponent<Slider>("Root/Animation/Content/Reward/Detailed/Slider");
            mChildGroupControllerBoxGroup = GameObject.GetComponent<ChildGroupController>("Root/Animation/Content/Reward/Detailed/BoxGroup");
            mImageIcon = GameObject.GetComponent<Image>("Root/Animation/Content/Reward/Detailed/bg/Icon");
            mGARBEZOTextTxt = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Reward/txt _title");
            mGARBEZOTextTxtCondition = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Reward/txt _condition");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/Animation/BG");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Info/txt_desc");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Content/Btn/UIBtnAttack", OnBtnUIBtnAttackTrigger, out mBtnUIBtnAttack);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Top/BtnRank", OnBtnBtnRankTrigger, out mBtnBtnRank);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Content/Btn/BtnJoinGuild", OnBtnBtnJoinGuildTrigger, out mBtnBtnJoinGuild);
        }
        #endregion
    }
}
