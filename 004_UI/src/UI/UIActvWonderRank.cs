/*
 * Shows wonder activity rankings in tabs, built on the list and scrolling logic of UIRankBase;
 * each tab maps to one rank type from UIActvWonderRankData.RankIds. OnShown sets the rank id to
 * the activity id and switches to SwitchIndex. A tab click picks the rank type, clears the old
 * rows, redraws and pulls a new list. Players without a union see the empty marker and no own-rank
 * row.
 */
#define GenByScriptWizard

using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using alteria;
using Facebook.Unity;
using Firebase.Analytics;

namespace UI
{
	/// <summary>
	/// ActivityID is used as the rank id, RankIds is indexed by tab position, and SwitchIndex
	/// selects the tab shown first.
	/// </summary>
	public class UIActvWonderRankData : UIData
	{
		public long ActivityID;
		public IReadOnlyList<int> RankIds;
		public int SwitchIndex;
	}

    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWonderRank.prefab", "Window", UILabel.E_000003_Window)]
    [Identifier(-385076246)]
    public class UIActvWonderRank : UIRankBase<UIActvWonderRankData>
    {
        protected override void OnLoad()
        {
            OnAutoLoad();

            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);

            // The scroll rect, row template and own-rank row are handed to UIRankBase once, at
            // load.
            InitRankInfo(mLoopVerticalScrollRectScrollRect, mGoUIRankTemplate, mGoMyRank, 0);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mRankId = Data.ActivityID;
            // mRankId is set before the tab switch, so any list loaded from the tab handler uses
            // this activity.
            mTabGroupControllerTabs.SwitchTab(Data.SwitchIndex,true);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        void OnClickTab(int index)
        {
            // A tab index outside RankIds is ignored and leaves the current list shown. For
            // example, index 2 with two rank ids does nothing.
            if (index < 0 || index >= Data.RankIds.Count)
            {
                return;
            }
            mRankType = Data.RankIds[index];
            ChangeRankInfo();
        }

        void ChangeRankInfo()
        {
            // Old rows are cleared before the redraw, so the previous rank type's entries are gone
            // before PullRankList(0) asks for new data.
            mRankItemDatas.Clear();
            ShowRankInfo();
            PullRankList(0);
        }

        protected override void ShowRankInfo(bool needRefill = true)
        {
            base.ShowRankInfo(needRefill);
            // The empty marker follows union membership, not the row count.
            mGoEmpty.SetActive(G.Player.GetMeta<UnionMeta>().HaveUnion == false);
        }

        protected override void ShowSelfRank(RankSlotItemData slotItemData)
        {
            base.ShowSelfRank(slotItemData);
            // The own-rank row needs both a union and a non-null slot for the player.
            mGoMyRank.SetActive(G.Player.GetMeta<UnionMeta>().HaveUnion && slotItemData != null);
        }

        private void OnBtnReturnBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnRewardTrigger(GameObject go, PointerEventData data)
        {
            // Opens the reward window for the first rank id that has an entry in
            // RankTypeRewardIds. If none has one, the click does nothing.
            foreach(var rankType in Data.RankIds){
                if(CRankRewardSlotCfg.Instance.RankTypeRewardIds.ContainsKey(rankType)){
                    WndMgr.Show<UIRankReward>(new UIRankRewardData(){
                        RankTypes = new List<int>(){rankType},
                        RankID = Data.ActivityID
                    });
                    return;
                }
            }
        }
        #region Auto

        /// <summary>
        /// Resolves widgets by path and wires the return and reward buttons.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIRankTemplate = GameObject.FindByFullPath("Root/Animation/Page/ScrollRect/Viewport/UIRankTemplate");
            mGoMyRank = GameObject.FindByFullPath("Root/Animation/Down/MyRank");
            mGoEmpty = GameObject.FindByFullPath("Root/Animation/Down/Empty");
            mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            mLoopVerticalScrollRectScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/ScrollRect");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Bottom/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Bottom/BtnReward", OnBtnBtnRewardTrigger, out mBtnBtnReward);
        }

        protected GameObject mGoUIRankTemplate;
        protected GameObject mGoMyRank;
        protected GameObject mGoEmpty;
        protected TabGroupController mTabGroupControllerTabs;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectScrollRect;
        protected GameObject mBtnReturnBtn;
		protected GameObject mBtnBtnReward;

        #endregion
    }
}
