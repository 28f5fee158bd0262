/*
 * Keeps a thief parked beside the furniture it last chose until the player selects it and the
 * frisk UI closes, then lets the state exit. OnEnter reads ThiefComp.FurnitureID and stands the
 * unit by that piece. If no spot is found, the unit is warped to the shop entrance and may exit at
 * once. OnUpdate does nothing, so exit comes only from HandleNoPlaceToStand or from the frisk
 * callback.
 */
using GameCommon;
using Render.FSM;
using Render.Scene;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Render.AI
{
    /// <summary>
    /// 小偷沙发发呆，等待搜身
    /// </summary>
    public class ThiefWaitToFriskStateCreator : StateCreatorBase
    {
        public override StateBase Create(string stateName)
        {
            return new ThiefWaitToFriskState(stateName, data);
        }

        [SerializeField] private Data data = new Data();

        [Serializable]
        private class Data
        {
            public float rotateSpeed = 180;
            public UnitInteractData interactData = new UnitInteractData();
        }

        private class ThiefWaitToFriskState : ShopVisitorStateBase, IUnitSelectResponder
        {
            private readonly Data Data;
            private MovementComp.IRotateHandle mRotateHandle;
            private long mFurnitureID;

            public ThiefWaitToFriskState(string name, Data data) : base(name, data.interactData)
            {
                Data = data;
                mMoveParam.reserveAreaMask = MovementComp.UnblockedAreaMask;
            }

            public override void OnEnter()
            {
                base.OnEnter();
                Agent.GetSystem<EventSystem>()
                    .RegisterEvent<string, ICollection<string>>(GameEvent.TEventType.OnSceneNavMeshBuilt,
                        OnSceneNavMeshBuilt, this);
                var thief = Agent.GetComponent<ThiefComp>();
                // Relies on ThiefComp being present and on its FurnitureID having been set
                // earlier, for example by the visit-furniture state.
                mFurnitureID = thief.FurnitureID;
                var piece = EasyBuildSystem.Features.BuildManager.GetBehaviourByID(mFurnitureID);
                if (!StandAroundFurniture(piece))
                {
                    HandleNoPlaceToStand();
                }
            }

            public override void OnExit()
            {
                base.OnExit();
                Agent.GetSystem<EventSystem>().UnregisterEvent(this);
            }

            public override void OnUpdate(float deltaTime)
            {
            }

            private void OnSceneNavMeshBuilt(string sceneName, ICollection<string> reasons)
            {
                if (reasons.Contains("BuildNavMeshReasonFurniture"))
                {
                    // A pending move is re-pathed toward the same piece. Otherwise the stand is
                    // retried, and a failure is handled as it is on entry.
                    if (mMoveHandle != null)
                    {
                        var piece = EasyBuildSystem.Features.BuildManager.GetBehaviourByID(mFurnitureID);
                        MoveToFurniture(piece, true);
                    }
                    else
                    {
                        var piece = EasyBuildSystem.Features.BuildManager.GetBehaviourByID(mFurnitureID);
                        if (!StandAroundFurniture(piece))
                        {
                            HandleNoPlaceToStand();
                        }
                    }
                }
            }

            private void HandleNoPlaceToStand()
            {
                var home = Agent.GetSystem<HomeMapSystem>();
                Vector3 targetPos = home.ShopEntrancePoint;
                // The entrance point is snapped to the nav mesh within 1 unit on the normal area
                // mask; if nothing is found there, the raw point is used.
                if (NavMesh.SamplePosition(targetPos, out var hit, 1f, MovementComp.NormalAreaMask))
                {
                    targetPos = hit.position;
                }
                var movementComp = Agent.GetComponent<MovementComp>();
                // Warping skips pathing entirely, and rotation is reset to identity.
                movementComp.WarpPositionAndRotation(targetPos, Quaternion.identity);
                CanExit = true;
            }

            protected override bool CheckInteract(UnitInteractType interactType)
            {
                // No unit interaction is accepted while waiting.
                return false;
            }

            public void OnRespond(Unit unit)
            {
                // Selection is disabled first so further taps can't start a second frisk while the
                // UI is open.
                Agent.GetComponent<AIComp>().DisableSelect();
                Agent.GetComponent<ThiefComp>().StartFrisk(OnUIHidden);
            }

            /// <summary>
            /// Passed to StartFrisk as its callback; it re-enables selection and only then allows
            /// the state to exit.
            /// </summary>
            public void OnUIHidden()
            {
                Agent.GetComponent<AIComp>().EnableSelect();
                CanExit = true;
            }
        }
    }
}
