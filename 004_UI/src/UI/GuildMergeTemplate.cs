/*
 * Shows one candidate alliance in a guild-merge activity list: its name, symbol, flag icon and
 * member count, plus an invite button. The button's state follows the player's class, the current
 * vote set and the member limits. The public BindData fills the display, stores the local member
 * count and limit, copies the voted-alliance set and then calls RefreshButton. Two events later
 * replace the vote set or the counts and call RefreshButton again, so the button follows the
 * latest state. Pressing invite sends a merge-invite request, and clicking the symbol opens the
 * alliance's info.
 */
using GARBEZO;
using UnityEngine;
using GARBEZO.UI;
using UnityEngine.UI;
using GameEvent;
using Logic;
using System.Collections.Generic;
using GameCommon;

namespace UI
{
    // Template for UIDescribeAttribute "Assets/Res/UI/Prefab/ActvGuildMerge/GuildMergeTemplate.prefab"
    [UINodeDescribe((System.Type)null, "Assets/Res/UI/Prefab/ActvGuildMerge/GuildMergeTemplate.prefab")]
    public class GuildMergeTemplate : UIWidget
    {
        #region Control Constructor
        public GuildMergeTemplate()
        {
        }

        public GuildMergeTemplate(GameObject go)
        {
            GameObject = go;
        }
        #endregion

        #region Control Properties
        private GameObject mGoUIAllianceSymbolUnit;
        private GameObject mGoBtnInvite;
        private GameObject mGoTxtFalse;
        private GameObject mGoTxtInvited;
        private GARBEZOText mGARBEZOTextAllianceName;
        private GARBEZOImage mGARBEZOImageIcon;
        private GARBEZOText mGARBEZOTextText;
        private GameObject mBtnBtnInvite;
        #endregion

        private long mActivityId;
        private UIAllianceSymbolUnit mSymbolUnit;
        private int mActivityNum;
        private int mMaxNum;
        private alteria.ActivityUnionInfo mActivityUnionInfo;
        /// <summary>
        /// Alliance ids already invited. The set is filled by copying the incoming set's contents,
        /// so the caller's set can change afterwards without affecting this widget.
        /// </summary>
        private HashSet<long> mVoteUnionIdSet = new HashSet<long>();

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The symbol unit is created once at load. RegisterEvent and UnregisterEvent both use
            // it, so load must come first.
            mSymbolUnit = (UIAllianceSymbolUnit)WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<HashSet<long>>(TEventType.RefreshActivityUnionMergeVoteUnionId, RefreshVoteUnionId,
                this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.RefreshActivityUnionMergeActivityNum, RefreshActivityNum,
                this);

            // Removing before adding keeps exactly one handler even if RegisterEvent runs more
            // than once.
            mSymbolUnit.OnClick -= OnSymbolClicked;
            mSymbolUnit.OnClick += OnSymbolClicked;
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
            mSymbolUnit.OnClick -= OnSymbolClicked;
        }

        private void RefreshVoteUnionId(HashSet<long> voteUnionIdSet)
        {
            mVoteUnionIdSet.Clear();
            mVoteUnionIdSet.UnionWith(voteUnionIdSet);
            RefreshButton();
        }

        private void BindData(long activityId, alteria.ActivityUnionInfo activityUnionInfo)
        {
            // Binding always makes the widget visible.
            if (!IsActive)
            {
                Show();
            }

            mActivityId = activityId;
            mActivityUnionInfo = activityUnionInfo;
            // 拉取联盟信息          
            UIHelper.ShowUnionBasicCacheInfo(activityUnionInfo.unionId, mGARBEZOTextAllianceName, mSymbolUnit, mGARBEZOImageIcon);
            mGARBEZOTextText.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Guild_Actv_Member_Num2",
                activityUnionInfo.activityNum);
        }

        public void BindData(long activityId, alteria.ActivityUnionInfo activityUnionInfo, int activityNum, int maxNum,
            HashSet<long> voteUnionIdSet)
        {
            BindData(activityId, activityUnionInfo);
            mActivityNum = activityNum;
            mMaxNum = maxNum;

            mVoteUnionIdSet.Clear();
            mVoteUnionIdSet.UnionWith(voteUnionIdSet);
            RefreshButton();
        }

        private void RefreshActivityNum(int activityNum, int maxNum)
        {
            mActivityNum = activityNum;
            mMaxNum = maxNum;
            RefreshButton();
        }

        private void RefreshButton()
        {
            // The button starts visible only when the alliance has participating members. Both
            // status texts start hidden, and the checks below switch one of them on.
            mGoBtnInvite.SetActive(mActivityUnionInfo.activityNum > 0);
            mGoTxtFalse.SetActive(false);
            mGoTxtInvited.SetActive(false);
            int classId = G.Player.GetMeta<UnionMeta>().ClassID;
            // The button is grayed, but still shown, when the player's union class ID is below 4.
            UIHelper.SetGray(mGoBtnInvite, classId < 4);

            // An alliance already in the vote set shows the invited text in place of the button,
            // and no limit check is done.
            if (mVoteUnionIdSet.Contains(mActivityUnionInfo.unionId))
            {
                mGoTxtInvited.SetActive(true);
                mGoBtnInvite.SetActive(false);
                return;
            }

            // A merge is allowed if the combined count fits either limit. For example, 30 local
            // plus 25 theirs is 55: that exceeds a local max of 50 but passes their max of 60, so
            // the button stays.
            if (mActivityNum + mActivityUnionInfo.activityNum <= mMaxNum ||
                mActivityNum + mActivityUnionInfo.activityNum <= mActivityUnionInfo.maxNum)
            {
                return;
            }

            // The combined count exceeds both limits, so the failure text replaces the button.
            mGoTxtFalse.SetActive(true);
            mGoBtnInvite.SetActive(false);
        }

        private void OnBtnBtnInviteTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Feedback is given only on failure; on success this handler changes nothing itself.
            ErrorCode ret =
                G.Player.GetMeta<ActivityMeta>()
                    .ReqInviteUnionMergeReq(mActivityId, mActivityUnionInfo.unionId);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
                return;
            }
        }

        private void OnSymbolClicked()
        {
            // Ignores clicks that arrive before any BindData has set the union info.
            if (mActivityUnionInfo == null)
            {
                return;
            }

            UIHelper.ShowUnionInfo(mActivityUnionInfo.unionId);
        }

        private void OnAutoLoad()
        {
            mGoUIAllianceSymbolUnit = mGo.FindByFullPath("Main/AllianceIcon/UIAllianceSymbolUnit");
            mGoBtnInvite = mGo.FindByFullPath("Main/BtnInvite");
            mGoTxtFalse = mGo.FindByFullPath("Main/txt_false");
            mGoTxtInvited = mGo.FindByFullPath("Main/txt_invited");
            mGARBEZOTextAllianceName = mGo.GetComponent<GARBEZOText>("Main/AllianceName");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Main/Language/Flag/Icon");
            mGARBEZOTextText = mGo.GetComponent<GARBEZOText>("Main/Members/Text");
            mBtnBtnInvite = mGo.FindByFullPath("Main/BtnInvite");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBtnInvite, OnBtnBtnInviteTrigger, false);
        }
    }
}
