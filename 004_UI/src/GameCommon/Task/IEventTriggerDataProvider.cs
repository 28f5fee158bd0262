/*
 * Exposes a task-event data store through a single property: each default method below forwards
 * straight to the TaskDataHandler returned by Handler. Implementers supply only Handler,
 * GetRefreshTaskInitProgressOffset and LastDayUpdateUtcTs. TaskManager holds an instance of this
 * interface, passes it to each updater it creates, and reads LastDayUpdateUtcTs when it chooses a
 * starting progress offset.
 */
using GameCommon.Const;

namespace GameCommon.Task
{
    /// <summary>
    /// The forwarding methods are default interface members, so a class implementing this interface
    /// does not expose them on its own type; callers reach them only through a reference typed as
    /// IEventTriggerDataProvider.
    /// </summary>
    public interface IEventTriggerDataProvider
    {
        /// <summary>
        /// Read on every forwarding call; if it returns null, each method below throws
        /// NullReferenceException.
        /// </summary>
        TaskDataHandler Handler { get; }

        int GetRefreshTaskInitProgressOffset(int taskType, int param1, int param2);
        /// <summary>
        /// UTC timestamp that TaskManager passes to GameTime.InSameDay for task types 320 and 321;
        /// a same-day result becomes a starting offset of 1.
        /// </summary>
        long LastDayUpdateUtcTs { get; }

        /// <summary>
        /// Each key arity has its own overload, so the parameters keep their declared types until
        /// the handler converts them to int.
        /// </summary>
        public long GetTriggerData(NoParameterKey key, long defaultValue = 0)
        {
            return Handler.GetTriggerData(key, defaultValue);
        }

        public long GetTriggerData<T>(OneParameterKey<T> key, T param, long defaultValue = 0)
            where T : System.IConvertible
        {
            return Handler.GetTriggerData(key, param, defaultValue);
        }

        public long GetTriggerData<T1, T2>(TwoParameterKey<T1, T2> key, T1 param1, T2 param2, long defaultValue = 0)
            where T1 : System.IConvertible
            where T2 : System.IConvertible
        {
            return Handler.GetTriggerData(key, param1, param2, defaultValue);
        }

        /// <summary>
        /// Add passes value to listeners as the amount added, with the flag false; the Set
        /// overloads below pass the new value with the flag true.
        /// </summary>
        public void AddTriggerData(NoParameterKey noParameterKey, long value)
        {
            Handler.AddTriggerData(noParameterKey, value);
        }

        public void AddTriggerData<T>(OneParameterKey<T> key, T param, long value)
            where T : System.IConvertible
        {
            Handler.AddTriggerData(key, param, value);
        }

        public void AddTriggerData<T1, T2>(TwoParameterKey<T1, T2> key, T1 param1, T2 param2, long value)
            where T1 : System.IConvertible
            where T2 : System.IConvertible
        {
            Handler.AddTriggerData(key, param1, param2, value);
        }

        public void SetTriggerData(NoParameterKey noParameterKey, long value)
        {
            Handler.SetTriggerData(noParameterKey, value);
        }

        public void SetTriggerData<T>(OneParameterKey<T> key, T param, long value)
            where T : System.IConvertible
        {
            Handler.SetTriggerData(key, param, value);
        }

        public void SetTriggerData<T1, T2>(TwoParameterKey<T1, T2> key, T1 param1, T2 param2, long value)
            where T1 : System.IConvertible
            where T2 : System.IConvertible
        {
            Handler.SetTriggerData(key, param1, param2, value);
        }

        /// <summary>
        /// Callbacks are stored by the key's primary key together with the listener, and they
        /// receive the key's parameters followed by the value and that flag.
        /// </summary>
        public void RegisterTriggerDataChangeEvent(NoParameterKey key, System.Action<long, bool> callback, object listener)
        {
            Handler.RegisterTriggerDataChangeEvent(key, callback, listener);
        }

        public void RegisterTriggerDataChangeEvent<T>(OneParameterKey<T> key, System.Action<T, long, bool> callback, object listener)
            where T : System.IConvertible
        {
            Handler.RegisterTriggerDataChangeEvent(key, callback, listener);
        }

        public void RegisterTriggerDataChangeEvent<T1, T2>(TwoParameterKey<T1, T2> key, System.Action<T1, T2, long, bool> callback, object listener)
            where T1 : System.IConvertible
            where T2 : System.IConvertible
        {
            Handler.RegisterTriggerDataChangeEvent(key, callback, listener);
        }

        public void UnregisterTriggerDataChangeEvent(KeyBase key, object listener)
        {
            Handler.UnregisterTriggerDataChangeEvent(key, listener);
        }

        public void UnregisterTriggerDataChangeEvent(object listener)
        {
            Handler.UnregisterTriggerDataChangeEvent(listener);
        }
    }
}
