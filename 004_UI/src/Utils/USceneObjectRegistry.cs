/*
 * Lets code anywhere find GameObjects in a loaded scene by label. Each scene has one registry
 * component, which records itself in a static table keyed by scene name on Awake and removes that
 * key on OnDestroy. Labelled entries are set up in the inspector, labels may repeat, and each
 * query walks the list in order. The static methods forward to the named scene's registry and do
 * nothing when none is registered; the component and child lookups also report a miss. Entries
 * flagged ignoreSetActive are skipped by the activation calls but are still returned by queries.
 */
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;

namespace Utils
{
    [DisallowMultipleComponent]
    public class USceneObjectRegistry : MonoBehaviour
    {
        [System.Serializable]
        private class GameObjectEntry {
            public string label;

            public GameObject gameObject;

            public bool ignoreSetActive;
        }
        
        /// <summary>
        /// Keyed by scene name, so only one registry per scene name may be awake at a time.
        /// Dictionary.Add throws on a second one, and DisallowMultipleComponent only limits the
        /// component to one per GameObject.
        /// </summary>
        private static readonly Dictionary<string, USceneObjectRegistry> Controllers = new Dictionary<string, USceneObjectRegistry>();

        [SerializeField]
        private List<GameObjectEntry> entries = new List<GameObjectEntry>();

        void Awake()
        {
            var key = gameObject.scene.name;
            Controllers.Add(key, this);
        }

        void OnDestroy()
        {
            // Removes by scene name rather than by instance, so whatever is registered under this
            // scene's name is dropped.
            var key = gameObject.scene.name;
            Controllers.Remove(key);
        }
        
        /// <summary>
        /// Returns null when no registry is registered for sceneName.
        /// </summary>
        public static USceneObjectRegistry GetCtrl(string sceneName)
        {
            Controllers.TryGetValue(sceneName, out var ctrl);
            return ctrl;
        }

        public static void GetGameObjects(string sceneName, string label, ICollection<GameObject> gameObjects)
        {
            if (Controllers.TryGetValue(sceneName, out var ctrl))
            {
                ctrl.GetGameObjects(label, gameObjects);
            }
        }

        public static void SetAllGameObjectsActive(string sceneName, bool active)
        {
            if (Controllers.TryGetValue(sceneName, out var ctrl))
            {
                ctrl.SetAllGameObjectsActive(active);
            }
        }

        public static void SetGameObjectsActive(string sceneName, string label, bool active)
        {
            if (Controllers.TryGetValue(sceneName, out var ctrl))
            {
                ctrl.SetGameObjectsActive(label, active);
            }
        }

        /// <summary>
        /// A missing registry and a missing component both give false, a null comp and the same
        /// ErrorFormat call, so the caller cannot tell the two cases apart.
        /// </summary>
        public static bool TryGetComponent<T>(string sceneName, string label, out T comp) where T : Component
        {
            Controllers.TryGetValue(sceneName, out var ctrl);
            var retComp = ctrl != null ? ctrl.GetComponent<T>(label) : default;

            if (retComp != null)
            {
                comp = retComp;
                return true;
            }

            D.I?.ErrorFormat("Not found component {0} with label {1} in scene {2}", typeof(T).FullName, label, sceneName);
            comp = null;
            return false;
        }

        public static bool FindChildGameObject(string sceneName, string label, string childName, out GameObject go)
        {
            Controllers.TryGetValue(sceneName, out var ctrl);
            // Unity's null check on ctrl also treats a destroyed registry as missing.
            go = ctrl != null ? ctrl.FindChildGameObject(label, childName) : null;

            if (go != null)
            {
                return true;
            }

            D.I?.ErrorFormat("Not found child gameObject {0} with label {1} in scene {2}", childName, label, sceneName);
            return false;
        }
        
        /// <summary>
        /// Appends every non-null object whose label matches and leaves items already in the
        /// collection in place.
        /// </summary>
        public void GetGameObjects(string label, ICollection<GameObject> gameObjects)
        {
            foreach (var entry in entries)
            {
                if (entry.label == label && entry.gameObject != null)
                {
                    gameObjects.Add(entry.gameObject);
                }
            }
        }
        
        public void SetGameObjectsActive(string label, bool active)
        {
            foreach (var entry in entries)
            {
                if (entry.ignoreSetActive)
                {
                    continue;
                }

                if (entry.label == label && entry.gameObject != null)
                {
                    entry.gameObject.SetActive(active);
                }
            }
        }
        
        public void SetAllGameObjectsActive(bool active)
        {
            foreach (var entry in entries)
            {
                if (entry.ignoreSetActive)
                {
                    continue;
                }
                
                if (entry.gameObject != null)
                {
                    entry.gameObject.SetActive(active);
                }
            }
        }
        
        /// <summary>
        /// Returns the component from the first entry, in list order, whose label matches and whose
        /// object has a T. Later matches are ignored, and default is returned when none matches.
        /// </summary>
        public T GetComponent<T>(string label) where T : Component
        {
            foreach (var entry in entries)
            {
                if (entry.label == label && entry.gameObject != null &&
                    entry.gameObject.TryGetComponent<T>(out var comp))
                {
                    return comp;
                }
            }

            return default;
        }
        
        /// <summary>
        /// Transform.Find takes a direct child name or a slash-separated path under each matching
        /// object. The first matching entry that has such a child wins.
        /// </summary>
        public GameObject FindChildGameObject(string label, string childName)
        {
            foreach (var entry in entries)
            {
                if (entry.label == label && entry.gameObject != null)
                {
                    var child = entry.gameObject.transform.Find(childName);
                    if (child != null)
                    {
                        return child.gameObject;
                    }
                }
            }

            return null;
        }
    }
}
