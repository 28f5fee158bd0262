/*
 * Registers a map unit's footprint with the map while it is in the scene. The footprint has two
 * parts: an occupant entry in LocationSystem sized by the occupy radius, and, for non-static
 * units, a dynamic path obstacle announced through a SceneObstacleAdded event and sized by the
 * collide radius. CheckAddObstacle and CheckRemoveObstacle work as a pair, and each refresh
 * (moving, type change, range override) removes before it re-adds, so an old entry is not left
 * behind. Radii come from the unit config unless SetDynamicRangeRadius supplied an override, and
 * PauseObstacle withholds the footprint until it is cleared.
 */
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using System.Collections.Generic;
using UnityEngine;

namespace Map
{
    /// <summary>
    /// 对象占据
    /// </summary>
    [Name("ObstacleComp")]
    public sealed class ObstacleComp : UnitComp, IObstacleComp
    {
        private Vector3 mOldPos;
        /// <summary>
        /// Counter shared by every instance; each new obstacle takes the next value, so ids start
        /// at 1 and 0 means no obstacle.
        /// </summary>
        private static uint sObstacleId;
        private uint mObstacleId;       //使用动态空间监听的障碍ID
        /// <summary>
        /// Nonzero id returned by AddOccupant while registered; 0 means nothing to remove.
        /// </summary>
        private int mOccupantId;        //该对象是否占据了一个Occupant
        /// <summary>
        /// Set between EnterScene and ExitScene; unpausing and range changes re-add only while it
        /// is true.
        /// </summary>
        private bool mEnterScene;
        /// <summary>
        /// 暂停生成动态寻路障碍，主要用于驱赶流程
        /// </summary>
        private bool mPauseObstacle;

        /// <summary>
        /// 暂停生成动态寻路障碍，主要用于驱赶流程
        /// </summary>
        public bool PauseObstacle
        {
            get { return mPauseObstacle; }
            set
            {
                if (mPauseObstacle != value)
                {
                    mPauseObstacle = value;
                    // Pausing removes at once; unpausing re-adds only if already in the scene,
                    // otherwise EnterScene adds later.
                    if (value)
                        CheckRemoveObstacle();
                    else if (mEnterScene)
                        CheckAddObstacle();
                }
            }
        }

        public override void EnterScene()
        {
            base.EnterScene();
            if (!PauseObstacle)
                CheckAddObstacle();

            mEnterScene = true;
            // Baseline for the movement threshold in OnPositionChanged.
            mOldPos = Master.Position;
        }

        public override void ExitScene()
        {
            base.ExitScene();
            // The override is dropped on exit, so a later EnterScene uses config radii unless
            // SetDynamicRangeRadius is called again.
            mDynamicRange = null;
            CheckRemoveObstacle();
            mOldPos = Vector3.zero;
            mEnterScene = false;
        }

        /// <summary>
        /// When set, element 0 is the collide radius and element 1 the occupy radius, so it needs
        /// at least two entries.
        /// </summary>
        private IReadOnlyList<int> mDynamicRange = null;

        public void SetDynamicRangeRadius(IReadOnlyList<int> range)
        {
            mDynamicRange = range;

            // Removal runs even when paused or out of scene, so the old footprint does not outlive
            // a range change.
            CheckRemoveObstacle();
            if (mPauseObstacle || !mEnterScene)
                return;
            CheckAddObstacle();
        }

        /// <summary>
        /// 如果满足占据需求则生成到地图系统中成为占据物，
        /// 如果生成动态寻路障碍则生成到地图系统中成为阻挡物
        /// </summary>
        private void CheckAddObstacle()
        {
            var config = Master.UnitConfig;
            int occupyRadius = config.OccupyRadius;
            int collideRadius = config.CollideRadius;
            if (mDynamicRange != null)
            {
                var rangeInfo = mDynamicRange;
                collideRadius = rangeInfo[0];
                occupyRadius = rangeInfo[1];
            }
            if (occupyRadius > 0)
            {
                // Only a positive occupy radius registers an occupant; otherwise mOccupantId keeps
                // 0 from the preceding removal.
                mOccupantId = GetSystem<LocationSystem>().AddOccupant(Master.ID, Master.Position, occupyRadius,
                    Master.UnitType, Master.TypeID);
            }

            // Static units get at most an occupant, never a dynamic path obstacle.
            if (!Master.IsStaticUnit && collideRadius > 0)
            {
                mObstacleId = ++sObstacleId;
                EventMgr.I.FireEvent(TEventType.SceneObstacleAdded, Master, collideRadius, false);
            }
        }

        /// <summary>
        /// 清除掉加入到地图系统中的占据
        /// </summary>
        private void CheckRemoveObstacle()
        {
            if (mOccupantId > 0)
            {
                GetSystem<LocationSystem>().RemoveOccupant(mOccupantId);
                mOccupantId = 0;
            }

            // The removed event fires only after an add, so add and remove events stay paired.
            if (mObstacleId > 0)
            {
                mObstacleId = 0;
                EventMgr.I.FireEvent(TEventType.SceneObstacleRemoved, Master);
            }
        }

        /// <summary>
        /// 当编辑器中改变类型id，撤销原占据，添加新的占据物
        /// </summary>
        public void OnTypeIdChanged()
        {
            if (!PauseObstacle)
            {
                CheckRemoveObstacle();
                CheckAddObstacle();
            }
        }

        public void OnPositionChanged()
        {
            if (!mEnterScene)
                return;
            var newPos = Master.Position;
            // Moves with squared distance under 0.01 (about 0.1 units) are ignored, e.g. a shift
            // of (0.05, 0, 0.05) gives 0.005; mOldPos is kept too, so small steps add up until
            // they cross the threshold.
            if ((newPos - mOldPos).sqrMagnitude < 0.01f)
                return;
            if (!PauseObstacle)
            {
                CheckRemoveObstacle();
                CheckAddObstacle();
            }
            // Updated even while paused, so the baseline follows the unit.
            mOldPos = newPos;
        }

        public int OccupantID => mOccupantId;

        public uint ObstacleID => mObstacleId;
    }
}
