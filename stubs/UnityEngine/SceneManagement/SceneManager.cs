// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (the engine is the host and is not rebuilt here).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static Scene s_Active = new Scene("Boot");

        public static Scene GetActiveScene() => s_Active;
        // Only the boot scene is loaded here (engine scenes are not written): another name gives an invalid scene.
        public static Scene GetSceneByName(string name) => name == s_Active.name ? s_Active : default;
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid()) return false;
            s_Active = scene;
            return true;
        }
    }
}
