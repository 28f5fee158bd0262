/*
 * Action that opens the command room and writes the UI path of one intelligence task into
 * overrideTaskPath for a later guide node. It fails when the player's meta, the task config or the
 * player's task data is missing.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UI;
using GameCommon.Cfg;
using Logic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("引导情报任务")]
    [TaskCategory("Custom/Action")]
    public class GuideIntelligenceTask : Action
    {
        [SerializeField]
        private SharedInt taskCfgID;

        [SerializeField]
        private string taskRootPath;

        [SerializeField]
        private SharedString overrideTaskPath;

        public override TaskStatus OnUpdate()
        {
            var intelligenceMeta = G.Player?.GetMeta<IntelligenceMeta>();
            if (intelligenceMeta == null)
            {
                return TaskStatus.Failure;
            }
            // The window is shown before the config and data checks, so it opens even when the
            // task then fails.
            WndMgr.Show<UICommandRoom>();
            var intelligenceTaskCfg = CIntelligenceTask.I(taskCfgID.Value);
            if (intelligenceTaskCfg == null)
            {
                return TaskStatus.Failure;
            }

            intelligenceMeta.GetTaskDataByCfgID(taskCfgID.Value, out var taskData);
            if (taskData == null)
            {
                return TaskStatus.Failure;
            }
            // The path is the root plus "task{cfgID}_{Type}". For example, root "Root/Tasks" with
            // ID 12 and type 3 gives "Root/Tasks/task12_3".
            overrideTaskPath.Value = $"{taskRootPath}/task{taskData.cfgID}_{intelligenceTaskCfg.Type}";
            return TaskStatus.Success;
        }
    }
}
