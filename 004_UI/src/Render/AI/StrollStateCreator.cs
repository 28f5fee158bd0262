/*
 * Handles a visitor that only walks past. It appears at a random appear point, walks to a random
 * disappear point, and destroys itself when the walk ends. Unlike the shop states it does not
 * check for arrival; any stop ends the stroll.
 */
using System;
using Render.FSM;
using Render.Scene;
using UnityEngine;
using UnityEngine.AI;

namespace Render.AI
{
    public class StrollStateCreator : StateCreatorBase
    {
        [Serializable]
        private class Data
        {
            public float sqrDestroyDistance = 4f;
            public UnitInteractData interactData = new UnitInteractData();
        }

        [SerializeField] private Data data = new Data();

        public override StateBase Create(string stateName)
        {
            return new StrollState(stateName, data);
        }

        private class StrollState : ShopVisitorStateBase
        {
            public StrollState(string name, Data data) : base(name, data.interactData)
            {
                // Fixed at construction and reused on every entry; only the destination is
                // replaced in OnEnter.
                mMoveParam.sqrCheckDistance = data.sqrDestroyDistance;
                mMoveParam.delayFrame = 5;
                mMoveParam.reserveAreaMask = MovementComp.UnblockedAreaMask;
            }

            public override void OnEnter()
            {
                base.OnEnter();

                HomeWalkSettings.PointData appearPoint = Agent.GetSystem<HomeMapSystem>().RandomVisitorAppearPoint();
                Vector3 position = appearPoint.position;
                // Snaps the appear point onto the navmesh within 1 unit, as GoToShop does, and
                // falls back to the raw point.
                if (NavMesh.SamplePosition(position, out NavMeshHit hit, 1f, MovementComp.NormalAreaMask))
                {
                    position = hit.position;
                }

                Agent.GetComponent<MovementComp>().WarpPositionAndRotation(position, appearPoint.Rotation);
                Agent.GetComponent<DisplayComp>().PlayIdle();

                HomeWalkSettings.PointData disappearPoint = Agent.GetSystem<HomeMapSystem>().RandomVisitorDisappearPoint();
                mMoveParam.destination = disappearPoint.position;
                mMoveHandle = Agent.GetComponent<MovementComp>().MoveTo(mMoveParam);
            }

            public override void OnUpdate(float deltaTime)
            {
                MovementComp.IMoveHandle moveHandle = mMoveHandle;
                // A stopped handle ends the stroll whether or not it arrived.
                if (moveHandle != null && !moveHandle.IsMoving)
                {
                    mMoveHandle = null;
                    CanExit = true;
                }

                // Destroys the agent on any update where CanExit is true, including when it was
                // set outside this method.
                if (CanExit)
                {
                    Agent.DestroySelf();
                }
            }
        }
    }
}
