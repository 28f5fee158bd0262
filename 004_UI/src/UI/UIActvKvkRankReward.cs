/*
 * A pop-up that lists the reward tiers of one rank type and the player's own place in that rank.
 * On show it copies the rank type and activity id, hides the self-rank text and fills the scroll
 * list with that type's reward ids from CRankRewardSlotCfg. It then shows the self rank from
 * RankMeta's cache, or sends a request whose answer comes back as an OnGetSelfRankSlot event.
 * ProviderData binds each visible row to the rank type and the reward id at its index.
 */
using System.Collections.Generic;
using alteria;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Endow;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Passed in by the rank window's reward button: the activity id and the rank type whose
    /// rewards are listed.
    /// </summary>
    public class UIActvKvkRankRewardData : UIData
    {
        public long ActivityID;
        public int RankType;
    }

    [Identifier(1052850872)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvKvk/UIActvKvkRankReward.prefab")]
    public class UIActvKvkRankReward : UIBase<UIActvKvkRankRewardData>
    {
        private int mRankType = 0;
        private long mRankId = 0;
        /// <summary>
        /// Reward ids of mRankType in config order; index i here is scroll row i.
        /// </summary>
        private List<int> mRankItemDatas = new List<int>();
        protected GameObject mGoUIRankAwardTemplate = null;
        protected GameObject mGoTxtMyRank = null;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectRankList = null;
        protected GARBEZOText mGARBEZOTextTxtMyRank = null;
        protected GameObject mBtnBtnClose = null;

        #region IdentifierGen

        /// <summary>
        /// 自动查找控件
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIRankAwardTemplate = GameObject.FindByFullPath("Root/Animation/RankList/Viewport/UIRankAwardTemplate");
            mGoTxtMyRank = GameObject.FindByFullPath("Root/Animation/Down/TxtMyRank");
            mLoopVerticalScrollRectRankList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/RankList");
            mGARBEZOTextTxtMyRank = GameObject.GetComponent<GARBEZOText>("Root/Animation/Down/TxtMyRank");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }

        #endregion

        #region 生命周期

        /// <summary>
        /// 资源加载完成
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The recycled list is built once at load; rows are filled on demand through
            // ProviderData.
            LoopScrollFactory.Create<UIRankAwardTemplate>(mLoopVerticalScrollRectRankList, mGoUIRankAwardTemplate, ProviderData, WidgetContainer);
        }

        /// <summary>
        /// 显示
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mRankType = Data.RankType;
            mRankId = Data.ActivityID;
            // Kept hidden until a rank is known, so text from an earlier opening is not shown.
            mGoTxtMyRank.SetActive(false);
            ShowRankRewards();
            ReqGetSelfRankSlot();
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
        }

        /// <summary>
        /// 关注事件
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Self-rank answers arrive here, including those requested by other windows.
            EventMgr.I.RegisterEvent<GetSelfRankSlotAck>(TEventType.OnGetSelfRankSlot, OnGetSelfRankSlot, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        private void ProviderData(UIRankAwardTemplate item, int index)
        {
            // Rows outside the reward list are left as they are.
            if (index >= mRankItemDatas.Count || index < 0)
            {
                return;
            }
            
            item.BindData(mRankType, mRankItemDatas[index]);
        }
        
        private void ShowRankRewards()
        {
            IReadOnlyList<int> newRewardData = CRankRewardSlotCfg.Instance.RankTypeRewardIds.GetValueOrDefault(mRankType).Vals;
            mRankItemDatas.Clear();
            mRankItemDatas.AddRange(newRewardData);
            // totalCount is set before RefreshCells so the list builds one row per reward id.
            mLoopVerticalScrollRectRankList.totalCount = mRankItemDatas.Count;
            mLoopVerticalScrollRectRankList.RefreshCells();
        }
        
        private void OnGetSelfRankSlot(GetSelfRankSlotAck ack)
        {
            // Drops answers for another activity or rank type, since the event is shared.
            if (ack.key.ID != mRankId || ack.key.rankType != mRankType)
            {
                return;
            }

            // A missing slot becomes -1, which is then passed to ShowSelfRankText.
            int rank = ack.selfRankSlotItemData?.rank ?? -1;
            ShowSelfRank(rank);
        }

        private void ShowSelfRank(int rank)
        {
            mGoTxtMyRank.SetActive(true);
            UIHelper.ShowSelfRankText(rank, mGARBEZOTextTxtMyRank);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void ReqGetSelfRankSlot()
        {
            // A cached rank is shown at once; otherwise a request is sent and the text appears
            // when OnGetSelfRankSlot gets the matching answer.
            if (G.Player.GetMeta<RankMeta>().GetSelfRank(mRankType, mRankId, out int rank))
            {
                ShowSelfRank(rank);
                return;
            }
            
            G.Player.GetMeta<RankMeta>().ReqGetSelfRankSlot(mRankType, mRankId, 0, 0);
        }
    }
}
