// Stand-in for Unity's uGUI UnityEngine.EventSystems.UIBehaviour (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Base of the uGUI components: the engine calls these messages by name, and the uGUI
    /// stand-ins override them.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>Whether the component is enabled and its GameObject active in the hierarchy.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        protected virtual void OnRectTransformDimensionsChange()
        {
        }
    }
}
