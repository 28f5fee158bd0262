/*
 * Drives a shop thief through picking a piece of furniture, walking to it, turning to face it, and
 * then flagging the state as ready to exit. OnUpdate advances mPhase at most one step per call.
 * TryMoveToFurniture chooses a piece through VisitFurnitureSystem, and the exclusion sets stop the
 * same piece being offered twice in one entry. The chosen ID is kept both here and in
 * ThiefComp.FurnitureID, where ThiefWaitToFriskState reads it on entry. A furniture nav mesh
 * rebuild either re-paths or re-stands at the current piece, or restarts the search if the piece
 * is gone.
 */
using alteria;
using EasyBuildSystem.Features;
using GameCommon;
using GameCommon.Random;
using Render.FSM;
using Render.Scene;
using System.Collections.Generic;
using UnityEngine;

namespace Render.AI
{
    /// <summary>
    /// 小偷逛家具
    /// </summary>
    public class ThiefVisitFurnitureStateCreator : StateCreatorBase
    {
        /// <summary>
        /// Every state made by this creator shares the creator's single serialized VisitData
        /// instance.
        /// </summary>
        public override StateBase Create(string stateName)
        {
            return new ThiefVisitFurnitureState(stateName, visitData);
        }

        [SerializeField] private VisitData visitData = new VisitData();

        [System.Serializable]
        private class VisitData
        {
            public string moveAnimName;
            public string[] visitAnimNames = {"Visit01", "Visit02"};
            /// <summary>
            /// 家具观赏时间
            /// </summary>
            public float visitDuration = 5f;
            public UnitInteractData interactData;
        }

        private class ThiefVisitFurnitureState : ShopVisitorStateBase
        {
            /// <summary>
            /// Phases run in declaration order only in part: nothing in OnUpdate enters
            /// StartVisitFurniture or VisitingFurniture, so FaceToFurniture goes straight to End,
            /// and WaitForFrisk ends the state as End does.
            /// </summary>
            private enum Phase
            {
                FindFurniture,      // 寻找家具
                MoveToFurniture,    // 移动到家具
                FaceToFurniture,    // 转向家具
                StartVisitFurniture,// 开始逛家具
                VisitingFurniture,  // 观赏家具
                WaitForFrisk,       // 等待被搜身
                End                 // 阶段结束
            }

            private readonly VisitData VisitData;
            private MovementComp.IRotateHandle mRotateHandle;

            private Phase mPhase;
            private readonly HashSet<int> mExcludeFurnitureCfgIDs = new HashSet<int>();
            private readonly HashSet<long> mExcludeFurnitureIDs = new HashSet<long>();
            private long mVisitingFurnitureID;


            /// <summary>
            /// mMoveParam comes from the base class, and the mask set here applies to every move
            /// this state issues.
            /// </summary>
            public ThiefVisitFurnitureState(string name, VisitData visitData) : base(name, visitData.interactData)
            {
                VisitData = visitData;
                mMoveParam.moveAnimName = visitData.moveAnimName;
                mMoveParam.reserveAreaMask = MovementComp.UnblockedAreaMask;
            }

            public override void OnEnter()
            {
                base.OnEnter();
                // Both sets are cleared on each entry, so a re-entered thief may pick furniture it
                // chose before. The value -1 marks that no piece is held yet.
                mExcludeFurnitureCfgIDs.Clear();
                mExcludeFurnitureIDs.Clear();
                mVisitingFurnitureID = -1;
                mPhase = Phase.FindFurniture;

                // Registered with this as owner, so the single UnregisterEvent(this) in OnExit
                // removes it.
                Agent.GetSystem<EventSystem>()
                    .RegisterEvent<string, ICollection<string>>(GameEvent.TEventType.OnSceneNavMeshBuilt,
                        OnSceneNavMeshBuilt, this);
            }

            public override void OnUpdate(float deltaTime)
            {
                switch (mPhase)
                {
                    // On the first pass mVisitingFurnitureID is -1, so the unregister call is made
                    // with that value. On later passes it releases the piece left behind before a
                    // new one is registered.
                    case Phase.FindFurniture:
                        // 取消上一个家具的逛家具 
                        Agent.GetSystem<VisitFurnitureSystem>().UnregisterVisitFurniture(mVisitingFurnitureID, Agent.ID);
                        // 找另一个家具移动
                        if (TryMoveToFurniture())
                        {
                            // 注册逛家具
                            Agent.GetSystem<VisitFurnitureSystem>()
                                .RegisterVisitFurniture(mVisitingFurnitureID, Agent.ID);
                            mPhase = Phase.MoveToFurniture;
                        }
                        else
                        {
                            // No reachable furniture left: WaitForFrisk lets the state exit on
                            // the next update.
                            mPhase = Phase.WaitForFrisk;
                        }

                        break;

                    case Phase.MoveToFurniture:
                        // The property pattern is false while mMoveHandle is null, so this phase
                        // waits until a move handle exists and has stopped.
                        if (mMoveHandle is {IsMoving: false})
                        {
                            if (mMoveHandle.IsArrived)
                            {
                                // Runs only on arrival. The seat correction and nav mesh modifier
                                // use the position actually reached, before turning.
                                Agent.GetSystem<HomeMapSystem>()
                                    .CorrectsSeat(Agent.ID, Agent.GetComponent<DisplayComp>().Position);
                                AddNavMeshModifier();

                                // 转向家具
                                PieceBehaviour piece = GetVisitingPiece();
                                // The piece may have been removed during the walk; in that case
                                // the search restarts instead of turning.
                                if (piece != null)
                                {
                                    mRotateHandle = Agent.GetComponent<MovementComp>().RotateTo(piece.Position, 180f);
                                    mPhase = Phase.FaceToFurniture;
                                }
                                else
                                {
                                    mPhase = Phase.FindFurniture;
                                }
                            }
                            else
                            {
                                // A move that stops without arriving also restarts the search.
                                // That piece's ID is already in mExcludeFurnitureIDs, so a
                                // different piece is chosen.
                                mPhase = Phase.FindFurniture;
                            }

                            // Clearing the handle makes a later nav mesh rebuild take the
                            // StandAroundFurniture branch instead of re-pathing.
                            mMoveHandle = null;
                        }

                        break;

                    case Phase.FaceToFurniture:
                        // Same null-safe pattern: End is reached only once a rotate handle exists
                        // and has finished turning.
                        if (mRotateHandle is {IsRotating: false})
                        {
                            mPhase = Phase.End;
                            mRotateHandle = null;
                        }

                        break;

                    case Phase.StartVisitFurniture:
                        var visitingPiece = GetVisitingPiece();
                        if (visitingPiece != null)
                        {
                            mExcludeFurnitureCfgIDs.Add(visitingPiece.pieceBindData.cfgId);

                            if (VisitData.visitAnimNames.Length > 0)
                            {
                                int index = RandomUtils.Range(0, VisitData.visitAnimNames.Length);
                                string animName = VisitData.visitAnimNames[index];
                                Agent.GetComponent<DisplayComp>().PlayAnim(animName);
                            }

                            mPhase = Phase.VisitingFurniture;
                        }
                        else
                        {
                            mPhase = Phase.FindFurniture;
                        }

                        break;

                    case Phase.WaitForFrisk:
                    // Both phases set CanExit on every update; which state follows is left to the
                    // state machine's transitions.
                    case Phase.End:
                        CanExit = true;
                        break;
                }
            }

            public override void OnExit()
            {
                base.OnExit();
                Agent.GetSystem<EventSystem>().UnregisterEvent(this);
            }

            private bool TryMoveToFurniture()
            {
                // False marks a fresh move; the nav mesh callback passes true to re-path a move
                // already under way.
                const bool isUpdating = false;
                PieceBehaviour piece =
                    Agent.GetSystem<VisitFurnitureSystem>().GetVisitFurniture(mExcludeFurnitureCfgIDs, mExcludeFurnitureIDs);
                if (piece == null)
                {
                    return false;
                }

                // The ID is excluded before the move is attempted, so a piece that can't be
                // reached is not offered again during this entry.
                mExcludeFurnitureIDs.Add(piece.ID);

                // When the move fails, mVisitingFurnitureID keeps its previous value and the
                // caller switches to WaitForFrisk.
                if (!MoveToFurniture(piece, isUpdating))
                {
                    return false;
                }

                mVisitingFurnitureID = piece.ID;
                ThiefComp thief = Agent.GetComponent<ThiefComp>();
                if (thief != null)
                {
                    // Stored on ThiefComp so the wait-to-frisk state can find the same piece.
                    thief.FurnitureID = piece.ID;
                }

                return true;
            }

            /// <summary>
            /// 选择并站在一个家具旁边，持续家具观赏流程
            /// </summary>
            /// <returns></returns>
            private bool TryStandAroundFurniture()
            {
                // 次数用完，不站了
                var customer = Agent.GetComponent<ShopVisitorComp>().CustomerData;
                if (customer.visitFurnitureData.visitedTimes >= customer.visitFurnitureData.visitableTimes)
                {
                    return false;
                }
                // 先选完所有家具组件类型，再选同类型里未选中的对象
                PieceBehaviour furniture = Agent.GetSystem<VisitFurnitureSystem>().GetVisitFurniture(mExcludeFurnitureCfgIDs, mExcludeFurnitureIDs);
                if (furniture == null)
                {
                    return false;
                }
                mExcludeFurnitureIDs.Add(furniture.ID);

                if (!StandAroundFurniture(furniture))
                {
                    return false;
                }

                mVisitingFurnitureID = furniture.ID;
                ThiefComp thief = Agent.GetComponent<ThiefComp>();
                if (thief != null)
                {
                    thief.FurnitureID = furniture.ID;
                }

                return true;
            }

            private void OnSceneNavMeshBuilt(string sceneName, ICollection<string> reasons)
            {
                // Only rebuilds that list the furniture reason are handled; any other rebuild
                // leaves the thief as it is.
                if (reasons.Contains("BuildNavMeshReasonFurniture"))
                {
                    var piece = GetVisitingPiece();
                    if (piece != null)
                    {
                        // A live move handle means the thief is still walking, so it re-paths with
                        // isUpdating true. Otherwise it re-stands beside the same piece.
                        if (mMoveHandle != null)
                        {
                            MoveToFurniture(piece, true);
                        }
                        else
                        {
                            StandAroundFurniture(piece);
                        }
                    }
                    else
                    {
                        // With the piece gone, both handles are cancelled and dropped so the
                        // FindFurniture pass starts from a clean state.
                        mMoveHandle?.Cancel();
                        mMoveHandle = null;
                        mRotateHandle?.Cancel();
                        mRotateHandle = null;
                        mPhase = Phase.FindFurniture;
                    }
                }
            }

            protected override bool CheckInteract(UnitInteractType interactType)
            {
                // Interactions are allowed only while walking to furniture; finding, facing and
                // ending all refuse them.
                return mPhase == Phase.MoveToFurniture;
            }

            private PieceBehaviour GetVisitingPiece()
            {
                // The lookup runs on every call, so a piece removed from the build shows up as
                // null at once.
                return EasyBuildSystem.Features.BuildManager.GetBehaviourByID(mVisitingFurnitureID);
            }
        }
    }
}
