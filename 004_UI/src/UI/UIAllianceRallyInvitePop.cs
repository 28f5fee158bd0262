/*
 * Shows a pop-up listing online alliance members who can be invited to a rally. Opening it clears
 * earlier selections and asks UnionMeta for online member ids. The reply arrives through the
 * OnPullUnionOnlinePlayerIds event, which rebuilds the candidate list and refreshes the loop
 * scroll. Each visible row is a recycled UIRallyInviteUnit filled by OnRefreshInviteUnit. A click
 * on a row's button comes back to the panel, which records the id so that row swaps its button for
 * a tip.
 */
using alteria;
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using static GARBEZO.Common;
using GARBEZO.Localization;
using UnityEngine.SceneManagement;

namespace UI
{
    [GameCommon.Identifier(-1087105439)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceRallyInvitePop.prefab", "Window", default(UILabel))]
    public class UIAllianceRallyInvitePop : UIBase<UIAllianceRallyInvitePopData>
    {
        protected GameObject mGoEmpty;
        protected GameObject mGoUIRallyInviteUnit;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectLoopScroll;
        protected GameObject mBtnBtnClose;

        /// <summary>
        /// Candidate ids shown in the scroll, one per row by index; rebuilt only when the
        /// online-member reply arrives.
        /// </summary>
        private readonly List<long> InvitePlayerIds = new List<long>();
        /// <summary>
        /// Ids already clicked while the panel is showing. OnShown clears this list, so a reopened
        /// panel shows every invite button again; duplicates do no harm because only Contains is
        /// checked.
        /// </summary>
        private readonly List<long> SelectInvitePlayerIds = new List<long>();

        [UINodeDescribe(typeof(UIAllianceRallyInvitePop), "CentreOther/Animation/Content/LoopScroll/Viewport/Content/UIRallyInviteUnit")]
        private class UIRallyInviteUnit : UIWidget
        {
            private GameObject mGoUIPlayerAvatar;
            private GameObject mGoTips;
            private GARBEZOText mGARBEZOTextName;
            private GARBEZOText mPowerTxt;
            private GameObject mBtnUIBtnCommon;

            /// <summary>
            /// Set by the panel each time the row is filled; a click before that invokes nothing.
            /// </summary>
            public Action<UIRallyInviteUnit> mOnClickInviteBtn;
            private UIPlayerAvatar mUIPlayerAvatarUnit;
            public long mPlayerId;

            public UIRallyInviteUnit()
            {
            }

            public UIRallyInviteUnit(GameObject go)
            {
                this.GameObject = go;
            }

            public GameObject GoUIPlayerAvatar
            {
                get
                {
                    return this.mGoUIPlayerAvatar;
                }
            }

            public GameObject GoTips
            {
                get
                {
                    return this.mGoTips;
                }
            }

            public GARBEZOText GARBEZOTextName
            {
                get
                {
                    return this.mGARBEZOTextName;
                }
            }

            public GARBEZOText PowerTxt
            {
                get
                {
                    return this.mPowerTxt;
                }
            }

            public GameObject BtnUIBtnCommon
            {
                get
                {
                    return this.mBtnUIBtnCommon;
                }
            }

            private void OnAutoLoad()
            {
                this.mGoUIPlayerAvatar = this.mGo.FindByFullPath("UIPlayerAvatar");
                this.mGoTips = this.mGo.FindByFullPath("Tips");
                this.mGARBEZOTextName = this.mGo.GetComponent<GARBEZOText>("Name");
                this.mPowerTxt = this.mGo.GetComponent<GARBEZOText>("Power/PowerTxt");
                this.mBtnUIBtnCommon = this.mGo.FindByFullPath("UIBtnCommon");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mBtnUIBtnCommon, this.OnBtnUIBtnCommonTrigger, false);
            }

            protected override void OnLoad()
            {
                this.OnAutoLoad();
                this.mUIPlayerAvatarUnit = (UIPlayerAvatar)this.WidgetContainer.AddSingle<UIPlayerAvatar>(this.mGoUIPlayerAvatar);
            }

            private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
            {
                mOnClickInviteBtn?.Invoke(this);
            }

            public void Refresh(long playerId)
            {
                mPlayerId = playerId;
                UIHelper.ShowPlayerBasicCacheInfo(playerId, mGARBEZOTextName, mUIPlayerAvatarUnit, mPowerTxt);
            }
            
            /// <summary>
            /// Shows exactly one of the two: the invite button when active is true, or the Tips
            /// node when it is false.
            /// </summary>
            public void SetInviteBtnActive(bool active)
            {
                mBtnUIBtnCommon.gameObject.SetActive(active);
                mGoTips.SetActive(!active);
            }
        }

        private void OnAutoLoad()
        {
            this.mGoEmpty = this.GameObject.FindByFullPath("CentreOther/Animation/Content/Empty");
            this.mGoUIRallyInviteUnit = this.GameObject.FindByFullPath("CentreOther/Animation/Content/LoopScroll/Viewport/Content/UIRallyInviteUnit");
            this.mLoopVerticalScrollRectLoopScroll = this.GameObject.GetComponent<LoopVerticalScrollRect>("CentreOther/Animation/Content/LoopScroll");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "CentreOther/Animation/Title/BtnClose", this.OnBtnBtnCloseTrigger, out this.mBtnBtnClose);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Binds the scroll to the row template; the scroll then calls OnRefreshInviteUnit with
            // each row and its index when cells are drawn.
            LoopScrollFactory.Create<UIRallyInviteUnit>(mLoopVerticalScrollRectLoopScroll, mGoUIRallyInviteUnit, OnRefreshInviteUnit, null);
        }

        protected override void OnShown()
        {
            base.OnShown();
            SelectInvitePlayerIds.Clear();
            // Only sends the request; the list is filled later in OnPullUnionOnlinePlayerIds.
            Logic.G.Player.GetMeta<UnionMeta>().ReqPullRallyOnlineMemberIds();
        }

        /// <summary>
        /// The row count is set before refreshing so that OnRefreshInviteUnit never gets an index
        /// past the list. refill is true after the list is replaced and false when only one row's
        /// invite state changed.
        /// </summary>
        private void OnRefreshInviteMember(bool refill = true)
        {
            mLoopVerticalScrollRectLoopScroll.totalCount = InvitePlayerIds.Count;
            mLoopVerticalScrollRectLoopScroll.RefreshCells(refill);
            mGoEmpty.SetActive(InvitePlayerIds.Count == 0);
        }

        private void OnRefreshInviteUnit(UIRallyInviteUnit unit, int index)
        {
            unit.Refresh(InvitePlayerIds[index]);
            // Reassigned on every fill because rows are reused across indexes.
            unit.mOnClickInviteBtn = OnClickInviteBtn;
            unit.SetInviteBtnActive(!SelectInvitePlayerIds.Contains(InvitePlayerIds[index]));
        }

        /// <summary>
        /// The player is marked as selected whether or not IsCanInvite passes, so the row loses its
        /// button either way; the confirm callback from the panel data runs only when the check
        /// passes.
        /// </summary>
        private void OnClickInviteBtn(UIRallyInviteUnit unit)
        {
            var canInvite = Logic.G.Player.GetMeta<UnionMeta>().IsCanInvite(Data.rallyInviteType, Data.id,unit.mPlayerId, out var time);
            if (canInvite)
            {
                Data.confirmAction?.Invoke(unit.mPlayerId);
                SelectInvitePlayerIds.Add(unit.mPlayerId);
                OnRefreshInviteMember(false);
            }
            else
            {
                SelectInvitePlayerIds.Add(unit.mPlayerId);
                OnRefreshInviteMember(false);
            }
        }

        private void OnPullUnionOnlinePlayerIds(List<long> onlinePlayerIds)
        {
            InvitePlayerIds.Clear();
            // Removes the local player from the received list itself before copying, so the user
            // never appears as a target.
            onlinePlayerIds.Remove(G.PlayerID);
            InvitePlayerIds.AddRange(onlinePlayerIds);
            // Players already in the rally, given in Data.memberPlayerIDs, are dropped. Example:
            // online ids 1,2,3 with own id 2 and member 3 leave just 1.
            foreach (var id in Data.memberPlayerIDs)
            {
                InvitePlayerIds.Remove(id);
            }

            OnRefreshInviteMember(true);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<List<long>>(GameEvent.TEventType.OnPullUnionOnlinePlayerIds, OnPullUnionOnlinePlayerIds, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
    }
}
