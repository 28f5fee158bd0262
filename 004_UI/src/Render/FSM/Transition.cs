/*
 * An edge between two named states with an optional condition. The machine calls OnEnter and
 * OnExit around the time the edge is evaluated, and asks CheckTransition whether to switch.
 */
namespace Render.FSM
{
    public class Transition
    {
        public string FromStateName { get; }
        public string ToStateName { get; }
        public bool InstantlyIfConditionTrigger { get; }
        public ConditionBase Condition { get; set; }

        public Transition(string fromStateName, string toStateName, bool instantlyIfConditionTrigger)
        {
            FromStateName = fromStateName;
            ToStateName = toStateName;
            InstantlyIfConditionTrigger = instantlyIfConditionTrigger;
        }

        public void OnEnter(StateMachine sm)
        {
            Condition?.OnEnter(sm.Agent);
        }

        public void OnExit(StateMachine sm)
        {
            Condition?.OnExit(sm.Agent);
        }

        public bool CheckTransition(StateMachine sm)
        {
            if (Condition != null)
            {
                // The from-state's CanExit is tested before the condition and is skipped when the
                // transition is instant. An unknown from-state counts as exitable.
                return (InstantlyIfConditionTrigger || (sm.GetState(FromStateName)?.CanExit ?? true)) && Condition.IsTrigger(sm.Agent);
            }

            return sm.GetState(FromStateName)?.CanExit ?? true;
        }
    }
}
