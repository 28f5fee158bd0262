/*
 * A scene-level event service that forwards every register, unregister and fire call unchanged to
 * the scene's event manager. CounterSystem uses it to subscribe with itself as listener and to
 * remove all of its handlers at once. OnInit must run before any other call, because the
 * forwarding target is only assigned there.
 */
using GameEvent;

namespace Render.Scene;

public class EventSystem : SceneSystem, IEventMgr
{
    private IEventMgr mEventMgr;

    public override bool OnInit()
    {
        // Resolved through the scene's data store, with EventMgr.I passed as the argument.
        mEventMgr = Scene.GetData<EventMgr>(EventMgr.I);
        return true;
    }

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
        mEventMgr.UnregisterEvent(type, listener);
    }

    /// <summary>
    /// Removes every registration made with this listener object, regardless of event type.
    /// </summary>
    public void UnregisterEvent(object listener)
    {
        mEventMgr.UnregisterEvent(listener);
    }

    /// <summary>
    /// Removes every registration for this event type, across all listeners.
    /// </summary>
    public void UnregisterEvent(EventTypeBase type)
    {
        mEventMgr.UnregisterEvent(type);
    }

    public void FireEvent(EventType type)
    {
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

    public void FireEvent<T1, T2, T3, T4, T5>(EventType<T1, T2, T3, T4, T5> type, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5)
    {
        mEventMgr.FireEvent(type, arg1, arg2, arg3, arg4, arg5);
    }
}
