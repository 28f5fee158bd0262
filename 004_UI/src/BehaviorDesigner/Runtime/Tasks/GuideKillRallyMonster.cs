/*
 * Guides the player from the world map to the explore button on UIMain and reports the outcome as
 * the node status. OnStart sets Running and launches PerformAsync. OnUpdate returns mTaskStatus,
 * which PerformAsync sets to Failure when the map switch fails, or to Success or Failure from the
 * guide result.
 */
using System;
using System.Threading;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using Logic;
using UI;
using UnityEngine;
using Guide = BehaviorDesigner.Runtime.Tasks.Guide;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("引导击杀集结怪")]
    [TaskCategory("Custom/Action")]
    public class GuideKillRallyMonster : Action
    {
        [SerializeField]
        [Tooltip("探索按钮路径")]
        private string exploreBtnPath;

        private TaskStatus mTaskStatus;

        public override void OnStart()
        {
            // Set before PerformAsync starts, so a result written synchronously inside it is not
            // overwritten.
            mTaskStatus = TaskStatus.Running;
            PerformAsync(G.GetCancellationTokenOnPlayerDestroyed()).Forget();
        }

        public override TaskStatus OnUpdate()
        {
            return mTaskStatus;
        }

        private async UniTask PerformAsync(CancellationToken cancellationToken)
        {
            if (!await UIHelper.GoToWorldMapAsync(cancellationToken))
            {
                mTaskStatus = TaskStatus.Failure;
                return;
            }

            // The guide target lives on UIMain, so the UI is brought back to it before pointing.
            UIHelper.BackToShowUIMain();
            var defaultGuideActionCfg = new Guide.CustomGuideActionCfg();
            var defaultGuideTargetCfg = new Guide.CustomerGuideTargetCfg()
            {
                ownerName = "UIMain",
                targetPath = exploreBtnPath,
            };
            var result = await UIHelper.GuideAsync(defaultGuideActionCfg, defaultGuideTargetCfg, cancellationToken);
            // A false guide result maps to Failure.
            mTaskStatus = result ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
