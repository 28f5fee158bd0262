/*
 * Base for scene systems. The scene calls OnInit and OnPostInit during initialization,
 * OnSceneLoaded on load, the unit hooks as units enter and leave, and OnDestroy in reverse order
 * on teardown.
 */
using JetBrains.Annotations;

namespace Render.Scene
{
    public abstract class SceneSystem
    {
        private Scene mScene;

        [NotNull]
        public Scene Scene
        {
            get => mScene;
            internal set => mScene = value;
        }

        /// <summary>
        /// Returning false stops the scene's initialization, and the scene ends FailedInitialized.
        /// </summary>
        public virtual bool OnInit()
        {
            return true;
        }

        public virtual void OnPostInit()
        {
        }

        public virtual void OnSceneLoaded()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public T GetSystem<T>() where T : SceneSystem
        {
            return mScene.GetSystem<T>();
        }

        public virtual void OnUnitEnter([NotNull] Unit unit)
        {
        }

        public virtual void OnUnitExit([NotNull] Unit unit)
        {
        }
    }
}
