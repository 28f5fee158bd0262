/*
 * Shows or hides every object registered under the "sea" key in the scene's registry as this LOD
 * element is activated or deactivated. On exit it turns them back on, so the sea is left visible,
 * and nothing happens while the handle has no scene.
 */
using Map;
using Render.LOD;
using Utils;

namespace Render.Expedition
{
    public class SeaWater : ILODElement
    {
        private readonly MapSceneHandle SceneHandle;

        public SeaWater(MapSceneHandle sceneHandle)
        {
            SceneHandle = sceneHandle;
        }

        public IContext Context { get; set; }

        void ILODElement.Activate()
        {
            SetSeaWaterActive(true);
        }

        void ILODElement.Deactivate()
        {
            SetSeaWaterActive(false);
        }

        void ILODElement.UpdateLOD()
        {
        }

        void ILODElement.OnExit()
        {
            SetSeaWaterActive(true);
        }

        private void SetSeaWaterActive(bool active)
        {
            var scene = SceneHandle.Scene;
            if (scene == null) return;

            USceneObjectRegistry.SetGameObjectsActive(scene.SceneConfig.SceneName, "sea", active);
        }
    }
}
