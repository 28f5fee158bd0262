/*
 * Shows one alliance's details: name, level requirement, member count, power, flagship level,
 * manifesto, join policy, flag and leader. On each show it first decides whether the join controls
 * or the confirm button appear and hides the three content sections. It then fills them from one
 * of three sources: union info handed in with the data, a server pull answered later by the
 * OnPullUnionInfo event, or an async cache lookup for a union on another server. mUnionInfo holds
 * whatever the join, mail and member buttons act on. Join, apply and exit-union events close the
 * panel, as does a failed pull or cache lookup.
 */
using UnityEngine;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using GameEvent;
using GameCommon.Cfg;
using Logic;
using UnionMeta = Logic.UnionMeta;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceInformation.prefab")]
    public class UIAllianceInformation : UIBase<UIAllianceInformationData>, IReshowWithCopyData
    {
        UIAllianceSymbolUnit mSymbolUnit;
        /// <summary>
        /// Union details the buttons act on. Each show resets it to null, and it is set only from
        /// Data.UnionInfo or a successful pull. The cache path never sets it.
        /// </summary>
        alteria.UnionInfo mUnionInfo;
        UIPlayerAvatar mPlayerAvatar;

        protected GameObject mGoUIAllianceSymbolUnit;
        protected GameObject mGoUIPlayerAvatar;
        protected GameObject mGoTop;
        protected GameObject mGoMiddle;
        protected GameObject mGoBottom;
        protected GARBEZOText mTextOwner;
        protected GARBEZOText mTextAllianceName;
        protected GARBEZOText mTextLevel;
        protected GARBEZOText mTextPower;
        protected GARBEZOText mTextMember;
        protected GARBEZOText mTextApplyCondition;
        protected GARBEZOText mTextDeclaration;
        protected GARBEZOText mTextFlagshipLv;
        protected GameObject mBtnClose;
        protected GameObject mBtnTranslate;
        protected GameObject mBtnIconMember;
        protected GameObject mBtnMail;
        protected GameObject mBtnJoin;
        protected GameObject mBtnConfirm;

        /// <summary>
        /// Lets the window be reopened with the same content by copying the four opening fields
        /// into a fresh data object. With no current data it reports false and hands back null.
        /// </summary>
        bool IReshowWithCopyData.TryGetReshowData(out UIData copyData)
        {
            if (Data == null) { copyData = null; return false; }
            copyData = new UIAllianceInformationData
            {
                UnionInfo = Data.UnionInfo,
                serverID = Data.serverID,
                UnionID = Data.UnionID,
                IsHideJoin = Data.IsHideJoin,
            };
            return true;
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Both widgets wrap objects found by OnAutoLoad, so they must be created after it.
            mSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
            mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }

        protected override void OnShown()
        {
            base.OnShown();
            bool isSameServer = Utils.M.IsSameServer(Data.serverID, G.ServerID);
            // Prefers the ID inside the passed union info and falls back to Data.UnionID. For
            // example, with UnionInfo null and UnionID 42, the value is 42.
            long unionID = (Data.UnionInfo?.ID) ?? Data.UnionID;
            bool isJoinedUnion = G.Player.GetMeta<UnionMeta>().UnionID == unionID;
            // Join is hidden when the caller asked for it, when the player already belongs to this
            // union, or when the union is on another server. Example: same server, not a member
            // and IsHideJoin false gives a visible join button and apply text, and a hidden
            // confirm button.
            bool isHideJoin = Data.IsHideJoin || isJoinedUnion || !isSameServer;
            mTextApplyCondition.gameObject.SetActive(!isHideJoin);
            mBtnJoin.gameObject.SetActive(!isHideJoin);
            mBtnConfirm.gameObject.SetActive(isHideJoin);
            // The sections stay hidden until RefreshView or the cache path fills them, so text
            // from an earlier showing is never visible while data is loading.
            mGoTop.SetActive(false);
            mGoMiddle.SetActive(false);
            mGoBottom.SetActive(false);
            mUnionInfo = null;
            if (Data.UnionInfo != null)
            {
                mUnionInfo = Data.UnionInfo;
                RefreshView();
            }
            else if (isSameServer)
            {
                // Only sends the request. The result arrives through OnPullUnionInfo, which does
                // not compare union IDs, so any pull result received while the panel is registered
                // fills the view.
                G.Player.GetMeta<UnionMeta>().PullOtherUnionInfo(Data.UnionID);
            }
            else
            {
                // Used for unions on another server, where no pull is made. The token from
                // GetCancellationTokenOnHide is passed down to the cache lookup.
                RefreshViewFromCacheAsync(Data.UnionID, GetCancellationTokenOnHide()).Forget();
            }
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The bool argument of the join event is ignored; joining or applying simply closes
            // the panel.
            EventMgr.I.RegisterEvent<bool>(TEventType.OnJoinUnion, OnJoinUnion, this);
            EventMgr.I.RegisterEvent(TEventType.OnApplyUnion, OnApplyUnion, this);
            EventMgr.I.RegisterEvent<int, alteria.UnionInfo>(TEventType.OnPullUnionInfo, OnPullUnionInfo, this);
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, CloseSelf, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // A single call drops every handler registered above, because each was registered with
            // this panel as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
        }

        private void OnJoinUnion(bool isInvite)
        {
            CloseSelf();
        }
        private void OnApplyUnion()
        {
            CloseSelf();
        }
        private void OnPullUnionInfo(int errCode, alteria.UnionInfo unionInfo)
        {
            // Any code other than success closes the panel instead of leaving empty sections. On
            // success the info is stored and drawn.
            if ((GameCommon.ErrorCode)errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                CloseSelf();
                return;
            }
            mUnionInfo = unionInfo;
            RefreshView();
        }
        /// <summary>
        /// Reads mUnionInfo without a null check. Both callers set it just before calling.
        /// </summary>
        private void RefreshView()
        {
            mGoTop.SetActive(true);
            mGoMiddle.SetActive(true);
            mGoBottom.SetActive(true);
            // The mail button is hidden when the viewer is the leader.
            mBtnMail.SetActive(G.PlayerID != mUnionInfo.leaderID);
            mTextAllianceName.text = LocalizationMgr.Format("Text_union_info_name", UIHelper.GetUnionFullName(mUnionInfo.nickName, mUnionInfo.name));
            mTextLevel.text = LocalizationMgr.Format("Text_union_info_level", mUnionInfo.limitLv);
            mTextMember.text = LocalizationMgr.Format("Text_union_member_num", mUnionInfo.num, mUnionInfo.maxNum);
            mTextPower.text = LocalizationMgr.Format("Text_union_reputation", UIHelper.ThreeDigitsCommaSeparated(mUnionInfo.power));
            // A flagship level of 0 or below shows the lock text instead of a number. For example,
            // 3 shows "3".
            string flagShipLv = mUnionInfo.flagShipLv > 0 ? mUnionInfo.flagShipLv.ToString() : LocalizationMgr.Get("Text_furniture_LockTips");
            mTextFlagshipLv.text = LocalizationMgr.Format("Text_GuildInfo_FalgShip_Level", flagShipLv);
            // A null or empty manifesto falls back to the default description key.
            mTextDeclaration.text = string.IsNullOrEmpty(mUnionInfo.manifesto) ? "Text_union_manifesto_desc" : mUnionInfo.manifesto;
            mTextApplyCondition.text = mUnionInfo.needApply ? "Text_union_need_apply" : "Text_union_anyone_can_join";
            mSymbolUnit.Refresh(UIHelper.UnionFlag2Table(mUnionInfo.flag));
            UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(mUnionInfo.leaderID, mTextOwner, mPlayerAvatar, null, null, "Text_union_leader");
        }

        /// <summary>
        /// Fills the view from the cached union entry, which has fewer fields than the full info.
        /// Level is therefore fixed at 1, the flagship level is blank, the manifesto is the
        /// default, and the join policy is always open. The mail button is hidden before the await
        /// because mUnionInfo, which the mail handler reads, is not set on this path.
        /// </summary>
        private async UniTaskVoid RefreshViewFromCacheAsync(long unionID, CancellationToken cancellationToken)
        {
            mBtnMail.SetActive(false);
            var unionCache = await G.Player.GetMeta<UnionMeta>().GetUnionCacheAsync(unionID, false, cancellationToken);
            // A missing cache entry is logged with the union ID and closes the panel.
            if (unionCache == null)
            {
                D.I?.ErrorFormat("GetUnionCacheAsync failed, unionID: {0}", unionID);
                CloseSelf();
                return;
            }
            mGoTop.SetActive(true);
            mGoMiddle.SetActive(true);
            mGoBottom.SetActive(true);
            mTextAllianceName.text = LocalizationMgr.Format("Text_union_info_name", UIHelper.GetUnionFullName(unionCache.nickName, unionCache.name));
            mTextLevel.text = LocalizationMgr.Format("Text_union_info_level", 1);
            mTextMember.text = LocalizationMgr.Format("Text_union_member_num", unionCache.num, unionCache.maxNum);
            // Power here comes from the cache's totalPower field rather than power.
            mTextPower.text = LocalizationMgr.Format("Text_union_reputation", UIHelper.ThreeDigitsCommaSeparated(unionCache.totalPower));
            mTextFlagshipLv.text = string.Empty;
            mTextDeclaration.text = "Text_union_manifesto_desc";
            mTextApplyCondition.text = "Text_union_anyone_can_join";
            mSymbolUnit.Refresh(UIHelper.UnionFlag2Table(unionCache.flag));
            UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(unionCache.leaderId, mTextOwner, mPlayerAvatar, null, null, "Text_union_leader");
        }

        #region UI Event Handlers

        void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
        void OnBtnTranslateTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {

        }
        void OnBtnIconMemberTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Passes mUnionInfo, which is null on the cache path, together with the server and
            // union IDs.
            WndMgr.Show<UIAllianceMember>(new UIAllianceMemberData { UnionInfo = mUnionInfo, serverID = Data.serverID, UnionID = Data.UnionID });
        }
        void OnBtnMailTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIChatHelper.StartPrivateChat(mUnionInfo.leaderID).Forget();
        }
        void OnBtnJoinTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // No info means the pull is still pending or the view came from the cache, so the
            // click does nothing.
            if (mUnionInfo == null)
            {
                return;
            }
            Singleton<TgsHelper>.Instance.TraceUserClick("UIAllianceInformation_Join");
            // Compares the union's level requirement with the player's level. For example, a
            // requirement of 10 and player level 8 shows a tip and sends nothing; player level 10
            // sends the request.
            if (mUnionInfo.limitLv > G.Player.GetMeta<BasicMeta>().Level)
            {
                UIHelper.PopTips("Text_union_Unable_join");
                return;
            }
            // Only a non-success code is handled here with a tip. The panel closes later, when the
            // join or apply event arrives.
            var err = G.Player.GetMeta<UnionMeta>().JoinUnion(mUnionInfo.ID);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(err);
            }
        }
        void OnBtnConfirmTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            CloseSelf();
        }
        #endregion

        /// <summary>
        /// Finds children by fixed prefab paths, so renaming or moving a node in the prefab leaves
        /// the matching field null. AddListener also returns the button object through its out
        /// parameter.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIAllianceSymbolUnit = GameObject.FindByFullPath("Root/Top/UIAllianceSymbolUnit");
            mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/Top/Head/UIPlayerAvatar");
            mGoTop = GameObject.FindByFullPath("Root/Top");
            mGoMiddle = GameObject.FindByFullPath("Root/Middle");
            mGoBottom = GameObject.FindByFullPath("Root/Bottom");
            mTextOwner = GameObject.GetComponent<GARBEZOText>("Root/Top/Head/OwnerTitle");
            mTextAllianceName = GameObject.GetComponent<GARBEZOText>("Root/Top/InfoList/AllianceName");
            mTextLevel = GameObject.GetComponent<GARBEZOText>("Root/Top/InfoList/Level");
            mTextPower = GameObject.GetComponent<GARBEZOText>("Root/Top/InfoList/Power");
            mTextMember = GameObject.GetComponent<GARBEZOText>("Root/Top/InfoList/Member");
            mTextApplyCondition = GameObject.GetComponent<GARBEZOText>("Root/Top/ApplyCondition");
            mTextDeclaration = GameObject.GetComponent<GARBEZOText>("Root/Middle/Num/InputTxtScroll/Viewport/Content/ShowTxt");
            mTextFlagshipLv = GameObject.GetComponent<GARBEZOText>("Root/Top/InfoList/FlagshipLv");
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/TitlPanel/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Middle/translate", OnBtnTranslateTrigger, out mBtnTranslate);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Top/Icon", OnBtnIconMemberTrigger, out mBtnIconMember);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Top/BtnMail", OnBtnMailTrigger, out mBtnMail);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Bottom/BtnJoin", OnBtnJoinTrigger, out mBtnJoin);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Bottom/BtnConfirm", OnBtnConfirmTrigger, out mBtnConfirm);
        }
    }
}
