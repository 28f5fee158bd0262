/*
 * Turns the first two replay units to face each other and ends when the second unit's turn
 * completes. Fewer than two IDs, or a missing unit or perform component, ends the action at once
 * with failure.
 */
using System;
using Map;

namespace UI
{
    /// <summary>
    /// 战斗单位转向ACTION,注意： 只做展示，不涉及到逻辑处理
    /// </summary>
    public class UnitPerformRotationBaseAction : UIReplayPerformBase
    {
        private readonly IBattleField replayBattleFiled;
        
        public UnitPerformRotationBaseAction(IBattleField replayBattle, Action end = null, int sort = 0) : base(end, sort)
        {
            replayBattleFiled = replayBattle;
        }
        
        public override bool Start(out bool needImmediateEnd)
        {
            var list = replayBattleFiled.ReplayUnitIds;
            if (list != null && list.Count >= 2)
            {
                // Index 0 is treated as the attacker and index 1 as the hit unit; any further IDs
                // are ignored.
                var attackId = list[0];
                var hitId = list[1];
                var playComp = replayBattleFiled?.GetUnit(attackId)?.GetComponent<ReplayPerformComp>();
                var hitComp = replayBattleFiled?.GetUnit(hitId)?.GetComponent<ReplayPerformComp>();
                if (playComp == null || hitComp == null)
                {
                    needImmediateEnd = true;
                    return false;
                }
                // 双方相互转向，第一方只是转一下，第二方会触发回调
                playComp.RotationTo(hitId);
                hitComp.RotationTo(attackId, OnPerformEnd);
            }
            else
            {
                needImmediateEnd = true;
                return false;
            }
            
            IsEnd = false;
            needImmediateEnd = false;
            return true;
        }

        private void OnPerformEnd()
        {
            End();
        }
        
        /// <summary>
        /// Stop does nothing, so End comes only from the hit unit's turn callback.
        /// </summary>
        public override void Stop(bool bClear)
        {
        }
    }
}
