/*
 * Behavior tree action that requests gathering units of typeID through CityComp and waits for the
 * ack event. It then moves the world camera to the first reported position, waits for that unit to
 * appear in UnitSystem, selects it and opens UIMapQuestPopup. OnStart registers the ack handler
 * before PerformAsync sends the request, so a reply that comes right after the request still
 * reaches the handler. The handler stores the ack in mUnitAck, which the async loop polls.
 * OnUpdate only returns mStatus, and OnEnd clears the ack and unregisters the handler.
 */
using System.Threading;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameEvent;
using Logic;
using Map;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("查看探索对象")]
    [TaskCategory("Custom/Action")]
    public class ViewGatheringUnit : Action
    {
        [SerializeField] [Tooltip("对象类型")] private SharedInt unitType;
        [SerializeField] [Tooltip("配置id")] private SharedInt typeID;

        private TaskStatus mStatus;
        /// <summary>
        /// Null until OnFindGatheringUnitAck runs; it is reset in OnStart and OnEnd so a rerun
        /// never reads the ack from an earlier run.
        /// </summary>
        private alteria.FindGatheringUnitAck mUnitAck;

        public override void OnStart()
        {
            base.OnStart();
            mUnitAck = null;
            mStatus = TaskStatus.Running;
            EventMgr.I.RegisterEvent<alteria.FindGatheringUnitAck>(TEventType.OnFindGatheringUnitAck,
                OnFindGatheringUnitAck, this);
            PerformAsync(G.GetCancellationTokenOnPlayerDestroyed()).Forget();
        }

        public override TaskStatus OnUpdate()
        {
            return mStatus;
        }

        public override void OnEnd()
        {
            base.OnEnd();
            mUnitAck = null;
            EventMgr.I.UnregisterEvent(this);
        }

        private async UniTaskVoid PerformAsync(CancellationToken cancellationToken)
        {
            UIHelper.BackToShowUIMain();
            G.City?.GetComponent<CityComp>().ReqGatheringUnit(typeID.Value);
            var checkPointTime = Time.realtimeSinceStartup;
            // Polls once per frame and measures time with realtimeSinceStartup, so the limit
            // ignores time scale. If no ack arrives, the task fails after about 2 seconds.
            while (mUnitAck == null)
            {
                await UniTask.DelayFrame(1, PlayerLoopTiming.NextFrame, cancellationToken);
                if (Time.realtimeSinceStartup - checkPointTime >= 2)
                {
                    mStatus = TaskStatus.Failure;
                    return;
                }
            }

            // An ack without positions fails the task before any camera move.
            if (mUnitAck?.unitPos == null || mUnitAck.unitPos.Count <= 0)
            {
                mStatus = TaskStatus.Failure;
                return;
            }

            var worldCamera = G.CurScene?.GetSystem<WorldCameraSystem>();
            if (worldCamera == null)
            {
                mStatus = TaskStatus.Failure;
                return;
            }

            var pos = mUnitAck.unitPos[0];

            // The camera callback completes this source, which turns the callback-based move into
            // an awaitable step.
            var tcs = new UniTaskCompletionSource();
            worldCamera.MoveToLookTargetCurHeight(pos.V3, true, () => { tcs.TrySetResult(); });
            await tcs.Task;

            if (mUnitAck?.unitIDs == null || mUnitAck.unitIDs.Count <= 0)
            {
                mStatus = TaskStatus.Failure;
                return;
            }

            // Only index 0 of the unit IDs, positions and resource indexes is used; each list is
            // checked for emptiness separately.
            var unitId = mUnitAck.unitIDs[0];
            // A new 2-second window starts here, giving the unit time to appear in UnitSystem
            // after the camera arrives.
            checkPointTime = Time.realtimeSinceStartup;
            Unit unit;
            while ((unit = G.CurScene?.GetSystem<UnitSystem>()?.GetUnit(unitId)) == null)
            {
                await UniTask.DelayFrame(1, PlayerLoopTiming.NextFrame, cancellationToken);
                if (Time.realtimeSinceStartup - checkPointTime >= 2)
                {
                    mStatus = TaskStatus.Failure;
                    return;
                }
            }

            if (mUnitAck?.unitResIndexes == null || mUnitAck.unitResIndexes.Count <= 0)
            {
                mStatus = TaskStatus.Failure;
                return;
            }

            var resIndex = mUnitAck.unitResIndexes[0];

            G.CurScene?.GetSystem<SelectSystem>().Select(unitId);

            // unityTypeID comes from the loaded Unit, while unitType comes from the task's shared
            // variable.
            WndMgr.Show<UIMapQuestPopup>(new UIMapQuestPopupData
            {
                unitType = unitType.Value,
                unityTypeID = unit.TypeID,
                resIndex = resIndex,
                unitID = unitId,
                pos = pos.V3
            });

            mStatus = TaskStatus.Success;
        }

        /// <summary>
        /// The handler unregisters after the first ack, so later acks of this event are ignored
        /// until the next OnStart. An empty unitIDs list shows a tip, and PerformAsync then fails
        /// at one of its emptiness checks.
        /// </summary>
        private void OnFindGatheringUnitAck(alteria.FindGatheringUnitAck ack)
        {
            mUnitAck = ack;
            if (mUnitAck.unitIDs.Count <= 0)
            {
                UIHelper.PopTips("Text_Explore_Not_Find");
            }

            EventMgr.I.UnregisterEvent(this);
        }
    }
}
