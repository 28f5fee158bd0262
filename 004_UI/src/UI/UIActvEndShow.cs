/*
 * Widget showing an activity's final ranking during its end-show period. Show checks that the
 * activity is in that period, picks the rank type, starts a countdown to the end-show time and
 * requests the top ranks from RankMeta. The answer comes back as an OnPullRankList event. That
 * event fills the list and the empty hint and, when the title is requested, the player's own rank
 * and score. ProviderData then binds each visible list cell to one rank entry.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using alteria;
using GameCommon;
using GameEvent;
using Logic;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace UI
{
    [UINodeDescribe(null, @"Assets/Res/UI/Prefab/Activity/UIActvEndShow.prefab")]
    public class UIActvEndShow : UIWidget
    {
        int mActivityID;
        long mScore;
        int mRank;
        int mRankType;
        bool mShowTitle;

        GameObject mGoTitle;
        GameObject mGoTime;
        GameObject mGoList;
        GameObject mGoUIRankTemplate;
        GameObject mGoTxtEmpty;
        GARBEZOText mGARBEZOTextTxtRank;
        GARBEZOText mGARBEZOTextTxtScore;
        GARBEZOText mTFWTTimeTxt;
        LoopVerticalScrollRect mLoopVerticalScrollRectList;

        public UIActvEndShow()
        {
        }

        public UIActvEndShow(GameObject go)
        {
            base.GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIRankTemplateSlotItem>(mLoopVerticalScrollRectList, mGoUIRankTemplate, ProviderData, WidgetContainer);
        }

        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnHide()
        {
            // Stops the countdown started in Show.
            UIHelper.StopTiming(mTFWTTimeTxt);
        }

        /// <summary>
        /// Returns false and changes nothing when the activity is not in its end-show period, so
        /// the caller can show something else.
        /// </summary>
        public bool Show(long activityID, int rankType = 0, bool showTitle = false)
        {
            if (!G.Player.GetMeta<ActivityMeta>().CheckIsActivityEndShow(activityID))
            {
                return false;
            }

            if (!IsActive)
            {
                Show();
            }

            mShowTitle = showTitle;
            mGoTitle.SetActive(mShowTitle);
            // A positive rankType is used as given; otherwise the activity config's RankID, or 0
            // with no config. For example, Show(id) with RankID 5 uses 5 and Show(id, 8) uses 8.
            mRankType = rankType > 0 ? rankType : G.Player.GetMeta<ActivityMeta>().GetActivityCfg(activityID)?.RankID ?? 0;
            // Turned back on at each show, because a finished countdown hides it through
            // ShowEndTimeOver.
            mTFWTTimeTxt.gameObject.SetActive(true);
            UIHelper.StartTiming(mTFWTTimeTxt, G.Player.GetMeta<ActivityMeta>().GetActivityEndShowTime(activityID), "Text_Actv_End_Show_Time_Tip", null, true, () => { ShowEndTimeOver(); });
            // Asks for entries from 0 up to ActvEndRankCount; the answer arrives through
            // OnPullRankList.
            G.Player.GetMeta<RankMeta>().ReqPullRankList(mRankType, activityID, 0, CConstCfg.Instance.ActvEndRankCount);
            return true;
        }

        public void ShowEndTimeOver()
        {
            mTFWTTimeTxt.gameObject.SetActive(false);
        }

        public void OnPullRankList(PullRankListAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // This event carries answers to any rank request, so only answers for this widget's
            // rank type are used.
            if (ack.key.rankType != mRankType)
            {
                return;
            }

            if (mShowTitle)
            {
                // Without self data, rank 0 and score 0 are shown.
                UpdateRank(ack.selfRankSlotItemData?.rank ?? 0);
                UpdateScore(ack.selfRankSlotItemData?.score ?? 0);
            }

            // An empty answer shows the empty hint and hides the list, and leaves totalCount
            // unchanged.
            mGoTxtEmpty.SetActive(ack.totalRanklist.Count <= 0);
            mGoList.SetActive(ack.totalRanklist.Count > 0);

            mRankItemDatas.Clear();
            if (ack.totalRanklist.Count > 0)
            {
                // Capped again at ActvEndRankCount. With a cap of 50, an answer of 60 entries
                // keeps the first 50 and an answer of 30 keeps all 30.
                mRankItemDatas.AddRange(ack.totalRanklist.GetRange(0, System.Math.Min(ack.totalRanklist.Count, CConstCfg.Instance.ActvEndRankCount)));
                mLoopVerticalScrollRectList.totalCount = mRankItemDatas.Count;
                mLoopVerticalScrollRectList.RefreshCells();
            }
        }

        /// <summary>
        /// Rank entries bound to list cells, kept in answer order.
        /// </summary>
        List<RankSlotItemData> mRankItemDatas = new List<RankSlotItemData>();

        private void ProviderData(UIRankTemplateSlotItem item, int index)
        {
            if (index >= mRankItemDatas.Count || index < 0)
            {
                return;
            }

            item.BindData(mRankType, mRankItemDatas[index]);
        }

        public void UpdateRank(int rank)
        {
            mRank = rank;
            UIHelper.ShowSelfRankText(mRank, mGARBEZOTextTxtRank);
        }

        public void UpdateScore(long score)
        {
            mScore = score;
            mGARBEZOTextTxtScore.text = LocalizationMgr.Format("Text_Actv_My_Scoe", UIHelper.ThreeDigitsCommaSeparated(mScore));
        }

        private void OnAutoLoad()
        {
            mGoTitle = GameObjectExtensions.FindByFullPath(mGo, "Title");
            mGoTime = GameObjectExtensions.FindByFullPath(mGo, "txt");
            mGoList = GameObjectExtensions.FindByFullPath(mGo, "List");
            mGoUIRankTemplate = GameObjectExtensions.FindByFullPath(mGo, "List/View/UIRankTemplate");
            mGoTxtEmpty = GameObjectExtensions.FindByFullPath(mGo, "txt_empty");
            mGARBEZOTextTxtRank = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Title/txt_rank");
            mGARBEZOTextTxtScore = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Title/txt_score");
            mTFWTTimeTxt = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "txt");
            mLoopVerticalScrollRectList = GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(mGo, "List");
        }
    }
}
