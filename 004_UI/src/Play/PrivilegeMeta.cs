/*
 * Player-side module for timed privileges keyed by group ID, backed by PrivilegeData through Data.
 * Server notifications reach UpdatePrivilegeInfo, which removes expired or null entries, stores
 * the end time of the rest, then fires PrivilegesStateChange with every group ID in the message.
 * CheckPrivilege tests the stored window against GameTime.Time.
 */
using System.Collections.Generic;
using System.Linq;
using DataModel;
using GameCommon;
using GameEvent;

namespace Play
{
    [Name("privilege")]
    public sealed class PrivilegeMeta : Logic.PlayerMetaBase<PrivilegeData>
    {
        public override void OnDestroy()
        {
            base.OnDestroy();
        }
        public bool CheckPrivilege(int groupId)
        {
            var info = Data.GetTimeInfo(groupId);
            var nowTime = GameTime.Time;
            // Both bounds are inclusive, so a privilege counts as active at exactly its start and
            // end times.
            return info is not null && info.startTime <= nowTime && nowTime <= info.endTime;
        }

        public long GetPrivilegeEndTime(int groupId)
        {
            // Zero means no stored time info for the group.
            return Data.GetTimeInfo(groupId)?.endTime ?? 0;
        }

        public void UpdatePrivilegeInfo(Dictionary<int, alteria.PrivilegeInfo> privilegeInfos)
        {
            var nowTime = GameTime.Time;
            foreach (var (groupId, info) in privilegeInfos)
            {
                if (info is null || info.endTime <= nowTime)
                {
                    //说明权限到期了
                    Data.RemovePrivilege(groupId);
                    continue;
                }

                Data.SetTime(groupId, info.endTime);
            }
            
            Event.FireEvent(TEventType.PrivilegesStateChange, privilegeInfos.Keys.ToList());
        }

        #region echo

        [MsgHandler(MsgScopeType.server)]
        void OnUpdatePrivilegeInfoNtf(alteria.UpdatePrivilegeInfoNtf ntf)
        {
            UpdatePrivilegeInfo(ntf.privilegeIds);
        }

        #endregion
    }
}
