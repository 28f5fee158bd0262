/*
 * Spawns a shop visitor at a random appear point and walks it to the shop entrance, with thieves
 * using their own run animation and speed. Each update polls the move handle, reissues the same
 * move whenever it stops short, and allows exit only after arrival. Interaction handling comes
 * from ShopVisitorStateBase, whose OnEnter runs first.
 */
using System;
using Render.FSM;
using Render.Scene;
using UnityEngine;
using UnityEngine.AI;

namespace Render.AI
{
    public class GoToShopStateCreator : StateCreatorBase
    {
        [Serializable]
        private class Data
        {
            public string thiefRunAnimName;
            /// <summary>
            /// Copied into the move parameters as sqrCheckDistance when the state is entered.
            /// </summary>
            public float sqrDistance = 0.5f;
            public float thiefRunSpeed = 1.5f;
            public UnitInteractData interactData = new UnitInteractData();
        }

        [SerializeField] private Data data = new Data();

        public override StateBase Create(string stateName)
        {
            return new GoToShopState(stateName, data);
        }

        private class GoToShopState : ShopVisitorStateBase
        {
            private readonly Data mData;

            public GoToShopState(string name, Data data) : base(name, data.interactData)
            {
                mData = data;
            }

            public override void OnEnter()
            {
                base.OnEnter();

                if (CheckIsThief())
                {
                    // An empty name keeps whatever move animation is already set, but the speed is
                    // replaced either way.
                    if (!string.IsNullOrEmpty(mData.thiefRunAnimName))
                    {
                        mMoveParam.moveAnimName = mData.thiefRunAnimName;
                    }

                    mMoveParam.moveSpeed = mData.thiefRunSpeed;
                }

                HomeWalkSettings.PointData appearPoint = Agent.GetSystem<HomeMapSystem>().RandomVisitorAppearPoint();
                Vector3 position = appearPoint.position;
                // Snaps the appear point onto the normal-area navmesh within 1 unit; if nothing is
                // found there, the raw point is used.
                if (NavMesh.SamplePosition(position, out NavMeshHit hit, 1f, MovementComp.NormalAreaMask))
                {
                    position = hit.position;
                }

                Agent.GetComponent<MovementComp>().WarpPositionAndRotation(position, appearPoint.Rotation);
                Agent.GetComponent<DisplayComp>().PlayIdle();

                mMoveParam.destination = Agent.GetSystem<HomeMapSystem>().ShopEntrancePoint;
                mMoveParam.sqrCheckDistance = mData.sqrDistance;
                // Movement starts after a 5-frame delay, and dontStopNavMeshAgentWhenEnd leaves
                // the navmesh agent running on arrival.
                mMoveParam.delayFrame = 5;
                mMoveParam.dontStopNavMeshAgentWhenEnd = true;
                mMoveHandle = Agent.GetComponent<MovementComp>().MoveTo(mMoveParam);
            }

            private bool CheckIsThief()
            {
                return Agent.GetComponent<ThiefComp>() != null;
            }

            public override void OnUpdate(float deltaTime)
            {
                MovementComp.IMoveHandle moveHandle = mMoveHandle;
                // Nothing to do while the agent is moving, or after arrival has cleared the
                // handle.
                if (moveHandle == null || moveHandle.IsMoving) return;

                if (mMoveHandle.IsArrived)
                {
                    CanExit = true;
                    mMoveHandle = null;
                    return;
                }

                // The move stopped without arriving, so the same move is issued again with
                // unchanged parameters.
                mMoveHandle = Agent.GetComponent<MovementComp>().MoveTo(mMoveParam);
            }
        }
    }
}
