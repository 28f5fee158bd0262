// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.FancyScrollView, a Unity UI plug-in (the engine is the host and is not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// A scroll view whose cells are placed by position rather than by layout. The view position
    /// is counted in items; the item at the position sits at scrollOffset, and each item further
    /// on sits cellInterval further along. Cells are made from CellPrefab as many as the view can
    /// show and reused as the position moves; with loop on, the items repeat without end.
    /// </summary>
    public abstract class FancyScrollView<TItemData, TContext> : MonoBehaviour where TContext : class, new()
    {
        [SerializeField, Range(1e-2f, 1f)] protected float cellInterval = 0.2f;
        [SerializeField, Range(0f, 1f)] protected float scrollOffset = 0.5f;
        [SerializeField] protected bool loop;
        [SerializeField] protected Transform cellContainer;

        private readonly List<FancyCell<TItemData, TContext>> pool = new List<FancyCell<TItemData, TContext>>();
        private bool initialized;
        private float currentPosition;

        protected abstract GameObject CellPrefab { get; }

        protected IList<TItemData> ItemsSource { get; set; } = new List<TItemData>();

        protected TContext Context { get; } = new TContext();

        protected virtual void Initialize()
        {
        }

        /// <summary>Shows a new list of items at the current position.</summary>
        protected virtual void UpdateContents(IList<TItemData> itemsSource)
        {
            ItemsSource = itemsSource;
            Refresh();
        }

        /// <summary>Gives every visible cell its item again.</summary>
        protected virtual void Refresh() => UpdatePosition(currentPosition, true);

        protected virtual void UpdatePosition(float position) => UpdatePosition(position, false);

        private void UpdatePosition(float position, bool forceRefresh)
        {
            if (!initialized)
            {
                initialized = true;
                Initialize();
            }
            currentPosition = position;
            var slots = Mathf.CeilToInt(1f / cellInterval) + 1;
            EnsureCells(slots);
            if (pool.Count == 0)
                return;

            // The first item whose place is at or after the start of the view.
            var firstIndex = Mathf.CeilToInt(position - scrollOffset / cellInterval);
            var count = ItemsSource.Count;
            var shown = new HashSet<FancyCell<TItemData, TContext>>();
            for (var i = 0; i < slots; i++)
            {
                var index = firstIndex + i;
                var place = scrollOffset + (index - position) * cellInterval;
                var cell = pool[Wrap(index, pool.Count)];
                var itemIndex = loop && count > 0 ? Wrap(index, count) : index;
                if (itemIndex < 0 || itemIndex >= count || place > 1f || shown.Contains(cell))
                {
                    if (!shown.Contains(cell))
                        cell.SetVisible(false);
                    continue;
                }
                shown.Add(cell);
                if (forceRefresh || cell.Index != itemIndex || !cell.IsVisible)
                {
                    cell.Index = itemIndex;
                    cell.SetVisible(true);
                    cell.UpdateContent(ItemsSource[itemIndex]);
                }
                cell.UpdatePosition(place);
            }
        }

        private void EnsureCells(int slots)
        {
            var container = cellContainer != null ? cellContainer : transform;
            while (pool.Count < slots && CellPrefab != null)
            {
                var cell = Instantiate(CellPrefab, container).GetComponent<FancyCell<TItemData, TContext>>();
                if (cell == null)
                    break;
                cell.SetContext(Context);
                cell.Initialize();
                cell.SetVisible(false);
                pool.Add(cell);
            }
        }

        private static int Wrap(int index, int count) => count <= 0 ? 0 : ((index % count) + count) % count;
    }
}
