/*
 * Moves to the world map, returns to UIMain and points at the button at btnPath. OnStart launches
 * this without waiting, and the flow runs under the player-lifetime cancellation token.
 */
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
    [TaskDescription("引导情报")]
    [TaskCategory("Custom/Action")]
    public class GuideIntelligence : Action
    {
        [SerializeField]
        [Tooltip("情报按路径")]
        private string btnPath;

        public override void OnStart()
        {
            PerformAsync(G.GetCancellationTokenOnPlayerDestroyed()).Forget();
        }

        private async UniTask PerformAsync(CancellationToken cancellationToken)
        {
            // If the map switch reports false, no guide is shown.
            if (!await UIHelper.GoToWorldMapAsync(cancellationToken))
            {
                return;
            }

            UIHelper.BackToShowUIMain();
            var defaultGuideActionCfg = new Guide.CustomGuideActionCfg();
            var defaultGuideTargetCfg = new Guide.CustomerGuideTargetCfg()
            {
                ownerName = "UIMain",
                targetPath = btnPath,
            };
            // The guide result is discarded, so this node's status does not depend on it.
            await UIHelper.GuideAsync(defaultGuideActionCfg, defaultGuideTargetCfg, cancellationToken);
        }
    }
}
