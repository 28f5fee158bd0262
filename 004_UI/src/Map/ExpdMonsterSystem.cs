/*
 * Holds expedition monster power data for a map scene and looks up the power bounds for a level.
 * InitFromData stores the given data, or an empty instance when null, so lookups have an object to
 * read. GetSceneData writes that same instance back into outgoing scene data.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GameCommon;
using GameEvent;
using alteria;
using Cfg = GameCommon.Cfg;

namespace Map
{
    [Order(-492)]
    public sealed class ExpdMonsterSystem : SceneSystem<MapSceneExpdMonsterData>
    {
        private MapSceneExpdMonsterData mSceneExpdMonsterData;

        public (long, long) GetExpdMonsterPowerRange(int level)
        {
            // A level missing from either table falls back to the default value for that bound.
            long min = mSceneExpdMonsterData.expdMonsterMinPower.GetValueOrDefault(level);
            long max = mSceneExpdMonsterData.expdMonsterMaxPower.GetValueOrDefault(level);
            return (min, max);
        }

        protected override async Task<bool> InitFromData(MapSceneExpdMonsterData expdMonsterData)
        {
            if (!await base.InitFromData(expdMonsterData))
                return false;
            mSceneExpdMonsterData = expdMonsterData ?? new MapSceneExpdMonsterData();
            return true;
        }

        public override void GetSceneData(MapSceneData data)
        {
            base.GetSceneData(data);
            data.monsterData = mSceneExpdMonsterData;
        }

        public override async Task PreDestroy(bool removeFromDB)
        {
            await base.PreDestroy(removeFromDB);
        }
    }
}
