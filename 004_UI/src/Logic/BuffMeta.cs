/*
 * Keeps the client's copy of active buffs in two dictionaries: Data.buffs for player buffs and
 * Data.serverBuffs for the rest. Scene notifications add entries, remove them, or change a player
 * buff's end time. A buff counts as active only while startTime <= now < endTime, and the
 * enumerators and GetShockPlayerID filter on that window. An ExpireQueue calls
 * OnHandlerRefreshExpire with buff ids at scheduled times to drop expired buffs and fire
 * RefreshLimitBuff. OnInit must create the queue before any handler runs, since the handlers use
 * it without a null check.
 */
using System.Collections.Generic;
using alteria;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using UnityEngine;

namespace Logic
{
    [Name("buff")]
    public sealed class BuffMeta : PlayerMetaBase<BuffData>
    {
        /// <summary>
        /// Schedules buff ids at given times; when an id is due, its callback
        /// OnHandlerRefreshExpire receives it.
        /// </summary>
        ExpireQueue<long> mRefreshExpireQueue;

        public override void OnInit()
        {
            base.OnInit();

            mRefreshExpireQueue = new ExpireQueue<long>(OnHandlerRefreshExpire, G.Timer, 5);
            var now = GameTime.Time;
            // Only buffs that have not started yet are scheduled here, at their start time, so
            // listeners are refreshed when they begin.
            foreach (var item in Data.buffs.Values)
            {
                if (item.startTime > now)
                {
                    mRefreshExpireQueue.Put(item.startTime, item.buffId, true);
                }
            }

            foreach (var item in Data.serverBuffs.Values)
            {
                if (item.startTime > now)
                {
                    mRefreshExpireQueue.Put(item.startTime, item.buffId, true);
                }
            }
        }

        /// <summary>
        /// Yields server buffs before player buffs, and only active ones. For example, a buff with
        /// start 100 and end 200 is returned for now = 100 through 199 but not at 200.
        /// </summary>
        public IEnumerable<alteria.BuffNumericInfo> EnumerateBuffInfosByBuffSourceType(BuffSourceType sourceType)
        {
            var now = GameTime.Time;
            foreach (var info in Data.serverBuffs.Values)
            {
                if (info.sourceType != sourceType || info.startTime > now || info.endTime <= now)
                    continue;
                yield return info;
            }

            foreach (var info in Data.buffs.Values)
            {
                if (info.sourceType != sourceType || info.startTime > now || info.endTime <= now)
                    continue;
                yield return info;
            }
        }

        /// <summary>
        /// 获取所有的Buff，只有精简信息
        /// </summary>
        /// <returns></returns>
        public IEnumerable<BuffNumericInfo> EnumerateBuffInfos()
        {
            var now = GameTime.Time;
            foreach (var info in Data.serverBuffs.Values)
            {
                if (info.startTime > now || info.endTime <= now)
                    continue;
                yield return info;
            }

            foreach (var info in Data.buffs.Values)
            {
                // These two sources are hidden from the general listing but are still returned by
                // EnumerateBuffInfosByBuffSourceType.
                if (info.sourceType == BuffSourceType.PassiveSkill
                    || info.sourceType == BuffSourceType.HeroChampionRoad)
                {
                    continue;
                }

                if (info.startTime > now || info.endTime <= now)
                    continue;

                yield return info;
            }
        }

        /// <summary>
        /// 检测自己是否有Buff，如果有，buff.id == BuffID，一定存在endtitme和startTime
        /// </summary>
        /// <param name="buffId"></param>
        /// <returns></returns>
        public bool HasPlayerBuff(long buffId)
        {
            // Checks only player buffs and ignores the time window, so an expired or
            // not-yet-started entry still counts.
            return Data.buffs.ContainsKey(buffId);
        }

        public alteria.BuffNumericInfo GetBuff(long buffId)
        {
            // If the same id exists in both dictionaries, the player entry wins.
            if (Data.buffs.TryGetValue(buffId, out var info))
                return info;
            if (Data.serverBuffs.TryGetValue(buffId, out info)) 
                return info;
            return null;
        }

        public override void OnDestroy()
        {
            mRefreshExpireQueue?.Clear();
            mRefreshExpireQueue?.Destroy();
            mRefreshExpireQueue = null;

            base.OnDestroy();
        }

        public long GetShockPlayerID()
        {
            // Returns 0 when the configured buff is missing, outside its time window, or lacks
            // player data.
            var buff = GetBuff(CConstCfg.Instance.HeroSkillUnableToSeekRevenge);
            if (buff == null)
            {
                return 0;
            }

            long now = GameTime.Time;
            if (buff.startTime <= now && buff.endTime > now)
            {
                return buff.extraData?.player?.id ?? 0;
            }

            return 0;
        }

        #region Msg Handler AddBuffNumericInfosNtf/RemoveBuffNumericInfosNtf/UpdateBuffEndTimeNtf
        [MsgHandler(MsgScopeType.Scene)]
        void OnAddBuffNumericInfosNtf(AddBuffNumericInfosNtf ntf)
        {
            // The flag routes every item in this message to one dictionary; an existing entry with
            // the same id is overwritten.
            bool isPlayer = ntf.isPlayer;

            long now = GameTime.Time;
            
            bool isClientBuff = false;
            foreach (var item in ntf.buffs)
            {
                if (isPlayer)
                {
                    Data.buffs[item.buffId] = item;
                }
                else
                {
                    Data.serverBuffs[item.buffId] = item;
                }
                    
                // AddClientBuff fires once per already-active item; RefreshLimitBuff fires at most
                // once, after the loop.
                if (item.startTime <= now && item.endTime > now)
                {
                    isClientBuff = true;
                    Event.FireEvent(GameEvent.TEventType.AddClientBuff, item.buffId);
                }

                if (item.startTime > now)
                {
                    mRefreshExpireQueue.Reset(item.startTime, item.buffId);
                }
            }

            if (isClientBuff)
            {
                Event.FireEvent(GameEvent.TEventType.RefreshLimitBuff);
            }
        }

        [MsgHandler(MsgScopeType.Scene)]
        void OnRemoveBuffNumericInfosNtf(RemoveBuffNumericInfosNtf ntf)
        {
            foreach (long id in ntf.buffIds) {
                Data.serverBuffs.Remove(id);
                Data.buffs.Remove(id);
                // Unschedules the id so the callback does not later fire for a buff that is gone;
                // RemoveBuff fires even for unknown ids.
                if (mRefreshExpireQueue.CheckIsIn(id))
                {
                    mRefreshExpireQueue.Pop(id);
                }
                Event.FireEvent(GameEvent.TEventType.RemoveBuff, id);
            }
            Event.FireEvent(GameEvent.TEventType.RefreshLimitBuff);
        }

        [MsgHandler(MsgScopeType.Scene)]
        void OnUpdateBuffEndTimeNtf(UpdateBuffEndTimeNtf ntf)
        {
            // Only player buffs accept end-time updates; an id held only in serverBuffs is
            // ignored.
            if (!Data.buffs.TryGetValue(ntf.buffId, out var buffInfo))
                return;

            buffInfo.endTime = ntf.endTime;
            // Reschedules at the new end time so the callback can remove the buff once it expires.
            mRefreshExpireQueue.Reset(buffInfo.endTime, ntf.buffId);
        }
        #endregion

        void OnHandlerRefreshExpire(long buffId)
        {
            var buffInfo = GetBuff(buffId);
            // A callback scheduled at a start time keeps the buff: with start 100 and end 200,
            // firing at 100 gives 100 >= 200 false, so only RefreshLimitBuff fires.
            if (buffInfo != null && GameTime.Time >= buffInfo.endTime)
            {
                Data.serverBuffs.Remove(buffId);
                Data.buffs.Remove(buffId);
                Event.FireEvent(GameEvent.TEventType.RemoveBuff, buffId);
            }
            Event.FireEvent(GameEvent.TEventType.RefreshLimitBuff);
        }
    }
}
