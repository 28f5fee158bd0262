/*
 * Event registry keyed by typed EventType values. Each register and fire overload pairs an
 * EventType of zero to five type arguments with an Action or argument list of the same types. A
 * payload that does not match its key therefore fails to compile. Each registration also takes a
 * listener object.
 */
using System;
using GameCommon;

namespace GameEvent
{
    public interface IEventMgr
    {
        void RegisterEvent(EventType type,Action callback,object listener);
        void RegisterEvent<T>(EventType<T> type,Action<T> callback,object listener);
        void RegisterEvent<T1,T2>(EventType<T1,T2> type,Action<T1,T2> callback,object listener);
        void RegisterEvent<T1,T2,T3>(EventType<T1,T2,T3> type,Action<T1,T2,T3> callback,object listener);
        void RegisterEvent<T1,T2,T3,T4>(EventType<T1,T2,T3,T4> type,Action<T1,T2,T3,T4> callback,object listener);
        void RegisterEvent<T1,T2,T3,T4,T5>(EventType<T1,T2,T3,T4,T5> type,Action<T1,T2,T3,T4,T5> callback,object listener);
        /// <summary>
        /// Removal forms: by type and listener, by listener alone, or by type alone; each takes
        /// EventTypeBase rather than a typed EventType.
        /// </summary>
        void UnregisterEvent(EventTypeBase type, object listener);
        void UnregisterEvent(object listener);
        void UnregisterEvent(EventTypeBase type);
        void FireEvent(EventType type);
        void FireEvent<T>(EventType<T> type, T arg1);
        void FireEvent<T1, T2>(EventType<T1,T2> type, T1 arg1, T2 arg2);
        void FireEvent<T1, T2, T3>(EventType<T1,T2,T3> type, T1 arg1, T2 arg2, T3 arg3);
        void FireEvent<T1, T2, T3, T4>(EventType<T1,T2,T3,T4> type, T1 arg1, T2 arg2, T3 arg3, T4 arg4);
        void FireEvent<T1, T2, T3, T4, T5>(EventType<T1,T2,T3,T4,T5> type, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);
    }
}
