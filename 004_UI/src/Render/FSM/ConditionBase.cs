/*
 * Abstract transition conditions tested against a Unit, with optional enter and exit hooks, plus a
 * ScriptableObject asset that creates condition instances.
 */
namespace Render.FSM
{
    using Render.Scene;
    using UnityEngine;

    public abstract class ConditionBase
    {
        public abstract bool IsTrigger(Unit agent);

        public virtual void OnEnter(Unit agent)
        {
        }

        public virtual void OnExit(Unit agent)
        {
        }
    }
    
    public abstract class ConditionCreatorBase : ScriptableObject
    {
        public abstract ConditionBase Create();
    }
}
