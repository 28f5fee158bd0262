/*
 * Displays top-union and top-lord names and scores, along with the player's own union and lord
 * scores, for a cross-server activity. ShowRank clears the cached records, reads the rank id list
 * from config, sends a detail request and draws placeholders at once. The
 * OnPullCrossKvkActivityDetailInfo event handler stores the four records from the reply and
 * redraws. The rank button opens the full ranking for the current activity.
 */
using System.Collections.Generic;
using GARBEZO;

namespace UI
{
    public class UIKvkRankTemplate : UIWidget
    {
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        private long mActivityID;
        /// <summary>
        /// Rank ids from the CActvKvk row for the activity's content id, or an empty list when the
        /// row lookup gives null.
        /// </summary>
        private IReadOnlyList<int> mRankIds;
        private alteria.RankSlotItemData mUnionLeaderRankData;
        private alteria.RankSlotItemData mLeaderRankData;
        private alteria.RankSlotItemData mSelfUnionLeaderRankData;
        private alteria.RankSlotItemData mSelfLeaderRankData;

        protected override void RegisterEvent()
        {
            GameEvent.EventMgr.I.RegisterEvent<alteria.PullCrossKvkActivityDetailInfoAck>(GameEvent.TEventType.OnPullCrossKvkActivityDetailInfo, OnPullCrossKvkActivityDetailInfo, this);
        }

        protected override void UnregisterEvent()
        {
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        public void ShowRank(long activityId)
        {
            // Shows the widget first if it is hidden, so it is visible before its data is filled.
            if (!IsActive)
                Show();

            mActivityID = activityId;
            mRankIds = GameCommon.Cfg.CActvKvk.I(Logic.G.Player.GetMeta<Logic.ActivityMeta>().GetContentId(mActivityID))?.Rank ?? new List<int>();
            // The records are cleared so that values from an earlier activity are not drawn while
            // the new request is pending.
            mUnionLeaderRankData = null;
            mLeaderRankData = null;
            mSelfUnionLeaderRankData = null;
            mSelfLeaderRankData = null;
            Logic.G.Player.GetMeta<Logic.ActivityMeta>().ReqPullCrossKvkActivityDetailInfo(mActivityID);
            // Draws placeholders right away; the real values arrive later through the ack handler.
            RefreshView();
        }

        /// <summary>
        /// Puts the placeholder strings and zero scores back in all six texts, so that RefreshView
        /// only has to overwrite fields that have data.
        /// </summary>
        void ResetView()
        {
            mTextTop1UnionName.text = "Text_Actv_Guild_Rank_Empty";
            mTextTop1LordName.text = "Text_Ranking_empty";
            mTextTop1UnionScore.text = "0";
            mTextTop1LordScore.text = "0";
            mTextSelfUnionScore.text = "0";
            mTextSelfLordScore.text = "0";
        }

        void RefreshView()
        {
            ResetView();

            // A null record and an id of 0 are both treated as no leader, which leaves the
            // placeholder in place.
            if ((mUnionLeaderRankData?.id ?? 0) > 0)
            {
                UIHelper.ShowUnionBasicCacheInfo(mUnionLeaderRankData.id, mTextTop1UnionName, null, null, "");
                mTextTop1UnionScore.text = UIHelper.ThreeDigitsCommaSeparated(mUnionLeaderRankData.score);
            }
            if ((mLeaderRankData?.id ?? 0) > 0)
            {
                UIHelper.ShowPlayerBasicCacheInfo(mLeaderRankData.id, mTextTop1LordName, null, null, null);
                mTextTop1LordScore.text = UIHelper.ThreeDigitsCommaSeparated(mLeaderRankData.score);
            }

            // The player's own records are only checked for null, not for id, so a record with id
            // 0 still shows its score.
            if (mSelfUnionLeaderRankData != null)
            {
                mTextSelfUnionScore.text = UIHelper.ThreeDigitsCommaSeparated(mSelfUnionLeaderRankData.score);
            }
            if (mSelfLeaderRankData != null)
            {
                mTextSelfLordScore.text = UIHelper.ThreeDigitsCommaSeparated(mSelfLeaderRankData.score);
            }
        }

        void OnPullCrossKvkActivityDetailInfo(alteria.PullCrossKvkActivityDetailInfoAck ack)
        {
            // Replaces all four records at once. A null in the reply falls back to the
            // placeholders when RefreshView runs.
            mUnionLeaderRankData = ack.unionLeaderRankData;
            mLeaderRankData = ack.leaderRankData;
            mSelfUnionLeaderRankData = ack.selfUnionLeaderRankData;
            mSelfLeaderRankData = ack.selfLeaderRankData;

            RefreshView();
        }

        #region 界面事件

        private void OnBtnRankTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Opens the ranking view for the activity stored by the last ShowRank call.
            UIHelper.ShowActivityRank(mActivityID, 0);
        }
        #endregion

        #region BIND_MEMBER

        protected GARBEZO.UI.GARBEZOText mTextTop1UnionName;
        protected GARBEZO.UI.GARBEZOText mTextTop1LordName;
        protected GARBEZO.UI.GARBEZOText mTextTop1UnionScore;
        protected GARBEZO.UI.GARBEZOText mTextTop1LordScore;
        protected GARBEZO.UI.GARBEZOText mTextSelfUnionScore;
        protected GARBEZO.UI.GARBEZOText mTextSelfLordScore;
        protected UnityEngine.GameObject mBtnRank;

        #endregion BIND_MEMBER

        public UIKvkRankTemplate()
        {
        }

        public UIKvkRankTemplate(UnityEngine.GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mTextTop1UnionName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Name/txt_name1");
            mTextTop1LordName = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Name/txt_name2");
            mTextTop1UnionScore = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Score/txt_score1");
            mTextTop1LordScore = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Score/txt_score2");
            mTextSelfUnionScore = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Rank/txt_score1");
            mTextSelfLordScore = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Rank/txt_score2");
            mBtnRank = mGo.FindByFullPath("Btn");
            // The listener is attached to the object found at "Btn".
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, mBtnRank, OnBtnRankTrigger, false);
        }
    }
}
