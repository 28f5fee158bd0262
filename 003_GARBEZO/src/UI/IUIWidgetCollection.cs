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
}
