/*
 * Builds a state that, on entry, runs the agent's thief cleanup if it has a ThiefComp and then
 * destroys the agent.
 */
using Render.FSM;
using Render.Scene;

namespace Render.AI
{
    public class DestroyStateCreator : StateCreatorBase
    {
        public override StateBase Create(string stateName)
        {
            return new DestroyState(stateName);
        }

        private class DestroyState : StateBase
        {
            public DestroyState(string name) : base(name)
            {
            }

            public override void OnEnter()
            {
                CheckDeleteThief();
                Agent.DestroySelf();
            }

            private void CheckDeleteThief()
            {
                // Runs before DestroySelf while the component is still reachable; agents without a
                // ThiefComp skip it.
                Agent.GetComponent<ThiefComp>()?.DeleteThief();
            }
        }
    }
}
