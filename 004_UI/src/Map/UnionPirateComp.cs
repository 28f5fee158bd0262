/*
 * Holds a union pirate unit's server-sent info and switches its state to Fighting when it attacks
 * or is attacked. It also supplies fixed speed and arrival settings to the movement system.
 * InitFromData must run before PirateLevel, UnionID or PirateState are read, since they read the
 * stored info directly. In a server scene, initialization also derives combat power and affixes
 * from the monster config. Entering and leaving the scene show and hide the HUD, and attach and
 * detach the visibility handler that toggles the march line.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Numeric;
using GameCommon.Troop;
using alteria;
using UI;
using UnityEngine;

namespace Map
{
    [NameAttribute("UnionPirateComp")]
    public sealed class UnionPirateComp : UnitComp, IBattleUnitDead, IMovementControllerComp
    {
        private UnionPirateUnitInfo mUnionPirateInfo;

        public int PirateLevel => mUnionPirateInfo.pirateLevel;
        public long UnionID => mUnionPirateInfo.unionID;
        public UnionPirateState PirateState
        {
            get => mUnionPirateInfo.state;
            set => mUnionPirateInfo.state = value;
        }

        public void OnStartAttack()
        {
            PirateState = UnionPirateState.Fighting;
        }

        public void OnUnitBeAttacked(BattleFightInfo fightInfo)
        {
            PirateState = UnionPirateState.Fighting;
        }

        private void OnActiveStateChanged(DisplayVisibleState state)
        {
            // Keeps the march line's visibility in step with the unit's display visibility.
            this.GetSystem<MarchLineSystem>()?.SetMarchLineActive(Master.ID, state);
        }


        /// <summary>
        /// 从服务器端获得创建时数据
        /// </summary>
        public override void InitFromData(UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            mUnionPirateInfo = unitInfo.unionPirateUnitInfo;
            // Combat power is computed and stored only when the scene is a server scene.
            if (Master.BelongScene.IsServer)
            {
                var cfg = CUnitConfigMonster.I(Master.TypeID);
                var soldiers = cfg.Soldiers;
                var numericComp = this.GetComponent<NumericComp>();
                var numericData = numericComp.NumericData;
                var allCombatPower =
                    TroopUtils.CalcSoldierCombatPower(soldiers, numericData, NumericEffectType.NONE, null, true);

                // Affix changes are applied only when the monster config lists any, before the
                // computed power is stored as init attribute 11.
                if (cfg.AffixInfos.Count > 0)
                {
                    numericComp.UpdateAffixChanges(NumericChangeSourceType.Monster, Master.ID, cfg.AffixInfos);
                }

                numericComp.SetInitAttr(11, allCombatPower);
                GetComponent<FormulaAdapterComp>()?.InitSoldierPowerAndNumPercents(soldiers);
            }
        }
        
        public override void EnterScene()
        {
            base.EnterScene();
            // Subscribing after base.EnterScene and unsubscribing before base.ExitScene matches
            // each OnVisibleStateChanged add with one remove.
            OnEnterScene();
        }
        public override void ExitScene()
        {
            OnExitScene();
            base.ExitScene();
        }

        public void OnUnitDead()
        {
        }
        
        /// <summary>
        /// 进入场景相关处理
        /// </summary>
        private void OnEnterScene()
        {
            var display = GetComponent<DisplayComp>();
            display.ShowHUD(HudTypes.UnionPirate);
            display.OnVisibleStateChanged += OnActiveStateChanged;
        }

        /// <summary>
        /// 走出场景相关处理
        /// </summary>
        private void OnExitScene()
        {
            var display = GetComponent<DisplayComp>();
            display.HideHUD();
            display.OnVisibleStateChanged -= OnActiveStateChanged;
        }

        #region IMovementControllerComp method
        public float GetSpeed()
        {
            return CConstCfg.Instance.PirateFlagShipMarchSpeed; // 海盗旗舰移速
        }

        public void ChaseFailed()
        {
            
        }

        /// <summary>
        /// 特殊的移动特效
        /// </summary>
        public string GetSuperMoveEffect()
        {
            return string.Empty;
        }

        /// <summary>
        /// 行军距离目标额外判断距离
        /// </summary>
        public float ChaseArriveExtraDistance()
        {
            return CConstCfg.Instance.FlagShipBattleExrtaDistance;
        }

        public void UpdateFollowPosition()
        {
        }

        /// <summary>
        /// Returns false to report that no arrival time is available.
        /// </summary>
        public bool GetArrivedTime(out long arriveTime)
        {
            arriveTime = 0;
            return false;
        }
        #endregion
        
        /// <summary>
        /// MoveCompd Callback
        /// </summary>
        public void OnMoveStateChange(MoveData moveData, MoveState last, MoveState moveState)
        {
            if (GetComponent<ObstacleComp>() is { } obstacleComp)
            {
                // The obstacle is paused while the unit is Moving and resumes for any other move
                // state.
                obstacleComp.PauseObstacle = moveState == MoveState.Moving;
            }
        }

        public void UpdateLine()
        {
            // Draws a red ConvoyTroop march line from the unit's current move.
            this.GetSystem<MarchLineSystem>()
                .CreateLineByMove(Master, MarchLineType.ConvoyTroop, Color.red);
        }
    }
}
