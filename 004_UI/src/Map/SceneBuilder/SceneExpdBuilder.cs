/*
 * Lists the scene systems used when the scene mode is Expd. The base class runs
 * RegisterSystemTypes once, on the first GetSceneSystemTypes call, and caches the sorted result.
 */
using alteria;

namespace Map.SceneBuilder
{
    public sealed class SceneExpdBuilder:SceneBuilderBase
    {
        public override SceneMode SceneMode()
        {
            return alteria.SceneMode.Expd;
        }

        protected override void RegisterSystemTypes()
        {
            // The blank-line groups are only visual: the base class sorts the whole list
            // afterwards, so moving a line here does not change the order consumers see.
            // Registering a type twice would leave it in the list twice.
            RegisterSystemType<UnitySceneSystem>();
            
            RegisterSystemType<MsgSystem>();
            RegisterSystemType<TimerSystem>();
            RegisterSystemType<LocationSystem>();
            RegisterSystemType<AOISystem>();
            RegisterSystemType<UnionSystem>();
            RegisterSystemType<NavSystem>();
            RegisterSystemType<UnitSystem>();
            RegisterSystemType<CrossSystem>();
            RegisterSystemType<ExpdMonsterSystem>();
            RegisterSystemType<ExpdSystem>();
            RegisterSystemType<ExpdTileSystem>();
            RegisterSystemType<EffectSystem>();
            RegisterSystemType<StaticUnitLocationSystem>();
            
            RegisterSystemType<WorldCameraSystem>();
            RegisterSystemType<SelectSystem>();
            RegisterSystemType<HUDSystem>();
            RegisterSystemType<FakeUnitSystem>();
            
            RegisterSystemType<MarchLineSystem>();
            RegisterSystemType<MapMarkSystem>();
        }
    }
}
