/*
 * A widget showing the top three entries of a ranking. BindRankType stores the rank type and
 * activity id and asks the rank meta for a rank list. The reply arrives as an OnPullRankList
 * event, which is kept only when it succeeds and its key matches both stored values. The matching
 * entries are copied into a local buffer and the three child bars are redrawn from it.
 */
using System.Collections.Generic;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Activity/UIRankTopThree.prefab")]
    public class UIRankTopThree : UIWidget
    {
        private int mRankType;
        private long mActivityId;
        private readonly List<alteria.RankSlotItemData> mRankItemDatas = new();
        private ChildGroupController mChildGroupControllerRoot;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Each child bar is filled by ProviderData whenever the child count is refreshed.
            mChildGroupControllerRoot.AddRefreshBarEvent<TopChartTemplate>(ProviderData);
        }

        public void BindRankType(int rankType, long activityId = 0)
        {
            mRankType = rankType;
            mActivityId = activityId;
            G.Player.GetMeta<RankMeta>().ReqPullRankList(rankType, activityId, 0, 3);
        }

        /// <summary>
        /// UI触发函数注册
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<alteria.PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);
        }

        private void OnPullRankList(alteria.PullRankListAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Replies for other rank types or activities arrive on the same event, so both key
            // fields must match. A reply without a key is dropped.
            if (ack.key == null || ack.key.rankType != mRankType || ack.key.ID != mActivityId)
            {
                return;
            }
            
            mRankItemDatas.Clear();
            mRankItemDatas.AddRange(ack.totalRanklist);
            // Three bars are drawn whatever the number of entries received.
            mChildGroupControllerRoot.RefreshChildCount(3);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        public void Refresh()
        {
            // Redraws from the last list received and sends no new request.
            Show();
            mChildGroupControllerRoot.RefreshChildCount(3);
        }

        private void ProviderData(int index, TopChartTemplate item)
        {
            // Positions past the received list get a new empty entry, so the bar still shows. For
            // example, with two entries, index 2 gets empty data.
            var data = index >= 0 && index < mRankItemDatas.Count ? mRankItemDatas[index] : new alteria.RankSlotItemData();
            item.Show(mRankType, data, isGloryRank: false);
        }

        public UIRankTopThree()
        {
        }

        public UIRankTopThree(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mChildGroupControllerRoot = mGo.GetComponent<ChildGroupController>("Root");
        }
    }
}
