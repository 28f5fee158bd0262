// -----------------------------------------------------------------------------
// 创建日期:           2023/03/14  20:12:46
// 模块名:             UIAllianceInviteList
// 文件功能描述:       联盟邀请列表
// -----------------------------------------------------------------------------

using GameCommon;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceInviteList.prefab", UILabel.Window)]
    [Identifier(-2083106998)]
    public class UIAllianceInviteList : UIBase
    {
        protected GameObject mGoCont2;
        protected GameObject mGoCont1;
        protected GameObject mGoItem;
        protected LoopVerticalScrollRect mLoopScroll;
        protected GameObject mBtnClose;

        /// <summary>
        /// OnAutoLoad has to run before the scroll is created, because it assigns the mLoopScroll
        /// and mGoItem fields that Create reads. ProvideItemData is the callback that fills each
        /// visible row by its index.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIAllianceInviteUnionItem>(mLoopScroll, mGoItem, ProvideItemData,
                null);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The list is rebuilt on every show from the player's UnionMeta, so invites that
            // changed while the window was hidden appear.
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // The cells are dropped while the window is hidden. The next OnShown builds them again
            // through RefreshView.
            mLoopScroll.ClearCells();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.OnUpdatePlayerInviteUnion, OnUpdatePlayerInviteUnion, this);
            // The agree flag is ignored here. Whether the invite was accepted or refused, the list
            // is rebuilt from the meta's current invite set.
            EventMgr.I.RegisterEvent<bool>(TEventType.OnPlayerHandleUnionInvite, OnPlayerHandleUnionInvite, this);
            // Joining any union closes this window, whether the join came from an invite or not.
            EventMgr.I.RegisterEvent<bool>(TEventType.OnJoinUnion, OnJoinUnion, this);
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, CloseSelf, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call removes every handler registered above with this window as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
        }

        #region 事件处理

        /// <summary>
        /// Holds a snapshot of (union ID, invite info) pairs. A row index is an index into this
        /// list. RefreshView replaces the whole list each time.
        /// </summary>
        private List<(long, InviteUnionInfo)> mUnionInfos = new List<(long, InviteUnionInfo)>();

        private void OnUpdatePlayerInviteUnion()
        {
            RefreshView();
        }

        private void OnPlayerHandleUnionInvite(bool agree)
        {
            RefreshView();
        }

        private void OnJoinUnion(bool isInvite)
        {
            CloseSelf();
        }

        #endregion

        #region 实现方法

        private void RefreshView()
        {
            // The meta's dictionary is copied into a list so that indexes stay fixed between
            // setting totalCount and the ProvideItemData calls. The row order is the dictionary's
            // enumeration order.
            mUnionInfos = G.Player.GetMeta<UnionMeta>().InviteUnionInfos.Select(kvp => (kvp.Key, kvp.Value)).ToList();
            // totalCount must equal the list length, or ProvideItemData would index past the end
            // of mUnionInfos.
            mLoopScroll.totalCount = mUnionInfos.Count;
            mLoopScroll.RefreshCells();
        }

        private void ProvideItemData(UIAllianceInviteUnionItem model, int index)
        {
            // Item1 is the union ID and Item2 is its invite info. The row keeps both so its
            // buttons can answer that invite.
            model.Refresh(mUnionInfos[index].Item1, mUnionInfos[index].Item2);
        }

        private void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        #endregion

        void OnAutoLoad()
        {
            mGoCont2 = GameObject.FindByFullPath("Animation/Cont2");
            mGoCont1 = GameObject.FindByFullPath("Animation/Cont1");
            mGoItem = GameObject.FindByFullPath("Animation/Cont1/ScrollRect/Viewport/Grid/Item");
            mLoopScroll = GameObject.GetComponent<LoopVerticalScrollRect>("Animation/Cont1/ScrollRect");
            // Binds the title close button's click to OnBtnCloseTrigger. The button object itself
            // is returned in mBtnClose.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Animation/Title/BtnClose",
                OnBtnCloseTrigger, out mBtnClose);
        }
    }
}
