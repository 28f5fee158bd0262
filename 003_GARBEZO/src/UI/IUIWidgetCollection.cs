using System.Collections.Generic;

namespace UI
{
    public interface IUIWidgetCollection
    {
        void Hide();

        void Destroy();
    }

    /// <summary>
    /// The holder exposes one UIWidget. The collection form has no widget accessor.
    /// </summary>
    public interface IUIWidgetHolder
    {
        UIWidget Widget { get; }

        void Hide();

        void Destroy();
    }

    /// <summary>
    /// An ordered collection of widgets (built at once or loaded asynchronously).
    /// </summary>
    public interface IUIWidgetList<T> : IUIWidgetCollection, IReadOnlyCollection<T> where T : UIWidget
    {
    }

    /// <summary>
    /// A keyed collection of widgets (built at once or loaded asynchronously).
    /// </summary>
    public interface IUIWidgetDictionary<TKey, TWidget> : IUIWidgetCollection, IReadOnlyDictionary<TKey, TWidget> where TWidget : UIWidget
    {
    }
}
