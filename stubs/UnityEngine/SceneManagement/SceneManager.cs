// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (the engine is the host and is not rebuilt here).
// Engine scenes are not written: a scene that is loaded is an empty one under its file's name.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static Scene s_Active = new Scene("Boot");
        private static readonly List<Scene> s_Loaded = new List<Scene>();

        public static Scene GetActiveScene() => s_Active;
        // The boot scene and the scenes loaded since; another name gives an invalid scene.
        public static Scene GetSceneByName(string name) => name == s_Active.name ? s_Active : s_Loaded.Find(s => s.name == name);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid()) return false;
            s_Active = scene;
            return true;
        }

        // The load reaches 0.9 at once and ends on a frame after allowSceneActivation is (or stays) true.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { m_Progress = 0.9f };
            var scene = new Scene(Path.GetFileNameWithoutExtension(sceneName));
            op.m_Activate = () =>
            {
                if (mode == LoadSceneMode.Single) s_Loaded.Clear();
                if (!s_Loaded.Contains(scene)) s_Loaded.Add(scene);
                if (mode == LoadSceneMode.Single) s_Active = scene;
                op.Complete();
            };
            StandIn.Engine.PostToMainThread(() => op.allowSceneActivation = op.allowSceneActivation);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            var name = Path.GetFileNameWithoutExtension(sceneName);
            StandIn.Engine.PostToMainThread(() =>
            {
                s_Loaded.RemoveAll(s => s.name == name);
                if (s_Active.name == name) s_Active = new Scene("Boot");
                op.Complete();
            });
            return op;
        }
    }
}
