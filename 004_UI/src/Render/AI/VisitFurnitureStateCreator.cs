/*
 * Runs a shop visitor through a timed furniture visit inside a state machine, with the timing and
 * animation settings held in serialized VisitData. OnEnter checks the unlock, may attach a drink
 * prop and registers event handlers, and OnUpdate steps a Phase value: find a piece, walk to it,
 * turn to face it, start the visit, wait visitDuration, then search again. When the visit quota or
 * the candidates run out, the End phase may ask the trade manager to delete the customer and then
 * allows exit. OnExit releases the seat, nav mesh modifier, furniture reservation and prop mount.
 * A furniture nav mesh rebuild re-issues the move or restarts the search.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using EasyBuildSystem.Features;
using GameCommon;
using GameCommon.Const;
using GameCommon.Random;
using GameEvent;
using Render.Scene;
using GARBEZO;
using UI;
using UnityEngine;
using Enum = System.Enum;

namespace Render.AI
{
    public class VisitFurnitureStateCreator : Render.FSM.StateCreatorBase
    {
        /// <summary>
        /// Shared by every state this creator makes, since Create passes the same instance to each
        /// new state.
        /// </summary>
        [SerializeField] private VisitData visitData = new VisitData();

        public override Render.FSM.StateBase Create(string stateName)
        {
            return new VisitFurnitureState(stateName, visitData);
        }

        [System.Serializable]
        private class VisitData
        {
            public string moveAnimName;
            // 访问动作列表，随机选择
            public string[] visitAnimNames = new string[] { "Visit01", "Visit02" };

            // 访问持续时间（秒）
            public float visitDuration = 5f;

            /// <summary>
            /// Chooses which unlock gates the state and whether a food prop from diningConfig is
            /// mounted on entry.
            /// </summary>
            public bool isDrink;
            public DiningConfig diningConfig;
            
            /// <summary>
            /// Passed to ShopVisitorStateBase, whose CheckInteract is overridden below.
            /// </summary>
            public UnitInteractData interactData;

        }

        private class VisitFurnitureState : ShopVisitorStateBase
        {
            private readonly VisitData VisitData;

            public VisitFurnitureState(string name, VisitData visitData) : base(name, visitData.interactData)
            {
                this.VisitData = visitData;

                mMoveParam.moveAnimName = visitData.moveAnimName;
                // Moves of this state reserve the unblocked area mask of MovementComp.
                mMoveParam.reserveAreaMask = MovementComp.UnblockedAreaMask;
            }

            private enum Phase
            {
                FindFurniture,
                MoveToFurniture,
                FaceToFurniture,
                StartVisitFurniture,
                VisitingFurniture,
                End
            }

            /// <summary>
            /// Config ids already visited during this stay, added only once a visit actually
            /// starts, so the same furniture type is not visited twice.
            /// </summary>
            private readonly HashSet<int> mExcludeFurnitureCfgIDs = new HashSet<int>();
            /// <summary>
            /// Piece ids already tried, added before the move is attempted, so a piece that could
            /// not be reached is not picked again.
            /// </summary>
            private readonly HashSet<long> mExcludeFurnitureIDs = new HashSet<long>();

            private Phase mPhase;
            private MovementComp.IRotateHandle mRotateHandle;
            private float mVisitElapsed;
            /// <summary>
            /// -1 means no piece is reserved or being visited.
            /// </summary>
            private long mVisitingFurnitureID;
            /// <summary>
            /// -1 means no prop is mounted; it is still passed to ReleaseMount on exit.
            /// </summary>
            private int mPropMountIndex = -1;

            public override void OnEnter()
            {
                base.OnEnter();

                // Removed again in OnExit.
                UIResourceFly.AddResChangeHandler(HandleEnergyChanged);

                mExcludeFurnitureCfgIDs.Clear();
                mExcludeFurnitureIDs.Clear();

                mVisitingFurnitureID = -1;
                mPropMountIndex = -1;

                // The drink variant and the plain variant are unlocked by separate function types;
                // if the matching one is locked the state goes straight to End.
                if (VisitData.isDrink
                    ? Agent.GetComponent<AIComp>().IsFunctionUnlocked(FunctionType.VisitorDrinkVisitFurniture)
                    : Agent.GetComponent<AIComp>().IsFunctionUnlocked(FunctionType.VisitorVisitFurniture))
                {
                    // 先尝试 停在当前桌子想走动画 
                    if (Agent.GetComponent<ShopVisitorComp>().IsActImmediately &&
                        TryStandAroundFurniture())
                    {
                        // A visitor that acts immediately stands around a chosen piece and skips
                        // the walking and facing phases.
                        mPhase = Phase.StartVisitFurniture;
                    }
                    else
                    {
                        mPhase = Phase.FindFurniture;
                    }

                    if (VisitData.isDrink)
                    {
                        // The prop is picked from the food display keys of the category of the
                        // item the customer bought, e.g. with 3 keys the index comes from
                        // RandomUtils.Range(0, 3).
                        var category = GetDiningCategory();
                        var foodDisplayKeys = category?.foodDisplayKeys;
                        if (foodDisplayKeys != null && foodDisplayKeys.Count > 0)
                        {
                            var propDisplayKey =
                                category.foodDisplayKeys[RandomUtils.Range(0, foodDisplayKeys.Count)].DisplayKey;
                            mPropMountIndex = Agent.GetComponent<PropMountComponent>()
                                .RandomMount(propDisplayKey, Effect.MountableConfig.MountType.Role);
                        }
                    }

                    // Both handlers are registered with this as owner so that
                    // UnregisterEvent(this) in OnExit removes them together.
                    Agent.GetSystem<EventSystem>()
                        .RegisterEvent<long, int, int, ErrorCode>(TEventType.OnShopCustomerVisitFurniture,
                            OnVisitFurniture, this);
                    Agent.GetSystem<EventSystem>()
                        .RegisterEvent<string, ICollection<string>>(TEventType.OnSceneNavMeshBuilt,
                            OnSceneNavMeshBuilt, this);
                }
                else
                {
                    mPhase = Phase.End;
                }
            }

            public override void OnUpdate(float deltaTime)
            {
                switch (mPhase)
                {
                    case Phase.FindFurniture:
                        // Drops the reservation of the previous piece before choosing another; on
                        // the first pass the id is still -1.
                        Agent.GetSystem<VisitFurnitureSystem>().UnregisterVisitFurniture(mVisitingFurnitureID, Agent.ID);
                        if (TryMoveToFurniture())
                        {
                            Agent.GetSystem<VisitFurnitureSystem>().RegisterVisitFurniture(mVisitingFurnitureID, Agent.ID);
                            mPhase = Phase.MoveToFurniture;
                        }
                        else
                        {
                            mPhase = Phase.End;
                        }

                        break;
                    case Phase.MoveToFurniture:
                        // Waits while a move is still running; with a null handle the state stays
                        // in this phase.
                        if (mMoveHandle is { IsMoving: false })
                        {
                            if (mMoveHandle.IsArrived)
                            {
                                // On arrival the seat is corrected to where the visitor actually
                                // stands.
                                Agent.GetSystem<HomeMapSystem>()
                                    .CorrectsSeat(Agent.ID, Agent.GetComponent<DisplayComp>().Position);

                                AddNavMeshModifier();

                                var visitPiece = GetVisitingPiece();
                                // The piece may have been removed during the walk, in which case
                                // the search starts over.
                                if (visitPiece != null)
                                {
                                    mRotateHandle = Agent.GetComponent<MovementComp>().RotateTo(visitPiece.Position, 180f);
                                    mPhase = Phase.FaceToFurniture;
                                }
                                else
                                {
                                    mPhase = Phase.FindFurniture;
                                }
                            }
                            else
                            {
                                mPhase = Phase.FindFurniture;
                            }

                            // Cleared after either outcome; OnSceneNavMeshBuilt treats a null
                            // handle as not walking.
                            mMoveHandle = null;
                        }

                        break;
                    case Phase.FaceToFurniture:
                        if (mRotateHandle is { IsRotating: false })
                        {
                            mPhase = Phase.StartVisitFurniture;
                            mRotateHandle = null;
                        }

                        break;
                    case Phase.StartVisitFurniture:
                        // Looked up again by id because the piece may be gone by now.
                        var pieceBehaviour = GetVisitingPiece();
                        if (pieceBehaviour != null)
                        {
                            mExcludeFurnitureCfgIDs.Add(pieceBehaviour.pieceBindData.cfgId);

                            // The visit request is skipped when there is no trade manager; the
                            // energy reward arrives later through OnVisitFurniture.
                            Agent.GetSystem<ShopTradeSystem>().ShopTradeMgr
                                ?.RequestVisitFurniture(Agent.GetComponent<ShopVisitorComp>().CustomerData.ID,
                                    pieceBehaviour.pieceBindData.cfgId);

                            // 播放访问动画
                            if (VisitData.visitAnimNames.Length > 0)
                            {
                                // 随机选择一个动画
                                var animIndex = RandomUtils.Range(0, VisitData.visitAnimNames.Length);
                                var animName = VisitData.visitAnimNames[animIndex];
                                Agent.GetComponent<DisplayComp>().PlayAnim(animName);
                            }

                            mVisitElapsed = 0f;
                            mPhase = Phase.VisitingFurniture;
                        }
                        else
                        {
                            mPhase = Phase.FindFurniture;
                        }

                        break;
                    case Phase.VisitingFurniture:
                        // E.g. with visitDuration 5 and a deltaTime of 0.02, the visit lasts 250
                        // updates before the next search.
                        mVisitElapsed += deltaTime;
                        if (mVisitElapsed >= VisitData.visitDuration)
                        {
                            mPhase = Phase.FindFurniture;
                        }

                        break;
                    case Phase.End:
                        // Browsers and served customers that are not already removed are deleted
                        // once the visit loop ends; other customers are kept.
                        var customerData = Agent.GetComponent<ShopVisitorComp>().CustomerData;
                        if (!customerData.isRemoved)
                        {
                            if (customerData.type == alteria.CustomerType.Browser ||
                                customerData.status == alteria.CustomerStatus.Served)
                            {
                                Agent.GetSystem<ShopTradeSystem>().ShopTradeMgr
                                    ?.RequestDeleteCustomer(customerData.ID);
                            }
                        }

                        CanExit = true;
                        break;
                }
            }

            public override void OnExit()
            {
                base.OnExit();

                UIResourceFly.RemoveResChangeHandler(HandleEnergyChanged);

                Agent.GetSystem<EventSystem>().UnregisterEvent(this);
                // Undoes the seat and nav mesh modifier set up on arrival; it runs even when the
                // visitor never arrived.
                Agent.GetSystem<HomeMapSystem>().UnregisterSeat(Agent.ID);
                Agent.GetSystem<HomeMapSystem>().RemoveNavMeshModifier(Agent.ID);
                Agent.GetSystem<VisitFurnitureSystem>().UnregisterVisitFurniture(mVisitingFurnitureID, Agent.ID);
                // Called with -1 when no prop was mounted.
                Agent.GetComponent<PropMountComponent>().ReleaseMount(mPropMountIndex);
            }

            /// <summary>
            /// 寻找访问设施
            /// </summary>
            private bool TryMoveToFurniture()
            {
                var customerData = Agent.GetComponent<ShopVisitorComp>().CustomerData;
                // Visit quota: e.g. visitedTimes 2 with visitableTimes 2 stops further visits.
                if (customerData.visitFurnitureData.visitedTimes >=
                    customerData.visitFurnitureData.visitableTimes)
                {
                    return false;
                }

                var piece = Agent.GetSystem<VisitFurnitureSystem>()
                    .GetVisitFurniture(mExcludeFurnitureCfgIDs, mExcludeFurnitureIDs);
                if (piece == null)
                {
                    return false;
                }

                mExcludeFurnitureIDs.Add(piece.ID);
                // Walks with ignoreReachable false, unlike the re-issued move after a nav mesh
                // rebuild.
                if (!MoveToFurniture(piece, false))
                {
                    return false;
                }

                // Set only when the move starts, so FindFurniture reserves this piece next.
                mVisitingFurnitureID = piece.ID;
                mVisitElapsed = 0f;

                return true;
            }

            /// <summary>
            /// 在家具周围行走
            /// </summary>
            private bool TryStandAroundFurniture()
            {
                var customerData = Agent.GetComponent<ShopVisitorComp>().CustomerData;
                if (customerData.visitFurnitureData.visitedTimes >=
                    customerData.visitFurnitureData.visitableTimes)
                {
                    return false;
                }

                var piece = Agent.GetSystem<VisitFurnitureSystem>()
                    .GetVisitFurniture(mExcludeFurnitureCfgIDs, mExcludeFurnitureIDs);
                if (piece == null)
                {
                    return false;
                }

                mExcludeFurnitureIDs.Add(piece.ID);
                if (!StandAroundFurniture(piece))
                {
                    return false;
                }

                mVisitingFurnitureID = piece.ID;
                mVisitElapsed = 0f;

                return true;
            }

            private void OnVisitFurniture(long customerID, int furnitureCfgID, int addEnergy, ErrorCode errorCode)
            {
                // Returns unless errorCode passes its own ! test and some energy was actually
                // added.
                if (!errorCode || addEnergy <= 0)
                {
                    return;
                }

                var visitor = Agent?.GetComponent<ShopVisitorComp>();
                if (visitor == null || visitor.CustomerData == null)
                {
                    // Logged to the SDK manager instead of thrown, so the event handler keeps
                    // running.
                    var e = new System.Exception(
                        $"visit furniture at:{Agent?.Type} ad:{Agent?.IsDestroyed} sc:{visitor} cid:{visitor?.CustomerID} pid:{customerID}");
                    Singleton<GARBEZO.SdkManager>.Instance.LogException(e);
                    return;
                }

                // The event reaches every registered visitor, so only the one whose customer id
                // matches shows the reward.
                if (visitor.CustomerData.isRemoved || customerID != visitor.CustomerData.ID)
                {
                    return;
                }

                var go = Agent.GetComponent<DisplayComp>().GameObject;
                var pos = go.transform.position;
                if (go.TryGetComponent<Collider>(out var collider))
                {
                    pos.y += collider.bounds.max.y;
                }

                var flyPositionData = new UIResourceFly.FlyPositionData
                {
                    pos = pos,
                    isWorldSpace = true
                };
                // Flies the added amount of resource 1003 from the visitor's world position.
                UIResourceFly.Fly(1003, addEnergy, flyPositionData);
            }

            private void OnSceneNavMeshBuilt(string sceneName, ICollection<string> reasons)
            {
                // Only rebuilds caused by furniture changes matter here.
                if (reasons.Contains("BuildNavMeshReasonFurniture"))
                {
                    var visitPiece = GetVisitingPiece();
                    if (visitPiece != null)
                    {
                        // A walking visitor gets a new route that skips the reachability check;
                        // one that is facing or visiting is placed around the piece again.
                        if (mMoveHandle != null)
                        {
                            MoveToFurniture(visitPiece, ignoreReachable: true);
                        }
                        else
                        {
                            StandAroundFurniture(visitPiece);
                        }
                    }
                    else
                    {
                        // The target piece is gone, so any move or turn is dropped and a new piece
                        // is searched.
                        mMoveHandle?.Cancel();
                        mMoveHandle = null;
                        mRotateHandle?.Cancel();
                        mRotateHandle = null;
                        mVisitElapsed = 0f;
                        mPhase = Phase.FindFurniture;
                    }
                }
            }

            protected override bool CheckInteract(UnitInteractType interactType)
            {
                // Interactions are allowed only while the visitor is walking to a piece.
                return mPhase == Phase.MoveToFurniture;
            }

            private bool HandleEnergyChanged(int resID, int amount, string reason)
            {
                // True only for resource 1003 changed with reason trade_visit_furniture, the same
                // resource shown by OnVisitFurniture.
                return resID == 1003 && reason == "trade_visit_furniture";
            }

            private EasyBuildSystem.Features.PieceBehaviour GetVisitingPiece()
            {
                return EasyBuildSystem.Features.BuildManager.GetBehaviourByID(mVisitingFurnitureID);
            }

            /// <summary>
            /// Returns null when no dining config is set or when no category holds the bought item.
            /// </summary>
            private DiningConfig.Category GetDiningCategory()
            {
                if (VisitData.diningConfig == null)
                {
                    return null;
                }

                var customerData = Agent.GetComponent<ShopVisitorComp>().CustomerData;
                return VisitData.diningConfig.GetCategoryWithItemID(customerData.buyData.itemID);
            }
        }
    }
}
