/*
 * Sets up the big-map scene. It reports SceneMode.Map as its scene kind. When the base builder
 * asks for systems, it registers the map's system types one generic call at a time, from Unity
 * scene handling and messaging through navigation, units, camera, fog and map marks.
 */
using alteria;

namespace Map.SceneBuilder
{
    /// <summary>
    /// 大地图场景
    /// </summary>
    public sealed class SceneMapBuilder : SceneBuilderBase
    {
        /// <summary>
        /// 场景类型
        /// </summary>
        public override SceneMode SceneMode()
        {
            // The alteria qualifier is needed because inside this class the bare name SceneMode
            // resolves to this method, so SceneMode.Map would not compile.
            return alteria.SceneMode.Map;
        }

        /// <summary>
        /// 场景系统
        /// </summary>
        protected override void RegisterSystemTypes()
        {
            this.RegisterSystemType<UnitySceneSystem>();
            this.RegisterSystemType<MsgSystem>();
            this.RegisterSystemType<TimerSystem>();
            this.RegisterSystemType<LocationSystem>();
            this.RegisterSystemType<AOISystem>();
            this.RegisterSystemType<UnionSystem>();

            this.RegisterSystemType<NavSystem>();
            this.RegisterSystemType<UnitSystem>();
            this.RegisterSystemType<CitySystem>();
            this.RegisterSystemType<CrossSystem>();
            this.RegisterSystemType<EffectSystem>();
            this.RegisterSystemType<StaticUnitLocationSystem>();
            this.RegisterSystemType<WorldCameraSystem>();
            this.RegisterSystemType<SelectSystem>();
            this.RegisterSystemType<HUDSystem>();
            this.RegisterSystemType<TeleportSystem>();
            this.RegisterSystemType<IntelligenceSystem>();
            this.RegisterSystemType<FakeUnitSystem>();
            this.RegisterSystemType<MarchLineSystem>();
            this.RegisterSystemType<FogSystem>();
            this.RegisterSystemType<MapMarkSystem>();
        }
    }
}
