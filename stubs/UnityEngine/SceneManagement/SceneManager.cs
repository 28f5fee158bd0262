// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (the engine is the host and is not rebuilt here).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static Scene s_Active = new Scene("Boot");

        public static Scene GetActiveScene() => s_Active;
    }
}
