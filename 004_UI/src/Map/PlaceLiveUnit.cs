/*
 * A placement preview for a unit that already exists on the map. It is built from that unit's
 * config, display prefab, rotation and scale, so the preview matches the unit.
 */
using System.Collections.Generic;
using GameCommon;
using Logic;
using UnityEngine;

namespace Map
{
    /// <summary>
    /// 激活存活中的城市、旗舰，它们虽然还存在，但因为
    /// 变大变小，或者动画表现，此时LocationSystem中查
    /// 询到的坐标信息还是旧的，因此此对象定义个虚拟的
    /// 占位，该占位信息始终获取自最新的存活对象。
    /// </summary>
    public class PlaceLiveUnit : PlaceUnit
    {
        private Unit mUnit;
        private long mResampleTimer;

        /// <summary>
        /// IgnoreUnitIDs is set to just the unit's own ID. mUnit keeps the unit until Destroy
        /// clears it.
        /// </summary>
        public void Create(Vector3 pos, Unit unit, int dragRange = 0, Vector3 teleportCenter = default)
        {
            mUnit = unit;
            IgnoreUnitIDs = new List<long>{unit.ID};
            var prefab = unit.GetComponent<DisplayComp>().GetDkPrefab();
            Create(unit.UnitConfig, prefab, pos, unit.Rotation, unit.Scale, dragRange, teleportCenter);
        }

        public override void Destroy()
        {
            base.Destroy();
            mUnit = null;
        }

        // 不需要忽略占位，因为在OccupantsDisplayManager
        // 中实现占位Hole由有变无
        public override void GetIgnoreOccupantIDs(HashSet<int> ids)
        {
        }
    }
}
