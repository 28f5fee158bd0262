/*
 * A behavior-tree action that brings the player into the expedition map and finishes once the main
 * UI shows that map. OnStart marks the task Running and launches PerformAsync without awaiting it.
 * OnUpdate only reports the mTaskStatus that the async routine later sets to Success or Failure.
 * The routine is tied to a token that is cancelled when the player is destroyed.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using Logic;
    using UI;
    using System.Threading;
	using Cysharp.Threading.Tasks;
    
    [TaskDescription("进入远征")]
    [TaskCategory("Custom/Action")]
    public class EnterExpedition : Action
    {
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
            // The routine asks to enter only when the expedition plugin is absent; if the plugin
            // is already present, it goes straight to waiting.
            if (!GameApp.I.GetModule<GameStateModule>().HasPlugin<GameState.Expedition>())
            {
                var expdMeta = G.Player.GetMeta<ExpdMeta>();
                var check = expdMeta.TryEnterExpdMap();
                if (!UIHelper.CheckErrorCode(check))
                {
                    mTaskStatus = TaskStatus.Failure;
                    return;
                }
            }
            
            // No await separates the entry request from the first check below, so the plugin must
            // be present right after TryEnterExpdMap returns, or the task fails on the first pass.
            while (true)
            {
                if (!GameApp.I.GetModule<GameStateModule>().HasPlugin<GameState.Expedition>())
                {
                    mTaskStatus = TaskStatus.Failure;
                    return;
                }
                    
                // 检查是否已进入远征地图
                var mainUI = WndMgr.Get<UIMain>();
                if (mainUI != null && mainUI.Status == UIMainStatus.ExpdMap)
                {
                    UIHelper.BackToShowUIMain();
                    mTaskStatus = TaskStatus.Success;
                    return;
                }
                    
                // The loop polls once per frame until the plugin disappears or UIMain reports the
                // ExpdMap status.
                await UniTask.NextFrame(cancellationToken);
            }
        }
    }
}
