/*
 * Shows a two-server invasion activity. On show it reads the activity config, requests both
 * servers' scores, works out which side the local server is on, and draws the stage, action
 * buttons, score bars and the player's own rank. Handlers registered in RegisterEvent redraw parts
 * of the window when replies arrive or the invasion state changes, and most of them ignore events
 * for other activity ids. mSelfServerId, mTargetServerId and mInvade are set in OnShown and read
 * by ShowInvadeState and ShowServerScores. OnLoad must run first, because it finds the widgets and
 * wraps the gift and property buttons.
 */
using alteria;
using DG.Tweening;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using Logic;
using Red;
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/ActvInvasion/UIActvInvasion.prefab", "Window", UILabel.Window)]
    [Identifier(-23733400)]
    public class UIActvInvasion : UIBase<UIActivityData>
    {
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentId;
        private int mRankType;
        /// <summary>
        /// Score seen by the last RefreshView. A changed value triggers a fresh self-rank request.
        /// OnShown resets it to 0 each time the window opens.
        /// </summary>
        private long mOldScore;
        /// <summary>
        /// True when the local server is the attacking server of the pair. This decides which title
        /// keys and buttons ShowInvadeState uses.
        /// </summary>
        private bool mInvade;
        /// <summary>
        /// Local server id on the left side of the view. mTargetServerId is the opposing server on
        /// the right.
        /// </summary>
        private int mSelfServerId;
        private int mTargetServerId;
        /// <summary>
        /// Maps server id to score. It is rebuilt in full from each PullInvadeServerScores reply,
        /// and ids missing from it read as 0 in ShowServerScores.
        /// </summary>
        private readonly Dictionary<int, long> mServerScores = new Dictionary<int, long>();
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // AddSingle needs mGoUIBtnGift and mGoUIBtnProperty, which OnAutoLoad has just looked
            // up, so the order of these calls matters.
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
        }
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            var activityConfig = CActvOnline.I(mActivityCfgId);
            // A Hero value above 0 means the config names a hero to show. Otherwise the whole hero
            // block is hidden. OnBtnHeroFrameTrigger makes the same check.
            if (activityConfig.Hero > 0)
            {
                mGoHero.SetActive(true);
                UIHelper.SetHeroBasicInfo(activityConfig.Hero, null, false, mGARBEZOImageImgHead);
            }
            else
            {
                mGoHero.SetActive(false);
            }
            
            mContentId = activityConfig.ContentID;
            mRankType = activityConfig.RankID;
            mOldScore = 0;
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            // The score request goes out before the data check below, so its reply reaches
            // OnPullInvadeServerScores even when this method returns early.
            activityMeta.ReqPullInvadeServerScores(mActivityId);
            // With no local activity data, the window stops here. Server ids, the red point,
            // stage, scores, rank and RefreshView are all left unset or undrawn.
            if (activityMeta.GetActivityData(mActivityId) == null)
            {
                return;
            }
            var (attack, defend) = activityMeta.GetInvadeAttackAndDefendServer(mActivityId);
            mSelfServerId = G.ServerID;
            // With attack 12 and defend 34: if the local server is 12, mInvade is true and the
            // target is 34. If it is 34, mInvade is false and the target is 12. A server that is
            // neither gets mInvade false and the attacker as target.
            mInvade = attack == mSelfServerId;
            mTargetServerId = attack == mSelfServerId ? defend : attack;
            RedPointComponentHelper.AddRedPoint(mBtnTask, RedPointType.Activity, mActivityId);

            ShowInvadeServerInfo();
            ShowInvadeState();
            ShowServerScores();

            // The request is forced so no cached rank is used. The answer arrives through
            // OnGetSelfRankSlot.
            ReqGetSelfRankSlot(true);
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Hides the wrapped widgets and stops both countdowns so no timers keep running on
            // texts of a hidden window.
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
            UIHelper.StopTiming(mGARBEZOTextTime);
            UIHelper.StopTiming(mGARBEZOTextInvadeTime);
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<GetSelfRankSlotAck>(GameEvent.TEventType.OnGetSelfRankSlot, OnGetSelfRankSlot, this);
            GameEvent.EventMgr.I.RegisterEvent<PullRankListAck>(GameEvent.TEventType.OnPullRankList, OnPullRankList, this);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.ReceiveInvadeActivityDefendFreeReward, OnReceiveInvadeActivityDefendFreeReward, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.InvadeStateChanged, OnInvadeStateChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<long, PullInvadeServerScoresAck>(GameEvent.TEventType.PullInvadeServerScores, OnPullInvadeServerScores, this);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.RefreshInvasionCount, OnRefreshInvasionCount, this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // A single call drops every handler registered above, since each was registered with
            // this window as owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        
        private void ShowInvadeServerInfo()
        {
            if (G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId) == null)
            {
                return;
            }
            // Shows the assist reward item taken from the constant config. Its click claims the
            // reward while that reward is still unclaimed.
            mItemUnitViewUIItemTemplate.Refresh(CConstCfg.Instance.ServerInvasionAssiistReward);
            var isReceived = G.Player.GetMeta<ActivityMeta>().GetInvadeActivityDefendRewardReceived(mActivityId);
            if (!isReceived)
            {
                // Removing the handler before adding it keeps exactly one subscription, even
                // though ShowInvadeState calls this method on every refresh.
                mItemUnitViewUIItemTemplate.onClick -= OnBtnAssistIconTrigger;
                mItemUnitViewUIItemTemplate.onClick += OnBtnAssistIconTrigger;
            }
            else
            {
                mItemUnitViewUIItemTemplate.onClick -= OnBtnAssistIconTrigger;
            }
            mItemUnitViewUIItemTemplate.SetReceived(isReceived);
            UIHelper.ShowInvadeServerInfo(mActivityId, mGARBEZOTextLeftName, mGARBEZOTextRightName, mGARBEZOTextInvadeTxt, mGARBEZOTextDefendTxt);
        }
        
        private void OnInvadeStateChanged()
        {
            ShowInvadeState();
        }

        private void OnRefreshInvasionCount(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            ShowInvadeState();
        }

        private void ShowInvadeState()
        {
            // Any running countdown is stopped first. This method runs again from its own timer
            // end, from events and from OnShown, and must not leave two countdowns driving one
            // text.
            UIHelper.StopTiming(mGARBEZOTextInvadeTime);
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            var activityData = activityMeta.GetActivityData(mActivityId);
            // timestamp is the point the current state ends. The countdown runs only while that
            // point is still ahead. When it ends, ShowInvadeState runs again and picks up the next
            // state and its timestamp, so the window steps through the phases on its own.
            var state = ActivityUtils.GetInvadeActivityState(activityData, out var timestamp);
            if (GameTime.Time < timestamp)
            {
                UIHelper.StartTiming(mGARBEZOTextInvadeTime, timestamp, onEnd: ShowInvadeState);
            }

            // The winner id is compared with both sides below. When it matches neither, both
            // victory markers stay hidden.
            var winnerServerId = activityMeta.GetInvadeActivityWinnerServerId(mActivityId);
            
            //描述
            ShowInvadeServerInfo();
            // The number of configured invasion times is shown as the total in the stage title,
            // next to the current stage count.
            var invasionTime = CActvInvasion.I(mContentId).InvasionTime.Count;
            mGoLeftVictory.SetActive(mSelfServerId == winnerServerId);
            mGoRightVictory.SetActive(mTargetServerId == winnerServerId);
            
            //阶段
            var stage = ActivityUtils.GetInvadeActivityStageCount(activityData);
            mGARBEZOTextTxtStage.text = LocalizationMgr.Format("Text_Invasion_stage_title", stage, invasionTime);
            // Remaining attempts are clamped at zero. With a maximum of 3 and 5 used, the result
            // is max(3 - 5, 0) = 0, not -2.
            var remainingCount = Math.Max(CConstCfg.Instance.InvasionNumMax - activityMeta.GetInvadeActivityServerInvasionCount(mActivityId), 0);
            mGARBEZOTextTxtCount.text = LocalizationMgr.Format("Text_Invasion_Remaining_Time_Tips", remainingCount, CConstCfg.Instance.InvasionNumMax);
            switch (state)
            {
                case ActvInvasionState.Prepare:
                    // The attacking side gets the keys ending in _1 and the defending side those
                    // ending in _2. Opening and Invading share the progress keys.
                    mGARBEZOTextInvadeTitle.text = mInvade ? "Text_Invasion_time_prepare_1" : "Text_Invasion_time_prepare_2";
                    break;
                case ActvInvasionState.Opening:
                case ActvInvasionState.Invading:
                    mGARBEZOTextInvadeTitle.text = mInvade ? "Text_Invasion_time_progress_1" : "Text_Invasion_time_progress_2";
                    break;
                case ActvInvasionState.End:
                    mGARBEZOTextInvadeTitle.text = "Text_Invasion_time_finish";
                    break;
            }

            // Button rules: the attacker sees Invasion during Opening and Defend during Invading.
            // The defender never sees Invasion and sees Defend during Opening. Rank shows only at
            // End, and Prepare shows none of the three.
            if (mInvade)
            {
                mBtnBtnInvasion.SetActive(state == ActvInvasionState.Opening);
                mBtnBtnDefend.SetActive(state == ActvInvasionState.Invading);
            }
            else
            {
                mBtnBtnInvasion.SetActive(false);
                mBtnBtnDefend.SetActive(state == ActvInvasionState.Opening);
            }
            mBtnBtnShowRank.SetActive(state == ActvInvasionState.End);
        }

        private void OnPullInvadeServerScores(long activityId, PullInvadeServerScoresAck ack)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            // The map is cleared before copying so a server left out of this reply does not keep
            // an old score.
            mServerScores.Clear();
            foreach (var keyValuePair in ack.serverScores)
            {
                mServerScores[keyValuePair.Key] = keyValuePair.Value;
            }
            ShowServerScores();
        }
        
        private void ShowServerScores()
        {
            // The left value is always the local server's score and the right value the
            // opponent's, whichever side is attacking.
            var attackScore = mServerScores.GetValueOrDefault(mSelfServerId, 0);
            var defendScore = mServerScores.GetValueOrDefault(mTargetServerId, 0);
            mGARBEZOTextLeftScore.text = UIHelper.ThreeDigitsCommaSeparated(attackScore);
            mGARBEZOTextRightScore.text = UIHelper.ThreeDigitsCommaSeparated(defendScore);
            var totalScore = attackScore + defendScore;
            var leftProgress = 0.5f;
            var rightProgress = 0.5f;
            // Scores of 300 and 100 give 0.75 on the left and 0.25 on the right. When both are 0,
            // the bars stay at 0.5 each and no division by zero happens. The 1.0f factor makes the
            // division use floats instead of whole numbers.
            if (totalScore != 0)
            {
                leftProgress = 1.0f * attackScore / totalScore;
                rightProgress = 1 - leftProgress;
            }

            mSliderLeftSlider.value = leftProgress;
            mSliderRightSlider.value = rightProgress;
        }
        
        private void RefreshView()
        {
            mUIBtnGift.ShowGift(mActivityId);
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTime, mGARBEZOImageBG, mBtnInfo, shopBtn:mBtnShop, goTime:mGoTime);
            // 我的积分
            var score = G.Player.GetMeta<ActivityMeta>().GetActivityProgressScore(mActivityId);
            mGARBEZOTextTxtScore.text = LocalizationMgr.Format("Text_Actv_My_Scoe", UIHelper.ThreeDigitsCommaSeparated(score));
            // The rank is requested again only when the score has changed since the last refresh.
            if (score != mOldScore)
            {
                ReqGetSelfRankSlot(true);
            }
            mOldScore = score;
            
            // 属性
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Top);
        }

        #region OnClick

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }
        private void OnBtnTaskTrigger(GameObject go, PointerEventData data)
        {
            // The task window receives the same activity data this window was opened with.
            WndMgr.Show<UIActvInvasionTask>(Data);
        }
        private void OnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            ShowUIActvInvasionRank();
        }
        private void OnBtnHeroFrameTrigger(GameObject go, PointerEventData data)
        {
            var activityConfig = CActvOnline.I(mActivityCfgId);
            if (activityConfig.Hero > 0)
            {
                UIHelper.ShowHeroPreview(activityConfig.Hero);
            }
        }
        private void OnBtnBtnInvasionTrigger(GameObject go, PointerEventData data)
        {
            // The invasion request is sent only after the player confirms the dialog. A code other
            // than Success is shown as an error tip.
            UIHelper.ShowMsgBoxOptions(null, "Text_Invasion_popup_tips", ()=>
            {
                var ec = G.Player.GetMeta<ActivityMeta>().ReqStartInvadeActivity(mActivityId);
                if (ec != ErrorCode.Success)
                {
                    UIHelper.PopErrCodeTips(ec);
                }
            });
        }
        /// <summary>
        /// The Defend button opens the same rank view as both rank buttons.
        /// </summary>
        private void OnBtnBtnDefendTrigger(GameObject go, PointerEventData data)
        {
            ShowUIActvInvasionRank();
        }

        private void OnBtnBtnShowRankTrigger(GameObject go, PointerEventData data)
        {
            ShowUIActvInvasionRank();
        }
        
        private void ShowUIActvInvasionRank()
        {
            UIHelper.ShowActivityRank(mActivityId);
        }

        private void OnBtnScoreTrigger(GameObject go, PointerEventData data)
        {
            var actvInvasionCfg = CActvInvasion.I(mContentId);
            // With no invasion config for mContentId, the click does nothing.
            if (actvInvasionCfg == null)
            {
                return;
            }
            UIHelper.ShowActivityScoreTask(actvInvasionCfg.ScoreGroup);
        }

        private void OnBtnAssistIconTrigger(ItemUnitView itemUnitView)
        {
            // Only a failure code is handled here. The reward's received state is updated later in
            // OnReceiveInvadeActivityDefendFreeReward.
            var code = G.Player.GetMeta<ActivityMeta>().ReqReceiveInvadeActivityDefendFreeReward(mActivityId);
            if (code != ErrorCode.Success)
            {
                UIHelper.PopErrCodeTips(code);
            }
        }
        
        private void OnReceiveInvadeActivityDefendFreeReward(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            // The received flag is read back from ActivityMeta, not assumed true, before the item
            // is marked.
            var isReceived = G.Player.GetMeta<ActivityMeta>().GetInvadeActivityDefendRewardReceived(mActivityId);
            mItemUnitViewUIItemTemplate.SetReceived(isReceived);
        }
        
        
        private void ReqGetSelfRankSlot(bool force = false)
        {
            // Without force, a rank already held by RankMeta is shown and no request is sent. With
            // force, the request always goes out and the reply comes through OnGetSelfRankSlot.
            if (!force && G.Player.GetMeta<RankMeta>().GetSelfRank(mRankType, mActivityId, out int rank))
            {
                ShowSelfRank(rank);
                return;
            }
            G.Player.GetMeta<RankMeta>().ReqGetSelfRankSlot(mRankType, mActivityId);
        }
        private void OnPullRankList(PullRankListAck ack)
        {
            // The reply itself is not checked against this activity. The handler reads RankMeta's
            // stored rank for this window's rank type and activity id, and redraws only when one
            // is found.
            if (G.Player.GetMeta<RankMeta>().GetSelfRank(mRankType, mActivityId, out int rank))
            {
                ShowSelfRank(rank);
            }
        }
        private void OnGetSelfRankSlot(GetSelfRankSlotAck ack)
        {
            if (ack.key.ID != mActivityId)
            {
                return;
            }
            // When the reply has no slot data, -1 is passed on as the rank.
            int rank = ack.selfRankSlotItemData?.rank ?? -1;
            ShowSelfRank(rank);
        }
        private void ShowSelfRank(int rank)
        {
            UIHelper.ShowSelfRankText(rank, mGARBEZOTextTxtRank);
        }
        private void OnBtnShopTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowActivityShop(mActivityCfgId);
        }
        #endregion

        #region Auto field declare
        protected GameObject mGoTime;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoAssist;
        protected GameObject mGoHero;
        protected GameObject mGoLeftVictory;
        protected GameObject mGoRightVictory;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZOText mGARBEZOTextTxtScore;
        protected GARBEZOText mGARBEZOTextTxtRank;
        protected GARBEZOText mGARBEZOTextInvadeTitle;
        protected GARBEZOText mGARBEZOTextInvadeTime;
        protected ItemUnitView mItemUnitViewUIItemTemplate;
        protected GARBEZOText mGARBEZOTextInvadeTxt;
        protected GARBEZOText mGARBEZOTextDefendTxt;
        protected GARBEZOImage mGARBEZOImageImgHead;
        protected GARBEZOText mGARBEZOTextLeftScore;
        protected GARBEZOText mGARBEZOTextRightScore;
        protected GARBEZOText mGARBEZOTextLeftName;
        protected GARBEZOText mGARBEZOTextRightName;
        protected Slider mSliderLeftSlider;
        protected Slider mSliderRightSlider;
        protected GARBEZOText mGARBEZOTextTxtStage;
        protected GARBEZOText mGARBEZOTextTxtCount;
        protected GameObject mBtnInfo;
        protected GameObject mBtnTask;
        protected GameObject mBtnRank;
        protected GameObject mBtnBtnInvasion;
        protected GameObject mBtnBtnDefend;
        protected GameObject mBtnBtnShowRank;
        protected GameObject mBtnScore;
        protected GameObject mBtnHeroFrame;
        protected GameObject mBtnShop;
        #endregion

        /// <summary>
        /// Looks up each widget by a fixed path under the prefab root and binds each button's click
        /// through AddListener, which hands the button object back through its out parameter. These
        /// paths must match the prefab's hierarchy.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoUIItemTemplate = GameObject.FindByFullPath("Root/Animation/Page/Assist/UIItemTemplate");
            mGoAssist = GameObject.FindByFullPath("Root/Animation/Page/Assist");
            mGoHero = GameObject.FindByFullPath("Root/Animation/Top/Hero");
            mGoLeftVictory = GameObject.FindByFullPath("Root/Animation/Page/Aim/Left/Victory");
            mGoRightVictory = GameObject.FindByFullPath("Root/Animation/Page/Aim/Right/Victory");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/BG");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Time/txt");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_desc");
            mGARBEZOTextTxtScore = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page/Result/Score/txt_rank");
            mGARBEZOTextTxtRank = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page/Result/Rank/txt_rank");
            mGARBEZOTextInvadeTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page/Time/txt_title");
            mGARBEZOTextInvadeTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page/Time/txt_time");
            mItemUnitViewUIItemTemplate = GameObject.GetComponent<ItemUnitView>("Root/Animation/Page/Assist/UIItemTemplate");
            mGARBEZOTextInvadeTxt = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page/Aim/Left/InvadeTxt");
            mGARBEZOTextDefendTxt = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page/Aim/Right/DefendTxt");
            mGARBEZOImageImgHead = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/Top/Hero/HeroFrame/Img_head");
            mGARBEZOTextLeftScore = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page/Aim/LeftScore");
            mGARBEZOTextRightScore = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page/Aim/RightScore");
            mGARBEZOTextLeftName = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page/Aim/Left/Name");
            mGARBEZOTextRightName = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page/Aim/Right/Name");
            mSliderLeftSlider = GameObject.GetComponent<UnityEngine.UI.Slider>("Root/Animation/Page/Aim/LeftSlider");
            mSliderRightSlider = GameObject.GetComponent<UnityEngine.UI.Slider>("Root/Animation/Page/Aim/RightSlider");
            mGARBEZOTextTxtStage = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page/Aim/txt_Stage");
            // This count text is a child of the invasion button, so it is hidden whenever
            // ShowInvadeState hides that button.
            mGARBEZOTextTxtCount = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Page/Btn/BtnInvasion/txt_count");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/Info", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/Task", OnBtnTaskTrigger, out mBtnTask);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Page/Result/Rank/Btn", OnBtnRankTrigger, out mBtnRank);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Page/Btn/BtnInvasion", OnBtnBtnInvasionTrigger, out mBtnBtnInvasion);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Page/Btn/BtnDefend", OnBtnBtnDefendTrigger, out mBtnBtnDefend);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Page/Btn/BtnRank", OnBtnBtnShowRankTrigger, out mBtnBtnShowRank);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Page/Result/Score/Btn", OnBtnScoreTrigger, out mBtnScore);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/Hero/HeroFrame", OnBtnHeroFrameTrigger, out mBtnHeroFrame);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/Shop", OnBtnShopTrigger, out mBtnShop);
        }
    }
}
