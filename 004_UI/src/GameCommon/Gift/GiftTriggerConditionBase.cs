/*
 * Runs gift pack triggers for one player. Each attempt goes through an eligibility check, and
 * packs that fail for a retryable reason are parked and tried again when a matching event arrives.
 * Init must come first: it stores the player, type and pack IDs, registers the four retry events,
 * then calls the subclass OnInit, which fills mStartTriggerCfgIDs for Start to trigger. Destroy
 * unregisters the events and drops the player.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameEvent;
using Logic;

namespace GameCommon.Gift
{
    public abstract class GiftTriggerConditionBase : IGiftTriggerCondition, IScannable
    {
        /// <summary>
        /// Filled by subclasses during OnInit and walked by the default OnStart.
        /// </summary>
        protected List<int> mStartTriggerCfgIDs = new List<int>();
        /// <summary>
        /// Retry bucket index to the pack config IDs that failed for that reason. A pack leaves its
        /// bucket once it triggers, is already triggered or no longer has a config.
        /// </summary>
        private Dictionary<int /*errIndex*/, HashSet<int>> mLimitCfgIDs = new Dictionary<int, HashSet<int>>();
        /// <summary>
        /// Only these four error codes park a pack for a retry. Any other failure is not stored.
        /// </summary>
        private Dictionary<int /*errCode*/, int> mErrCodeIndexLimit = new Dictionary<int, int>()
        {
            {(int)ErrCode.ErrCodePlayerLevelTooLow, LEVEL_LIMIT },
            {(int)ErrCode.ErrCodeUnlockedGiftNeedBuyPreGift, PREPARK_LIMIT},
            {(int)ErrCode.ErrCodeGiftCfgKvkSeasonNotMatch, KVK_SEASON_LIMIT},
            {(int)ErrCode.ErrCodeGiftCfgRechargeAmountNotEnough, RECHARGE_LIMIT},
        };
        
        /// <summary>
        /// Bucket indices start at 1 because Trigger treats 0, the GetValueOrDefault fallback, as
        /// no bucket.
        /// </summary>
        private const int RECHARGE_LIMIT = 1;
        private const int LEVEL_LIMIT = 2;
        private const int PREPARK_LIMIT = 3;
        private const int KVK_SEASON_LIMIT = 4;

        private ClientPlayer mPlayer;
        
        protected abstract void OnInit();
        protected IReadOnlyList<int> TriggerCfgIDs { get; private set; }
        public int TriggerType { get; private set; }

        protected GiftMeta Master => GetMeta<GiftMeta>();
        
        protected IEventMgr GetEventMgr()
        {
            return EventMgr.I;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected T GetMeta<T>() where T : class, IPlayerMeta
        {
            // Gives null once Destroy has cleared the player, so Master is null after Destroy.
            return mPlayer?.GetMeta<T>();
        }
        protected ClientPlayer Player => mPlayer;

        public virtual void Init(ClientPlayer player, int type, IReadOnlyList<int> cfgIDs)
        {
            mPlayer = player;
            TriggerType = type;
            TriggerCfgIDs = cfgIDs;

            var eventMgr = GetEventMgr();
            eventMgr.RegisterEvent<long, long>(GameEvent.TEventType.PayOrder, OnPayOrderEvent, this);
            eventMgr.RegisterEvent<int, int>(GameEvent.TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this); 
            eventMgr.RegisterEvent<int>(GameEvent.TEventType.OnBuyGift, OnBuyGift, this);
            eventMgr.RegisterEvent<long, int>(GameEvent.TEventType.OnSetKvkSeasonData, OnSetKvkSeasonData, this);
            OnInit();
        }

        protected virtual ErrorCode CheckCanTrigger(int cfgID)
        {
            return Master.CheckGiftPushEligibility(cfgID, -1);
        }
        
        protected virtual void OnTrigger(int cfgID) { }

        public void Start()
        {
            OnStart();
        }
        
        protected virtual void OnStart()
        {
            foreach (var cfgID in mStartTriggerCfgIDs)
            {
                Trigger(cfgID);
            }
        }
        private void OnPayOrderEvent(long old, long now)
        {
            RefreshTriggers(RECHARGE_LIMIT);
        }
        private void OnPlayerLevelChanged(int old, int now)
        {
            RefreshTriggers(LEVEL_LIMIT);
        }
        
        private void OnBuyGift(int giftID)
        {
            RefreshTriggers(PREPARK_LIMIT);
        }
        
        private void OnSetKvkSeasonData(long activityID, int kvkSeasonOD)
        {
            RefreshTriggers(KVK_SEASON_LIMIT);
        }

        protected void RefreshTriggers(int type)
        {
            if (!mLimitCfgIDs.TryGetValue(type, out var cfgIDs))
            {
                return;
            }
            
            // The bucket is copied into a pooled set, which is returned when the scope ends,
            // because the loop removes from cfgIDs while walking.
            using var _ = HashSetPool<int>.Get(out var copyIds);
            copyIds.UnionWith(cfgIDs);
            
            foreach (var cfgID in copyIds)
            {
                if (CPack.I(cfgID) == null)
                {
                    cfgIDs.Remove(cfgID);
                    continue;
                }

                if (Master.CheckAlreadyTriggered(cfgID))
                {
                    cfgIDs.Remove(cfgID);
                    continue;
                }

                // A pack that fails again stays in this bucket. Trigger may also add it to another
                // bucket if the new error code maps elsewhere.
                if (Trigger(cfgID))
                {
                    cfgIDs.Remove(cfgID);
                }
            }
        }

        protected bool Trigger(int cfgID)
        {
            ErrorCode errorCode = CheckCanTrigger(cfgID);
            
            // When the error code converts to true, the pack counts as triggered and the subclass
            // OnTrigger hook runs.
            if ((bool)errorCode)
            {
                OnTrigger(cfgID);
                return true;
            }

            // Example: ErrCodePlayerLevelTooLow maps to 2, so the pack waits in bucket 2 until
            // PlayerLevelChanged refreshes it. An unlisted code maps to 0 and nothing is stored.
            int index = mErrCodeIndexLimit.GetValueOrDefault((int)errorCode, 0);
            if (index != 0)
            {
                if (!mLimitCfgIDs.TryGetValue(index, out var cfgIDs))
                {
                    cfgIDs = new HashSet<int>();
                    mLimitCfgIDs[index] = cfgIDs;
                }
            
                cfgIDs.Add(cfgID);
            }
            
            return false;
        }

        protected virtual (long startTime, long endTime) GetGiftStartEndTime(int cfgID)
        {
            long startTime = GameTime.Time;
            long endTime = Master.GetGiftEndTime(cfgID, startTime);
            return (startTime, endTime);
        }
        
        public void Destroy()
        {
            // Every RegisterEvent call, in Init and in the subclasses' OnInit, passes this as
            // owner, so one call removes them all.
            GetEventMgr().UnregisterEvent(this);
            OnDestroy();
            mPlayer = null;
        }
        
        protected virtual void OnDestroy() { }
    }
}
