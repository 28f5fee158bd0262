/*
 * Holds the selected index shared by a FancySelectScrollView and its cells, along with the binding
 * that fills the cells. The index starts at -1, meaning nothing is selected.
 */
using System;

namespace UI
{
    public class SelectContext
    {
        private int mSelectedIndex = -1;

        public int SelectedIndex
        {
            get => mSelectedIndex;
            set
            {
                if (mSelectedIndex != value)
                {
                    mSelectedIndex = value;
                    onSelectedChanged?.Invoke(value);
                }
            }
        }

        /// <summary>
        /// 选中索引发生改变回调
        /// </summary>
        public Action<int> onSelectedChanged;

        public IPrefabInitEvent PrefabInitEvent { get; set; }
        
        public void AddRefreshEvent<T>(Action<T, int> callback) where T : UIWidget, new()
        {
            // A null callback leaves the existing binding in place; otherwise any previous binding
            // is replaced.
            if (callback == null) return;
            var e = new PrefabInitEventPack<T>();
            e.AddEvent(callback);
            PrefabInitEvent = e;
        }
    }
}
