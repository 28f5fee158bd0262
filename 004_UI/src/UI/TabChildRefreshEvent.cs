/*
 * Binds child GameObjects to widget instances of T, keyed by the object's instance id. Refresh
 * creates the widget on the first visit, through T's constructor that takes the GameObject, then
 * shows it and passes the index and widget to the registered callbacks. Release hides the bound
 * widget, and ReleaseAll destroys every bound widget.
 */
namespace UI
{
    public class TabChildRefreshEvent<T> : IChildRefresh where T : UIWidget
    {
        private System.Action<int, T> mOnRefreshEvent;

        public void Refresh(int index, UnityEngine.GameObject go)
        {
            int instanceId = go.GetInstanceID();

            if (!mTemp.TryGetValue(instanceId, out T outer))
            {
                // T needs a public constructor with a single GameObject parameter, or
                // CreateInstance throws.
                outer = (T)System.Activator.CreateInstance(typeof(T), new object[] { go });
                mTemp[instanceId] = outer;
            }

            outer.Show();
            mOnRefreshEvent?.Invoke(index, outer);
        }

        public void Release(int index, UnityEngine.GameObject go)
        {
            int instanceId = go.GetInstanceID();

            if (mTemp.TryGetValue(instanceId, out T outer))
            {
                outer.Hide();
            }
        }

        public void ReleaseAll()
        {
            foreach (var kv in mTemp)
            {
                kv.Value?.Destroy();
            }
        }

        public T1 GetBindObject<T1>(UnityEngine.GameObject go)
        {
            // Returns default when the object has no widget bound or the widget is not a T1.
            return mTemp.TryGetValue(go.GetInstanceID(), out T outer) && outer is T1 bound ? bound : default;
        }

        public void AddEvent(System.Action<int, T> onRefreshEvent)
        {
            mOnRefreshEvent += onRefreshEvent;
        }

        private System.Collections.Generic.Dictionary<int, T> mTemp = new System.Collections.Generic.Dictionary<int, T>();
    }
}
