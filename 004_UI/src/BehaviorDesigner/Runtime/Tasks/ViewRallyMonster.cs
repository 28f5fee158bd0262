/*
 * Behavior tree action that runs as a per-tick state machine inside OnUpdate. It requests rally
 * monster units from CityComp, waits up to 50 ticks for the list event, and moves the world camera
 * to the first unit. It then waits up to 50 ticks for that unit to load, selects it and opens
 * UIMapUnitInfo. In both nullable flags, null means a step has not started, true means it is in
 * progress and false means it is done. OnStart resets the flags and counters, and OnEnd
 * unregisters the event handler.
 */
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using GameEvent;
using Logic;
using Map;
using UI;
using UnityEngine;

/// <summary>
/// 查看集结怪
/// </summary>
namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("查看集结怪物 ")]
    [TaskCategory("Custom/Action")]
    public class ViewRallyMonster : Action
    {
        [SerializeField] [Tooltip("对象类型")] private SharedInt unitType;
        [SerializeField] [Tooltip("配置id")] private SharedInt typeID;

        /// <summary>
        /// Null before the camera move starts, true while it runs, and false once the move callback
        /// has fired.
        /// </summary>
        private bool? mInMoving;
        private int mWaitUnitLoadCount = 50;
        
        private System.Collections.Generic.List<alteria.UnitSummary> mUnits;

        /// <summary>
        /// OnStart resets this to null, so the first tick of each run sends the request.
        /// </summary>
        private bool? mIsWaitMsg = false;
        private int mWaitMsgCount = 50;
        public override void OnStart()
        {
            base.OnStart();
            mInMoving = null;
            mIsWaitMsg = null;
            mWaitUnitLoadCount = 50;
            mWaitMsgCount = 50;
        }

        public override void OnEnd()
        {
            base.OnEnd();
            EventMgr.I.UnregisterEvent(this);
        }

        public override TaskStatus OnUpdate()
        {
            var scene = G.CurScene;

            if (mIsWaitMsg == null)
            {
                var cityComp = G.City?.GetComponent<CityComp>();
                if (cityComp == null)
                {
                    return TaskStatus.Failure;
                }
                // The request and the handler registration happen in the same tick; the handler
                // sets mIsWaitMsg to false, which moves the machine on to the camera step.
                cityComp.ReqRallyMonsterUnit(typeID.Value);
                mIsWaitMsg = true;
                EventMgr.I.RegisterEvent<System.Collections.Generic.List<alteria.UnitSummary>>(TEventType.OnFindRallyMonsterAck,OnFindRallyUnitAck, this);
                return TaskStatus.Running;
            }
            if (mIsWaitMsg == true)
            {
                // Counts ticks, not time, so the 50-tick wait lasts longer or shorter depending on
                // frame rate.
                mWaitMsgCount--;
                if (mWaitMsgCount <= 0)
                {
                    return  TaskStatus.Failure;
                }
                return TaskStatus.Running;
            }
            var worldCamera = scene?.GetSystem<WorldCameraSystem>();
            if (worldCamera == null)
            {
                return TaskStatus.Failure;
            }

            // An empty or missing unit list fails the task before the camera moves.
            if (mUnits == null || mUnits.Count <= 0)
            {
                return TaskStatus.Failure;
            }
            
            if (mInMoving == true)
            {
                return TaskStatus.Running;
            }
            if (mInMoving == null)
            {
                mInMoving = true;
                var pos = mUnits[0].position;
                // The callback sets mInMoving to false, so the tick after arrival goes on to the
                // unit lookup.
                worldCamera.MoveToLookTargetCurHeight(pos.Pos3, true, () => { mInMoving = false;});
                return TaskStatus.Running;
            }
            var unitId = mUnits[0].unitID;
            // Every pass through the loop body returns, so the unit is checked once per tick and
            // the counter allows up to 50 ticks before Failure.
            while (G.CurScene?.GetSystem<UnitSystem>()?.GetUnit(unitId) == null)
            {
                mWaitUnitLoadCount--;
                if (mWaitUnitLoadCount <= 0)
                {
                    return TaskStatus.Failure;
                }
                return TaskStatus.Running;
            }

            G.CurScene.GetSystem<SelectSystem>().Select(unitId);

            WndMgr.Show<UIMapUnitInfo>(new UIMapUnitInfoData { unitData = mUnits[0]});

            return TaskStatus.Success;
        }

        /// <summary>
        /// Stores the list and unregisters, so only the first reply is kept.
        /// </summary>
        private void OnFindRallyUnitAck(System.Collections.Generic.List<alteria.UnitSummary> ack)
        {
            mIsWaitMsg = false;
            mUnits = ack;
            EventMgr.I.UnregisterEvent(this);
        }
    }
}
