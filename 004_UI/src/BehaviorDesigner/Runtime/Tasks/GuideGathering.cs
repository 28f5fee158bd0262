/*
 * Guides the player to a gathering target on the world map. It switches to the world map, points
 * at the explore button on UIMain, waits, scrolls the explore window to the resource's group, then
 * points at the unit inside that group. OnStart launches PerformAsync without awaiting it. The
 * flow stops silently at the first failed step, and the node status is not tied to it.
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
    [TaskDescription("引导采集")]
    [TaskCategory("Custom/Action")]
    public class GuideGathering : Action
    {
        [SerializeField]
        [Tooltip("探索资源配置ID")]
        private SharedInt gatheringCfgID;

        [SerializeField]
        [Tooltip("探索按钮路径")]
        private string exploreBtnPath;

        [SerializeField]
        [Tooltip("集结怪按路径")]
        private string gatherUnitPath;

        [SerializeField]
        [Tooltip("定位探险组等待时间")]
        private float locateWaitTime = 0.5f;

        public override void OnStart()
        {
            PerformAsync(G.GetCancellationTokenOnPlayerDestroyed()).Forget();
        }

        private async UniTask PerformAsync(CancellationToken cancellationToken)
        {
            // An unknown config ID ends the flow before any scene change.
            var gatheringCfg = CGathering.I(gatheringCfgID.Value);
            if (gatheringCfg == null)
            {
                return;
            }

            if (!await UIHelper.GoToWorldMapAsync(cancellationToken))
            {
                return;
            }

            UIHelper.BackToShowUIMain();
            // The same two config objects are reused for both guide steps. Only the owner and path
            // change between them.
            var defaultGuideActionCfg = new Guide.CustomGuideActionCfg();
            var defaultGuideTargetCfg = new Guide.CustomerGuideTargetCfg()
            {
                ownerName = "UIMain",
                targetPath = exploreBtnPath,
            };
            if (!await UIHelper.GuideAsync(defaultGuideActionCfg, defaultGuideTargetCfg, cancellationToken))
            {
                return;
            }

            // locateWaitTime gives the explore window time to open before it is scrolled.
            // Cancelling the token during the delay ends the flow.
            await UniTask.Delay(TimeSpan.FromSeconds(locateWaitTime), cancellationToken: cancellationToken);
            var uiExplore = WndMgr.Get<UIExplore>();
            // LocateScrollView runs only when the window exists and is active. The second guide
            // step runs either way.
            if (uiExplore is { IsActive: true })
            {
                uiExplore.LocateScrollView(gatheringCfg.Group);
            }

            defaultGuideTargetCfg.ownerName = "UIExplore";
            // gatherUnitPath is a format string where {0} receives the group and both {1} and {2}
            // receive the gathering ID. For example, group 3 and ID 105 supply the arguments "3",
            // "105" and "105".
            defaultGuideTargetCfg.targetPath = string.Format(gatherUnitPath, gatheringCfg.Group.ToString(), gatheringCfg.ID.ToString(), gatheringCfg.ID.ToString());
            await UIHelper.GuideAsync(defaultGuideActionCfg, defaultGuideTargetCfg, cancellationToken);
        }
    }
}
