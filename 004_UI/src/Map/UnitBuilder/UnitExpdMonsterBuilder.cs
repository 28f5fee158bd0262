/*
 * Builds expedition monster units. Their config is a CExpdMonsterConfig made on demand from the
 * troop table and kept in a static cache keyed by typeid, and they get the usual monster battle
 * components plus ExpdMonsterComp.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Map.UnitBuilder
{
    public sealed class UnitExpdMonsterBuilder : UnitBuilderBase
    {
        public override int UnitType()
        {
            return CUnitType.EXPD_MONSTER;
        }

        /// <summary>
        /// Static, so all builder instances share it; nothing here ever removes an entry.
        /// </summary>
        private static Dictionary<int, IUnitConfigBase> sConfigs = new Dictionary<int, IUnitConfigBase>();
        public override IUnitConfigBase GetUnitConfig(int typeid)
        {
            // The first call for a typeid, say 7, builds a config with ID 7 and the DKPrefab of
            // troop 7 and stores it. Later calls for 7 return that same object, so troop table
            // changes after that point are not picked up.
            if (!sConfigs.TryGetValue(typeid, out IUnitConfigBase config))
            {
                config = new CExpdMonsterConfig
                {
                    ID = typeid,
                    DKPrefab = CUnitConfigTroop.I(typeid).DKPrefab,
                };
                sConfigs[typeid] = config;
            }

            return config;
        }

        protected override void RegisterUnitCompTypes()
        {
            RegisterCompType<TimerComp>();
            RegisterCompType<DisplayComp>();
            RegisterCompType<SelectComp>();
            RegisterCompType<BattleStateComp>();
            RegisterCompType<BattleAnimationComp>();
            RegisterCompType<MovementComp>();
            RegisterCompType<BattleUnitComp>();
            RegisterCompType<FormulaAdapterComp>();
            RegisterCompType<ExpdMonsterComp>();
            RegisterCompType<NumericComp>();
            RegisterCompType<TroopTargetsComp>();
            RegisterCompType<SkillComp>();
            RegisterCompType<ObstacleComp>();
        }
    }
}
