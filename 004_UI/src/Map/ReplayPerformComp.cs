/*
 * Drives a replay unit's skill performance. On entering the scene it hides listed mount points,
 * builds a BattlePerformManager from the display object's BattleUnitConfig, registers a per-frame
 * update and fires OnReplayUnitEnterScene. RotationTo and StartAttack called before the unit has
 * entered are stored in mEnterSceneEvent and replayed at the end of EnterScene. Exiting
 * unregisters the update, stops the manager and hides the HUD.
 */
using System.Collections.Generic;
using GameEvent;
using GARBEZO;
using UI;
using UnityEngine;

namespace Map
{
    /// <summary>
    /// 表演单位组件，单位主角色。管理技能表演。
    /// </summary>
    public class ReplayPerformComp : UnitComp
    {
        private BattlePerformManager mPerformManager;
        private long mUpdateTimerID;
        /// <summary>
        /// Holds only one deferred call; a second early RotationTo or StartAttack overwrites the
        /// first.
        /// </summary>
        private System.Action mEnterSceneEvent;
        /// <summary>
        /// Mount point names whose nodes are deactivated on entering the scene.
        /// </summary>
        private readonly List<string> HideRootList = new List<string>();

        /// <summary>
        /// 是否显示 HUD。
        /// </summary>
        public bool ShowHUD { get; set; }

        /// <summary>
        /// 表演单位进入场景。
        /// 该组件是一个专属组件，配置在表演单位身上，用于管理技能表演状态 OnEnterScene 回调。
        /// </summary>
        public override void EnterScene()
        {
            base.EnterScene();
            var dpComp = this.GetComponent<DisplayComp>();
            foreach (var point in HideRootList)
            {
                var node = dpComp.GetMountPoint(point);
                // GetMountPoint returns the root when a name is missing, so the name check keeps
                // the whole root from being hidden.
                if (node != null && node.name == point)
                {
                    node.gameObject.SetActive(false);
                }
            }

            var dpGo = dpComp?.GameObject;
            if (dpGo != null)
            {
                var config = dpGo.GetComponent<BattleUnitConfig>();
                mPerformManager = new BattlePerformManager(config, Master, OnPerformStateChange);
            }

            EnsureUpdateTimer();

            // Replayed only after the manager and update exist so the deferred call reaches a live
            // manager; its checkEnter false keeps it from deferring again.
            mEnterSceneEvent?.Invoke();
            mEnterSceneEvent = null;

            if (ShowHUD)
            {
                dpComp.ShowHUD(HudTypes.Replay);
            }

            EventMgr.I.FireEvent(TEventType.OnReplayUnitEnterScene, Master.ID);
        }

        private void OnPerformStateChange(PerformType arg1, bool arg2)
        {
           EventMgr.I.FireEvent(TEventType.OnReplayUnitPerformStateChange, Master.ID, arg1, arg2);
        }

        /// <summary>
        /// 表演单位退出场景。
        /// </summary>
        public override void ExitScene()
        {
            RemoveUpdateTimer();
            mPerformManager?.Stop();
            mPerformManager = null;
            this.GetComponent<DisplayComp>()?.HideHUD();
            base.ExitScene();
        }

        public void RotationTo(long targetID, System.Action endEvent = null, bool checkEnter = true)
        {
            if (!Master.IsEntered && checkEnter)
            {
                mEnterSceneEvent = () =>
                {
                    RotationTo(targetID, endEvent, false);
                };
                return;
            }

            var target = this.GetSystem<UnitSystem>()?.GetUnit(targetID);
            if (target == null)
            {
                // A missing target still invokes the callback at once.
                endEvent?.Invoke();
                return;
            }

            mPerformManager?.RotationTo(target, endEvent);
        }

        /// <summary>
        /// 开始表演战斗
        /// </summary>
        /// <param name="targetID">目标单位</param>
        /// <param name="skillIds">要播放的技能</param>
        /// <param name="endEvent">表演结束时执行的事件，受 targetID 影响</param>
        /// <param name="checkEnter">是否先检查进入场景</param>
        public void StartAttack(long targetID, List<int> skillIds = null, System.Action<long> endEvent = null, bool checkEnter = true)
        {
            if (!Master.IsEntered && checkEnter)
            {
                mEnterSceneEvent = () =>
                {
                    StartAttack(targetID, skillIds, endEvent, false);
                };
                return;
            }

            var target = this.GetSystem<UnitSystem>()?.GetUnit(targetID);
            if (target == null)
            {
                endEvent?.Invoke(targetID);
                return;
            }

            mPerformManager?.Start(target, endEvent, skillIds);
        }

        public void StopAttack()
        {
            mPerformManager?.Stop();
        }

        private void Update(float deltaTime)
        {
            mPerformManager?.Update(deltaTime);
            // The same frame update also ticks MovementComp.
            this.GetComponent<MovementComp>()?.Update(deltaTime);
        }
        private void EnsureUpdateTimer()
        {
            FrameUpdateRegistry.RegisterUpdate(this, Update);
        }

        private void RemoveUpdateTimer()
        {
            FrameUpdateRegistry.UnregisterUpdate(this);
        }
    }
}
