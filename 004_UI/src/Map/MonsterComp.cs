/*
 * Holds a monster unit's spawn data and derives gameplay values from it and from config tables. On
 * the server, InitFromData computes the initial combat power from soldiers and applies the
 * config's affixes. It uses the unit's own soldier list, or the monster config's soldiers when
 * that list is empty. Entering the scene picks a HUD from the creation source. The remaining
 * methods map creation source, task and activity IDs to battle types, a talent config ID, a
 * follower ID and recommended heroes, returning 0 or null when a lookup fails.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Numeric;
using NumericType = GameCommon.Numeric.NumericType;
using GameCommon.Troop;

namespace Map
{
    [Name("MonsterComp")]
    public sealed class MonsterComp : UnitComp, IBattleUnitDead
    {
        public bool IsDead { get; private set; }
        public bool BattleFinish { get; set; }

        private MonsterUnitInfo mMonsterUnitInfo;

        public override void InitFromData(UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            mMonsterUnitInfo = unitInfo.monsterInfo;

            // Combat power and affixes are only set up when the owning scene is a server scene.
            if (this.Master.BelongScene.IsServer)
            {
                var cfg = CUnitConfigMonster.I(this.Master.TypeID);

                IReadOnlyDictionary<int, int> soldiers;
                // A non-empty soldier list in the unit data overrides the config's default
                // soldiers; GetCombatPower uses the same rule.
                if (mMonsterUnitInfo?.soldiers is {Count: > 0})
                {
                    soldiers = mMonsterUnitInfo.soldiers;
                }
                else
                {
                    soldiers = cfg.Soldiers;
                }
                
                var numericData = this.GetComponent<NumericComp>().NumericData;
                var combatPower = TroopUtils.CalcSoldierCombatPower(soldiers, numericData);
                var numericComp = this.GetComponent<NumericComp>();
                numericComp.SetInitAttr(NumericType.CombatPower, combatPower);
                if (cfg.AffixInfos.Count > 0)
                {
                    numericComp.UpdateAffixChanges(NumericChangeSourceType.Monster, this.Master.ID, cfg.AffixInfos);
                }
                
                this.GetComponent<FormulaAdapterComp>()?.InitSoldierPowerAndNumPercents(soldiers);
            }
        }

        public override void EnterScene()
        {
            base.EnterScene();

            OnEnterScene();
        }

        public override void ExitScene()
        {
            OnExitScene();

            base.ExitScene();
        }

        /// <summary>
        /// Only marks the monster dead; nothing shown here resets IsDead to false.
        /// </summary>
        public void OnUnitDead()
        {
            OnHandleUnitDie(Master.ID);
        }

        private void OnHandleUnitDie(long unitId)
        {
            IsDead = true;
        }

        private void OnEnterScene()
        {
            // mMonsterUnitInfo is non-null inside this branch, because CreateSource falls back to
            // Spawner when it is null.
            if (CreateSource == MonsterCreateSource.Intelligence)
            {
                // Intelligence monsters show a HUD only to their owning player; other players see
                // none. The talent trail HUD takes precedence when taskSourceCfgID has a
                // CHeroTalent config.
                if (IntelligenceUtils.IsIntelligenceMonsterOwnPlayer(Master, Logic.G.PlayerID))
                {
                    if (CHeroTalent.I(mMonsterUnitInfo.taskSourceCfgID) != null)
                    {
                        GetComponent<DisplayComp>().ShowHUD(UI.HudTypes.HeroTalentTrail);
                        return;
                    }

                    GetComponent<DisplayComp>().ShowHUD(UI.HudTypes.IntelligenceTask);
                }
            }
            else
            {
                GetComponent<DisplayComp>().ShowHUD(UI.HudTypes.Monster);
            }
        }

        private void OnExitScene()
        {
            GetComponent<DisplayComp>().HideHUD();
        }

        /// <summary>
        /// Returns MaxCombatPower when it is positive. Otherwise it recomputes the power from
        /// soldiers, as InitFromData does.
        /// </summary>
        public long GetCombatPower()
        {
            var numericComp = this.GetComponent<NumericComp>();
            var maxCombatPower = numericComp.MaxCombatPower;
            if (maxCombatPower > 0)
            {
                return maxCombatPower;
            }

            IReadOnlyDictionary<int, int> troops;
            if (mMonsterUnitInfo?.soldiers is {Count: > 0})
            {
                troops = mMonsterUnitInfo.soldiers;
            }
            else
            {
                var cfg = CUnitConfigMonster.I(this.Master.TypeID);
                troops = cfg.Soldiers;
            }

            var monsterPower = TroopUtils.CalcSoldierCombatPower(troops, numericComp.NumericData);
            return monsterPower;
        }

        /// <summary>
        /// Each accessor falls back to Spawner or 0 when no monster data was given.
        /// </summary>
        public MonsterCreateSource CreateSource => mMonsterUnitInfo?.createSource ?? MonsterCreateSource.Spawner;

        public long CreateSourceBindID => mMonsterUnitInfo?.createSourceBindID ?? 0;

        public int ActivityCfgID => mMonsterUnitInfo?.activityCfgID ?? 0;

        public int RallyGridID => mMonsterUnitInfo?.rallyGridID ?? 0;

        public int TaskCfgID => mMonsterUnitInfo?.taskCfgID ?? 0;

        /// <summary>
        /// 获取触发奇遇的 热光配置表 ID
        /// </summary>
        public int GetHeroTalentCfgID()
        {
            // Returns taskSourceCfgID only for intelligence monsters with a nonzero task whose
            // CIntelligenceTask config exists and has Type 6; every other case yields 0.
            if (CreateSource != alteria.MonsterCreateSource.Intelligence)
            {
                return 0;
            }

            var taskId = this.TaskCfgID;
            if (taskId == 0)
            {
                return 0;
            }

            var intelligenceTask = CIntelligenceTask.I(taskId);
            if (intelligenceTask == null || intelligenceTask.Type != 6)
            {
                return 0;
            }

            return this.mMonsterUnitInfo.taskSourceCfgID;
        }

        /// <summary>
        /// Non-intelligence monsters, a missing task ID or a missing task config use the plain
        /// attack types. Task Type 1 maps to AttackPirateMain whether or not the troop is a rally,
        /// and Type 7 maps to the trail variants.
        /// </summary>
        public TroopBattleType GetMonsterTroopBattleType(bool isRallyTroop)
        {
            if (CreateSource != MonsterCreateSource.Intelligence || TaskCfgID == 0)
            {
                return isRallyTroop ? TroopBattleType.RallyAttackMonster : TroopBattleType.AttackMonster;
            }

            var cfg = CIntelligenceTask.I(TaskCfgID);
            if (cfg == null)
            {
                return isRallyTroop ? TroopBattleType.RallyAttackMonster : TroopBattleType.AttackMonster;
            }

            switch (cfg.Type)
            {
                case 1:
                    return TroopBattleType.AttackPirateMain;

                case 7:
                    return isRallyTroop ? TroopBattleType.RallyAttackTrailMonster : TroopBattleType.AttackTrailMonster;

                default:
                    return isRallyTroop ? TroopBattleType.RallyAttackMonster : TroopBattleType.AttackMonster;
            }
        }

        public MonsterUnitInfo MonsterUnitInfo => mMonsterUnitInfo;

        //获取随从Npc
        public int GetCreateFollowerNpcID()
        {
            // Chains three lookups. The activity config must have ActvType 52, and its ContentID
            // with the task ID forms a group key. That key must map to a CActvSaveDwarves entry,
            // whose FallowShip is returned; any miss returns 0.
            var cfg = CActvOnline.I(ActivityCfgID);
            if (cfg == null || cfg.ActvType != 52)
            {
                return 0;
            }

            var groupID = IntelligenceUtils.NewUniteDwarfID(cfg.ContentID, TaskCfgID);

            if (!CActvSaveDwarves.Instance.GroupParam2IDs.TryGetValue(groupID, out var id))
            {
                return 0;
            }

            var cfg2 = CActvSaveDwarves.I(id);
            if (cfg2 == null)
            {
                return 0;
            }

            return cfg2.FallowShip;
        }

        //活动推荐的武将id
        public HashSet<int> GetActivityRecommendHeroCfgIds()
        {
            // Intelligence monsters recommend the single hero of their task config. Other monsters
            // need an activity of ActvType 47 and take the hero of the CActvHeroSkillSell entry at
            // its ContentID.
            if (CreateSource == MonsterCreateSource.Intelligence)
            {
                var taskId = TaskCfgID;
                if (taskId == 0)
                {
                    return null;
                }

                var intelligenceTask = CIntelligenceTask.I(taskId);
                if (intelligenceTask == null || intelligenceTask.HeroID == 0)
                {
                    return null;
                }

                return new HashSet<int> {intelligenceTask.HeroID};
            }
            else
            {
                // A nonzero ActivityCfgID implies that mMonsterUnitInfo exists, since the accessor
                // returns 0 without it.
                if (ActivityCfgID == 0)
                {
                    return null;
                }

                var actv = CActvOnline.I(mMonsterUnitInfo.activityCfgID);
                if (actv == null)
                {
                    return null;
                }

                if (actv.ActvType == 47)
                {
                    var skillCfg = CActvHeroSkillSell.I(actv.ContentID);
                    if (skillCfg == null)
                    {
                        return null;
                    }

                    return new HashSet<int> {skillCfg.HeroID};
                }
                // Other activity types are logged as unsupported and yield null.
                Logger.ErrorFormat("GetActivityRecommendHeroCfgIds {0} not supported", actv.ActvType);
            }

            return null;
        }
    }
}
