/*
 * Fills a troop's display fields (state, timing, position, target, rally flag and scene) from one
 * of two sources. A troop with no soulData takes live values from the TroopComp on its unit in the
 * map scene. A troop with soulData takes state and timing from that data, and target and rally
 * flag from the player's troop record. For Station, RallyReady and Assisance the position becomes
 * the target or state position. When showAllTime is set and the target's unitType is 10, the
 * timing is replaced by TroopUnitHelper.GetGatherEndTime.
 */
using alteria;
using Framework;
using UnityEngine;
using Logic;
using Map;

namespace UI
{
    /// <summary>
    /// 部队ui显示数据
    /// </summary>
    public class TroopUIShowData
    {
        public long stateEndTime;
        public long stateDuration;
        public TroopState troopState;
        public Vector3? position;
        public bool IsRallyTroop;
        public TargetInfoData targetInfo;
        public long sceneID;

        /// <summary>
        /// 生成部队显示数据
        /// </summary>
        /// <param name="mSceneHandle"></param>
        /// <param name="troopID"></param>
        public void GenerateTroopShowData(MapSceneHandle mSceneHandle, long troopID, bool showAllTime = false)
        {
            var troopInfo = G.Player?.GetMeta<TroopMeta>().TryGetTroop(troopID);
            var unitSystem = mSceneHandle.Scene?.GetSystem<UnitSystem>();

            // 这里需要处理迎击中的部队ui，因为部队在战斗的发生时候本地的soulData，还是初始的，需要本地去计算
            this.position = null;
            if (troopInfo == null)
            {
                return;
            }

            // 先处理下没有任何唤醒的，直接走troopInfo里面的
            if (troopInfo.soulData == null)
            {
                // With no scene or UnitSystem this gives no unit and no TroopComp, and the method
                // falls through to the return below.
                var unit = unitSystem?.GetUnit(troopID);
                var troopComp = unit?.GetComponent<TroopComp>();

                // 老数据使用最新数据设置
                if (troopComp != null)
                {
                    this.stateDuration = troopComp.StateDuration;
                    this.stateEndTime = troopComp.StateEndTime;
                    this.troopState = troopComp.TroopState;
                    this.position = unit.Position;
                    this.IsRallyTroop = troopComp.IsRallyTroop;
                    this.targetInfo = troopComp.TroopInfo.Target;
                    this.sceneID = unit.SceneID;
                    // States outside these three keep the unit's own position set above.
                    switch (troopComp.TroopState)
                    {
                        case TroopState.Station:
                        case TroopState.RallyReady:
                        case TroopState.Assisance:
                        {
                            // unitSystem is non-null here because troopComp came from it; a target
                            // with no position falls back to the target unit's position, or
                            // Vector3.zero if that unit is not found, and returns at once.
                            if (troopComp.TargetInfo.targetPos == null)
                            {
                                var unitTarget = unitSystem.GetUnit(troopComp.TargetInfo.unitID);
                                this.position = unitTarget?.Position ?? Vector3.zero;
                                return;
                            }

                            // Otherwise the position comes from the troop info's target position.
                            this.position = troopComp.TroopInfo.TargetPos;
                            break;
                        }

                    }
                    return;
                }
            }
            

            // 数据不存在 走旧 还是新的唤醒
            if (troopInfo.soulData == null)
            {
                // Reached when soulData is null and the scene has no TroopComp for the troop; only
                // position has been changed, to null.
                return;
            }
            // 拿soul数据
            var soulData = troopInfo.soulData;
            var endTime = soulData.stateEndTime;
            this.stateDuration = soulData.stateDuration;
            this.stateEndTime = endTime;
            this.troopState = soulData.troopState;
            this.sceneID = soulData.sceneID;
            switch (soulData.troopState)
            {
                case TroopState.Station:
                case TroopState.RallyReady:
                case TroopState.Assisance:
                {
                    // A missing statePos gives Vector3.zero; on this path every other state leaves
                    // position null.
                    this.position = soulData.statePos?.Pos3 ?? Vector3.zero;
                    break;
                }
            }

            // 拿原始部队的数据
            this.targetInfo = troopInfo.target;
            this.IsRallyTroop = troopInfo.isRallyTroop;
            // Leaves early unless showAllTime is set and the target's unitType is 10.
            if (!showAllTime || troopInfo.target.unitType != 10) return;
            //CDData 时间显示修改，新部队采集状态还没结束，奖励已经发进背包导致计算出错
            TroopUnitHelper.GetGatherEndTime(troopInfo, out var curDuration ,out var curEndTime);
            stateDuration = curDuration;
            stateEndTime = curEndTime;
        }
    }
}
