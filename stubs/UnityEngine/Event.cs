// Stand-in for Unity's UnityEngine.Event (the engine is the host and is not rebuilt here; the immediate-mode GUI's input event; no input reaches the stand-in player).
using System;

namespace UnityEngine
{
    public sealed class Event
    {
        public static Event current => null;
        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
        public void Use() { }
    }
}
