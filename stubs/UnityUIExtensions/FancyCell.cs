// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.FancyCell, a Unity UI plug-in (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI.Extensions
{
    /// <summary>One cell of a FancyScrollView: shows the item at Index and is placed by its position (0..1).</summary>
    public abstract class FancyCell<TItemData, TContext> : MonoBehaviour where TContext : class, new()
    {
        public int Index { get; set; } = -1;

        public virtual bool IsVisible => gameObject.activeSelf;

        protected TContext Context { get; private set; }

        public virtual void SetContext(TContext context) => Context = context;

        public virtual void Initialize()
        {
        }

        public virtual void SetVisible(bool visible) => gameObject.SetActive(visible);

        public abstract void UpdateContent(TItemData itemData);

        public abstract void UpdatePosition(float position);
    }
}
