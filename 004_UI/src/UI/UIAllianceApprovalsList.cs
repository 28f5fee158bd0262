/*
 * Window that lists pending join applications for the player's alliance in a recycled vertical
 * scroll. Showing the window resets the permission flag and asks UnionMeta to pull applications.
 * The OnPullUnionApplies and OnRemoveUnionApply events then call RefreshView, which reads
 * UnionInfo.applies and the UpdateJoinApply permission and sets the scroll count. The scroll fills
 * each visible row through ProvideData, and leaving the alliance closes the window.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using Const = GameCommon.Const;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [GameCommon.Identifier(428307563)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceApprovalsList.prefab", "Window")]
    public class UIAllianceApprovalsList : UIBase
    {
        private List<UnionPlayer> mApplyPlayers = new List<UnionPlayer>();
        private bool mHavePermission = false;

        protected GameObject mGoItem;
        protected GameObject mGoCont1;
        protected GameObject mGoCont2;
        protected LoopVerticalScrollRect mLoopScroll;
        protected GameObject mBtnClose;

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The scroll is bound once on load, and ProvideData is then called for visible row
            // indexes from 0 to totalCount - 1.
            LoopScrollFactory.Create<UIAllianceApplyItem>(mLoopScroll, mGoItem, ProvideData, WidgetContainer);
        }

        private void OnAutoLoad()
        {
            mGoItem = GameObject.FindByFullPath("Animation/Cont1/ScrollRect/Viewport/Grid/Item");
            mGoCont1 = GameObject.FindByFullPath("Animation/Cont1");
            mGoCont2 = GameObject.FindByFullPath("Animation/Cont2");
            mLoopScroll = GameObject.GetComponent<LoopVerticalScrollRect>("Animation/Cont1/ScrollRect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Animation/Title/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Permission is cleared before the pull, and RefreshView sets it again from UnionMeta
            // when the applications arrive.
            ResetView();

            G.Player.GetMeta<UnionMeta>().PullUnionApplies();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<List<UnionPlayer>>(TEventType.OnPullUnionApplies, OnPullUnionApplies, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnRemoveUnionApply, OnRemoveUnionApply, this);
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, CloseSelf, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
        }
        
        /// <summary>
        /// The event arguments are not used; both handlers reread the list from UnionInfo.
        /// </summary>
        private void OnPullUnionApplies(List<UnionPlayer> applies)
        {
            RefreshView();
        }
        
        private void OnRemoveUnionApply(long applyID)
        {
            RefreshView();
        }

        private void ResetView()
        {
            mHavePermission = false;
        }

        private void RefreshView()
        {
            UnionInfo unionInfo = G.Player.GetMeta<UnionMeta>().UnionInfo;
            if (unionInfo == null)
            {
                return;
            }
            
            mHavePermission = G.Player.GetMeta<UnionMeta>().CheckHavePermission(Const.AlliancePermissionEnum.UpdateJoinApply);

            // This holds the UnionInfo list itself rather than a copy, so rows read whatever that
            // list contains when they are drawn.
            mApplyPlayers = unionInfo.applies;

            // An empty list hides the scroll container Cont1 and shows Cont2 instead, leaving the
            // scroll's count untouched.
            if (mApplyPlayers.Count > 0)
            {
                mGoCont1.SetActive(true);
                mGoCont2.SetActive(false);

                // totalCount must match the list length before RefreshCells, because ProvideData
                // indexes mApplyPlayers directly.
                mLoopScroll.totalCount = mApplyPlayers.Count;
                mLoopScroll.RefreshCells();
            }
            else
            {
                mGoCont1.SetActive(false);
                mGoCont2.SetActive(true);
            }
        }
        
        private void ProvideData(UIAllianceApplyItem model, int index)
        {
            model.Refresh(mApplyPlayers[index], mHavePermission);
        }

        private void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
    }
}
