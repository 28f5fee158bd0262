/*
 * Lists players the alliance can invite: either the server's recommendations or the results of a
 * name search. Requests go through UnionMeta and are answered by events. A recommendation result
 * replaces mPlayerIDs and a search result replaces mSearchPlayerIDs. mIsSearch picks which list
 * DealItemDatas turns into mItemDatas, and mItemDatas backs the loop scroll cells. The invite
 * button sends the IDs of rows marked selected, and a gem-priced button shares a recruit message
 * to chat.
 */
using UnityEngine;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine.UI;
using GameEvent;
using Logic;
using System.Collections.Generic;
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceInvite.prefab")]
    public class UIAllianceInvite : UIBase
    {
        List<long> mPlayerIDs = new List<long>();
        List<long> mSearchPlayerIDs = new List<long>();
        /// <summary>
        /// Row data shared with the cell widgets, which write IsSelected into these objects. Each
        /// refresh rebuilds the list with new objects, so it also clears every selection.
        /// </summary>
        List<UIAllianceInviteItemData> mItemDatas = new List<UIAllianceInviteItemData>();
        /// <summary>
        /// True while the search results, rather than the recommendations, are the ones shown.
        /// </summary>
        bool mIsSearch;

        UIBtnGemUnlock mBtnGemUnlock;

        protected GameObject mGoUIBtnGemUnlock;
        protected GameObject mGoNoPlayerDescribe;
        protected GameObject mGoItem;
        protected GARBEZOInputField mInputFieldSearch;
        protected LoopVerticalScrollRect mLoopScroll;
        protected GameObject mBtnChange;
        protected GameObject mBtnSearch;
        protected GameObject mBtnInvite;
        protected GameObject mBtnClose;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Cells are filled on demand through ProvideItemData, using the index into mItemDatas.
            LoopScrollFactory.Create<UIAllianceInviteItem>(mLoopScroll, mGoItem, ProvideItemData, null);
            mBtnGemUnlock = new UIBtnGemUnlock(mGoUIBtnGemUnlock);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Each show starts in recommendation mode with an empty search box.
            mIsSearch = false;
            mInputFieldSearch.text = string.Empty;
            PullUnionRecommendPlayers();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mLoopScroll.ClearCells();
            mBtnGemUnlock.Hide();
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<List<long>>(TEventType.OnUnionRecommendPlayer, OnUnionRecommendPlayer, this);
            EventMgr.I.RegisterEvent<List<long>>(TEventType.OnUnionInvite, OnUnionInvite, this);
            EventMgr.I.RegisterEvent<List<long>>(TEventType.OnQueryPlayerInviteJoinUnion, OnQueryPlayerInviteJoinUnion, this);
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, CloseSelf, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        protected override void OnDestroyed()
        {
            base.OnDestroyed();
        }

        private void OnUnionRecommendPlayer(List<long> playerIDs)
        {
            // Stores the event's list by reference and switches back to recommendation mode.
            mPlayerIDs = playerIDs;
            mIsSearch = false;
            RefreshView();

        }
        private void OnUnionInvite(List<long> playerIDs)
        {
            // Only shows a tip. Each row updates its own invited state from the same event.
            UIHelper.PopTips("Text_Union_invite_success");
        }
        private void OnQueryPlayerInviteJoinUnion(List<long> playerIDs)
        {
            mSearchPlayerIDs = playerIDs;
            // An empty result still switches to search mode, so the list is drawn empty after the
            // tip.
            if (mSearchPlayerIDs.Count == 0)
            {
                UIHelper.PopTips("Text_Union_Search_Not_found");
            }
            mIsSearch = true;
            RefreshView();
        }

        /// <summary>
        /// Empties the visible list before requesting, so old rows are gone while the answer is
        /// awaited. The change button reuses this method.
        /// </summary>
        private void PullUnionRecommendPlayers()
        {
            mItemDatas.Clear();
            mLoopScroll.totalCount = 0;
            mLoopScroll.RefreshCells();
            G.Player.GetMeta<UnionMeta>().GetUnionRecommendPlayers();
        }

        private void DealItemDatas()
        {
            // For each ID, IsInvited is asked from UnionMeta, while IsSelected starts false.
            List<long> data = mIsSearch ? mSearchPlayerIDs : mPlayerIDs;
            mItemDatas.Clear();
            UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
            foreach (var item in data)
            {
                mItemDatas.Add(new UIAllianceInviteItemData
                {
                    PlayerID = item,
                    IsInvited = unionMeta.IsInvitedPlayer(item),
                });
            }
        }

        private void RefreshView()
        {
            DealItemDatas();
            mLoopScroll.totalCount = mItemDatas.Count;
            mLoopScroll.RefreshCells();
            // Re-shown on every refresh with the configured gem price. The check callback always
            // allows the recruit share.
            mBtnGemUnlock.ShowGem(CConstCfg.Instance.UnionOpenRecruitGems, () =>
            {
                OpenRecruit();
            }, () => OnCheckCanOpenRecruit());
        }

        private bool OnCheckCanOpenRecruit()
        {
            return true;
        }
        private void ProvideItemData(UIAllianceInviteItem model, int index)
        {
            // Guards against the scroll asking for an index beyond the current list, for example
            // after a refresh has shrunk it.
            if (index < 0 || index >= mItemDatas.Count)
            {
                return;
            }
            model.Refresh(mItemDatas[index]);
        }

        #region UI Event Handlers

        void OnBtnChangeTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            PullUnionRecommendPlayers();
        }
        void OnBtnSearchTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // An empty search box gives a tip and sends no query. Results come back through
            // OnQueryPlayerInviteJoinUnion.
            if (string.IsNullOrEmpty(mInputFieldSearch.text))
            {
                UIHelper.PopTips("Text_Union_Search_NoContent");
                return;
            }
            var err = G.Player.GetMeta<UnionMeta>().QueryPlayerInviteJoinUnion(mInputFieldSearch.text);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(err);
            }
        }
        void OnBtnInviteTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Collects only rows whose toggle set IsSelected. With none selected, a tip is shown
            // and no request is sent.
            List<long> playerids = new List<long>();
            foreach (var item in mItemDatas)
            {
                if (item.IsSelected)
                {
                    playerids.Add(item.PlayerID);
                }
            }
            if (playerids.Count == 0)
            {
                UIHelper.PopTips("Text_union_no_player_Selected");
                return;
            }
            // A non-success code is shown as a tip. The success tip and the row updates come from
            // the OnUnionInvite event.
            var err = G.Player.GetMeta<UnionMeta>().UnionInvitePlayers(playerids);
            if (err != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(err);
            }

        }

        private void OpenRecruit()
        {
            UIHelper.ShareUnionRecruitToChat().Forget();
        }

        void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
        #endregion

        /// <summary>
        /// Finds children by fixed prefab paths; renaming a node in the prefab leaves the matching
        /// field null.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIBtnGemUnlock = GameObject.FindByFullPath("Root/UIBtnGemUnlock");
            mGoNoPlayerDescribe = GameObject.FindByFullPath("Root/NoPlayerDescribe");
            mGoItem = GameObject.FindByFullPath("Root/ScrollView/View/Content/Item");
            mInputFieldSearch = GameObject.GetComponent<GARBEZOInputField>("Root/Input");
            mLoopScroll = GameObject.GetComponent<LoopVerticalScrollRect>("Root/ScrollView");
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/btn_change", OnBtnChangeTrigger, out mBtnChange);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/BtnSearch", OnBtnSearchTrigger, out mBtnSearch);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/InviteBtn", OnBtnInviteTrigger, out mBtnInvite);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Title/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }
    }
}
