// -----------------------------------------------------------------------------
// 创建日期:           2018/01/10  14:15:59
// 模块名:             UIAllianceList
// 文件功能描述:       联盟列表界面
// -----------------------------------------------------------------------------

using System;
using GameCommon.Cfg;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// A window listing unions. The loop scroll shows either the recommended list or the last
    /// search result. Buttons create a union, search, open invites and one-key join. A first-join
    /// reward preview shows until the player has joined a union. Joining or creating a union closes
    /// this window and opens the alliance main panel.
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceList.prefab", UILabel.Window)]
    [Identifier(1748391649)]
    public class UIAllianceList : UIBase
    {
        /// <summary>
        /// The list the scroll currently shows. It holds the same reference as mRecommendUnionInfos
        /// or mSearchUnionInfos, not a copy.
        /// </summary>
        private List<UnionInfo> mShowUnionInfos = new List<UnionInfo>();
        /// <summary>
        /// The last list from OnUnionListUpdate. It also decides whether the one-key join button
        /// shows.
        /// </summary>
        private List<UnionInfo> mRecommendUnionInfos = new List<UnionInfo>();
        private List<UnionInfo> mSearchUnionInfos = new List<UnionInfo>();
        /// <summary>
        /// Reward preview items, set in OnShown only when the player has not joined. ProvideRwdData
        /// reads them by child index.
        /// </summary>
        private IReadOnlyList<EndowItemData> mEndowItems;
        protected GameObject mGoContent1;
        protected GameObject mGoItem;
        protected GameObject mGoContent2;
        protected GameObject mGoJoinReward;
        protected GameObject mGoUIItemTemplate;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GARBEZOInputField mInputFieldSearch;
        protected ChildGroupController mGroupReward;
        protected GameObject mBtnCreat;
        protected GameObject mBtnClose;
        protected GameObject mBtnSearch;
        protected GameObject mBtnInvite;
        protected GameObject mBtnBtnJoin;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // OnAutoLoad assigned the scroll and its item template. ProvideData fills each visible
            // UIAllianceItem by index.
            LoopScrollFactory.Create<UIAllianceItem>(mLoopScrollContent, mGoItem, ProvideData, WidgetContainer);
            // The reward group calls ProvideRwdData once per child. RefreshChildCount sets how
            // many children there are.
            mGroupReward.AddRefreshBarEvent<UIItemTemplate>(ProvideRwdData);
            this.mBtnInvite.AddRedPoint(RedPointType.UnionInvite);//联盟邀请（小红点）
            // Only end of editing is handled. Search itself runs from the search button.
            this.mInputFieldSearch.onEndEdit.AddListener(OnEditEnd);
            this.mInputFieldSearch.characterLimit = 15;
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Redraws from the lists held from earlier, which start empty, before the recommend
            // request below is sent.
            ResetView();
            this.mBtnInvite.AddRedPoint(RedPointType.UnionInvite);//联盟邀请（小红点）

            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // The error code is tested as a bool. A failing code pops its error tip. The list
            // itself reaches OnUnionListUpdate through the event.
            var errCode = unionMeta.GetRecommendUnionInfos();
            if (!errCode) {
                UIHelper.PopErrCodeTips(errCode);
            }

            //入盟奖励
            this.mGoJoinReward.SetActive(false);
            // The reward block is hidden first and shown only while UnionJoined is false. Its
            // child count comes from the preview items of CConstCfg's GuildFistJoinReward.
            if (!unionMeta.UnionJoined) {
                this.mGoJoinReward.SetActive(true);
                mEndowItems = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(CConstCfg.Instance.GuildFistJoinReward, false);
                this.mGroupReward.RefreshChildCount(mEndowItems.Count);
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<List<UnionInfo>>(TEventType.OnUnionListUpdate, OnUnionListUpdate, this);
            EventMgr.I.RegisterEvent<bool>(TEventType.OnJoinUnion, OnJoinUnion, this);
            EventMgr.I.RegisterEvent(TEventType.OnCreateUnion, OnCreateUnion, this);
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, OnExitUnion, this);
            EventMgr.I.RegisterEvent<List<UnionInfo>>(TEventType.OnQueryUnion, OnQueryUnion, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
        }


        #region 事件处理

        /// <summary>
        /// 推荐联盟列表更新事件
        /// </summary>
        private void OnUnionListUpdate(List<UnionInfo> unionInfos)
        {
            mRecommendUnionInfos = unionInfos;
            // Both fields now reference the new list. A later search replaces only
            // mShowUnionInfos, so clearing the input can return to this list.
            mShowUnionInfos = mRecommendUnionInfos;
            RefreshView();
        }

        /// <summary>
        /// 加入联盟
        /// </summary>
        private void OnJoinUnion(bool isInvite)
        {
            // Joining by any path closes the list and opens UIAllianceMainPanel.
            this.CloseSelf();
            WndMgr.Show<UIAllianceMainPanel>();
        }

        /// <summary>
        /// 创建联盟
        /// </summary>
        private void OnCreateUnion()
        {
            this.CloseSelf();
            WndMgr.Show<UIAllianceMainPanel>();
        }

        private void OnExitUnion()
        {
            // After leaving a union, the create and join buttons are shown again based on
            // HaveUnion.
            RefreshView();
        }

        private void OnQueryUnion(List<UnionInfo> unionInfos)
        {
            mSearchUnionInfos = unionInfos;
            // An empty result only pops a tip. The list shown before the search stays in place.
            if (mSearchUnionInfos.Count == 0)
            {
                UIHelper.PopTips("Text_Union_Search_Not_found1");
                return;
            }
            mShowUnionInfos = mSearchUnionInfos;
            this.RefreshView();
        }

        private void OnEditEnd(string str) {
            // Clearing the input returns the scroll to the recommended list. A non-empty entry
            // changes nothing until the search button is pressed.
            if (string.IsNullOrEmpty(str)) {
                mShowUnionInfos = mRecommendUnionInfos;
                RefreshView();
            }
        }

        #endregion

        #region 内部方法

        private void ResetView()
        {
            // Unlike RefreshView, this leaves the Content1 and Content2 visibility as it is. It
            // only sets the buttons and the scroll count.
            var isJoin = G.Player.GetMeta<UnionMeta>().HaveUnion;
            this.mBtnCreat.gameObject.SetActive(!isJoin);
            // One-key join shows only when the player has no union and at least one union is
            // recommended. A null list makes the lifted comparison false.
            this.mBtnBtnJoin.SetActive(!isJoin && this.mRecommendUnionInfos?.Count > 0);

            this.mLoopScrollContent.totalCount = mShowUnionInfos.Count;
            this.mLoopScrollContent.RefreshCells();
        }

        private void RefreshView()
        {
            // A null G.Player counts as not having joined a union.
            var isJoin = G.Player?.GetMeta<UnionMeta>().HaveUnion ?? false;
            this.mBtnCreat.SetActive(!isJoin);
            this.mBtnBtnJoin.SetActive(!isJoin && this.mRecommendUnionInfos?.Count > 0);

            // A non-empty list shows Content1, which holds the scroll. An empty list shows
            // Content2 instead.
            if (this.mShowUnionInfos.Count > 0)
            {
                this.mGoContent1.SetActive(true);
                this.mGoContent2.SetActive(false);
            }
            else
            {
                this.mGoContent1.SetActive(false);
                this.mGoContent2.SetActive(true);
            }
            // The count must match mShowUnionInfos, or ProvideData would index past its end.
            this.mLoopScrollContent.totalCount = mShowUnionInfos.Count;
            this.mLoopScrollContent.RefreshCells();
        }

        private void ProvideData(UIAllianceItem model, int index)
        {
            model.Refresh(mShowUnionInfos[index]);
        }

        private void ProvideRwdData(int index, UIItemTemplate model)
        {
            model.ItemUnitView.Refresh(mEndowItems[index]);
        }

        #endregion

        #region 界面操作

        private void OnBtnCreatTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Opens the settings window in its Create mode.
            WndMgr.Show<UIAllianceSetting>(new UIAllianceSettingData() { UnionSettingType = (int)UIAllianceSettingData.SettingTypeEnum.Create });
        }

        private void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            Singleton<TgsHelper>.Instance.TraceUserClick("UIAllianceList_Close");
            this.CloseSelf();
        }

        private void OnBtnSearchTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            string keyWord = this.mInputFieldSearch.text;
            // An empty keyword pops a tip and sends no query. Results return through OnQueryUnion.
            if (string.IsNullOrEmpty(keyWord))
            {
                UIHelper.PopTips("Text_Union_Search_No_Content");
                return;
            }
            G.Player.GetMeta<UnionMeta>().QueryUnion(keyWord);
        }

        private void OnBtnInviteTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The invite red point is marked read before the invite list opens.
            G.Player.GetMeta<UnionMeta>().ReadInviteRedPoint();
            WndMgr.Show<UIAllianceInviteList>();
        }

        private void OnBtnBtnJoinTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var text = "Text_Guild_Join_Popup_Tips";
            // The one-key join runs only if the player confirms the message box.
            System.Action action = () => { G.Player.GetMeta<UnionMeta>().JoinUnionOneKey(); } ;
            UIHelper.ShowMsgBoxOptions(null, text, action);
        }

        #endregion

        void OnAutoLoad()
        {
            mGoContent1 = GameObject.FindByFullPath("CentreOther/Animation/Content1");
            mGoItem = GameObject.FindByFullPath("CentreOther/Animation/Content1/ScrollView/Viewport/Content/Item");
            mGoContent2 = GameObject.FindByFullPath("CentreOther/Animation/Content2");
            mGoJoinReward = GameObject.FindByFullPath("CentreOther/Animation/Top/JoinReward");
            mGoUIItemTemplate = GameObject.FindByFullPath("CentreOther/Animation/Top/JoinReward/RewardList/View/Content/UIItemTemplate");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("CentreOther/Animation/Content1/ScrollView");
            mInputFieldSearch = GameObject.GetComponent<GARBEZOInputField>("CentreOther/Animation/Input");
            mGroupReward = GameObject.GetComponent<ChildGroupController>("CentreOther/Animation/Top/JoinReward/RewardList/View/Content");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/BG/BtnCreat", OnBtnCreatTrigger, out mBtnCreat);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/BG/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/BtnSearch", OnBtnSearchTrigger, out mBtnSearch);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/BG/BtnInvite", OnBtnInviteTrigger, out mBtnInvite);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "CentreOther/Animation/BG/BtnJoin", OnBtnBtnJoinTrigger, out mBtnBtnJoin);
        }
    }
}
