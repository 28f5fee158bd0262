using System.Collections.Generic;

namespace GameEvent
{
    /// <summary>
    /// The events that the shared game rules (GameCommon) fire through their owner's event manager.
    /// </summary>
    public static class TEventTypeCommon
    {
        // (Dictionary<long, long> numeric type -> value) a skill sets numerics directly
        public static readonly EventType<Dictionary<long, long>> SkillSetDirectlyNumeric =
            new EventType<Dictionary<long, long>>(nameof(SkillSetDirectlyNumeric));

        // (long numeric type) a skill recovers a numeric
        public static readonly EventType<long> SkillRecoverNumeric = new EventType<long>(nameof(SkillRecoverNumeric));
    }
}
