using System;
using System.Collections.Generic;
using GameEvent;
using Xunit;

namespace Tests.Framework
{
    public class EventMgrTests
    {
        private static readonly EventType<int, string> Changed = new(nameof(Changed));
        private static readonly EventType Pinged = new(nameof(Pinged));

        [Fact]
        public void ListenerGetsFiredEventsUntilItUnregisters()
        {
            var mgr = new EventMgr();
            var listener = new object();
            var got = new List<string>();
            mgr.RegisterEvent(Changed, (n, s) => got.Add($"{n}:{s}"), listener);

            mgr.FireEvent(Changed, 1, "a");
            Assert.True(mgr.HasRegisteredEvent(listener));
            mgr.UnregisterEvent(Changed, listener);
            mgr.FireEvent(Changed, 2, "b");

            Assert.Equal(new[] { "1:a" }, got);
            Assert.False(mgr.HasRegisteredEvent(listener));
        }

        [Fact]
        public void ListenerRemovedWhileFiringStillCompletesThisFiringOnly()
        {
            var mgr = new EventMgr();
            object first = new(), second = new();
            var got = new List<string>();
            mgr.RegisterEvent(Pinged, () => { got.Add("first"); mgr.UnregisterEvent(second); }, first);
            mgr.RegisterEvent(Pinged, () => got.Add("second"), second);

            mgr.FireEvent(Pinged);
            mgr.FireEvent(Pinged);

            Assert.Equal(new[] { "first", "second", "first" }, got);
        }

        [Fact]
        public void ThrowingListenerDoesNotStopTheOthers()
        {
            var mgr = new EventMgr();
            var got = 0;
            mgr.RegisterEvent(Pinged, () => throw new InvalidOperationException(), new object());
            mgr.RegisterEvent(Pinged, () => got++, new object());

            mgr.FireEvent(Pinged);

            Assert.Equal(1, got);
        }

        [Fact]
        public void UnregisteringAnEventDropsAllItsListeners()
        {
            var mgr = new EventMgr();
            var got = 0;
            mgr.RegisterEvent(Pinged, () => got++, new object());
            mgr.RegisterEvent(Pinged, () => got++, new object());

            mgr.UnregisterEvent(Pinged);
            mgr.FireEvent(Pinged);

            Assert.Equal(0, got);
        }
    }
}
