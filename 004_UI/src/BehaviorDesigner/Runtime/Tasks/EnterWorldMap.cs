/*
 * A behavior-tree action that gets the player into state 1001, either by requesting the transition
 * or by waiting for one that is already under way. OnStart creates a cancellation source that
 * fires after timeout seconds and launches EnterAsync without awaiting it. OnUpdate reports
 * mStatus. OnEnd cancels and releases the source, so a wait that is still running stops.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using System.Threading;
    using Cysharp.Threading.Tasks;
    using Logic;
    using GARBEZO;
    using UnityEngine;

    [TaskDescription("进入大地图")]
    [TaskCategory("Custom/Action")]
    public class EnterWorldMap : Action
    {
        [SerializeField]
        [Tooltip("超时时间，单位秒")]
        private int timeout = 10; 
        
        [SerializeField] 
        private bool passPosition = false;

        [SerializeField]
        private SharedVector3 position;

        /// <summary>
        /// If this variable is unset (IsNone), unit ID 0 is sent instead of its value.
        /// </summary>
        [SerializeField]
        private SharedLong unitID;

        private TaskStatus mStatus;
        private CancellationTokenSource mCts;

        public override void OnStart()
        {
            try
            {
                mStatus = TaskStatus.Running;
                mCts = new CancellationTokenSource();
                mCts.CancelAfterSlim(System.TimeSpan.FromSeconds(timeout));
                EnterAsync(mCts.Token).Forget();
            }
            catch (System.OperationCanceledException e)
            {
                D.I?.Error("EnterWorldMap canceled", e);
                mStatus = TaskStatus.Failure; // 明确设置失败
            }
            catch (System.Exception e)
            {
                D.I?.Error("EnterWorldMap exception", e);
                mStatus = TaskStatus.Failure;
            }
        }

        public override TaskStatus OnUpdate()
        {
            return mStatus;
        }
        
        public override void OnEnd()
        {
            mCts?.Cancel();
            mCts?.Dispose();
            mCts = null;
        }

        private async UniTaskVoid EnterAsync(CancellationToken token)
        {
            // If the current or pending state ID is not 1001, a transition is requested. This call
            // is not given the token, so the timeout does not bound it; only the wait loop below
            // uses the token.
            if (GameApp.I.GetModule<GameStateModule>().AlreadyOrWillEnterStateID() != 1001)
            {
                var posBV = passPosition ? new Vector3?(position.Value) : null;
                var sceneID = G.Player.GetMeta<SceneMeta>().GetSceneID();
                var ret = await GameApp.I.GetModule<GameStateModule>()
                    .EnterWorldMap(sceneID, posBV, unitID.IsNone ? 0 : (long)unitID.Value);
                mStatus = ret ? TaskStatus.Success : TaskStatus.Failure;
            }
            else
            {
                // Here 1001 is already current or pending, so the task only waits, checking
                // IsEnteredState(1001) once per frame. A timeout or OnEnd cancels the wait, which
                // ends in OperationCanceledException and becomes Failure.
                try
                {
                    while (true)
                    {
                        if (GameApp.I.GetModule<GameStateModule>().IsEnteredState(1001))
                        {
                            mStatus = TaskStatus.Success;
                            break;
                        }
                        await UniTask.NextFrame(token);
                    }
                }
                catch (System.OperationCanceledException)
                {
                    mStatus = TaskStatus.Failure;
                }
            }
        }
    }
}
