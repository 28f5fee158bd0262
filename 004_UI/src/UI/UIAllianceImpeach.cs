/*
 * Shows the alliance impeachment window. It displays the player whose ID is ImpeachPlayerID, a
 * countdown to the end of the vote, a recycling list of each voter's choice, and action buttons
 * picked from the local player's role. RefreshView rebuilds all of this from UnionMeta.ImpeachInfo
 * and runs again on every UpdateUnionImpeachInfo event; the window closes instead once no
 * impeachment is running. Each action handler sends its request, disables its own button and
 * re-enables it only on an error code, so after a success the button stays disabled until the next
 * refresh turns events back on. The nested PlayerVoteItem rows listen to the same event and
 * refresh their own agree or refuse icons.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(-1283898710), UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceImpeach.prefab", "Lowest", UILabel.Normal)]
    public class UIAllianceImpeach : UIBase
    {
        /// <summary>
        /// Voter IDs copied from the vote dictionary's keys; entry i feeds list cell i.
        /// </summary>
        private List<long> mPlayerIDs = new List<long>();
        private UIPlayerAvatar mPlayerAvatar;

        protected GameObject mGoUIPlayerAvatar;
        protected GameObject mGoPlayerVoteItem;
        protected GARBEZOText mTextName;
        protected GARBEZOText mTextContribution;
        protected GARBEZOText mTextTime;
        protected LoopVerticalScrollRect mLoopScrollR4;
        protected GameObject mBtnClose;
        protected GameObject mBtnRule;
        protected GameObject mBtnAgree;
        protected GameObject mBtnRefuse;
        protected GameObject mBtnConfirm;
        protected GameObject mBtnTransfer;
        protected GameObject mBtnCancel;
        protected GameObject mBtnWithdraw;

        protected override void OnLoad()
        {
            OnAutoLoad();

            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);

            // Rows are cloned from the PlayerVoteItem template, with ProvideItemData binding each
            // index.
            LoopScrollFactory.Create<PlayerVoteItem>(mLoopScrollR4, mGoPlayerVoteItem, ProvideItemData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();

            RefreshView();

            // Marks the impeachment red point as read once the view has been built.
            G.Player.GetMeta<UnionMeta>().ReadImpeachRedPoint();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            mPlayerAvatar.OnClick += OnHeadClick;
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.UpdateUnionImpeachInfo, OnUpdateUnionImpeachInfo, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes the avatar click handler added in RegisterEvent, so each registration is
            // balanced and handlers do not stack.
            mPlayerAvatar.OnClick -= OnHeadClick;
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        
        private void OnUpdateUnionImpeachInfo()
        {
            // An update that ends the impeachment closes the window instead of redrawing it.
            if (G.Player.GetMeta<UnionMeta>().IsImpeaching)
            {
                RefreshView();
            }
            else
            {
                CloseSelf();
            }
        }

        /// <summary>
        /// Also passed as the countdown's finish callback, so all action buttons disappear when the
        /// vote time runs out.
        /// </summary>
        private void HideButtons()
        {
            mBtnAgree.SetActive(false);
            mBtnRefuse.SetActive(false);
            mBtnConfirm.SetActive(false);
            mBtnCancel.SetActive(false);
            mBtnTransfer.SetActive(false);
            mBtnWithdraw.SetActive(false);
        }
        
        private void RefreshView()
        {
            // Starts from a blank state, with every action button hidden and re-enabled. This
            // undoes the disable left by a successful click before the role checks below show the
            // right buttons.
            HideButtons();

            UIHelper.SetEventEnabled(mBtnAgree, true);
            UIHelper.SetEventEnabled(mBtnRefuse, true);
            UIHelper.SetEventEnabled(mBtnCancel, true);
            UIHelper.SetEventEnabled(mBtnTransfer, true);
            UIHelper.SetEventEnabled(mBtnWithdraw, true);

            // Stops any countdown from an earlier refresh so only one timer writes to mTextTime.
            UIHelper.StopTiming(mTextTime);
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // With no impeachment data, the window is left with all buttons hidden and the list
            // unchanged.
            if (unionMeta.ImpeachInfo == null)
            {
                return;
            }

            // A start of 1000 plus a configured length of 500 gives an end time of 1500, and the
            // countdown runs while GameTime.Time is below it. Once that time has passed, no timer
            // starts, but the buttons below are still set.
            var endTime = unionMeta.ImpeachInfo.impeachStartTime + CConstCfg.Instance.GuildImpeachTime;
            if (endTime > GameTime.Time)
            {
                UIHelper.StartTiming(mTextTime, endTime, null, string.Empty, true, HideButtons, 
                    deltaTime => LocalizationMgr.Format("Text_Guild_impeach_time", UIHelper.GetFormatTime(deltaTime)));
            }

            UIHelper.ShowPlayerBasicCacheInfo(unionMeta.ImpeachPlayerID, mTextName, mPlayerAvatar);

            mPlayerIDs.Clear();
            // List order follows the dictionary's key enumeration.
            mPlayerIDs.AddRange(unionMeta.ImpeachInfo.voteInfos.Keys);
            // totalCount comes from mPlayerIDs, which is what lets ProvideItemData index it
            // without a bounds check.
            mLoopScrollR4.totalCount = mPlayerIDs.Count;
            mLoopScrollR4.RefreshCells();
            
            // The leader gets Cancel and Transfer. Otherwise, a voter still at None gets Agree and
            // Refuse, the initiator gets Withdraw, and anyone else gets only Confirm, which just
            // closes the window. The branches are tested in that order, so an initiator who is
            // also an unvoted voter sees the vote buttons.
            if (unionMeta.IsOwnLeader)
            {
                mBtnCancel.SetActive(true);
                mBtnTransfer.SetActive(true);
            }
            else
            {
                if (unionMeta.ImpeachInfo.voteInfos.TryGetValue(G.PlayerID, out var type) && type == ImpeachVoteType.None)
                {
                    mBtnAgree.SetActive(true);
                    mBtnRefuse.SetActive(true);
                }
                else if (unionMeta.ImpeachPlayerID == G.PlayerID)
                {
                    mBtnWithdraw.SetActive(true);
                }
                else
                {
                    mBtnConfirm.SetActive(true);
                }
            }
        }

        private void ProvideItemData(PlayerVoteItem model, int index)
        {
            // Assumes the index is below mPlayerIDs.Count, which holds because RefreshView sets
            // totalCount from it.
            model.BindData(mPlayerIDs[index]);
        }
        
        void OnHeadClick()
        {
            UIHelper.ShowPlayerInfo(G.Player.GetMeta<UnionMeta>().ImpeachPlayerID);
        }
        
        private void OnBtnRuleTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(5005);
        }

        private void OnBtnAgreeTrigger(GameObject go, PointerEventData data)
        {
            var ret = G.Player.GetMeta<UnionMeta>().ImpeachVote(G.PlayerID, true);
            // The vote is sent before the button is disabled, and a success leaves it disabled
            // until RefreshView runs on the next update event; Refuse below works the same way
            // with false.
            UIHelper.SetEventEnabled(mBtnAgree, false);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
                UIHelper.SetEventEnabled(mBtnAgree, true);
            }
        }

        private void OnBtnRefuseTrigger(GameObject go, PointerEventData data)
        {
            var ret = G.Player.GetMeta<UnionMeta>().ImpeachVote(G.PlayerID, false);
            UIHelper.SetEventEnabled(mBtnRefuse, false);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
                UIHelper.SetEventEnabled(mBtnRefuse, true);
            }
        }
        
        private void OnBtnTransferTrigger(GameObject go, PointerEventData data)
        {
            // Transfer sends ImpeachLeaderChoose(true) and Cancel below sends false; both keep
            // their button disabled after a success, like the vote buttons.
            var ret = G.Player.GetMeta<UnionMeta>().ImpeachLeaderChoose(true);
            UIHelper.SetEventEnabled(mBtnTransfer, false);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
                UIHelper.SetEventEnabled(mBtnTransfer, true);
            }
        }

        private void OnBtnCancelTrigger(GameObject go, PointerEventData data)
        {
            var ret = G.Player.GetMeta<UnionMeta>().ImpeachLeaderChoose(false);
            UIHelper.SetEventEnabled(mBtnCancel, false);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
                UIHelper.SetEventEnabled(mBtnCancel, true);
            }
        }

        private void OnBtnWithdrawTrigger(GameObject go, PointerEventData data)
        {
            // Offered only to the initiator by RefreshView, with the same disable-until-refresh
            // handling.
            var ret = G.Player.GetMeta<UnionMeta>().ImpeachWithdraw();
            UIHelper.SetEventEnabled(mBtnWithdraw, false);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
                UIHelper.SetEventEnabled(mBtnWithdraw, true);
            }
        }

        /// <summary>
        /// Confirm sends no request; it is the fallback button for players who have no action left.
        /// </summary>
        private void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        protected void OnAutoLoad()
        {
            mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/Animation/Content/UIPlayerAvatar");
            mGoPlayerVoteItem = GameObject.FindByFullPath("Root/Animation/R4List/viewport/content/PlayerVoteItem");
            mTextName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/txt_name");
            mTextContribution = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/txt_contribution");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_time");
            mLoopScrollR4 = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/R4List");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BG/btn_close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Content/BtnRule", OnBtnRuleTrigger, out mBtnRule);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnAgree", OnBtnAgreeTrigger, out mBtnAgree);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnRefuse", OnBtnRefuseTrigger, out mBtnRefuse);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnConfirm", OnBtnConfirmTrigger, out mBtnConfirm);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnTransfer", OnBtnTransferTrigger, out mBtnTransfer);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnCancel", OnBtnCancelTrigger, out mBtnCancel);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnWithdraw", OnBtnWithdrawTrigger, out mBtnWithdraw);
        }

        /// <summary>
        /// One vote-list row showing the avatar, name and an agree or refuse icon for a single
        /// voter ID.
        /// </summary>
        private class PlayerVoteItem : UIWidget
        {
            private long mPlayerID;
            
            private UIPlayerAvatar mPlayerAvatar;
            protected GameObject mGoPlayer;
            protected GameObject mGoIconAgree;
            protected GameObject mGoIconRefuse;
            protected GARBEZOText mTextPlayerName;
            public GameObject GoPlayer => mGoPlayer;
            public GameObject GoIconAgree => mGoIconAgree;
            public GameObject GoIconRefuse => mGoIconRefuse;
            public GARBEZOText TextPlayerName => mTextPlayerName;

            protected override void OnLoad()
            {
                OnAutoLoad();
                mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayer);
            }

            protected override void RegisterEvent()
            {
                mPlayerAvatar.OnClick += OnHeadClick;
                // Each row subscribes to the update event itself and redraws its icons from the
                // current vote data.
                GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.UpdateUnionImpeachInfo, OnUpdateUnionImpeachInfo, this);
            }

            protected override void UnregisterEvent()
            {
                mPlayerAvatar.OnClick -= OnHeadClick;
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }
            
            private void OnUpdateUnionImpeachInfo()
            {
                RefreshView();
            }

            public void BindData(long playerID)
            {
                mPlayerID = playerID;
                RefreshView();
            }

            private void RefreshView()
            {
                var impeachVoteInfos = G.Player.GetMeta<UnionMeta>().ImpeachInfo.voteInfos;
                // A voter ID missing from the dictionary yields the enum's default value; an icon
                // shows only for Agree or Disagree.
                var type = impeachVoteInfos.GetValueOrDefault(mPlayerID);
                mGoIconAgree.SetActive(type == ImpeachVoteType.Agree);
                mGoIconRefuse.SetActive(type == ImpeachVoteType.Disagree);
                UIHelper.ShowPlayerBasicCacheInfo(mPlayerID, mTextPlayerName, mPlayerAvatar);
            }

            void OnHeadClick()
            {
                UIHelper.ShowPlayerInfo(mPlayerID);
            }

            public PlayerVoteItem() : base()
            {
            }

            public PlayerVoteItem(GameObject go)
            {
                GameObject = go;
            }

            /// <summary>
            /// Paths are relative to the row's own node.
            /// </summary>
            protected void OnAutoLoad()
            {
                mGoPlayer = mGo.FindByFullPath("UIPlayerAvatar");
                mGoIconAgree = mGo.FindByFullPath("IconAgree");
                mGoIconRefuse = mGo.FindByFullPath("IconRefuse");
                mTextPlayerName = mGo.GetComponent<GARBEZOText>("PlayerName");
            }
        }
    }
}
