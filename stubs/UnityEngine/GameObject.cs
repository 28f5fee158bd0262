// Stand-in for Unity's UnityEngine.GameObject (the engine is the host and is not rebuilt here): a named object in the
// scene with its components and its active state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a scene object's components, with its Transform at index 0, and both its own active
    /// state and its active state in the hierarchy. SetActive and UpdateActive push activation down
    /// through the children and call each MonoBehaviour's handler. DestroyTree tears down a whole
    /// subtree. Each object registers itself in Engine.s_GameObjects, which the Find methods scan.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_ActiveInHierarchy;
        // Loaded for a prefab that does not ship (see StandIn.Placeholder), or made inside such an object.
        internal bool m_Placeholder;
        // Set while this object's active state is being applied (OnEnable/OnDisable of it and its children).
        private bool m_Activating;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, bool activate, Type transformType = null)
        {
            Engine.EnsureMainThread();
            this.name = name;
            var tr = (Transform)Activator.CreateInstance(transformType ?? typeof(Transform), true);
            tr.m_GameObject = this;
            m_Components.Add(tr);
            Engine.s_GameObjects.Add(this);
            if (activate) m_ActiveInHierarchy = true;
        }

        public Transform transform => (Transform)m_Components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveInHierarchy;
        public bool isStatic { get; set; }
        public int layer { get; set; }
        /// <summary>
        /// Any string is taken as a tag here, unlike Unity, which throws when the tag is not
        /// defined.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value; }
        /// <summary>
        /// Any object not under a DontDestroyOnLoad root reports the active scene here, unlike
        /// Unity, which gives the scene the object belongs to.
        /// </summary>
        public Scene scene => transform.root.gameObject.m_DontDestroyOnLoad ? new Scene("DontDestroyOnLoad") : SceneManager.GetActiveScene();
        public bool CompareTag(string tag) => m_Tag == tag;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            if (m_Activating)
            {
                Debug.LogError($"GameObject {name} is already being activated or deactivated.");
                return;
            }
            m_ActiveSelf = value;
            var parent = transform.parent;
            if (parent == null || parent.gameObject.m_ActiveInHierarchy) UpdateActive(value);
        }

        // Applies the new active-in-hierarchy state to this object and its children (OnEnable/OnDisable, Awake on first activation).
        internal void UpdateActive(bool active)
        {
            bool now = active && m_ActiveSelf;
            if (now == m_ActiveInHierarchy) return;
            m_ActiveInHierarchy = now;
            m_Activating = true;
            try
            {
                foreach (var c in m_Components.ToArray())
                    if (c is MonoBehaviour mb) mb.OnHierarchyActiveChanged(now);
                foreach (var child in transform.m_Children.ToArray())
                    child.gameObject.UpdateActive(now);
            }
            finally { m_Activating = false; }
        }

        // Whether this object or one above it is a blank placeholder prefab.
        internal bool InPlaceholder
        {
            get
            {
                for (var t = transform; t != null; t = t.m_Parent)
                    if (t.gameObject.m_Placeholder) return true;
                return false;
            }
        }

        // In a placeholder, a component that is looked up and missing comes into being, if it is a concrete component type.
        private Component AddMissingComponent(Type type)
        {
            if (m_Destroyed || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters || !typeof(Component).IsAssignableFrom(type)
                || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || !InPlaceholder) return null;
            return AddComponent(type, true);
        }

        // A new clone (built inactive in the hierarchy) wakes as Unity's objects do when they enter the scene.
        internal void ActivateTree()
        {
            var parent = transform.parent;
            UpdateActive(parent == null || parent.gameObject.m_ActiveInHierarchy);
        }

        // Components
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType) => AddComponent(componentType, false);

        // held: the component stands for one that the placeholder's prefab holds, and wakes with its serialized fields as
        // Unity's deserializer gives them (StandIn.Placeholder.Deserialize).
        private Component AddComponent(Type componentType, bool held)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform)) return ReplaceTransformWithRect();
                return transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && !TryGetComponent(t, out _)) AddComponent(t, held);
            var c = (Component)Activator.CreateInstance(componentType, true);
            if (held) Placeholder.Deserialize(c);
            AttachComponent(c);
            if (m_ActiveInHierarchy && c is MonoBehaviour mb) mb.OnHierarchyActiveChanged(true);
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            c.OnAttached();
        }

        private RectTransform ReplaceTransformWithRect()
        {
            var old = transform;
            var rt = new RectTransform { m_GameObject = this };
            rt.CopyFrom(old);
            m_Components[0] = rt;
            return rt;
        }

        /// <summary>
        /// A missing component gives null here as in Unity, except inside a placeholder, where a
        /// concrete component type is added and returned instead.
        /// </summary>
        public T GetComponent<T>() => TryGetComponent<T>(out var c) ? c : (T)(object)AddMissingComponent(typeof(T));
        public Component GetComponent(Type type) => TryGetComponent(type, out var c) ? c : AddMissingComponent(type);
        public Component GetComponent(string type) => m_Components.FirstOrDefault(c => c.GetType().Name == type);
        public bool TryGetComponent<T>(out T component) { component = m_Components.OfType<T>().FirstOrDefault(); return component != null; }
        public bool TryGetComponent(Type type, out Component component) { component = m_Components.FirstOrDefault(type.IsInstanceOfType); return component != null; }
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(m_Components.OfType<T>()); }
        public Component[] GetComponents(Type type) => m_Components.Where(type.IsInstanceOfType).ToArray();
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => transform.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => transform.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => transform.GetComponentsInChildren(results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => transform.GetComponentsInChildren(includeInactive, results);
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => transform.GetComponentInParent<T>(includeInactive);

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in m_Components.ToArray())
                if (c is MonoBehaviour mb) received |= mb.InvokeByName(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }
        /// <summary>
        /// The options argument is ignored here, so a receiver is never required, unlike Unity,
        /// which logs an error under RequireReceiver when no component handles the message.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var mb in GetComponentsInChildren<MonoBehaviour>()) mb.InvokeByName(methodName, parameter);
        }

        // Finding in the scene
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains('/'))
            {
                var path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (var go in Engine.s_GameObjects.ToArray())
                {
                    if (!go.m_Destroyed && go.transform.parent == null && go.name == rootName)
                    {
                        var t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                }
                return null;
            }
            return Engine.s_GameObjects.FirstOrDefault(g => !g.m_Destroyed && g.m_ActiveInHierarchy && g.name == name);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag)
            => Engine.s_GameObjects.FirstOrDefault(g => !g.m_Destroyed && g.m_ActiveInHierarchy && g.m_Tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag)
            => Engine.s_GameObjects.Where(g => !g.m_Destroyed && g.m_ActiveInHierarchy && g.m_Tag == tag).ToArray();

        internal void DestroyTree()
        {
            if (m_Destroyed) return;
            if (m_ActiveInHierarchy) UpdateActive(false);
            foreach (var child in transform.m_Children.ToArray()) child.gameObject.DestroyTree();
            for (int i = m_Components.Count - 1; i >= 1; i--) m_Components[i].DestroyComponent();
            transform.DetachFromParent();
            transform.m_Destroyed = true;
            m_Destroyed = true;
            Engine.s_GameObjects.Remove(this);
        }
    }
}
