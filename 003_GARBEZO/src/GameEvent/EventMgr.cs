/*
 * Routes every typed registration and firing through one container keyed by EventTypeBase, which
 * holds each listener's Delegate per event type. All RegisterEvent overloads funnel into Add,
 * which refuses and logs a null type, callback or listener. Each FireEvent overload captures its
 * arguments in a lambda that casts the stored Delegate back to the Action shape of that overload,
 * and Fire runs that lambda over each listener/delegate pair. Fire brackets the walk with
 * BeginQueryingEvent and EndQueryingEvent on the container. The shared instance is created on the
 * first read of I.
 */
using System;
using GARBEZO;

namespace GameEvent
{
    /// <summary>
    /// The game's event hub. Each listener holds at most one callback per event type; a callback
    /// that throws is logged and the others still run. Listeners added or removed while an event
    /// is firing take effect from the next firing.
    /// </summary>
    public class EventMgr : IEventMgr
    {
        private static EventMgr sInstance;
        public static EventMgr I => sInstance ??= new EventMgr();

        private readonly EventContainer<EventTypeBase> mContainer = new();

        public void RegisterEvent(EventType type, Action callback, object listener) => Add(type, callback, listener);
        public void RegisterEvent<T>(EventType<T> type, Action<T> callback, object listener) => Add(type, callback, listener);
        public void RegisterEvent<T1, T2>(EventType<T1, T2> type, Action<T1, T2> callback, object listener) => Add(type, callback, listener);
        public void RegisterEvent<T1, T2, T3>(EventType<T1, T2, T3> type, Action<T1, T2, T3> callback, object listener) => Add(type, callback, listener);
        public void RegisterEvent<T1, T2, T3, T4>(EventType<T1, T2, T3, T4> type, Action<T1, T2, T3, T4> callback, object listener) => Add(type, callback, listener);
        public void RegisterEvent<T1, T2, T3, T4, T5>(EventType<T1, T2, T3, T4, T5> type, Action<T1, T2, T3, T4, T5> callback, object listener) => Add(type, callback, listener);

        public void UnregisterEvent(EventTypeBase type, object listener)
        {
            // A null type or listener is ignored without a log, unlike registration.
            if (type is null || listener is null)
                return;
            mContainer.RemoveEvent(type, listener);
        }

        public void UnregisterEvent(object listener)
        {
            mContainer.RemoveEvent(listener);
        }

        public void UnregisterEvent(EventTypeBase type)
        {
            if (type is null)
                return;
            mContainer.RemoveEvents(type);
        }

        public bool HasRegisteredEvent(object listener)
        {
            return mContainer.HasListener(listener);
        }

        public void Clear()
        {
            mContainer.Clear();
        }

        /// <summary>
        /// The cast matches because Add is reached only from the RegisterEvent overload of the same
        /// shape, so a callback stored under an EventType&lt;T&gt; is an Action&lt;T&gt;. A failing
        /// cast would be caught and logged by Fire like any other callback error.
        /// </summary>
        public void FireEvent(EventType type) => Fire(type, d => ((Action)d)());
        public void FireEvent<T>(EventType<T> type, T arg1) => Fire(type, d => ((Action<T>)d)(arg1));
        public void FireEvent<T1, T2>(EventType<T1, T2> type, T1 arg1, T2 arg2) => Fire(type, d => ((Action<T1, T2>)d)(arg1, arg2));
        public void FireEvent<T1, T2, T3>(EventType<T1, T2, T3> type, T1 arg1, T2 arg2, T3 arg3) => Fire(type, d => ((Action<T1, T2, T3>)d)(arg1, arg2, arg3));
        public void FireEvent<T1, T2, T3, T4>(EventType<T1, T2, T3, T4> type, T1 arg1, T2 arg2, T3 arg3, T4 arg4) => Fire(type, d => ((Action<T1, T2, T3, T4>)d)(arg1, arg2, arg3, arg4));
        public void FireEvent<T1, T2, T3, T4, T5>(EventType<T1, T2, T3, T4, T5> type, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5) => Fire(type, d => ((Action<T1, T2, T3, T4, T5>)d)(arg1, arg2, arg3, arg4, arg5));

        private void Add(EventTypeBase type, Delegate callback, object listener)
        {
            if (type is null || callback is null || listener is null)
            {
                // type?.Name is needed because type itself may be the null that triggered this
                // branch.
                D.I?.ErrorFormatWithoutStackTrace("RegisterEvent: {0} with a null callback or listener", type?.Name);
                return;
            }
            mContainer.AddEvent(type, callback, listener);
        }

        private void Fire(EventTypeBase type, Action<Delegate> invoke)
        {
            if (type is null)
                return;

            // EndQueryingEvent sits in the finally, so it runs for every BeginQueryingEvent,
            // including when no events come back and when a callback throws.
            var events = mContainer.BeginQueryingEvent(type);
            try
            {
                if (events is null)
                    return;

                foreach (var pair in events)
                {
                    try
                    {
                        // pair.Key is the listener object and pair.Value its callback; the key is
                        // used only to name the listener in the error log.
                        invoke(pair.Value);
                    }
                    catch (Exception e)
                    {
                        // Catching per callback keeps the loop going: if the second of three
                        // callbacks throws, the third still runs.
                        D.I?.ErrorFormatWithoutStackTrace("FireEvent {0} listener {1} error: {2}", type.Name, pair.Key, e);
                    }
                }
            }
            finally
            {
                mContainer.EndQueryingEvent(type);
            }
        }
    }
}
