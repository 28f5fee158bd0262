/*
 * Starts the attacker's replay attack animation against a hit unit with a set of skill IDs, and
 * ends when the attacker's perform component calls back. Stop looks up the same component through
 * the battle field and stops the attack.
 */
using System;
using System.Collections.Generic;
using Map;

namespace UI
{
    /// <summary>
    /// 战斗单位相关表现ACTION,注意： 只做展示，不涉及到逻辑处理，比如血条头顶飘字这些逻辑
    /// </summary>
    public class UnitPerformBaseAction : UIReplayPerformBase
    {
        private readonly long AttackID;
        private readonly long HitID;
        private List<int> mSkillIds = new List<int>();
        private readonly IBattleField replayBattleFiled;
        
        public UnitPerformBaseAction(IBattleField replayBattle, long attack, long hit, HashSet<int> skillIds, Action end = null, int sort = 0) : base(end, sort)
        {
            replayBattleFiled = replayBattle;
            AttackID = attack;
            HitID = hit;
            if (skillIds != null)
            {
                // The set is copied into a list, so later changes to the caller's set do not reach
                // the performance; null leaves the list empty.
                mSkillIds.AddRange(skillIds);
            }
        }
        
        public override bool Start(out bool needImmediateEnd)
        {
            var replayPerformComp = replayBattleFiled?.GetUnit(AttackID)?.GetComponent<ReplayPerformComp>();
            // A missing field, attacker or component ends the action at once without playing
            // anything.
            if (replayPerformComp == null)
            {
                needImmediateEnd = true;
                return false;
            }
            // 攻击者播放动画 与表现
            replayPerformComp.StartAttack(HitID, mSkillIds, OnPerformEnd);
            IsEnd = false;
            needImmediateEnd = false;
            return true;
        }

        public override void Stop(bool bClear)
        {
            var replayPerformComp = replayBattleFiled?.GetUnit(AttackID)?.GetComponent<ReplayPerformComp>();
            if (replayPerformComp == null)
            {
                return;
            }
            replayPerformComp.StopAttack();
        }

        /// <summary>
        /// The callback's unit ID is ignored; any completion ends the action.
        /// </summary>
        private void OnPerformEnd(long id)
        {
            End();
        }
    }
}
