/*
 * Routes tip data to a window of type T. Show plays the data at once when the window is active;
 * otherwise it buffers the data in a static list and opens the window. Each constructed T has its
 * own static list. OnShown plays the buffered data in order, then clears the list.
 */
using System.Collections.Generic;

namespace UI
{
    public abstract class UITipsBase<T, TSourceData> : UIBase where T : UITipsBase<T, TSourceData>, new()
    {
        static readonly List<TSourceData> SourceDatas = new List<TSourceData>();
       
        protected abstract void Play(TSourceData data);

        protected override void OnShown()
        {
            base.OnShown();
            if (SourceDatas.Count > 0)
            {
                foreach (var item in SourceDatas)
                {
                    this.Play(item);
                }
                SourceDatas.Clear();
            }
        }

        protected override void OnDestroyed()
        {
            // Destroying the window drops anything still buffered.
            SourceDatas.Clear();
            base.OnDestroyed();
        }

        public static void Show(TSourceData data)
        {
            var ui = WndMgr.Get<T>();
            if (ui != null && ui.IsActive)
            {
                ui.Play(data);
                return;
            }
            SourceDatas.Add(data);

            WndMgr.Show<T>();
        }
    }
}
