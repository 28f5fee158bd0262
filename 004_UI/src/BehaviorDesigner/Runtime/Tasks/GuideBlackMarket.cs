/*
 * Action that starts the shared furniture-function guide for the furniture ID stored under key
 * 1057 in CFurnitureDecorate.FunctionFurnitureMap, passing the two inspector button paths.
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
    [TaskDescription("引导黑市")]
    [TaskCategory("Custom/Action")]
    public class GuideBlackMarket : Action
    {
        [SerializeField]
        [Tooltip("功能界面入口按钮路径")]
        private string menuBtnPath;

        [SerializeField]
        [Tooltip("钓鱼按钮路径")]
        private string blackMarketBtnPath;

        public override void OnStart()
        {
            var blackMarketFurnitureCfgID = CFurnitureDecorate.Instance.FunctionFurnitureMap[1057];
            // The guide is fired with Forget, so OnStart returns before the player has followed
            // any step.
            Guide.GuideOpenFurnitureFunctionAsync(blackMarketFurnitureCfgID, menuBtnPath, blackMarketBtnPath, G.GetCancellationTokenOnPlayerDestroyed()).Forget();
        }
    }
}
