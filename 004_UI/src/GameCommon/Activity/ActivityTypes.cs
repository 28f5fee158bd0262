using System;
using System.Collections.Generic;
using alteria;
using Logic;
using UI;

namespace GameCommon.Activity
{
    /// <summary>
    /// Invasion activity phases in order.
    /// </summary>
    public enum ActvInvasionState
    {
        Prepare = 0,
        Opening = 1,
        Invading = 2,
        End = 3,
    }

    // Activity numbers that conditions register under by these names. Only the names are read, so
    // they are numbered in order.
    public enum EActivityTriggerType
    {
        AllFreeGift = 1,
        FlyerCollect = 2,
        GuildQuest = 3,
        Odyssey = 4,
        TransportAddition = 5,
        UnionPurchaseMerge = 6,
        VisitPackage = 7,
        WishingPool = 8,
        WonderScore = 9,
    }

    // Activity numbers that conditions give as plain ints, numbered in order.
    public static class ActivityConditionType
    {
        public const int ACTIVITY_CONDITION_RESIGN_ACTIVITY = 1;
        public const int ACTIVITY_CONDITION_SCORE_GUILD_INTERNAL = 2;
        public const int ACTIVITY_CONDITION_SHIP_EQUIP_EXCHANGE = 3;
        public const int ACTIVITY_CONDITION_SIGN = 4;
        public const int ACTIVITY_CONDITION_SOLDIER_EQUIP_TASK = 5;
        public const int ACTIVITY_CONDITION_TASK = 6;
        public const int ACTIVITY_CONDITION_TAVERN_ADVENTURE = 7;
    }

    /// <summary>
    /// Implemented by each activity type to drive its conditions, rewards, union changes and UI
    /// types. Times are passed in as now.
    /// </summary>
    public interface IActivityTriggerCondition : IScannable
    {
        void Start(long now);
        void Destroy();
        void OnDayUpdate(int dayPassed, long now);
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
        void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas);
        string GetSubActivityDesc(long activityId, int subActivityId);
        IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds);
        (Type, UIData) GetActivityRank(long activityId, params object[] args);
    }
}
