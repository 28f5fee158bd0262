/*
 * Shared guide that leads the player to a furniture-backed function and is called by the fishing
 * and black-market tasks. When the game state module reports state 1001 as current or upcoming,
 * the player is guided to the menu button on the top resource panel and then to the function
 * button. Otherwise the player is first sent home and build mode is exited. If the player's
 * furniture for that config is missing or not shown, the same menu route is used. Otherwise the
 * guide points at the furniture in the home and then at its HUD bubble.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using EasyBuildSystem.Features;
using GameCommon.Cfg;
using Logic;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public partial class Guide
    {
        /// <summary>
        /// Returns UniTaskVoid so callers can Forget it. Nothing reports completion back to the
        /// calling node.
        /// </summary>
        public static async UniTaskVoid GuideOpenFurnitureFunctionAsync(int furnitureCfgID, string menuBtnPath, string functionBtnPath, CancellationToken cancellationToken) 
        {
            if (GameApp.I.GetModule<GameStateModule>().IsAlreadyOrWillEnterState(1001)) 
            {
                await GuideClickFunctionButtonAsync(menuBtnPath, functionBtnPath, cancellationToken);
            }
            else 
            {
                if (!await UIHelper.GoToHomeAsync(cancellationToken)) 
                {
                    return;
                }
                // Runs after arriving home and before the furniture lookup, so the following guide
                // is shown outside build mode.
                BuildManager.ExitModel();
                var inHomeFunctionFurniture = G.Player.GetMeta<FurnitureMeta>().GetFurniture(furnitureCfgID);
                // Furniture that is absent or has show set to false falls back to the menu-button
                // route.
                if (inHomeFunctionFurniture == null || !inHomeFunctionFurniture.show)
                {
                    await GuideClickFunctionButtonAsync(menuBtnPath, functionBtnPath, cancellationToken);
                }
                else 
                {
                    await GuideClickFunctionFurnitureBubbleAsync(furnitureCfgID, cancellationToken);
                }
            }
        }

        private static async UniTask GuideClickFunctionButtonAsync(string menuBtnPath, string functionBtnPath, CancellationToken cancellationToken) 
        { 
            UIHelper.BackToShowUIMain();
            var defaultGuideActionCfg = new CustomGuideActionCfg();
            // The first step points at menuBtnPath on UITopResourcePanel with the arrow at the
            // bottom. The same objects are then changed for the second step.
            var defaultGuideTargetCfg = new CustomerGuideTargetCfg()
            {
                ownerName = "UITopResourcePanel",
                targetPath = menuBtnPath,
                arrowDir = GuideArrowDir.Bottom,
            };
            // A failed first step stops the sequence, so the function button is never pointed at.
            if (!await UIHelper.GuideAsync(defaultGuideActionCfg, defaultGuideTargetCfg, cancellationToken)) 
            { 
                return;
            }
            defaultGuideTargetCfg.ownerName = "UIMainFunctionPanel";
            defaultGuideTargetCfg.targetPath = functionBtnPath;
            defaultGuideTargetCfg.arrowDir = GuideArrowDir.Top;
            await UIHelper.GuideAsync(defaultGuideActionCfg, defaultGuideTargetCfg, cancellationToken);
        }

        private static async UniTask GuideClickFunctionFurnitureBubbleAsync(int functionCfgID, CancellationToken cancellationToken) 
        {
            UIHelper.BackToShowUIMain();

            var defaultGuideActionCfg = new CustomGuideActionCfg();
            // The target name embeds the furniture ID. For example, ID 2001 gives
            // "Furniture|2001_1".
            var defaultGuideTargetCfg = new CustomerGuideTargetCfg()
            {
                objectType = 2,
                ownerName = "Home",
                targetPath = string.Format("Furniture|{0}_1", functionCfgID),
                arrowDir = GuideArrowDir.Top,
            };
            if (!await UIHelper.GuideAsync(defaultGuideActionCfg, defaultGuideTargetCfg, cancellationToken)) 
            {
                return;
            }
            defaultGuideTargetCfg.ownerName = "UIHUDMapWorldWidgets";
            // The second step points at the bubble under that furniture's HUD template. For
            // example, ID 2001 gives
            // "Templates/Furniture_2001/UIHUDFunctionFurniture/Root/Bubble".
            defaultGuideTargetCfg.targetPath = string.Format("Templates/Furniture_{0}/UIHUDFunctionFurniture/Root/Bubble", functionCfgID);
            await UIHelper.GuideAsync(defaultGuideActionCfg, defaultGuideTargetCfg, cancellationToken);
        }
    }
}
