/*
 * Gathers the activity ids and the contract shared by activity code. The enums and the constant
 * class take their numbers from ActivityConst, so each id is defined there once and these names
 * only alias it; casting a member to int gives the ActivityConst value. IActivityTriggerCondition
 * lists the lifecycle calls a trigger condition receives (Init, Start, day and level changes,
 * activity start and end, Destroy). It also lists the reward, progress and union queries it
 * answers and the UI types opened for an activity.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon.Const;
using Logic;
using UI;

namespace GameCommon.Activity
{
    /// <summary>
    /// Values are explicit from 0 to 3, so the numbers do not depend on member order.
    /// </summary>
    public enum ActvInvasionState
    {
        Prepare = 0,
        Opening = 1,
        Invading = 2,
        End = 3,
    }

    // Activity trigger numbers that conditions register under by these names; the values are
    // ActivityConst's, matched by the condition that gives each name.
    public enum EActivityTriggerType
    {
        /// <summary>
        /// Enum members need constant expressions, so each ActivityConst field used here must be an
        /// integer const. Two names mapped to the same constant would be allowed and would compare
        /// equal.
        /// </summary>
        AllFreeGift = ActivityConst.TRIGGER_TYPE_WISHING,
        FlyerCollect = ActivityConst.TRIGGER_TYPE_ACTIVITY_UNDERPANTS,
        GuildQuest = ActivityConst.TRIGGER_TYPE_UNION_TASK,
        Odyssey = ActivityConst.TRIGGER_TYPE_VOYAGE,
        TransportAddition = ActivityConst.TRIGGER_TYPE_TRANSPORT,
        UnionPurchaseMerge = ActivityConst.TRIGGER_TYPE_UNION_MERGE,
        VisitPackage = ActivityConst.TRIGGER_TYPE_VISIT_PACK,
        WishingPool = ActivityConst.TRIGGER_TYPE_WISHING_POOL,
        WonderScore = ActivityConst.TRIGGER_TYPE_WONDER_SCORE,
    }

    // Activity types ActivityMeta checks under these names; the values are ActivityConst's.
    public enum DateType
    {
        LuckyWheelNew = ActivityConst.TRIGGER_TYPE_LUCKY_WHEEL,
        Puzzle = ActivityConst.TRIGGER_TYPE_PUZZLE,
        Revive = ActivityConst.TRIGGER_TYPE_REVIVE,
    }

    // Activity trigger numbers that conditions give as plain ints.
    public static class ActivityConditionType
    {
        /// <summary>
        /// Plain int constants rather than enum members, so they can be compared with int trigger
        /// types without a cast.
        /// </summary>
        public const int ACTIVITY_CONDITION_SIGN = ActivityConst.TRIGGER_TYPE_SIGN;
        public const int ACTIVITY_CONDITION_TASK = ActivityConst.TRIGGER_TYPE_TASK;
        public const int ACTIVITY_CONDITION_RESIGN_ACTIVITY = ActivityConst.TRIGGER_TYPE_RESIGN;
        public const int ACTIVITY_CONDITION_SHIP_EQUIP_EXCHANGE = ActivityConst.TRIGGER_TYPE_SHIP_EQUIP_EXERCISE;
        public const int ACTIVITY_CONDITION_TAVERN_ADVENTURE = ActivityConst.TRIGGER_TYPE_TAVERN_ADVENTURE;
        public const int ACTIVITY_CONDITION_SCORE_GUILD_INTERNAL = ActivityConst.TRIGGER_TYPE_SCORE_GUILD_INTERNAL;
        public const int ACTIVITY_CONDITION_SOLDIER_EQUIP_TASK = ActivityConst.TRIGGER_TYPE_SOLDIER_EQUIP_TASK;
    }

    public interface IActivityTriggerCondition : IScannable
    {
        void Start(long now);
        void Destroy();
        void OnDayUpdate(int dayPassed, long now);
        /// <summary>
        /// Init receives the owning player, the trigger type number and the list of activity ids
        /// this condition serves.
        /// </summary>
        void Init(ClientPlayer player, int type, IReadOnlyList<int> activityId);
        bool CheckAllSubActivityFinished(long activityId);
        IReadOnlyList<int> GetReward(long activityId, int subActivityId);
        bool CheckNeedShowTip();
        void OnActivityStart(IList<long> activityIds, long now);
        void OnPlayerLevelChanged(int oldLevel, int newLevel);
        void OnFunctionStateChange(int functionID, bool unlock);
        IReadOnlyList<int> GetProgressReward(int progressId);
        int GetFinishSubActivityProgressScore(int subActivityId);
        void UpdateUnclaimedRewardProgressScore(ActivityItem activityItem, long progressScore);
        void OnActivityEnd(long activityId, int cfgId);
        int GetTotalSubActivityCount(int cfgId);
        IReadOnlyList<int> GetPrivilegeIds(int subActivityId);
        void UpdateUnionActivityInfo(long activityId, UnionActivityItemInfo unionActivityItemInfo);
        void QuitUnion(long activityId);
        void AddUnion(long activityId);
        Type GetActivityUIType();
        Type GetEndActivityUIType();
        Type GetActivityRankUIType();
        /// <summary>
        /// The caller's list is passed by ref, so the method may fill it or replace it outright.
        /// </summary>
        void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas);
        string GetSubActivityDesc(long activityId, int subActivityId);
        /// <summary>
        /// Returns one id list and gives a second list of item ids through the out parameter.
        /// </summary>
        IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds);
        (Type, UIData) GetActivityRank(long activityId, params object[] args);
    }
}
