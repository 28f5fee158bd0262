/*
 * Parameters for the battle settlement window: result type, arena score and per-unit skill damage
 * statistics.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon.Cfg;
using Logic;
using Newtonsoft.Json;
using UnityEngine;

namespace UI
{
    #region 战斗结束界面接口
    public class UIFightSettlementData : UIData
    {
        public enum SettlementType
        {
            Win,// 胜利
            Lose,
            End,// 战斗结算
        }
        /// <summary>
        /// 0-胜利，1-失败，2-战斗结算
        /// </summary>
        public SettlementType settlementType;
        public string arenaScore;
        /// <summary>
        /// 伤害统计
        /// </summary>
        public Dictionary<int, List<(int skillID, long baseDamage, string totalDamage, ReplayFightInfo.ReplayMapUnitData damageInfoData)>> heroSkillDataList = new Dictionary<int, List<(int skillID, long baseDamage, string totalDamage, ReplayFightInfo.ReplayMapUnitData damageInfoData)>>();
        /// <summary>
        /// Ship entries use the hero tuple without its unit damage info; the total is a
        /// preformatted string while baseDamage stays numeric.
        /// </summary>
        public Dictionary<int, List<(int skillID, long baseDamage, string totalDamage)>> shipSkillDataList = new Dictionary<int, List<(int skillID, long baseDamage, string totalDamage)>>();
        public Dictionary<int, ReplayFightInfo> replayInfos = new Dictionary<int, ReplayFightInfo>();
        /// <summary>
        /// Both start at -1 rather than 0 until a caller assigns them.
        /// </summary>
        public long totalDamage = -1;
        public int rewardId = -1;//奖励id
    }
    #endregion
}
