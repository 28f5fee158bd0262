/*
 * Sets up the replay scene. It reports SceneMode.Replay and registers five systems, including
 * ReplayPerformSystem, rather than the map scene's longer list.
 */
using alteria;

namespace Map.SceneBuilder
{
    /// <summary>
    /// 回放场景
    /// </summary>
    public sealed class SceneReplayBuilder : SceneBuilderBase
    {
        /// <summary>
        /// 场景类型
        /// </summary>
        public override SceneMode SceneMode()
        {
            // The alteria qualifier makes the name resolve to the enum rather than to this
            // SceneMode method.
            return alteria.SceneMode.Replay;
        }

        /// <summary>
        /// 场景系统
        /// </summary>
        protected override void RegisterSystemTypes()
        {
            this.RegisterSystemType<UnitSystem>();
            this.RegisterSystemType<TimerSystem>();
            this.RegisterSystemType<EffectSystem>();
            this.RegisterSystemType<ReplayPerformSystem>();
            this.RegisterSystemType<MarchLineSystem>();
        }
    }
}
