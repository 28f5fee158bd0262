/*
 * Places a hero-player unit at the scene's HeroUpPoint, or beside the counter when that point is
 * missing. It then shows the unit's HUD and waits there until the UpHeroLeave event lets the state
 * exit. Both event subscriptions are owned by the state and removed together in OnExit, which also
 * hides the HUD. A furniture nav mesh rebuild repeats the placement.
 */
using GameCommon;
using Render.FSM;
using Render.Scene;
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace Render.AI
{
    /// <summary>
    /// 英雄玩家等待退场
    /// </summary>
    public class UpHeroWaitToLeaveCreator : StateCreatorBase
    {
        public override StateBase Create(string stateName)
        {
            return new UpHeroWaitToLeave(stateName, data);
        }

        [SerializeField] private Data data = new Data();
        [Serializable]
        private class Data
        {
            public UnitInteractData interactData = new UnitInteractData();
        }

        private class UpHeroWaitToLeave : ShopVisitorStateBase, IUnitSelectResponder
        {
            private GameObject mGoUpHeroPoint;

            public UpHeroWaitToLeave(string name, Data data) : base(name, data.interactData)
            {
            }

            public override void OnEnter()
            {
                base.OnEnter();

                Agent.GetSystem<EventSystem>()
                    .RegisterEvent<string, ICollection<string>>(GameEvent.TEventType.OnSceneNavMeshBuilt,
                        OnSceneNavMeshBuilt, this);
                Agent.GetSystem<EventSystem>().RegisterEvent(GameEvent.TEventType.UpHeroLeave, OnUpHeroLeave, this);

                #region 寻路点位
                // The point is looked up once per entry. If it isn't found, mGoUpHeroPoint stays
                // null and StandUpHero falls back to the counter.
                USceneObjectRegistry.FindChildGameObject(Agent.BelongScene.Name, "GuideNpc", "HeroUpPoint", out mGoUpHeroPoint);
                #endregion

                StandUpHero();
            }

            public override void OnExit()
            {
                base.OnExit();
                Agent.GetSystem<EventSystem>().UnregisterEvent(this);
                
                // The HUD is hidden on every exit, whatever caused it.
                Agent.GetComponent<UpHeroComp>()?.SetHUDVisible(false);
            }

            public void OnRespond(Unit unit)
            {
            }

            private void StandUpHero()
            {
                #region 寻路点位
                if (mGoUpHeroPoint != null)
                {
                    // Warps straight to the point's position and rotation instead of walking, then
                    // plays idle.
                    Agent.GetComponent<MovementComp>().WarpPositionAndRotation(mGoUpHeroPoint.transform.position, mGoUpHeroPoint.transform.rotation);
                    Agent.GetComponent<DisplayComp>().PlayIdle();

                    ShowHUD();
                }
                else
                {
                    // The HUD is shown only if a spot by the counter was found; otherwise the unit
                    // stays where it is without a HUD.
                    if (StandAroundFurniture(EasyBuildSystem.Features.BuildManager.GetCounter()))
                    {
                        ShowHUD();
                    }
                }
                #endregion
            }

            private void OnSceneNavMeshBuilt(string sceneName, ICollection<string> reasons)
            {
                if (reasons.Contains("BuildNavMeshReasonFurniture"))
                {
                    // Placement runs again even when the unit was warped to the fixed point, which
                    // puts it back there.
                    StandUpHero();
                }
            }
            
            private void OnUpHeroLeave()
            {
                // CanExit is set before UpHeroComp.UpHeroLeave runs. Both null-conditional calls
                // on UpHeroComp do nothing when the component is missing.
                CanExit = true;
                Agent.GetComponent<UpHeroComp>()?.UpHeroLeave();
            }

            private void ShowHUD()
            {
                Agent.GetComponent<UpHeroComp>()?.SetHUDVisible(true);
            }
        }
    }
}
