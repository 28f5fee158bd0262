/*
 * Gives each unit its own event channel. EventComp implements IEventMgr by forwarding every
 * register, unregister and fire call to a private EventMgr instance that it creates. The overloads
 * cover events with zero to five arguments, each matched to an EventType of the same arity.
 */
using GameEvent;

namespace Map
{
    public sealed class EventComp : UnitComp, IEventMgr
    {
        /// <summary>
        /// Created together with the component, so it exists before any forwarding call.
        /// </summary>
        private EventMgr mEventMgr = new EventMgr();

        
        public EventComp(Unit master)
        {
        }
        
        /// <summary>
        /// Register overloads pass the callback and listener through unchanged. The listener is the
        /// key that UnregisterEvent(listener) later uses to remove them.
        /// </summary>
        public void RegisterEvent(EventType type, System.Action callback, object listener)
        {
            mEventMgr.RegisterEvent(type, callback, listener);
        }

        public void RegisterEvent<T>(EventType<T> type, System.Action<T> callback, object listener)
        {
            mEventMgr.RegisterEvent(type, callback, listener);
        }

        public void RegisterEvent<T1, T2>(EventType<T1, T2> type, System.Action<T1, T2> callback, object listener)
        {
            mEventMgr.RegisterEvent(type, callback, listener);
        }

        public void RegisterEvent<T1, T2, T3>(EventType<T1, T2, T3> type, System.Action<T1, T2, T3> callback, object listener)
        {
            mEventMgr.RegisterEvent(type, callback, listener);
        }

        public void RegisterEvent<T1, T2, T3, T4>(EventType<T1, T2, T3, T4> type, System.Action<T1, T2, T3, T4> callback, object listener)
        {
            mEventMgr.RegisterEvent(type, callback, listener);
        }

        public void RegisterEvent<T1, T2, T3, T4, T5>(EventType<T1, T2, T3, T4, T5> type, System.Action<T1, T2, T3, T4, T5> callback, object listener)
        {
            mEventMgr.RegisterEvent(type, callback, listener);
        }

        public void UnregisterEvent(EventTypeBase type, object listener)
        {
            mEventMgr?.UnregisterEvent(type, listener);
        }

        /// <summary>
        /// 删除与此对象有关的事件，由于外面往往使用 this 来替换 listener，因此该函数用法就是
        /// 在 OnDestroy 中调用 EventMgr.UnregisterEvent(this) 即可清除注册该对象的所有事件
        /// 特化了内部使用的细节，因此提高了执行效率
        /// </summary>
        public void UnregisterEvent(object listener)
        {
            mEventMgr?.UnregisterEvent(listener);
        }
        
        // 从事件管理器中删除所有相关注册事件
        public void UnregisterEvent(EventTypeBase type)
        {
            mEventMgr?.UnregisterEvent(type);
        }
        
        // 发送相应事件，通知所有相关回调进行回调处理
        public void FireEvent(EventType type)
        {
            // Firing delegates straight to the owned manager; the overloads differ only in how
            // many typed arguments they pass on.
            mEventMgr.FireEvent(type);
        }

        public void FireEvent<T>(EventType<T> type, T arg1)
        {
            mEventMgr.FireEvent(type, arg1);
        }

        public void FireEvent<T1, T2>(EventType<T1, T2> type, T1 arg1, T2 arg2)
        {
            mEventMgr.FireEvent(type, arg1, arg2);
        }

        public void FireEvent<T1, T2, T3>(EventType<T1, T2, T3> type, T1 arg1, T2 arg2, T3 arg3)
        {
            mEventMgr.FireEvent(type, arg1, arg2, arg3);
        }

        public void FireEvent<T1, T2, T3, T4>(EventType<T1, T2, T3, T4> type, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            mEventMgr.FireEvent(type, arg1, arg2, arg3, arg4);
        }

        /// <summary>
        /// The five-argument overload is the largest arity this component supports.
        /// </summary>
        public void FireEvent<T1, T2, T3, T4, T5>(EventType<T1, T2, T3, T4, T5> type, T1 arg1, T2 arg2, T3 arg3, T4 arg4,
            T5 arg5)
        {
            mEventMgr.FireEvent(type, arg1, arg2, arg3, arg4, arg5);
        }
    }
}
