/*
 * Holds the cross-server target data of a map building and keeps it in step with server notices.
 * InitFromData and GetUnitInfo move the record between this component and a unit info.
 * GetCrossInfo hands out a fresh object carrying the server and activity ids. UpdateCrossInfo,
 * which the notice handler calls, clears the record on null or stores a new copy when the cross
 * server changes.
 */
using alteria;
using GameCommon;

namespace Map
{
    /// <summary> 跨服目标建筑模块. </summary>
    public sealed class CrossComp : UnitComp
    {
        private const int DELAY_DESTROY_INTERVAL = 10 * 1000;
        private CrossUnitInfo mCrossInfo;
        
        #region 隐私
        /// <summary> 获取跨服目标信息. </summary>
        public CrossUnitInfo GetCrossInfo()
        {
            // A new object is returned, so callers cannot change the stored record through it.
            // Null means the unit has no cross-server target.
            if (this.mCrossInfo == null)
                return null;
            else
            {
                return new CrossUnitInfo()
                {
                    crossServerID = this.mCrossInfo.crossServerID,
                    crossActivityID = this.mCrossInfo.crossActivityID
                };
            }
        }

        #endregion

        #region 接口实现

        /// <summary> 生命周期. </summary>
        public override void InitFromData(UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            this.mCrossInfo = unitInfo.crossInfo;
        }

        public override void Destroy()
        {
            base.Destroy();
        }
        
        /// <summary> 接口实现. </summary>
        public override void GetUnitInfo(UnitInfo unitInfo, bool isPersistent = false)
        {
            // Unlike GetCrossInfo, this passes on the stored object itself.
            unitInfo.crossInfo = this.mCrossInfo;
        }

        /// <summary> 更新信息 </summary>
        public void UpdateCrossInfo(CrossUnitInfo crossInfo)
        {
            // Null clears the record. A record with the same server id is ignored, even if its
            // activity id differs. Any other record replaces the stored one with a new copy of
            // both ids.
            if (crossInfo == null)
            {
                if (mCrossInfo == null)
                {
                    return;
                }

                mCrossInfo = null;

                return;
            }

            if (crossInfo.crossServerID == mCrossInfo?.crossServerID)
            {
                return;
            }

            mCrossInfo = new CrossUnitInfo()
            {
                crossServerID = crossInfo.crossServerID,
                crossActivityID = crossInfo.crossActivityID
            };
        }
        #endregion

        #region std
        [MsgHandler(MsgScopeType.Local)]
        private void OnUpdateUnitCrossInfoNtf(UpdateUnitCrossInfoNtf ntf)
        {
            UpdateCrossInfo(ntf.crossInfo);
        }

        #endregion
    }
}
