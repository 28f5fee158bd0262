/*
 * Behavior-tree action that shows the alliance tech window only when the player exists and belongs
 * to a union. Otherwise it fails without showing any message.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Logic;
using UI;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Custom/Action")]
    [TaskDescription("联盟科技捐献")]
    public class ShowUnionTechUI : Action
    {
        public override TaskStatus OnUpdate()
        {
            var unionMeta = G.Player?.GetMeta<UnionMeta>();
            if (unionMeta == null)
            {
                return TaskStatus.Failure;
            }

            if (!unionMeta.HaveUnion)
            {
                return TaskStatus.Failure;
            }

            WndMgr.Show<UIAllianceTech>();
            return TaskStatus.Success;
        }
    }
}
