/*
 * Event keys, each with a Name and a WithCache flag. The generic subclasses, with zero to five
 * type parameters, add only a constructor and use their type parameters in no member, so they
 * differ from each other by type alone.
 */
namespace GameEvent
{
    public class EventTypeBase
    {
        public string Name { get; }
        public bool WithCache { get; }

        /// <summary>
        /// The constructor is protected, so instances come only from the subclasses; withCache is
        /// false unless given.
        /// </summary>
        protected EventTypeBase(string name, bool withCache = false)
        {
            Name = name;
            WithCache = withCache;
        }
    }

    public class EventType : EventTypeBase
    {
        public EventType(string name, bool withCache = false) : base(name, withCache) { }
    }

    public class EventType<T> : EventTypeBase
    {
        public EventType(string name, bool withCache = false) : base(name, withCache) { }
    }

    public class EventType<T1, T2> : EventTypeBase
    {
        public EventType(string name, bool withCache = false) : base(name, withCache) { }
    }

    public class EventType<T1, T2, T3> : EventTypeBase
    {
        public EventType(string name, bool withCache = false) : base(name, withCache) { }
    }

    public class EventType<T1, T2, T3, T4> : EventTypeBase
    {
        public EventType(string name, bool withCache = false) : base(name, withCache) { }
    }

    public class EventType<T1, T2, T3, T4, T5> : EventTypeBase
    {
        public EventType(string name, bool withCache = false) : base(name, withCache) { }
    }
}
