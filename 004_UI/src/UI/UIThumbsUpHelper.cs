/*
 * Tracks likes given to one visited player, with one instance alive at a time. Get returns the
 * shared instance: it reuses it for the same player, and otherwise sends the old player's pending
 * likes before replacing it. Today's counts come from ThumbsUpMeta, while clicks made locally
 * build up in a pending table per type, and limits from CConstCfg cap the sum of both.
 * CheckSendThumbsUp sends the pending normal and gift counts in one request and clears them.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using GameEvent;
using Map;

namespace UI
{
    public class UIThumbsUpHelper
    {
        /// <summary>
        /// The single live instance; it is replaced whenever a different player ID is asked for.
        /// </summary>
        private static UIThumbsUpHelper Current;

        /// <summary>
        /// Per-type counts already recorded today, reread from ThumbsUpMeta on each
        /// SetThumbsUpCount.
        /// </summary>
        private readonly Dictionary<VisitThumbsUpType, int> TodayClickCount = new Dictionary<VisitThumbsUpType, int>();
        /// <summary>
        /// Clicks made locally but not yet sent; SetThumbsUpCount keeps them, and only a send
        /// clears them.
        /// </summary>
        private readonly Dictionary<VisitThumbsUpType, int> ClickTempCount = new Dictionary<VisitThumbsUpType, int>();
        /// <summary>
        /// The all-time total as passed in; GetTotalThumbsUpCount adds the pending clicks to it.
        /// </summary>
        private int mHistoryThumbsUpCount;
        
        private readonly long PlayerID;
        private bool mIsSendToServer;

        private UIThumbsUpHelper(long playerID, int count)
        {
            PlayerID = playerID;
            SetThumbsUpCount(count);
        }

        /// <summary>
        /// 设置拜访其他玩家次数
        /// </summary>
        /// <param name="count"></param>
        public void SetThumbsUpCount(int count)
        {
            var meta = G.Player.GetMeta<ThumbsUpMeta>();
            // Both types are reread on each call, so repeated Get calls for the same player pick
            // up newer meta values.
            TodayClickCount[VisitThumbsUpType.Normal] = meta.NormalThumbsUpCount(PlayerID);
            TodayClickCount[VisitThumbsUpType.Gift] = meta.GiftThumbsUpCount(PlayerID);
            mHistoryThumbsUpCount = count;
        }

        /// <summary>
        /// 是否达到每日拜访最大次数
        /// </summary>
        /// <returns></returns>
        public bool IsMaxThumbsUpCount(VisitThumbsUpType typ)
        {
            var maxCount = GetMaxThumbsUpCount(typ);
            // Pending clicks count too, so a type is full once recorded plus pending reach its
            // cap.
            return GetThumbsUpCount(typ) >= maxCount;
        }

        /// <summary>
        /// 查看当前拜访次数
        /// </summary>
        /// <returns></returns>
        public int GetThumbsUpCount(VisitThumbsUpType typ)
        {
            // A type missing from either table counts as 0.
            return TodayClickCount.GetValueOrDefault(typ) + ClickTempCount.GetValueOrDefault(typ);
        }
        
        /// <summary>
        /// 增加拜访次数，成功返回true
        /// </summary>
        /// <param name="typ"></param>
        /// <returns></returns>
        public bool AddThumbsUpCount(VisitThumbsUpType typ)
        {
            var todayCount = TodayClickCount.GetValueOrDefault(typ);
            var pendingCount = ClickTempCount.GetValueOrDefault(typ);
            var maxCount = GetMaxThumbsUpCount(typ);
            // Rejects the click at the cap; e.g. cap 5 with 3 recorded and 2 pending returns false
            // and fires no event.
            if (todayCount + pendingCount >= maxCount)
            {
                return false;
            }

            ClickTempCount[typ] = pendingCount + 1;
            
            // Fires only for accepted clicks, carrying the visited player's ID.
            EventMgr.I.FireEvent(TEventType.OnVisitThumbsUpTotalNumChange, PlayerID);
            
            return true;
        }

        /// <summary>
        /// 获取类型最大拜访次数
        /// </summary>
        /// <param name="typ"></param>
        /// <returns></returns>
        public int GetMaxThumbsUpCount(VisitThumbsUpType typ)
        {
            switch (typ)
            {
                case VisitThumbsUpType.Normal:
                    return CConstCfg.Instance.LikeVisitNumMax;
                case VisitThumbsUpType.Gift:
                    return CConstCfg.Instance.LikeVisitGiftNumMax;
            }
            // Any other type has cap 0, so IsMaxThumbsUpCount is true for it and AddThumbsUpCount
            // always rejects it.
            return 0;
        }
        
        /// <summary>
        /// 获取总拜访次数
        /// </summary>
        /// <returns></returns>
        public int GetTotalThumbsUpCount()
        {
            // E.g. a history of 100 with 2 normal and 1 gift click pending gives 103.
            var totalVisitNum = mHistoryThumbsUpCount;
            foreach (var item in ClickTempCount)
            {
                totalVisitNum += item.Value;
            }
            return totalVisitNum;
        }

        /// <summary>
        /// 是否需要发给服务器
        /// </summary>
        public void CheckSendThumbsUp()
        {
            if (mIsSendToServer)
            {
                return;
            }
            if (ClickTempCount.Count < 0)
            {
                return;
            }

            int likeNum = ClickTempCount.GetValueOrDefault(VisitThumbsUpType.Normal);
            int gitfNum = ClickTempCount.GetValueOrDefault(VisitThumbsUpType.Gift);
            // Nothing is sent when neither type has pending clicks.
            if (likeNum <= 0 && gitfNum <= 0)
            {
                return;
            }
            // The flag is set around the request, so a call that reenters during it returns early.
            mIsSendToServer = true;
            // Gift count comes before like count in the arguments; with no G.Player the request is
            // skipped, but the next line still clears the pending counts.
            G.Player?.GetMeta<ThumbsUpMeta>().OnReqVisitorThumbsUp(PlayerID, gitfNum, likeNum);
            mIsSendToServer = false;
            ClickTempCount.Clear();
        }

        public static UIThumbsUpHelper Get(long playerID, int totalThumbsUpCount)
        {
            // The first use creates the instance.
            if (Current == null)
            {
                Current = new UIThumbsUpHelper(playerID, totalThumbsUpCount);
            }
            else if (Current.PlayerID != playerID)
            {
                // Switching to another player sends the old player's pending clicks before the new
                // instance replaces it.
                Current.CheckSendThumbsUp();
                Current = null;
                Current = new UIThumbsUpHelper(playerID, totalThumbsUpCount);
            }
            else
            {
                // For the same player, pending clicks are kept and only today's counts and the
                // history total are refreshed.
                Current.SetThumbsUpCount(totalThumbsUpCount);
            }
            return Current;
        }
    }
}
