/*
 * Action that starts the shared furniture-function guide for the furniture ID stored under key
 * 1049 in CFurnitureDecorate.FunctionFurnitureMap, passing the two inspector button paths.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using Logic;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("引导钓鱼")]
    [TaskCategory("Custom/Action")]
    public class GuideFish : Action
    {
        [SerializeField]
        [Tooltip("功能界面入口按钮路径")]
        private string menuBtnPath;

        [SerializeField]
        [Tooltip("钓鱼按钮路径")]
        private string fishBtnPath;

        public override void OnStart() {
            var fishingFurnitureCfgID = CFurnitureDecorate.Instance.FunctionFurnitureMap[1049];
            // Fire-and-forget: this node does not wait for the guide to finish.
            Guide.GuideOpenFurnitureFunctionAsync(fishingFurnitureCfgID, menuBtnPath, fishBtnPath, G.GetCancellationTokenOnPlayerDestroyed()).Forget();
        }
    }
}
