/*
 * Base for game-state plugins. Master is set at init. Prepare and OnDisconnected default to true
 * and OnReconnected to false. DestroySelf asks Master to remove the plugin.
 */
using JetBrains.Annotations;

namespace GameState {
    public abstract class GStatePluginBase : IGStatePlugin {
        [NotNull] public IGState Master { protected get; init; }

        public virtual bool Prepare() {
            return true;
        }

        public abstract void Enter();

        public abstract void Exit(GsStatePluginExitReason reason);

        public virtual bool OnDisconnected(bool silent) {
            return true;
        }

        public virtual bool OnReconnected(bool silent) {
            return false;
        }

        protected void DestroySelf() {
            Master.RemovePlugin(this);
        }
    }
}
