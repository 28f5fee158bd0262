/*
 * Walks a visitor out of the shop to a random disappear point, sometimes staggering as drunk, and
 * lets the state exit once it gets there. When the disappear point fails the
 * MovementComp.CheckArrive test, the walk has two legs: first to the shop entrance, then on to the
 * disappear point. Thieves are never drunk and use their own run animation and speed. Drunkenness
 * is rolled in OnEnter and passed to the interaction subscriber through SetDrunk.
 */
using System;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Random;
using Render.FSM;
using Render.Scene;
using UnityEngine;

namespace Render.AI
{
    public class LeaveShopStateCreator : StateCreatorBase
    {
        [Serializable]
        private class Data
        {
            public string drunkMoveAnimName;
            public string thiefRunAnimName;
            /// <summary>
            /// Stored as the move's sqrCheckDistance in the constructor and used for both legs.
            /// </summary>
            public float sqrDestroyDistance = 4f;
            /// <summary>
            /// Chance out of 10000: a roll below this value makes the visitor drunk, so with the
            /// default 5000, rolls under 5000 succeed.
            /// </summary>
            public int drunkProbability = 5000;
            public float drunkMoveSpeed = 0.5f;
            public float thiefRunSpeed = 1.5f;
            public UnitInteractData interactData = new UnitInteractData();
        }

        [SerializeField] private Data data = new Data();

        public override StateBase Create(string stateName)
        {
            return new LeaveShopState(stateName, data);
        }

        private class LeaveShopState : ShopVisitorStateBase
        {
            private readonly Data mData;
            private bool mIsDrunk;
            private Vector3 mDisappearPos;
            /// <summary>
            /// True while the visitor is on the first leg toward the entrance.
            /// </summary>
            private bool mIsGoToEntrance;

            public LeaveShopState(string name, Data data) : base(name, data.interactData)
            {
                mData = data;
                mMoveParam.sqrCheckDistance = data.sqrDestroyDistance;
                // Set once here and kept for every move this state makes.
                mMoveParam.reserveAreaMask = MovementComp.UnblockedAreaMask;
            }

            public override void OnEnter()
            {
                base.OnEnter();

                bool isThief = Agent.GetComponent<ThiefComp>() != null;
                mIsDrunk = !isThief && RandomDrunk();
                SetDrunk(mIsDrunk);
                // A sober visitor gets an empty animation name and a null speed, which overwrites
                // values left from an earlier entry.
                mMoveParam.moveAnimName = mIsDrunk ? mData.drunkMoveAnimName : string.Empty;
                mMoveParam.moveSpeed = mIsDrunk ? mData.drunkMoveSpeed : (float?)null;
                mMoveParam.delayFrame = 2;

                // Thief settings are applied last so they override the others; mIsDrunk is already
                // false for thieves.
                if (isThief)
                {
                    if (!string.IsNullOrEmpty(mData.thiefRunAnimName))
                    {
                        mMoveParam.moveAnimName = mData.thiefRunAnimName;
                    }

                    mMoveParam.moveSpeed = mData.thiefRunSpeed;
                }

                HomeWalkSettings.PointData disappearPoint = Agent.GetSystem<HomeMapSystem>().RandomVisitorDisappearPoint();
                mDisappearPos = disappearPoint.position;

                // When CheckArrive accepts the disappear point, the visitor goes straight there as
                // the final leg.
                if (Agent.GetComponent<MovementComp>().CheckArrive(mDisappearPos))
                {
                    mIsGoToEntrance = false;
                    mMoveParam.destination = mDisappearPos;
                    mMoveHandle = Agent.GetComponent<MovementComp>().MoveTo(mMoveParam);
                    return;
                }

                mIsGoToEntrance = true;
                mMoveParam.destination = Agent.GetSystem<HomeMapSystem>().ShopEntrancePoint;
                // Set only for the entrance leg, but it is never reset, so the final leg issued
                // from OnUpdate keeps it.
                mMoveParam.dontStopNavMeshAgentWhenEnd = true;
                mMoveHandle = Agent.GetComponent<MovementComp>().MoveTo(mMoveParam);
            }

            public override void OnUpdate(float deltaTime)
            {
                MovementComp.IMoveHandle moveHandle = mMoveHandle;
                if (moveHandle == null || moveHandle.IsMoving) return;

                // Exit happens only when the final leg arrives. Any other stop (the entrance leg
                // ending, arrived or not, or the final leg stopping short) sends the visitor
                // toward the disappear point again with no delay.
                if (!mIsGoToEntrance && mMoveHandle.IsArrived)
                {
                    CanExit = true;
                    mMoveHandle = null;
                    return;
                }

                mIsGoToEntrance = false;
                mMoveParam.destination = mDisappearPos;
                mMoveParam.delayFrame = 0;
                mMoveHandle = Agent.GetComponent<MovementComp>().MoveTo(mMoveParam);
            }

            /// <summary>
            /// Every check must pass in order: the drunk function is unlocked, the visitor was
            /// served, a purchase is recorded, its item and blueprint configs exist, and the
            /// blueprint type is listed in VisitFurnitureBuyItemType. Only then is the chance
            /// rolled.
            /// </summary>
            private bool RandomDrunk()
            {
                if (!Agent.GetComponent<AIComp>().IsFunctionUnlocked(FunctionType.VisitorDrunk, false))
                {
                    return false;
                }

                alteria.CustomerData customerData = Agent.GetComponent<ShopVisitorComp>()?.CustomerData;
                if (customerData == null || customerData.status != alteria.CustomerStatus.Served) return false;

                alteria.CustomerBuyData buyData = customerData.buyData;
                if (buyData == null) return false;

                CItemCfg itemCfg = CItem.I(ItemUtils.GetItemCfgID(buyData.itemID));
                if (itemCfg == null) return false;

                CBlueprintsCfg blueprintCfg = CBlueprints.I(itemCfg.Blueprint);
                if (blueprintCfg == null) return false;

                if (!CConstCfg.Instance.VisitFurnitureBuyItemType.Contains(blueprintCfg.Type)) return false;

                return RandomUtils.Range(0, 10000) < mData.drunkProbability;
            }
        }
    }
}
