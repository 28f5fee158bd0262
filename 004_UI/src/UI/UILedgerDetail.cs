/*
 * Shows the detail window for a single mail, or for mail shared from chat, by turning sub-widgets
 * on or off according to the mail type. OnLoad wraps each section GameObject in its widget.
 * OnShown records the open time and calls RefreshView. RefreshView first hides everything through
 * ResetView, then marks the mail read, then gets the content. Shared content is used directly;
 * other content arrives through the GetMailContent callback, RefreshContent. RefreshContent fills
 * the common fields and shows only the sections that belong to the mail's UI type. mMailData and
 * mJumpMailUniqueID carry the current mail's state to the button handlers. A mail-deletion notice
 * closes the window when it names the mail on screen.
 */
namespace UI
{
    using UnityEngine;
    using GameCommon;
    using GameCommon.Cfg;
    using GameEvent;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using alteria;
    using System;
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.UI;
    using Firebase.Analytics;
    using UnityEngine.UI.Extensions;
    using TGS;

    /// <summary>
    /// Data (UILedgerDetailData) holds either a list of mail briefs with a current Index or
    /// SharedMailData. IsShared selects which of the two the window uses.
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Mail/UILedgerDetail.prefab", "Window", UILabel.Window)]
    [Identifier(929144582)]
    public class UILedgerDetail : UIBase<UILedgerDetailData>
    {
        #region 界面元素

        protected GameObject mGoDesc;
        protected GameObject mGoUILedgerBattleVs;
        protected GameObject mGoUILedgerInfoCompared;
        protected GameObject mGoUILedgerReward;
        protected GameObject mGoUILedgerTroop;
        protected GameObject mGoUILedgerExplore;
        protected GameObject mGoUILedgerTroopCheck;
        protected GameObject mGoUILedgerDamage;
        protected GameObject mGoUILedgerScout;
        protected GameObject mGoUILedgerUnionSoldier;
        protected GameObject mGoUILedgerSkill;
        protected GameObject mGoUILedgerShip;
        protected GameObject mGoUILedgerBuff;
        protected GameObject mGoUILedgerSeasonBuff;
        protected GameObject mGoUIBattleTags;
        protected GameObject mGoUILedgerGuildContestScore;
        protected GameObject mGoUILedgerRank;
        protected GameObject mGoUILedgerGuildContestVs;
        protected GameObject mGoUIPowerUp;

        protected GARBEZOText mTextTime;
        protected GARBEZOImage mImageBanner;
        protected GARBEZOText mTextDesc;
        protected ScrollRect mScrollMiddle;
        protected VerticalLayoutGroup mVerticalLayoutGroupContent;
        protected ContentSizeFitter mContentSizeFitterContent;
        protected GameObject mBtnDelete;
        protected GameObject mBtnBack;
        protected GameObject mBtnRight;
        protected GameObject mBtnLeft;
        protected GameObject mReplayBtn;
        protected GameObject mBtnGoto;
        protected GameObject mBtnShare;
        protected GameObject mBtnIllustrate;
        protected GameObject mBtnPowerUp;

        #endregion


        UIBattleTags mUIBattleTags;
        UILedgerDamage mUILedgerDamage;
        UILedgerBattleVs mUILedgerBattleVs;
        UILedgerScout mUILedgerScout;
        UILedgerInfoCompared mUILedgerInfoCompared;
        UILedgerReward mUILedgerReward;
        UILedgerTroop mUILedgerTroop;
        UILedgerUnionSoldier mUILedgerUnionSoldier;
        UILedgerExplore mUILedgerExplore;
        UILedgerTroopCheck mUILedgerTroopCheck;
        UILedgerSkill mUILedgerSkill;
        UILedgerShip mUILedgerShip;
        UILedgerBuff mUILedgerBuff;
        UILedgerSeasonBuff mUILedgerSeasonBuff;
        UILedgerRank mUILedgerRank;
        UILedgerGuildContestScore mUILedgerGuildContestScore;
        UILedgerGuildContestVs mUILedgerGuildContestVs;

        /// <summary>
        /// Set to null at the start of every RefreshView and filled by RefreshContent. The replay
        /// and share handlers return early while it is null, so clicks made before the content
        /// arrives do nothing.
        /// </summary>
        MailDataEx mMailData;
        /// <summary>
        /// A value of 0 means there is no jump target. ResetView clears it, and RefreshContent
        /// shows the Goto button only when it is non-zero and the mail is not shared.
        /// </summary>
        long mJumpMailUniqueID;


        /// <summary>
        /// OnHidden divides the elapsed time by 1000f and labels the result in seconds, so
        /// GameTime.Time is treated as milliseconds. For example, shown at 10000 and hidden at
        /// 12500 gives 2.50s.
        /// </summary>
        long mShowTime;



        #region UI Base


        /// <summary>
        /// Every path is relative to the window root. AddListener binds each click handler and
        /// returns the button GameObject through out, which is how the mBtn fields get filled.
        /// </summary>
        void OnAutoLoad()
        {
            mGoDesc = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/Desc");
            mGoUILedgerBattleVs = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerBattleVs");
            mGoUILedgerInfoCompared = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerInfoCompared");
            mGoUILedgerReward = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerReward");
            mGoUILedgerTroop = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerTroop");
            mGoUILedgerExplore = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerExplore");
            mGoUILedgerTroopCheck = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerTroopCheck");
            mGoUILedgerDamage = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerDamage");
            mGoUILedgerScout = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerScout");
            mGoUILedgerUnionSoldier = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerUnionSoldier");
            mGoUILedgerSkill = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerSkill");
            mGoUILedgerShip = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerShip");
            mGoUILedgerBuff = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerBuff");
            mGoUILedgerSeasonBuff = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerSeasonBuff");
            mGoUIBattleTags = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/Banner/UIBattleTags");
            mGoUILedgerGuildContestScore = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerGuildContestScore");
            mGoUILedgerRank = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerRank");
            mGoUILedgerGuildContestVs = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UILedgerGuildContestVs");
            mGoUIPowerUp = GameObject.FindByFullPath("content/centre_other/Scroll/Viewport/Content/UIPowerUp");

            mTextTime = GameObject.GetComponent<GARBEZOText>("content/centre_other/Time");
            mImageBanner = GameObject.GetComponent<GARBEZOImage>("content/centre_other/Scroll/Viewport/Content/Banner");
            mTextDesc = GameObject.GetComponent<GARBEZOText>("content/centre_other/Scroll/Viewport/Content/Desc/Txt");
            mScrollMiddle = GameObject.GetComponent<ScrollRect>("content/centre_other/Scroll");
            mVerticalLayoutGroupContent = GameObject.GetComponent<VerticalLayoutGroup>("content/centre_other/Scroll/Viewport/Content");
            mContentSizeFitterContent = GameObject.GetComponent<ContentSizeFitter>("content/centre_other/Scroll/Viewport/Content");

            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/centre_other/Bottom/Btn/UIBtnDelete", OnBtnDeleteTrigger, out mBtnDelete);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/centre_other/Bottom/btn_back", OnBtnBackTrigger, out mBtnBack);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/centre_other/SwitchBtn/RightBtn", OnBtnRightTrigger, out mBtnRight);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/centre_other/SwitchBtn/LeftBtn", OnBtnLeftTrigger, out mBtnLeft);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/centre_other/Scroll/Viewport/Content/UILedgerBattleVs/Btn", OnReplayBtnTrigger, out mReplayBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/centre_other/Bottom/Btn/UIBtnGoto", OnBtnGotoTrigger, out mBtnGoto);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/centre_other/Share", OnBtnShareTrigger, out mBtnShare);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/centre_other/Scroll/Viewport/Content/Banner/IllustrateBtn", OnBtnIllustrateTrigger, out mBtnIllustrate);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "content/centre_other/Scroll/Viewport/Content/UIPowerUp/UIBtnCommon", OnBtnPowerUpTrigger, out mBtnPowerUp);
        }


        /// <summary>
        /// Each sub-widget is built around the GameObject found in OnAutoLoad, so OnAutoLoad must
        /// run first. OnShown and ResetView call these widgets without null checks, so they must
        /// exist before either runs.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            mUIBattleTags = new UIBattleTags(mGoUIBattleTags);
            mUILedgerDamage = new UILedgerDamage(mGoUILedgerDamage);
            mUILedgerBattleVs = new UILedgerBattleVs(mGoUILedgerBattleVs);
            mUILedgerScout = new UILedgerScout(mGoUILedgerScout);
            mUILedgerInfoCompared = new UILedgerInfoCompared(mGoUILedgerInfoCompared);
            mUILedgerReward = new UILedgerReward(mGoUILedgerReward);
            mUILedgerTroop = new UILedgerTroop(mGoUILedgerTroop);
            mUILedgerUnionSoldier = new UILedgerUnionSoldier(mGoUILedgerUnionSoldier);
            mUILedgerExplore = new UILedgerExplore(mGoUILedgerExplore);
            mUILedgerTroopCheck = new UILedgerTroopCheck(mGoUILedgerTroopCheck);
            mUILedgerSkill = new UILedgerSkill(mGoUILedgerSkill);
            mUILedgerShip = new UILedgerShip(mGoUILedgerShip);
            mUILedgerBuff = new UILedgerBuff(mGoUILedgerBuff);
            mUILedgerSeasonBuff = new UILedgerSeasonBuff(mGoUILedgerSeasonBuff);
            mUILedgerRank = new UILedgerRank(mGoUILedgerRank);
            mUILedgerGuildContestScore = new UILedgerGuildContestScore(mGoUILedgerGuildContestScore);
            mUILedgerGuildContestVs = new UILedgerGuildContestVs(mGoUILedgerGuildContestVs);
        }


        /// <summary>
        /// The parameterless Show on each sub-widget runs before RefreshView. ResetView then hides
        /// every one of them, so only the sections chosen for the mail type remain visible.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mShowTime = GameTime.Time;

            mUIBattleTags.Show();
            mUILedgerDamage.Show();
            mUILedgerBattleVs.Show();
            mUILedgerScout.Show();
            mUILedgerInfoCompared.Show();
            mUILedgerReward.Show();
            mUILedgerTroop.Show();
            mUILedgerUnionSoldier.Show();
            mUILedgerExplore.Show();
            mUILedgerTroopCheck.Show();
            mUILedgerSkill.Show();
            mUILedgerShip.Show();
            mUILedgerBuff.Show();
            mUILedgerSeasonBuff.Show();
            mUILedgerRank.Show();
            mUILedgerGuildContestScore.Show();
            mUILedgerGuildContestVs.Show();
            RefreshView();
        }


        protected override void OnHidden()
        {
            // The widgets are reset when the window hides, so a later show starts from a hidden
            // state.
            base.OnHidden();
            ResetView();
            var stayTime = (GameTime.Time - mShowTime) / 1000f;
            // A shared mail with no brief is reported as Type0. For example, type 3 read for 2.5
            // seconds produces "Read_MailDetail_Type3_Read2.50s".
            var mailType = Data?.MailBrief?.MailType ?? 0;
            Singleton<TgsHelper>.Instance.TraceUserFte($"Read_MailDetail_Type{mailType}_Read{stayTime:F2}s", "read_mail");
        }


        /// <summary>
        /// The view is cleared first, while the widgets are still in the state OnLoad built, and
        /// only then does the base teardown run.
        /// </summary>
        protected override void OnDestroyed()
        {
            ResetView();
            base.OnDestroyed();
        }

        #endregion

        #region EventRegister

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // The window itself is passed as the owner, so UnregisterEvent can drop the
            // subscription by the same key.
            EventMgr.I.RegisterEvent<List<long>>(TEventType.DelMailNtf, OnDelMailNtf, this);
        }


        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Shared mails are not in the player's mailbox, so deletion notices are ignored for them.
        /// Otherwise the window closes when the list holds the current id; for example, showing id
        /// 42 with a notice of [17, 42] closes it. The delete button never closes the window
        /// itself, so this handler is what closes it after a deletion.
        /// </summary>
        private void OnDelMailNtf(List<long> deletedMailIds)
        {
            if (Data.IsShared)
            {
                return;
            }

            if (deletedMailIds.Contains(Data.MailBrief.MailId))
            {
                CloseSelf();
            }
        }

        #endregion

        #region Refresh View

        /// <summary>
        /// Brings the window back to a blank state before each mail is drawn. It clears the jump id
        /// and hides the replay, delete and share buttons, the description, the banner, the
        /// illustrate button and every section widget. It also re-enables the delete button's
        /// events, which OnBtnDeleteTrigger turns off after a successful delete.
        /// </summary>
        void ResetView()
        {
            mJumpMailUniqueID = 0;
            mReplayBtn.SetActive(false);
            mBtnDelete.SetActive(false);
            mBtnShare.SetActive(false);
            UIHelper.SetEventEnabled(mBtnDelete, true);

            mGoDesc.SetActive(false);
            mImageBanner.gameObject.SetActive(false);
            mBtnIllustrate.SetActive(false);
            mUIBattleTags.Hide();
            mUILedgerDamage.Hide();
            mUILedgerBattleVs.Hide();
            mUILedgerScout.Hide();
            mUILedgerInfoCompared.Hide();
            mUILedgerReward.Hide();
            mUILedgerTroop.Hide();
            mUILedgerUnionSoldier.Hide();
            mUILedgerExplore.Hide();
            mUILedgerTroopCheck.Hide();
            mUILedgerSkill.Hide();
            mUILedgerShip.Hide();
            mUILedgerBuff.Hide();
            mUILedgerSeasonBuff.Hide();
            mUILedgerRank.Hide();
            mUILedgerGuildContestScore.Hide();
            mUILedgerGuildContestVs.Hide();
        }


        /// <summary>
        /// Used on first show and on every left or right switch. The window closes when there is
        /// neither a brief nor shared data to display.
        /// </summary>
        void RefreshView()
        {
            ResetView();

            var briefInfo = Data.MailBrief;
            if (briefInfo == null && Data.SharedMailData == null)
            {
                CloseSelf();
                return;
            }

            // Only the player's own unread mail is marked read; shared mail is left alone.
            if (!Data.IsShared && !briefInfo.IsRead())
            {
                Singleton<TgsHelper>.Instance.SetReadFlag(briefInfo.MailId);
            }

            // Clearing mMailData here means the previous mail's data cannot be replayed or shared
            // while the new content is still loading.
            mMailData = null;
            if (Data.IsShared)
            {
                mMailData = Data.SharedMailData;
                RefreshContent(mMailData);
            }
            else
            {
                // The content arrives through the RefreshContent callback. A null result closes
                // the window.
                Singleton<TgsHelper>.Instance.GetMailContent(Data.MailBrief.MailId, RefreshContent);
            }

            // This runs right after the shared content is drawn, or right after the content has
            // been requested for a non-shared mail.
            mScrollMiddle.ScrollToTop();
        }


        /// <summary>
        /// The buttons, time and text common to every mail are filled first. Only after that is the
        /// mail type's config consulted to choose the sections, so a null cfg still leaves those
        /// common parts on screen.
        /// </summary>
        void RefreshContent(MailDataEx mailData)
        {
            if (mailData == null)
            {
                CloseSelf();
                return;
            }
            mMailData = mailData;

            mJumpMailUniqueID = mailData.JumpMailUniqueID;

            mBtnGoto.SetActive(mJumpMailUniqueID != 0 && !Data.IsShared);
            // The property pattern is true only when ReplayInfos is non-null and CanReplay is
            // true. Some cases in the switch below override this value afterward.
            mReplayBtn.SetActive(mailData.ReplayInfos is { CanReplay: true });
            mBtnShare.SetActive(mailData.IsCanShare() && !Data.IsShared);
            RefreshLRBtn();
            mTextTime.text = UIHelper.GetFormatDateTime((long)mailData.CreateTime, Data.IsShowUtc, "CustomFormatLongDateShortTime");
            mGoDesc.SetActive(true);
            mTextDesc.text = mailData.Content;

            // When cfg is null the method returns here. The sections, banner and delete button
            // then stay hidden, as ResetView left them.
            var cfg = CMailType.I(mMailData.MailType);
            if (cfg == null)
            {
                return;
            }

            // This groups as (UIType is Battle, GuildBossCrossServer or Settle) && (IsWin is not
            // true). "is not true" matches both false and null, so a Battle mail with no battle
            // info still shows the power-up block. A win hides it.
            bool isPowerUpVisible = cfg.UIType is (int)MailUIType.Battle or (int)MailUIType.GuildBossCrossServer or (int)MailUIType.Settle
                                    && mailData.MailTypeDetailInfo?.battleExtraInfo?.IsWin is not true;
            mGoUIPowerUp.SetActive(isPowerUpVisible);
            mBtnDelete.SetActive(!Data.IsShared && cfg.AllowDelete);

            // 横幅
            if (!string.IsNullOrEmpty(cfg.DKBanner))
            {
                mImageBanner.gameObject.SetActive(true);
                UIHelper.SetImageWithDisplayKey(mImageBanner, cfg.DKBanner, false);
            }

            // 战斗标签
            var battleType = mailData.MailTypeDetailInfo?.battleType ?? TroopBattleType.None;
            // With no detail info, battleType falls back to None and isAttacker falls back to true
            // before the tags are drawn.
            var isAttacker = mailData.MailTypeDetailInfo?.battleExtraInfo?.isAttacker ?? true;
            mUIBattleTags.Show(battleType, isAttacker, true);

            // UI types not listed here show only the common fields, the banner and the battle
            // tags.
            switch (cfg.UIType)
            {
                case (int)MailUIType.Battle:
                case (int)MailUIType.GuildBossUnion:
                case (int)MailUIType.GuildBossCrossServer:
                    mUILedgerBattleVs.Show(mailData);
                    mUILedgerInfoCompared.Show(mailData);
                    mUILedgerReward.Show(mailData);
                    mUILedgerTroop.Show(mailData);
                    mUILedgerSkill.Show(mailData);
                    mUILedgerShip.Show(mailData);
                    mUILedgerBuff.Show(mailData);
                    mBtnIllustrate.SetActive(true);
                    break;
                // World boss mails show the damage section but no reward section. The replay
                // button is forced off here, even when CanReplay set it on above.
                case (int)MailUIType.WorldBoss:
                    mUILedgerDamage.Show(mailData);
                    mUILedgerBattleVs.Show(mailData);
                    mUILedgerInfoCompared.Show(mailData);
                    mUILedgerTroop.Show(mailData);
                    mUILedgerSkill.Show(mailData);
                    mUILedgerShip.Show(mailData);
                    mUILedgerBuff.Show(mailData);
                    mReplayBtn.SetActive(false);
                    break;
                case (int)MailUIType.Explore:
                    mUILedgerReward.Show(mailData);
                    mUILedgerExplore.Show(mailData);
                    mUILedgerShip.Show(mailData);
                    break;
                case (int)MailUIType.Scout:
                    mUILedgerScout.Show(mailData);
                    mUILedgerReward.Show(mailData);
                    mUILedgerTroopCheck.Show(mailData);
                    mUILedgerShip.Show(mailData);
                    break;
                case (int)MailUIType.TroopCheck:
                    mUILedgerTroopCheck.Show(mailData);
                    mUILedgerShip.Show(mailData);
                    break;
                case (int)MailUIType.UnionSoldier:
                    mUILedgerUnionSoldier.Show(mailData);
                    mUILedgerTroopCheck.Show(mailData);
                    mUILedgerShip.Show(mailData);
                    break;
                // The replay button is forced on for these types whatever CanReplay says.
                // OnReplayBtnTrigger still does nothing if ReplayInfos is null.
                case (int)MailUIType.Arena:
                case (int)MailUIType.GuildBossCenter:
                    mUILedgerBattleVs.Show(mailData);
                    mUILedgerInfoCompared.Show(mailData);
                    mUILedgerTroop.Show(mailData);
                    mUILedgerSkill.Show(mailData);
                    mUILedgerShip.Show(mailData);
                    mUILedgerBuff.Show(mailData);
                    mReplayBtn.SetActive(true);
                    mBtnIllustrate.SetActive(true);
                    break;
                // Tower mails get the damage section, and UILedgerDamage reads kvkTowerInfo.damage
                // for these two types.
                case (int)MailUIType.TowerUnion:
                case (int)MailUIType.TowerCrossServer:
                    mUILedgerDamage.Show(mailData);
                    mUILedgerBattleVs.Show(mailData);
                    mUILedgerInfoCompared.Show(mailData);
                    mUILedgerTroop.Show(mailData);
                    break;

                // Settle is the only UI type that shows the season buff section.
                case (int)MailUIType.Settle:
                    mUILedgerBattleVs.Show(mailData);
                    mUILedgerInfoCompared.Show(mailData);
                    mUILedgerReward.Show(mailData);
                    mUILedgerTroop.Show(mailData);
                    mUILedgerSkill.Show(mailData);
                    mUILedgerShip.Show(mailData);
                    mUILedgerBuff.Show(mailData);
                    mUILedgerSeasonBuff.Show(mailData);
                    break;
                // Guild contest mails use their own VS and score sections instead of the battle
                // sections.
                case (int)MailUIType.GuildContest:
                    mUILedgerGuildContestVs.Show(mailData);
                    mUILedgerGuildContestScore.Show(mailData);
                    break;
                case (int)MailUIType.GuildContestJoinRankInfo:
                    mUILedgerRank.Show(mailData);
                    mUILedgerReward.Show(mailData);
                    break;
            }

            RefreshLayout();
        }


        void RefreshLayout()
        {
        }

        /// <summary>
        /// The arrows depend on the position in the brief list. With 3 mails, index 0 shows only
        /// the right arrow, index 2 shows only the left arrow, and a single mail shows neither.
        /// </summary>
        void RefreshLRBtn()
        {
            var canShowLeftBtn = Data.Index > 0;
            var canShowRightBtn = Data.Index < Data.MailBriefs.Count - 1;
            mBtnLeft.gameObject.SetActive(canShowLeftBtn);
            mBtnRight.gameObject.SetActive(canShowRightBtn);
        }

        #endregion

        #region Button OnClick

        /// <summary>
        /// The arrow is hidden at the last index, so moving forward stays within the list.
        /// RefreshView then resets, marks read and loads the new mail.
        /// </summary>
        void OnBtnRightTrigger(GameObject go, PointerEventData data)
        {
            Data.ChangeNext();
            RefreshView();
        }


        /// <summary>
        /// This mirrors the right arrow, which is hidden at index 0.
        /// </summary>
        void OnBtnLeftTrigger(GameObject go, PointerEventData data)
        {
            Data.ChangePrevious();
            RefreshView();
        }


        /// <summary>
        /// Shared mail cannot be deleted from this window.
        /// </summary>
        void OnBtnDeleteTrigger(GameObject go, PointerEventData data)
        {
            if (Data.IsShared)
            {
                return;
            }

            // On failure the error tip is shown and the button stays enabled, so the player can
            // try again.
            var ret = Singleton<TgsHelper>.Instance.DeleteMail(Data.MailBrief.MailId);
            if (ret != ErrorCode.Success)
            {
                UIHelper.PopErrCodeTips(ret);
                return;
            }

            // After a successful delete, further taps are blocked until ResetView enables the
            // button again. The window closes only when OnDelMailNtf receives the matching id.
            UIHelper.SetEventEnabled(mBtnDelete, false);
        }


        void OnReplayBtnTrigger(GameObject go, PointerEventData data)
        {
            if (mMailData == null || mMailData.ReplayInfos == null)
            {
                return;
            }

            // The shared flag is passed along so the replay window knows the mail is not the
            // player's own.
            WndMgr.Show<UIBattleReplay>(new UIBattleReplayData { replayInfos = mMailData.ReplayInfos, isShared = Data.IsShared });
        }


        /// <summary>
        /// Shared mail has no jump target for this player; RefreshContent also hides the button in
        /// that case.
        /// </summary>
        void OnBtnGotoTrigger(GameObject go, PointerEventData data)
        {
            if (Data.IsShared)
            {
                return;
            }

            UIHelper.JumpMailByUniqueID(mJumpMailUniqueID);
        }


        void OnBtnPowerUpTrigger(GameObject go, PointerEventData data)
        {
            // The fixed argument is passed through to ShowPowerUp as it is.
            UIHelper.ShowPowerUp(1);
        }


        void OnBtnBackTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }


        /// <summary>
        /// The share payload comes from the section widget that drew the mail, so it reflects what
        /// is on screen. The battle-style types use the VS section, while scout and troop-check
        /// mails use their own sections.
        /// </summary>
        void OnBtnShareTrigger(GameObject go, PointerEventData data)
        {
            if (mMailData == null || !mMailData.IsCanShare())
            {
                return;
            }

            ChatShareMailInfo chatShareMailInfo = null;
            var uiType = CMailType.I(mMailData.MailType).UIType;
            switch (uiType)
            {
                case (int)MailUIType.Battle:
                case (int)MailUIType.GuildBossUnion:
                case (int)MailUIType.GuildBossCrossServer:
                case (int)MailUIType.WorldBoss:
                case (int)MailUIType.Settle:
                    chatShareMailInfo = mUILedgerBattleVs.GetChatShareMailInfo();
                    break;
                case (int)MailUIType.Scout:
                    chatShareMailInfo = mUILedgerScout.GetChatShareMailInfo();
                    break;
                case (int)MailUIType.TroopCheck:
                    chatShareMailInfo = mUILedgerTroopCheck.GetChatShareMailInfo();
                    break;
                // Any other UI type reports the unsupported type through ErrorFormat and returns
                // without sharing.
                default:
                    D.I?.ErrorFormat($"OnBtnShareTrigger uiType:{uiType} is not supported");
                    return;
            }

            UIHelper.ShareMail(mMailData, chatShareMailInfo);
        }


        void OnBtnIllustrateTrigger(GameObject go, PointerEventData data)
        {
            // The fixed rule id is passed through to ShowRuleTips as it is.
            UIHelper.ShowRuleTips(1100);
        }

        #endregion

    }

}
