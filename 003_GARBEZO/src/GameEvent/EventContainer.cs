/*
 * Keeps, per event type, a map from listener object to its callback. It also keeps a reverse index
 * from listener to the types it is registered for, so all of a listener's callbacks can be dropped
 * at once. A caller gets the current map for a type from BeginQueryingEvent and calls
 * EndQueryingEvent when done. Between the two calls, any add or remove for that type goes through
 * GetEvents, which swaps in a copy so the handed-out map keeps its contents.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GameCommon;
using Game.Extensions;

namespace GameEvent
{
    public class EventContainer<TType>
    {
        public void AddEvent(TType type, Delegate callback, object listener)
        {
            // Indexer assignment allows one callback per listener per type: registering the same
            // listener again replaces its callback.
            GetEvents(type, true)[listener] = callback;

            AddListenerEvent(listener, type);
        }

        public void RemoveEvent(TType type, object listener)
        {
            GetEvents(type, false)?.Remove(listener);

            // The listener stays a key in mAllEventsOfListener even when its set becomes empty,
            // which is why HasListener also checks Count.
            RemoveListenerEvent(listener, type);
        }

        public void RemoveEvent(object listener)
        {
            if (listener is null)
                return;

            if (mAllEventsOfListener.TryGetValue(listener, out var types))
            {
                foreach (var type in types)
                {
                    GetEvents(type, false)?.Remove(listener);
                }
                mAllEventsOfListener.Remove(listener);
            }
        }

        /// <summary>
        /// Removes every listener of one type.
        /// </summary>
        public void RemoveEvents(TType type)
        {
            var events = GetEvents(type, false);
            if (events is null)
                return;

            // Keys are copied into a list first so the loop never enumerates the map it removes
            // from.
            foreach (var listener in new List<object>(events.Keys))
            {
                events.Remove(listener);
                RemoveListenerEvent(listener, type);
            }
        }

        public bool HasListener(object listener)
        {
            return listener is not null && mAllEventsOfListener.TryGetValue(listener, out var types) && types.Count > 0;
        }

        /// <summary>
        /// Returns null when nothing was ever registered for the type. A second Begin for the same
        /// type without an End takes the error branch and leaves the existing entry as it is.
        /// </summary>
        public SmartDictionary<object, Delegate> BeginQueryingEvent(TType type)
        {
            if (!mQueryingTypes.TryAdd(type, null))
            {
                D.I?.ErrorFormatWithoutStackTrace($"BeginQueryingEvent: {type} is already in querying group");
            }
            return mEvents.GetValueOrDefault(type);
        }

        public void EndQueryingEvent(TType type)
        {
            mQueryingTypes.Remove(type);
        }

        public void Clear()
        {
            mEvents.Clear();
            mAllEventsOfListener.Clear();
            mQueryingTypes.Clear();
        }

        private SmartDictionary<object, Delegate> GetEvents(TType type, bool bAdd)
        {
            var events = mEvents.GetValueOrDefault(type);

            SmartDictionary<object, Delegate> queringEvents = null;
            // This branch runs when a new map must be created or when the type is being queried.
            // During a query, the first mutation finds queringEvents null, copies the current map
            // and records the copy in both mQueryingTypes and mEvents. Later mutations reuse that
            // copy.
            if ((events is null && bAdd) || mQueryingTypes.TryGetValue(type, out queringEvents))
            {
                if (events is not null)
                {
                    if (queringEvents is null)
                    {
                        queringEvents = new SmartDictionary<object, Delegate>(events);
                        mQueryingTypes[type] = queringEvents;
                    }
                    events = queringEvents;
                }
                else
                {
                    events = new SmartDictionary<object, Delegate>();
                }

                mEvents[type] = events;
            }
            return events;
        }


        private void AddListenerEvent(object listener, TType type)
        {
            if (!mAllEventsOfListener.TryGetValue(listener, out var list))
            {
                list = new SmartSet<TType>();
                mAllEventsOfListener[listener] = list;
            }
            list.Add(type);
        }

        private void RemoveListenerEvent(object listener, TType type)
        {
            if (mAllEventsOfListener.TryGetValue(listener, out var list))
            {
                list.Remove(type);
            }
        }

        private Dictionary<TType, SmartDictionary<object, Delegate>> mEvents = new();
        /// <summary>
        /// A key marks a type as being queried. Its value stays null until the first mutation
        /// during that query, then holds the copy.
        /// </summary>
        private SmartDictionary<TType, SmartDictionary<object, Delegate>> mQueryingTypes = new();
        private Dictionary<object, SmartSet<TType>> mAllEventsOfListener = new();
    }
}
