/*
 * Behavior-tree action that opens a window by ID and switches it to a tab. OnStart sets Running
 * and starts PerformAsync, and OnUpdate reports that method's outcome. An unknown panel ID fails
 * at once. For the expedition transport window it opens the first activity of type 32 instead of
 * the window itself; for every other type it shows the window directly. Both paths then await the
 * tab switch on the resolved type.
 */
using System.Threading;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using GameCommon.Pool;
using Logic;
using TGS;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Custom/Action")]
    [TaskDescription("打开面板Tab")]
    public class OpenPanelTab : Action
    {
        [SerializeField] private SharedInt panelID;
        [SerializeField] private SharedInt tabIndex;

        private TaskStatus mTaskStatus;

        public override void OnStart()
        {
            mTaskStatus = TaskStatus.Running;

            PerformAsync(G.GetCancellationTokenOnPlayerDestroyed()).Forget();
        }

        public override TaskStatus OnUpdate()
        {
            return mTaskStatus;
        }

        private async UniTaskVoid PerformAsync(CancellationToken cancellationToken)
        {
            // Resolves the window type registered for this ID; null means no window has that ID.
            var type = WndMgr.GetTypeByID(panelID.Value);
            if (type == null)
            {
                mTaskStatus = TaskStatus.Failure;
                return;
            }

            // 由于存在特殊活动需要打开探险的情况,所以从这里做了处理,实际上是打开了输送的活动,探险活动也交列表中展示了
            if (type == typeof(UIExpdTransport))
            {
                var am = G.Player.GetMeta<ActivityMeta>();
                using (ListPool<long>.Get(out var actIds))
                {
                    // Takes the first matching activity; if none exist, nothing is opened here,
                    // but the tab switch below still runs.
                    actIds.AddRange(am.GetActivityIdsByType(32));
                    if (actIds.Count > 0)
                    {
                        UIHelper.OpenActivityPanel(actIds[0]);
                    }
                }
            }
            else
            {
                WndMgr.Show(type);
            }

            // 指定打开的Tab
            var result = await UIHelper.SwitchUITabAsync(type, tabIndex.Value, cancellationToken);

            // The final status follows only the tab switch result.
            mTaskStatus = result ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
