// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.ScrollSnap, a Unity UI plug-in (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Pages through the children of its ScrollRect's content one at a time: ChangePage moves to
    /// a page (kept within the pages there are) and raises onPageChange.
    /// </summary>
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollSnap : MonoBehaviour
    {
        public delegate void PageSnapChange(int page);

        public event PageSnapChange onPageChange;

        private int _currentPage;

        public void ChangePage(int page)
        {
            var scrollRect = GetComponent<ScrollRect>();
            var pages = scrollRect != null && scrollRect.content != null ? scrollRect.content.childCount : 0;
            if (pages > 0)
                page = Mathf.Clamp(page, 0, pages - 1);
            _currentPage = page;
            onPageChange?.Invoke(_currentPage);
        }
    }
}
