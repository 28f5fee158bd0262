/*
 * Parameters for a route battle's settlement, reusing the fight settlement result type alongside
 * rewards, route, level and activity.
 */
using GameCommon.Cfg;
using System.Collections.Generic;
using Framework;
using alteria;

namespace UI
{
    #region UIRouteBattleSettlement
    public class UIRouteBattleSettlementData : UIData
    {
        public UIFightSettlementData.SettlementType settlementType;
        // 奖励道具
        public List<EndowItemData> rewardList;
        // 路线id
        public int routeCfgId;
        // 路线等级
        public int routeLevel;
        // 活动单位
        public long activityId;
    }
    #endregion
}
