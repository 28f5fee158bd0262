/*
 * Draws one row of the invite list: avatar, name, level and power, plus either a select toggle for
 * players not yet invited or a cancel-invite button for invited ones. The row keeps a reference to
 * a data object owned by the invite list, so toggling writes IsSelected straight into the data the
 * list's invite button reads. Invite, cancel and update events re-read the invited state from
 * UnionMeta and redraw the row. Before a selection is accepted, the player's cache is checked, and
 * players already in a union are deselected with a tip.
 */
using UnityEngine;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.UI;
using GameEvent;
using Logic;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace UI
{
    public class UIAllianceInviteItemData : UIData
    {
        public long PlayerID;
        /// <summary>
        /// Set by this row's toggle and read by the list when sending invites.
        /// </summary>
        public bool IsSelected;
        public bool IsInvited;
    }
    public class UIAllianceInviteItem : UIWidget
    {
        /// <summary>
        /// Shared with the list's mItemDatas, not a private copy.
        /// </summary>
        UIAllianceInviteItemData mData;
        UIPlayerAvatar mPlayerAvatar;

        GameObject mGoUIPlayerAvatar;
        GARBEZOText mTextName;
        GARBEZOText mTextLevel;
        GARBEZOText mTextPower;
        GARBEZOToggle mToggleChoose;
        GameObject mBtnCancelInvite;

        public UIAllianceInviteItem()
        {
        }

        public UIAllianceInviteItem(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            mToggleChoose.onValueChanged.AddListener(OnToggleChooseValueChanged);
        }

        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<List<long>>(TEventType.OnUnionInvite, OnUnionInvite, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnUnionCancelInvite, OnUnionCancelInvite, this);
            EventMgr.I.RegisterEvent(TEventType.OnUpdatePlayerInviteUnion, OnUpdatePlayerInviteUnion, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }
        private void OnUnionInvite(List<long> playerIDs)
        {
            // Only rows whose player is in the invited batch react. They lose their selection and
            // re-read the invited state.
            if (playerIDs.Contains(mData.PlayerID))
            {
                mData.IsSelected = false;
                mData.IsInvited = G.Player.GetMeta<UnionMeta>().IsInvitedPlayer(mData.PlayerID);
                Refresh(mData);
            }
        }
        private void OnUnionCancelInvite(long playerID)
        {
            if (playerID == mData.PlayerID)
            {
                mData.IsSelected = false;
                mData.IsInvited = G.Player.GetMeta<UnionMeta>().IsInvitedPlayer(mData.PlayerID);
                Refresh(mData);
            }
        }
        private void OnUpdatePlayerInviteUnion()
        {
            // Every update event re-checks this row. A player who is now invited loses any
            // selection.
            mData.IsInvited = G.Player.GetMeta<UnionMeta>().IsInvitedPlayer(mData.PlayerID);
            if (mData.IsInvited)
            {
                mData.IsSelected = false;
            }
            Refresh(mData);
        }

        private void OnToggleChooseValueChanged(bool isOn)
        {
            ChooseAsync(isOn).Forget();
        }

        /// <summary>
        /// Captures the data object before the await, because the cell may be reused for another
        /// player meanwhile. The toggle is reset only if the row still shows that same data. Errors
        /// are logged rather than thrown.
        /// </summary>
        private async UniTaskVoid ChooseAsync(bool isOn)
        {
            try
            {
                var data = mData;
                var playerCache = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(data.PlayerID);
                // A null cache entry counts as having no union, so the selection is accepted.
                if (playerCache != null && playerCache.HaveUnion)
                {
                    data.IsSelected = false;
                    if (mToggleChoose != null && data == mData)
                    {
                        mToggleChoose.isOn = false;
                    }
                    UIHelper.PopTips("Text_Union_player_joined_1");
                    return;
                }
                data.IsSelected = isOn;
            }
            catch (System.Exception e)
            {
                D.I?.Error("ChooseAsync Error.", e, true);
            }
        }

        public void Refresh(UIAllianceInviteItemData itemData)
        {
            mData = itemData;
            mToggleChoose.isOn = mData.IsSelected;
            // The cancel button and the toggle are mutually exclusive: invited rows show only the
            // cancel button.
            mBtnCancelInvite.gameObject.SetActive(mData.IsInvited);
            mToggleChoose.gameObject.SetActive(!mData.IsInvited);
            // An empty label key is passed, unlike the leader label used by the information panel.
            UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(mData.PlayerID, mTextName, mPlayerAvatar, mTextPower, mTextLevel, "");
        }

        #region UI Event Handlers
        void OnBtnCancelInviteTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // A non-success code is shown as a tip. The row itself changes when
            // OnUnionCancelInvite arrives.
            var err = G.Player.GetMeta<UnionMeta>().UnionCancelInvite(mData.PlayerID);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(err);
            }
        }
        #endregion

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("Main/UIPlayerAvatar");
            mTextName = mGo.GetComponent<GARBEZOText>("Main/Name");
            mTextLevel = mGo.GetComponent<GARBEZOText>("Main/Level");
            mTextPower = mGo.GetComponent<GARBEZOText>("Main/Level/Power/Text");
            mToggleChoose = mGo.GetComponent<GARBEZOToggle>("Main/Choose");
            mBtnCancelInvite = mGo.FindByFullPath("Main/BtnCancelInvite");
            // Found by path under the row, so the handler is attached directly to the found cancel
            // button.
            UIHelper.AddListener(EventTriggerType.Click, mBtnCancelInvite, OnBtnCancelInviteTrigger, false);
        }
    }
}
