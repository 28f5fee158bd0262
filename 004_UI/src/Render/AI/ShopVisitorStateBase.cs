/*
 * Common base for shop visitor states. It hooks the agent into the interaction system for the life
 * of the state and owns the move handle, seat registration and navmesh modifier that subclasses
 * set up. OnEnter registers the interaction callbacks with AIComp. OnExit disables interaction,
 * cancels any move, and removes a seat or navmesh modifier only when its flag shows this state
 * added it. An interaction pauses the current move and resumes it afterwards, or plays idle when
 * no move is running.
 */
using System;
using EasyBuildSystem.Features;
using Render.FSM;
using Render.Scene;
using UnityEngine;
using UnityEngine.AI;

namespace Render.AI
{
    public class ShopVisitorStateBase : StateBase
    {
        /// <summary>
        /// Radius used to snap a registered seat position onto the normal-area navmesh.
        /// </summary>
        private const float NAV_MESH_SAMPLE_MAX_DISTANCE = 2f;

        private readonly UnitInteractSubscriber InteractSubscriber;
        /// <summary>
        /// Move settings shared by the subclasses. They are filled by the subclasses and reused
        /// across MoveTo calls, so values persist between entries.
        /// </summary>
        protected MovementComp.MoveParam mMoveParam;
        protected MovementComp.IMoveHandle mMoveHandle;
        /// <summary>
        /// Record what this state added to HomeMapSystem so OnExit removes only that.
        /// </summary>
        private bool mIsRegisteredSeat;
        private bool mIsNavMeshModifier;

        protected ShopVisitorStateBase(string name, UnitInteractData interactData) : base(name)
        {
            InteractSubscriber = new UnitInteractSubscriber { data = interactData };
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // The callbacks are bound to this state's methods on every entry, before interaction
            // is enabled.
            InteractSubscriber.onStart = OnInteractStart;
            InteractSubscriber.onEnd = OnInteractEnd;
            InteractSubscriber.check = CheckInteract;
            Agent.GetComponent<AIComp>().EnableInteract(InteractSubscriber);
        }

        public override void OnExit()
        {
            base.OnExit();
            Agent.GetComponent<AIComp>().DisableInteract();
            mMoveHandle?.Cancel();
            mMoveHandle = null;

            if (mIsRegisteredSeat)
            {
                Agent.GetSystem<HomeMapSystem>().UnregisterSeat(Agent.ID);
                mIsRegisteredSeat = false;
            }

            if (mIsNavMeshModifier)
            {
                Agent.GetSystem<HomeMapSystem>().RemoveNavMeshModifier(Agent.ID);
                mIsNavMeshModifier = false;
            }
        }

        /// <summary>
        /// Accepts every interaction type by default; subclasses may override it.
        /// </summary>
        protected virtual bool CheckInteract(UnitInteractType interactType)
        {
            return true;
        }

        protected void SetDrunk(bool isDrunk)
        {
            InteractSubscriber.isDrunk = isDrunk;
        }

        /// <summary>
        /// Pauses any move in progress while an interaction runs; the flag passed to Pause is
        /// false.
        /// </summary>
        private void OnInteractStart(UnitInteractType interactType)
        {
            mMoveHandle?.Pause(false);
        }

        /// <summary>
        /// After an interaction, a pending move carries on; an agent with no move goes back to
        /// idle.
        /// </summary>
        private void OnInteractEnd(UnitInteractType interactType)
        {
            if (mMoveHandle != null)
            {
                mMoveHandle.Resume();
                return;
            }

            Agent.GetComponent<DisplayComp>().PlayIdle();
        }

        /// <summary>
        /// Places the agent at a seat around the piece instantly. It registers a seat without a
        /// reachability check, snaps it onto the navmesh within 2 units, warps the agent there
        /// facing the piece, plays idle, and adds a navmesh modifier. Returns false for a null
        /// piece or a refused registration, and also when the seat is off the navmesh, in which
        /// case the seat is unregistered.
        /// </summary>
        protected bool StandAroundFurniture(PieceBehaviour pieceBehaviour)
        {
            if (pieceBehaviour == null) return false;

            // Only config id 11101001 is sent to RegisterSeat as the special-furniture flag.
            bool isSpecialFurniture = pieceBehaviour.pieceBindData.cfgId == 11101001;
            bool registered = Agent.GetSystem<HomeMapSystem>().RegisterSeat(Agent.ID, pieceBehaviour.Collider, out Vector3 seatPosition, 1f, 1f, null, isSpecialFurniture);
            if (registered)
            {
                if (!NavMesh.SamplePosition(seatPosition, out NavMeshHit hit, NAV_MESH_SAMPLE_MAX_DISTANCE, MovementComp.NormalAreaMask))
                {
                    Agent.GetSystem<HomeMapSystem>().UnregisterSeat(Agent.ID);
                    return false;
                }

                seatPosition = hit.position;
                Agent.GetComponent<MovementComp>().WarpPositionAndLookAt(seatPosition, pieceBehaviour.Position);
                Agent.GetComponent<DisplayComp>().PlayIdle();
                AddNavMeshModifier();
                mIsRegisteredSeat = true;
            }

            return registered;
        }

        /// <summary>
        /// Walks the agent to a seat around the piece, with MovementComp.CheckArrive passed to
        /// RegisterSeat as a position check. A registered seat on the navmesh starts the move and
        /// returns true. An unregistered seat with ignoreReachable still moves to the sampled
        /// position but returns false. A failed navmesh sample unregisters and returns
        /// ignoreReachable. Anything else unregisters and returns false.
        /// </summary>
        protected bool MoveToFurniture(PieceBehaviour pieceBehaviour, bool ignoreReachable)
        {
            if (pieceBehaviour == null) return false;

            bool isSpecialFurniture = pieceBehaviour.pieceBindData.cfgId == 11101001;
            bool registered = Agent.GetSystem<HomeMapSystem>().RegisterSeat(Agent.ID, pieceBehaviour.Collider, out Vector3 seatPosition, 1f, 1f, new Func<Vector3, bool>(Agent.GetComponent<MovementComp>().CheckArrive), isSpecialFurniture);
            if (registered || ignoreReachable)
            {
                if (!NavMesh.SamplePosition(seatPosition, out NavMeshHit hit, NAV_MESH_SAMPLE_MAX_DISTANCE, MovementComp.NormalAreaMask))
                {
                    Agent.GetSystem<HomeMapSystem>().UnregisterSeat(Agent.ID);
                    return ignoreReachable;
                }

                // Set on both paths that move the agent, so OnExit unregisters even when
                // registration failed under ignoreReachable.
                mIsRegisteredSeat = true;
                mMoveParam.destination = hit.position;
                mMoveHandle = Agent.GetComponent<MovementComp>().MoveTo(mMoveParam);
            }
            else
            {
                Agent.GetSystem<HomeMapSystem>().UnregisterSeat(Agent.ID);
            }

            return registered;
        }

        /// <summary>
        /// Adds a modifier at the display's position and rotation, sized from its BoxCollider or a
        /// unit cube, then turns off the agent's navigation. Without a DisplayComp nothing happens
        /// and the flag stays false.
        /// </summary>
        protected void AddNavMeshModifier()
        {
            DisplayComp displayComp = Agent.GetComponent<DisplayComp>();
            if (displayComp != null)
            {
                Vector3 size = displayComp.GameObject.TryGetComponent<BoxCollider>(out BoxCollider boxCollider) ? boxCollider.size : Vector3.one;
                Agent.GetSystem<HomeMapSystem>().AddNavMeshModifier(Agent.ID, displayComp.Position, displayComp.Rotation, size, "RoomLeave");
                Agent.GetComponent<MovementComp>().SetNavigateEnable(false);
                mIsNavMeshModifier = true;
            }
        }
    }
}
