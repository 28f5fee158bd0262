/*
 * A behavior-tree action that sends the player home asynchronously. OnStart sets the status to
 * Running and fires PerformAsync without awaiting it, and OnUpdate returns whatever status that
 * routine has set. When GoToHomeAsync returns true, the routine also returns the UI to the main
 * screen before reporting Success.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using UI;
    using System.Threading;
    using Logic;
    using Cysharp.Threading.Tasks;

    [TaskDescription("EnterHome")]
    [TaskCategory("Custom/Action")]
    public class EnterHome : Action
    {
        private TaskStatus mTaskStatus;

        public override void OnStart()
        {
            mTaskStatus = TaskStatus.Running;
            PerformAsync(G.GetCancellationTokenOnPlayerDestroyed()).Forget();
        }

        private async UniTask PerformAsync(CancellationToken cancellationToken)
        {
            if (await UIHelper.GoToHomeAsync(cancellationToken))
            {
                UIHelper.BackToShowUIMain();
                mTaskStatus = TaskStatus.Success;
            }
            else
            {
                mTaskStatus = TaskStatus.Failure;
            }
        }

        public override TaskStatus OnUpdate()
        {
            return mTaskStatus;
        }
    }
}
