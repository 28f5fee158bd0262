/*
 * Wraps one GameObject in a widget of type T. Create hides the new widget, and Hide and Destroy
 * forward to it, so Create must run before either of them.
 */
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 单个Widget持有器。
    /// </summary>
    public class UIWidgetHolder<T> : IUIWidgetHolder where T : UIWidget, new()
    {
        private T mWidget;
        UIWidget IUIWidgetHolder.Widget => mWidget;
        
        public T Create(GameObject go)
        {
            mWidget = new T { GameObject = go };
            mWidget.Hide();
            return mWidget;
        }

        public void Hide()
        {
            mWidget.Hide();
        }

        public void Destroy()
        {
            // Only the widget is destroyed here. Its GameObject stays, unlike in the list and
            // dictionary collections.
            mWidget.Destroy();
        }
    }
}
