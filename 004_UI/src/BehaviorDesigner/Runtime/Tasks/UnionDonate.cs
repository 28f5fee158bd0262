/*
 * Behavior-tree action that opens the alliance warehouse and runs a guide step on its donate
 * button. OnStart sets Running and starts PerformAsync, and OnUpdate reports mStatus. The task
 * fails if the union function is locked or if the player has no union; the no-union case also
 * shows an error tip. Otherwise the final status follows the guide result.
 */
using System.Threading;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Const;
using Logic;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Custom/Action")]
    [TaskDescription("公会捐献")]
    public class UnionDonate : Action
    {
        [SerializeField]
        private string donateBtnPath;
        
        private TaskStatus mStatus;
        
        public override void OnStart()
        {
            base.OnStart();
            mStatus = TaskStatus.Running;
            PerformAsync(G.GetCancellationTokenOnPlayerDestroyed()).Forget();
        }

        public override TaskStatus OnUpdate()
        {
            return mStatus;
        }

        private async UniTaskVoid PerformAsync(CancellationToken cancellationToken)
        {
            // 检查联盟功能是否开启
            if (!UIHelper.IsUnlock(FunctionType.Union, true))
            {
                mStatus = TaskStatus.Failure;
                return;
            }
            
            // 检查玩家是否拥有公会
            if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
            {
                mStatus = TaskStatus.Failure;
                UIHelper.PopErrCodeTips(ErrCode.ErrCodePlayerHasNotJoinedUnion);
                return;
            }
            
            // 打开联盟仓库
            var wndInst = WndMgr.Get<UIAllianceWarehouse>();
            // Shows the warehouse only when it is missing or inactive, and then waits one frame so
            // the guide runs after the frame that showed it.
            if (wndInst == null || !wndInst.IsActive)
            {
                WndMgr.Show<UIAllianceWarehouse>(new UIAllianceWarehouseData());
                await UniTask.NextFrame(cancellationToken);
            }
            
            // 点击捐献按钮
            var act = new Guide.CustomGuideActionCfg();
            var tgt = new Guide.CustomerGuideTargetCfg()
            {
                ownerName = "UIAllianceWarehouse",
                targetPath = donateBtnPath,
            };
            // The guide's result decides between Success and Failure; cancellation through the
            // player-lifetime token can end the wait early.
            var result = await UIHelper.GuideAsync(act, tgt, cancellationToken);
            
            mStatus = result ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
