/*
 * Immutable scene-load request: scene name, whether to make it the active scene and an optional
 * camera culling mask. ToString leaves out the mask.
 */
namespace Services.Scene {
    public readonly struct LoadSceneData {
        public string SceneName { get; }
        public bool SetToActiveScene { get; }
        public int? CameraCullingMask { get; }

        public LoadSceneData(string sceneName, bool setToActiveScene, int? cameraCullingMask = null) {
            SceneName = sceneName;
            SetToActiveScene = setToActiveScene;
            CameraCullingMask = cameraCullingMask;
        }

        public override string ToString() {
            return $"type:{GetType().FullName} sceneName:{SceneName} setToActiveScene:{SetToActiveScene}";
        }
    }
}
