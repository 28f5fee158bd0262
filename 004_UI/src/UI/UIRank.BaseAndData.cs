/*
 * Rank panel base class, plus the panel input types it reads. A subclass calls InitRankInfo to
 * wire a looping vertical scroll list, and PullRankList then asks RankMeta for a page of entries.
 * The server's PullRankListAck arrives through the OnPullRankList event and is merged into a cache
 * kept per rank type. If the ack is for the rank type on display, Refresh copies it into the list
 * data, starts fetching player or union caches, and redraws the list and the player's own row.
 * Dragging to the bottom asks for the page after the cached entries, and showing the panel clears
 * both caches.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Const = GameCommon.Const;

namespace UI
{
    public class UIActvKingRoadRankData : UIData
    {
        public long ActivityID;
        public int CfgID;
        public int GroupID;
    }
    
    /// <summary>
    /// Adds a list of several rank types to the plain rank input.
    /// </summary>
    public class UIRankDataEx : UIRankData
    {
        public List<int> RankTypes;
    }

    public class UIRankData : UIData
    {
        public int RankType;
        public long RankID;
        public long ActivityID;
        public int ActivityType;
    }

    /// <summary>
    /// mRankType and mRankId are never assigned in this class; every request, cache lookup and
    /// redraw reads whatever a subclass has put there.
    /// </summary>
    public abstract class UIRankBase<T> : UIBase<T> where T : UIData, new()
    {
        protected LoopScrollHelper mScrollHelper;
        protected int mRankType;
        protected long mRankId;
        protected List<alteria.RankSlotItemData> mRankItemDatas = new List<alteria.RankSlotItemData>();
        /// <summary>
        /// Per rank type, the first ack received, whose totalRanklist later acks cut and extend
        /// from their begin index.
        /// </summary>
        protected Dictionary<int, alteria.PullRankListAck> mOrignRankTypesDatas = new();

        /// <summary>
        /// Created in InitRankInfo; OnShown and OnHidden call it directly, so InitRankInfo must run
        /// before the panel is shown.
        /// </summary>
        protected UIRankTemplateSlotItem mUIRankTemplateSlotItem;
        protected alteria.RankSlotItemData mSelfRankSlotItemData = new alteria.RankSlotItemData();
        private LoopVerticalScrollRect mLoopVerticalScrollRectList;

        private GameObject mGoMyRank;
        private GameObject mGoEmpty;
        /// <summary>
        /// Number of leading entries hidden from the scroll list; ProviderData and ShowRankInfo
        /// both offset by it.
        /// </summary>
        private int mRankStartCount;
        
        protected override void OnShown()
        {
            base.OnShown();
            // Cached pages are dropped on each show, so the first pull after showing starts from
            // an empty cache.
            mOrignRankTypesDatas.Clear();
            mRankItemDatas.Clear();
            mUIRankTemplateSlotItem.Show();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIRankTemplateSlotItem.Hide();
        }

        /// <summary>
        /// Binds cells through this class's own ProviderData; the generic overload below takes a
        /// caller-supplied callback instead.
        /// </summary>
        protected void InitRankInfo(LoopVerticalScrollRect rect, GameObject rankTemplate, GameObject myRank, int startCount = 0, GameObject empty = null)
        {
            mLoopVerticalScrollRectList = rect;
            mGoMyRank = myRank;
            mScrollHelper = LoopScrollFactory.Create<UIRankTemplateSlotItem>(mLoopVerticalScrollRectList, rankTemplate, ProviderData);
            // Only the bottom-drag callback is registered; it pages in more entries.
            mScrollHelper.AddDragUpdateEvent(null, OnDragBottom);
            mUIRankTemplateSlotItem = new UIRankTemplateSlotItem(myRank);
            mRankStartCount = startCount;
            mGoEmpty = empty;
        }
        
        /// <summary>
        /// 初始化排行榜。ps：如想使用此接口，需根据原始接口的参数自行修改ProviderData方法
        /// </summary>
        /// <param name="rect">排行榜循环滚动容器</param>
        /// <param name="rankTemplate">排行榜条目模板</param>
        /// <param name="myRank">玩家自己的排行条目</param>
        /// <param name="providerEvent">刷新排行榜条目时调用</param>
        /// <param name="startCount">从排行榜第几个条目开始显示</param>
        /// <param name="empty">是否显示什么都没有的占位图</param>
        protected void InitRankInfo<TData>(LoopVerticalScrollRect rect, GameObject rankTemplate, GameObject myRank, System.Action<TData, int> providerEvent, int startCount, GameObject empty = null) where TData : UIWidget, new()
        {
            mLoopVerticalScrollRectList = rect;
            mGoMyRank = myRank;
            mScrollHelper = LoopScrollFactory.Create<TData>(mLoopVerticalScrollRectList, rankTemplate, providerEvent);
            mScrollHelper.AddDragUpdateEvent(null, OnDragBottom);
            mUIRankTemplateSlotItem = new UIRankTemplateSlotItem(myRank);
            mRankStartCount = startCount;
            mGoEmpty = empty;
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<alteria.PullRankListAck>(GameEvent.TEventType.OnPullRankList, OnPullRankList, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        protected alteria.RankSlotItemData GetHistoryTop1SlotItemData(int rankType)
        {
            if (mOrignRankTypesDatas.TryGetValue(rankType, out var rankTypeData))
            {
                return rankTypeData.historyTop1;
            }

            return null;
        }
        
        /// <summary>
        /// 获取历史数据扩展字段
        /// </summary>
        /// <param name="rankType">排行榜type</param>
        /// <returns></returns>
        protected alteria.RankSlotItemExtraData GetHistoryTop1ExtraData(int rankType)
        {
            if (mOrignRankTypesDatas.TryGetValue(rankType, out var rankTypeData))
            {
                return rankTypeData.historyTop1ExtraData;
            }

            return null;
        }

        /// <summary>
        /// Maps a cell index to a data index by adding mRankStartCount; e.g. 3 hidden entries and
        /// 10 items give cells 0-6 showing items 3-9, and any cell out of that range is left
        /// unbound.
        /// </summary>
        private void ProviderData(UIRankTemplateSlotItem item, int index)
        {
            if (index >= mRankItemDatas.Count - mRankStartCount || index < 0)
            {
                return;
            }

            index = index + mRankStartCount;
            item.BindData(mRankType, mRankItemDatas[index]);
        }

        protected void OnPullRankList(alteria.PullRankListAck ack)
        {
            // A failed pull hides the own-rank row and leaves the cache and the list as they were.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                mGoMyRank.SetActive(false);
                return;
            }

            if (mOrignRankTypesDatas.TryGetValue(ack.key.rankType, out var rankTypeData))
            {
                var count = rankTypeData.totalRanklist.Count;
                // Drops cached rows from ack.begin on and appends the new page, so a refetched
                // range replaces the old rows; e.g. 40 cached and a page at begin 20 with 20 rows
                // still leaves 40.
                rankTypeData.totalRanklist.RemoveRange(ack.begin, count - ack.begin);
                rankTypeData.totalRanklist.AddRange(ack.totalRanklist);
            }
            else
            {
                // The first ack for a rank type becomes the cache entry itself, so later pages are
                // appended into that ack's own list.
                mOrignRankTypesDatas.TryAdd(ack.key.rankType, ack);
                rankTypeData = ack;
            }

            // Subclass hook, called after every successful ack, including acks for rank types not
            // on display.
            OnPullRankData(ack.key.rankType);

            // Acks for other rank types are cached but do not redraw the list.
            if (rankTypeData.key.rankType != mRankType)
            {
                return;
            }

            // The drag state is released before redrawing.
            mScrollHelper.ReleaseDragState();
            Refresh(rankTypeData);
        }

        protected virtual void OnPullRankData(int rankType)
        {

        }
        
        protected void Refresh(alteria.PullRankListAck ack)
        {
            mGoMyRank.SetActive(true);

            mRankItemDatas.Clear();
            // The IDs of every cached row are gathered so player or union info can be fetched in
            // the background; the fetch is started without being awaited.
            var idHashset = new HashSet<long>(ack.totalRanklist.Select(slotItemData => slotItemData.id));
            mRankItemDatas.AddRange(ack.totalRanklist);
            mSelfRankSlotItemData = ack.selfRankSlotItemData;

            // Union rank types fill the union cache; every other type fills the player cache.
            if (Const.RankType.UnionRankTypes.Contains(mRankType))
            {
                G.Player.GetMeta<UnionMeta>().GetUnionCachesAsync(idHashset, true).Forget();
            }
            else
            {
                G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCachesAsync(idHashset, null, true).Forget();
            }

            ShowRankInfo(false);
            ShowSelfRank(ack.selfRankSlotItemData);
        }

        protected virtual void ShowSelfRank(alteria.RankSlotItemData slotItemData)
        {
            UIHelper.ShowSelfRank(slotItemData, mGoMyRank, mUIRankTemplateSlotItem, mRankType);
        }

        protected void RefreshShowSelfRank()
        {
            ShowSelfRank(mSelfRankSlotItemData);
        }

        protected virtual void ShowRankInfo(bool needRefill = true)
        {
            // The cell count leaves out the hidden leading entries and is clamped at zero, so
            // fewer entries than mRankStartCount show an empty list and, if one was given, the
            // empty placeholder.
            mLoopVerticalScrollRectList.totalCount = System.Math.Max(mRankItemDatas.Count - mRankStartCount, 0);
            mLoopVerticalScrollRectList.RefreshCells(needRefill);
            if (mGoEmpty != null)
            {
                var count = mLoopVerticalScrollRectList.totalCount;
                mGoEmpty.SetActive(count == 0);
            }
        }

        protected void OnDragBottom()
        {
            // Asks for the page that starts at the current cached count; with no cache yet it
            // starts at 0.
            if (mOrignRankTypesDatas.TryGetValue(mRankType, out var rankTypeData))
            {
                PullRankList(rankTypeData.totalRanklist.Count);
            }
            else
            {
                PullRankList(0);
            }
        }

        protected virtual void PullRankList(int begin = 0)
        {
            //每屏预加载20个
            var end = begin + 20;
            // A cached rank type may be served without a request.
            if (mOrignRankTypesDatas.TryGetValue(mRankType, out var rankTypeData))
            {
                // Cached row count, capped at the server's totalNum.
                var totalCount = rankTypeData.totalRanklist.Count > rankTypeData.totalNum
                    ? rankTypeData.totalNum
                    : rankTypeData.totalRanklist.Count;
                // When the cache covers the requested page or the whole board, the list is redrawn
                // from the cache and nothing is sent; e.g. totalNum 35 with 35 cached and begin 35
                // gives no request.
                if (totalCount >= end || totalCount >= rankTypeData.totalNum)
                {
                    Refresh(rankTypeData);
                    return;
                }
            }
            var rankMeta = G.Player.GetMeta<RankMeta>();
            //向上规则的排行榜，拉取用户信息可能会不全，需要把end拉到最大值，如果有数据就刷新，没有数据就拉取
            end = System.Math.Min(end, RankType.GetMaxSize(mRankType));
            rankMeta.ReqPullRankList(mRankType, mRankId, begin, end);
        }
    }
}
