/*
 * Spawns an effect, named by a display key, on one unit's EffectRoot mount point and ends
 * immediately without waiting for it.
 */
using System;
using Map;

namespace UI
{
    /// <summary>
    /// 战斗单位相关表现ACTION,注意： 只做展示，不涉及到逻辑处理，比如血条头顶飘字这些逻辑
    /// </summary>
    public class UnitPerformCreateEffect : UIReplayPerformBase
    {
        private readonly long unitId;
        private readonly IBattleField replayBattleFiled;
        private string effectDk;
        
        public UnitPerformCreateEffect(IBattleField replayBattle, long attack, string dk, Action end = null, int sort = 0) : base(end, sort)
        {
            replayBattleFiled = replayBattle;
            unitId = attack;
            effectDk = dk;
        }
        
        public override bool Start(out bool needImmediateEnd)
        {
            var unit = replayBattleFiled.GetUnit(unitId);
            // No unit means no effect, and Start reports failure.
            if (unit == null)
            {
                needImmediateEnd = true;
                return false;
            }
            
            // The effect is left to the display component; Stop does nothing to remove it.
            unit.GetComponent<DisplayComp>().CreateMountPointEffect(effectDk, "EffectRoot");
            needImmediateEnd = true;
            return true;
        }

        public override void Stop(bool bClear)
        {
        }
    }
}
