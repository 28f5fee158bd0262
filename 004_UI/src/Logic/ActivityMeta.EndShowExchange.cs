/*
 * Handles two separate concerns of the activity meta. One is a lazily created expire queue that
 * schedules a UI refresh when an activity reaches its end time, for activities that keep showing
 * after they end. The other is exchange-type activities: validating and sending exchange requests,
 * applying the acked counts, and resetting counts on a refresh schedule. Activities are added to
 * the queue individually, in lists or all at once, and removed by id. Its single callback only
 * fires the activity UI refresh event. Exchange counts live in each ActivityItem's
 * exchangeData.exchangeNums, keyed by exchange config id; the ack handler and the reset write
 * them, and the checks read them.
 */
namespace Logic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using alteria;
    using GameCommon;
    using GameCommon.Cfg;
    using GameCommon.Pool;
    using GameEvent;
    
    public sealed partial class ActivityMeta : PlayerMetaBase<DataModel.ActivityData>
    {
        public void HandleAllEndShowActivity()
        {
            foreach (var activityItem in EnumerateActivityInfos(true))
            {
                AddEndShowActivityData(activityItem);
            }
        }
        public void RemoveEndShowActivityIds(List<long> activityIds)
        {
            foreach (var activityId in activityIds)
            {
                RemoveEndShowActivityId(activityId);
            }
        }
        public void RemoveEndShowActivityId(long activityId)
        {
            EndShowQueue.Pop(activityId);
        }

        public void AddEndShowActivityData(ActivityItem activityItem)
        {
            // Only activities that have not ended yet and whose end comes before their end-show
            // time are queued. Example: now 100, end 200, end-show 300 is queued; end 200 and
            // end-show 200 is not.
            if (GameTime.Time < activityItem.endTime && activityItem.endTime < activityItem.actvEndShowTime)
            {
                // The activity id is scheduled against its end time, so the callback runs when the
                // activity moves into its end-show period.
                EndShowQueue.Reset(activityItem.endTime, activityItem.activityId);
            }
        }
        
        public void AddEndShowActivityDatas(List<ActivityItem> activityItems)
        {
            foreach (var activityItem in activityItems)
            {
                AddEndShowActivityData(activityItem);
            }
        }
        
        private void OnHandlerShowEndShowUI(long activityID)
        {
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityUI);
        }
        
        private ExpireQueue<long> mEndShowQueue;

        /// <summary>
        /// The queue is created on first access and bound to the game timer, with
        /// OnHandlerShowEndShowUI as its expiry callback.
        /// </summary>
        private ExpireQueue<long> EndShowQueue
        {
            get
            {
                if (mEndShowQueue == null)
                {
                    mEndShowQueue = new ExpireQueue<long>(OnHandlerShowEndShowUI, G.Timer);
                }
                return mEndShowQueue;
            }
        }

        /// <summary>
        /// After clearing and destroying, the field is set to null so the next access builds a
        /// fresh queue.
        /// </summary>
        private void ClearEndShowQueue()
        {
            mEndShowQueue?.Clear();
            mEndShowQueue?.Destroy();
            mEndShowQueue = null;
        }

        private void OnDayUpdateExchange()
        {
            ResetRefresh(GameCommon.Const.ActivityConst.ActivityExchangeRefreshType.Daily);
        }

        /// <summary>
        /// Exchange counts are zeroed, not removed, for every exchange activity whose entries use
        /// the given refresh type.
        /// </summary>
        private void ResetRefresh(GameCommon.Const.ActivityConst.ActivityExchangeRefreshType refreshType)
        {
            var actvExchangeIds = GetActivityIdsByType((int)ActivityType.Exchange);
            foreach (var actvExchangeId in actvExchangeIds)
            {
                var activityItem = GetActivityData(actvExchangeId);
                if (activityItem is {exchangeData: not null})
                {
                    // Matching keys are gathered into a pooled list first and written afterwards,
                    // so the dictionary is not modified while it is being enumerated. The list
                    // returns to the pool when this block ends.
                    using var _ = ListPool<int>.Get(out var itemIdToReset);
                    foreach (var exchangeNum in activityItem.exchangeData.exchangeNums)
                    {
                        var cfg = CActvExchange.I(exchangeNum.Key);
                        // Entries whose config is missing are left untouched.
                        if (cfg != null && cfg.RefreshType == (int) refreshType)
                        {
                            itemIdToReset.Add(exchangeNum.Key);
                        }
                    }

                    foreach (var key in itemIdToReset)
                    {
                        activityItem.exchangeData.exchangeNums[key] = 0;
                    }
                }
            }
            // One UI refresh is fired after all activities are processed, even when nothing was
            // reset.
            Event.FireEvent(TEventType.OnRefreshExchangeActivityUI);
        }
        
        /// <summary>
        /// 检查是否拥有兑换道具
        /// </summary>
        public ErrorCode CheckItemHas(int exchangeID, bool isShow = true)
        {
            var cfg = CActvExchange.I(exchangeID);
            if (cfg == null)
            {
                return ErrCode.ErrCodeShopItemNotExist;
            }
            return UI.UIHelper.CheckHasItem(cfg.ChangeItem, true);
        }
        
        /// <summary>
        /// 指定兑换道具已兑换次数
        /// </summary>
        public int GetActivityExchangeNum(long activityId, int subItemId)
        {
            // Returns 0 when the activity, its exchangeData or the entry is missing.
            return GetActivityData(activityId)?.exchangeData?.exchangeNums.GetValueOrDefault(subItemId) ?? 0;
        }
        
        /// <summary>
        /// 请求兑换
        /// </summary>
        public ErrorCode ReqActivityExchange(long activityId, int subItemId, int num = 1, int actvType = (int)ActivityType.Exchange, long discountItemId = 0)
        {
            // Only a passing check leads to a request; local counts change later in the ack
            // handler.
            var ret = CheckCanActivityExchange(activityId, subItemId, num, actvType, discountItemId);
            if (ret != ErrCode.ErrCodeSuccess)
            {
                return ret;
            }
            // 发送协议
            var req = new ActivityExchangeReq
            {
                activityId = activityId,
                subItemId = subItemId,
                num = num,
                actvType = actvType,
                discountItemId = discountItemId,
            };
            SendGameMsg(req);
            return ErrCode.ErrCodeSuccess;
        }
        
        private ErrorCode CheckCanActivityExchange(long activityId, int subItemId, int num, int actvType, long discountItemId)
        {
            ErrorCode ret = CheckActivityIsValid(activityId, actvType);
            if (ret != ErrCode.ErrCodeSuccess) return ret;
            
            // 检查子兑换ID
            var cfg = CActvExchange.I(subItemId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityExchangeCfgNotFound;
            }
            
            // 检查兑换品是否已满
            ret = CheckItemHas(subItemId, false);
            if (ret != ErrCode.ErrCodeSuccess) return ret;
            
            // 检查兑换品是否为图纸且已拥有
            if (cfg.ItemType == 2 && this.GetMeta<ManufactureMeta>().IsHaveBlueprint(cfg.ChangeItem))
            {
                return ErrCode.ErrCodeActivityExchangeBlueprintAlreadyHave;
            }

            var storageMeta = this.GetMeta<StorageMeta>();
            // Without a discount item, the cost is the per-exchange cost times the count.
            var needNum = cfg.NeedItemNum * num;
            // 折扣物
            if (discountItemId > 0)
            {
                var itemData = storageMeta.GetItemDataByID(discountItemId);
                // The discount item must be present, have a positive count, and have its config id
                // listed among the exchange's allowed coupons.
                if (itemData == null || itemData.itemNum <= 0 || !cfg.DiscountCoupon.Contains(itemData.cfgID))
                {
                    return ErrCode.ErrCodeActivityDiscountItemCannotUse;
                }
                
                ret = storageMeta.CheckItemEnoughByID(discountItemId, 1, true);
                if (ret != ErrCode.ErrCodeSuccess) return ret;
                var itemCfg = CItem.I(itemData.cfgID);
                // Applies a percentage discount and rounds up. Example: NeedItemNum 30,
                // UseParameter[0] 80, num 2 gives 4800, plus 99 is 4899, and dividing by 100 gives
                // 48.
                needNum = (cfg.NeedItemNum * itemCfg.UseParameter[0] * num + 99) / 100;
            }
            // 消耗物
            ret = storageMeta.CheckItemEnough(cfg.NeedItem, needNum);
            if (ret != ErrCode.ErrCodeSuccess) return ret;

            // 指定次数
            var exchangeNum = GetActivityData(activityId).exchangeData?.exchangeNums.GetValueOrDefault(subItemId) ?? 0;
            // A Limit of 0 or less means unlimited. Example: Limit 5, already exchanged 4, num 2
            // gives 6 > 5, so it is refused.
            if (cfg.Limit > 0 && exchangeNum + num > cfg.Limit)
            {
                return ErrCode.ErrCodeActivityExchangeNumLimit;
            }
            return ErrCode.ErrCodeSuccess;
        }
        
        [MsgHandler(MsgScopeType.Player)]
        void OnActivityExchangeAck(ActivityExchangeAck ack)
        {
            if (ack.errCode != ErrCode.ErrCodeSuccess)
            {
                return;
            }
            var activityItem = GetActivityData(ack.activityId);
            activityItem.exchangeData ??= new ActivityExchangeData();
            // The old count is read before the server total overwrites it, so the difference can
            // be animated.
            var exchangeNum = activityItem.exchangeData.exchangeNums.GetValueOrDefault(ack.subItemId);
            activityItem.exchangeData.exchangeNums[ack.subItemId] = ack.num;
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, ack.activityId, ack.subItemId);
            var cfg = CActvExchange.I(ack.subItemId);
            if (cfg != null)
            {
                // Example: old count 2, acked count 5 gives difNum 3, and the fly animation shows
                // ChangeItemNum times 3.
                var difNum = ack.num - exchangeNum;
                UI.UIResourceFly.Fly(cfg.ChangeItem, cfg.ChangeItemNum * difNum);
            }
            RefreshRedPoint();
        }
    }
}
