/*
 * Immutable scene-unload request: a scene name and a garbage-collection flag. ToString leaves out
 * the flag.
 */
namespace Services.Scene {
    public readonly struct UnloadSceneData {
        public string SceneName { get; }
        public bool CollectGarbage { get; }

        public UnloadSceneData(string sceneName, bool collectGarbage) {
            SceneName = sceneName;
            CollectGarbage = collectGarbage;
        }

        public override string ToString() {
            return $"type:{GetType().FullName} sceneName:{SceneName}";
        }
    }
}
