/*
 * Creates one TownBuilding unit per entry in TownBuildingConfig.AllConfigs when the scene loads,
 * and deletes every unit of that type on destroy.
 */
using System.Collections.Generic;
using alteria;
using GameCommon.Pool;
using UnityEngine;

namespace Render.Scene
{
    public class TownBuildingSystem : SceneSystem
    {
        public override void OnSceneLoaded()
        {
            CreateBuildingUnits();
        }

        public override void OnDestroy()
        {
            GetSystem<UnitSystem>().DeleteUnitsByType((int)UnitType.TownBuilding);
        }

        private void CreateBuildingUnits()
        {
            IReadOnlyDictionary<int, TownBuildingConfig> allConfigs = TownBuildingConfig.AllConfigs;
            var unitSystem = GetSystem<UnitSystem>();

            using var _ = ListPool<UnitComp>.Get(out var units);
            foreach (var (_, info) in allConfigs)
            {
                units.Add(new TownBuildingComp
                {
                    BuildingConfig = info,
                });
                unitSystem.CreateUnit((int)UnitType.TownBuilding, units);
                // Cleared after each unit, so the pooled list carries only the next building's
                // component.
                units.Clear();
            }
        }
    }
}
