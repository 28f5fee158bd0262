/*
 * Queues alliance join invites and shows them one at a time in a popup widget, always displaying
 * the head of the list. Callers fill the queue with UpdateUnionInviteDatas or AddPayInviteUnion.
 * When asked, ShowNextData shows the widget and starts a two-step asynchronous fill: union cache
 * info first, then the inviting player's cache info, with each callback writing to the message
 * text. The accept, decline and view-alliance buttons remove the head, act on the invite, and call
 * ShowNextData again, which hides the widget once the queue is empty. Accepts are rate-limited by
 * a cooldown kept in mLastSendTime.
 */
namespace UI
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using GARBEZO;
    using GARBEZO.UI;
    using GameCommon;
    using GARBEZO.Localization;

    /*AutoGen*/
    public class UIMainAllianceInviteJoinMsg : UIWidget
    {
        protected GameObject mGoUIPlayerAvatar;
        protected GARBEZOText mGARBEZOTextText;
        protected GameObject mBtnSureBtn;
        protected GameObject mBtnCancelBtn;
        protected GameObject mBtnBtnInfo;
        
        /// <summary>
        /// Stamped with GameTime.Time only when an accept is sent; zero means nothing has been sent
        /// yet, which IsSendCDOver treats as no cooldown.
        /// </summary>
        private long mLastSendTime; //上次发送时间
        private const long SEND_MESSAGE_TIME_CD = 1000; //发送消息冷却时间
        /// <summary>
        /// Invite currently on screen, taken from the head of UnionInviteDatas. Null means nothing
        /// is shown, and each button handler then only resyncs through ShowNextData.
        /// </summary>
        private UnionInviteData mCurUnionData;
        private UIPlayerAvatar mUIPlayerAvatar;

        /// <summary>
        /// First-in, first-out queue; index 0 is the displayed invite and stays in the list until a
        /// button handler removes it.
        /// </summary>
        private readonly List<UnionInviteData> UnionInviteDatas = new List<UnionInviteData>();

        public UIMainAllianceInviteJoinMsg()
        {
        }

        public UIMainAllianceInviteJoinMsg(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        { 
            mGoUIPlayerAvatar = mGo.FindByFullPath("Root/Msg/Content/Top/Head/Bg/UIPlayerAvatar");
            mGARBEZOTextText = mGo.GetComponent<GARBEZOText>("Root/Msg/Content/Top/Text");
            mBtnSureBtn = mGo.FindByFullPath("Root/Msg/Content/Btn/SureBtn");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnSureBtn, OnBtnSureBtnTrigger);
            mBtnCancelBtn = mGo.FindByFullPath("Root/Msg/Content/Btn/CancelBtn");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnCancelBtn, OnBtnCancelBtnTrigger);
            mBtnBtnInfo = mGo.FindByFullPath("Root/Msg/Content/BtnInfo");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBtnInfo, OnBtnBtnInfoTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Runs after OnAutoLoad because it needs the avatar object found there.
            mUIPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }

        /// <summary>
        /// Replaces the whole queue, in the dictionary's enumeration order. With show false the
        /// entries are only stored, and the widget keeps whatever it is already showing.
        /// </summary>
        public void UpdateUnionInviteDatas(Dictionary<long, alteria.InviteUnionInfo> inviteUnionInfos, bool show)
        {
            UnionInviteDatas.Clear();
            foreach (var (unionId, inviteUnionInfo) in inviteUnionInfos)
            {
                UnionInviteData unionInviteData = new UnionInviteData()
                    { unionId = unionId, inviteUnionInfo = inviteUnionInfo };
                UnionInviteDatas.Add(unionInviteData);
            }

            if (show)
            {
                ShowNextData();
            }
        }

        public void AddPayInviteUnion(alteria.InviteUnionInfo inviteUnionInfo, bool show)
        {
            // Appends to the tail with no duplicate check, so a second invite for an already
            // queued union is shown again later.
            UnionInviteDatas.Add(new UnionInviteData
                { unionId = inviteUnionInfo.unionId, inviteUnionInfo = inviteUnionInfo });
            if (show)
            {
                ShowNextData();
            }
        }

        /// <summary>
        /// Only peeks at the head; removal happens in the button handlers, so calling this twice in
        /// a row shows the same invite again.
        /// </summary>
        public void ShowNextData()
        {
            if (UnionInviteDatas.Count > 0)
            {
                if (!IsActive)
                {
                    Show();
                }

                mCurUnionData = UnionInviteDatas[0];
                RefreshUnion();
            }
            else
            {
                mCurUnionData = null;
                if (IsActive)
                {
                    Hide();
                }
            }
        }

        private void RefreshUnion()
        {
            // Asynchronous step one: RefreshUnionInfo receives the union's cache info, possibly
            // after the user has moved on, which is why both callbacks recheck mCurUnionData.
            UIHelper.ShowUnionBasicCacheInfo<GARBEZOText>(mCurUnionData.unionId, mGARBEZOTextText,
                null, null, "", RefreshUnionInfo);
        }

        private void RefreshUnionInfo(alteria.UnionCacheInfo unionCacheInfo)
        {
            // A missing union or an emptied current invite hides the widget rather than leaving
            // partial text.
            if (unionCacheInfo == null || mCurUnionData == null)
            {
                Hide();
                return;
            }

            // Kept so RefreshUnionUI and the pay-join confirmation can format the union name
            // later.
            mCurUnionData.unionName = unionCacheInfo.name;
            // Prefers the inviting player. For example, invitePlayerId 0, or no inviteUnionInfo at
            // all, gives 0, and the union's leaderId is looked up instead.
            var leaderId = mCurUnionData.inviteUnionInfo?.invitePlayerId ?? 0;
            UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(
                leaderId > 0 ? 
                    leaderId : 
                    unionCacheInfo.leaderId, 
                mGARBEZOTextText, 
                mUIPlayerAvatar,
                null,
                null, 
                "",
                true,
                RefreshUnionUI);
        }

        private void RefreshUnionUI(alteria.PlayerCacheInfoNew cacheInfoNew)
        {
            if (mCurUnionData == null || cacheInfoNew == null)
            {
                Hide();
                return;
            }

            // A null inviteUnionInfo counts as InviteJoin. When the type passes
            // CheckBiActiveJoinOrPayJoin, the _1 text key is used, the same key the pay
            // confirmation box uses.
            var isBiActiveJoin = Utils.UnionUtils.CheckBiActiveJoinOrPayJoin(mCurUnionData.inviteUnionInfo?.bIJoinType ?? alteria.BIJoinType.InviteJoin);
            string content = isBiActiveJoin 
                ? "Text_union_auto_intro_desc_1" 
                : "Text_union_auto_intro_desc";
            // Stored for the confirmation box built in OnBtnSureBtnTrigger.
            mCurUnionData.playerName = cacheInfoNew.playerName;
            mGARBEZOTextText.text = LocalizationMgr.Format(content, cacheInfoNew.playerName, mCurUnionData.unionName);
        }

        private void OnBtnSureBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (mCurUnionData == null)
            {
                ShowNextData();
                return;
            }
            
            // Checked before the head is removed, so a blocked accept leaves the same invite on
            // screen.
            if (!IsSendCDOver())
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeAccpetUnionJoinCD);
                return;
            }

            // Guards RemoveAt against an empty list; mCurUnionData is still read below, after its
            // entry has left the queue.
            if (UnionInviteDatas.Count > 0)
            {
                UnionInviteDatas.RemoveAt(0);
            }

            //付费加入
            if (Utils.UnionUtils.CheckBiActiveJoinOrPayJoin(mCurUnionData.inviteUnionInfo?.bIJoinType ?? alteria.BIJoinType.InviteJoin))
            {
                const string content = "Text_union_auto_intro_desc_1";
                string value = LocalizationMgr.Format(content, mCurUnionData.playerName, mCurUnionData.unionName);
                // Copied into locals because ShowNextData at the end of this method replaces
                // mCurUnionData while the box is still open, and the callbacks must act on this
                // invite.
                var unionId = mCurUnionData.unionId;
                var inviteUnionInfo = mCurUnionData.inviteUnionInfo;
                UIHelper.ShowMsgBoxOptions(
                    "Text_System_Promot_title",
                    value,
                    () =>
                    {
                        TgsHelper.Instance.TraceUserClick("UIMainAllianceInviteMsg_close", null, null, null,
                            "", new Dictionary<string, string>()
                            {
                                { "guild_id", unionId.ToString() },
                                { "join_type", (inviteUnionInfo?.bIJoinType ?? alteria.BIJoinType.InviteJoin).ToString() }
                            }
                        );
                        // The first callback, traced as close, declines through
                        // PlayerPayUnionInvite with false and then shows the next invite.
                        Logic.G.Player?.GetMeta<Logic.UnionMeta>()?.PlayerPayUnionInvite(unionId, false, inviteUnionInfo); 
                        ShowNextData();
                    },
                    () =>
                    {
                        TgsHelper.Instance.TraceUserClick("UIMainAllianceInviteMsg_join", null, null, null,
                            "", new Dictionary<string, string>()
                            {
                                { "guild_id", unionId.ToString() },
                                { "join_type", (inviteUnionInfo?.bIJoinType ?? alteria.BIJoinType.InviteJoin).ToString() }
                            }
                        );
                        // The join callback starts the cooldown and accepts; it does not call
                        // ShowNextData, since that already ran when the box opened.
                        mLastSendTime = GameTime.Time;
                        Logic.G.Player?.GetMeta<Logic.UnionMeta>()?.PlayerPayUnionInvite(unionId, true, inviteUnionInfo); 
                    }
                    );
            }
            else
            {
                TgsHelper.Instance.TraceUserClick("UIMainAllianceInviteMsg_join", null, null, null,
                    "", new Dictionary<string, string>()
                    {
                        { "guild_id", mCurUnionData.unionId.ToString() },
                        { "join_type", (mCurUnionData.inviteUnionInfo?.bIJoinType ?? alteria.BIJoinType.InviteJoin).ToString() }
                    }
                );
                // Ordinary invites are accepted right away with no confirmation box, and the
                // cooldown starts after the request.
                Logic.G.Player.GetMeta<Logic.UnionMeta>().PlayerHandleUnionInvite(mCurUnionData.unionId, true, mCurUnionData.inviteUnionInfo);
                mLastSendTime = GameTime.Time;
            }

            // For a pay join this runs straight after the box opens, so the queue has already
            // moved on beneath it.
            ShowNextData();
        }

        private void OnBtnCancelBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // With nothing current, only resync with the queue; no decline is sent.
            if (mCurUnionData == null)
            {
                ShowNextData();
                return;
            }
            
            if (UnionInviteDatas.Count > 0)
            {
                UnionInviteDatas.RemoveAt(0);
            }

            TgsHelper.Instance.TraceUserClick("UIMainAllianceInviteMsg_close", null, null, null,
                "",  new Dictionary<string, string>()
                {
                    { "guild_id", mCurUnionData.unionId.ToString() },
                    { "join_type", (mCurUnionData.inviteUnionInfo?.bIJoinType ?? alteria.BIJoinType.InviteJoin).ToString() }
                }
            );
            
            // The decline uses the same request family as an accept would: PlayerPayUnionInvite
            // for types passing CheckBiActiveJoinOrPayJoin, PlayerHandleUnionInvite otherwise.
            if (Utils.UnionUtils.CheckBiActiveJoinOrPayJoin(
                    mCurUnionData.inviteUnionInfo?.bIJoinType ?? alteria.BIJoinType.InviteJoin))
            {
                Logic.G.Player.GetMeta<Logic.UnionMeta>().PlayerPayUnionInvite(mCurUnionData.unionId, false, mCurUnionData.inviteUnionInfo);
            }
            else
            {
                Logic.G.Player.GetMeta<Logic.UnionMeta>().PlayerHandleUnionInvite(mCurUnionData.unionId, false, mCurUnionData.inviteUnionInfo);
            }
            
            ShowNextData();
        }

        private void OnBtnBtnInfoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Viewing the alliance also consumes the invite, with no accept or decline sent. The
            // widget then moves on to the next queued invite.
            if (UnionInviteDatas.Count > 0)
            {
                UnionInviteDatas.RemoveAt(0);
            }
            
            // The head is dropped even when nothing is current; in that case this returns without
            // opening the alliance or advancing.
            if (mCurUnionData == null)
            {
                return;
            }
            UIHelper.ShowUnionInfo(mCurUnionData.unionId);
            ShowNextData();
        }

        private bool IsSendCDOver()
        {
            // Cooldown example, with the last send at 5000 and a cooldown of 1000: Time 5600 gives
            // 5000 > 4600, so the accept is blocked. Time 6000 gives 5000 > 5000, which is false,
            // so it passes; exactly 1000 elapsed is enough.
            if (mLastSendTime <= 0)
            {
                return true;
            }
            
            if (mLastSendTime > GameTime.Time - SEND_MESSAGE_TIME_CD)
            {
                return false;
            }

            return true;
        }
    }
}
