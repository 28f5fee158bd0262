// Stand-in for Unity's UnityEngine.SceneManagement.Scene (the engine is the host and is not rebuilt here): the one
// scene of the stand-in player (engine scenes are not written), and the DontDestroyOnLoad scene.
using System;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene : IEquatable<Scene>
    {
        private readonly string m_Name;

        internal Scene(string name) { m_Name = name; }

        public string name => m_Name;
        public bool IsValid() => m_Name != null;

        public void GetRootGameObjects(System.Collections.Generic.List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(GetRootGameObjects());
        }

        public GameObject[] GetRootGameObjects()
        {
            var self = this;
            return Engine.s_GameObjects.Where(g => g.transform.parent == null && g.scene == self).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.m_Name == b.m_Name;
        public static bool operator !=(Scene a, Scene b) => a.m_Name != b.m_Name;
        public bool Equals(Scene other) => m_Name == other.m_Name;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => m_Name?.GetHashCode() ?? 0;
    }
}
