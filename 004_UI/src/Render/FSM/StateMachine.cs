/*
 * A finite state machine that stores each state with its outgoing transitions by name, plus global
 * transitions that can fire from any state. Callers add states and transitions, call Init and
 * Start, then call Update each frame. Update checks global transitions first, then the active
 * state's own, switching at most once per group, and finally updates whichever state is active.
 * Transitions get OnEnter and OnExit around the period they are evaluated, so their conditions can
 * set up and tear down.
 */
using System.Collections.Generic;
using Render.Scene;
using GARBEZO;

namespace Render.FSM
{
    public class StateMachine
    {
        /// <summary>
        /// Maps each state name to its state and the transitions leaving it. AddState keeps names
        /// unique and non-empty.
        /// </summary>
        private readonly Dictionary<string, Bundle> Bundles = new Dictionary<string, Bundle>();
        private readonly List<Transition> GlobalTransitions = new List<Transition>();

        private StateBase mActiveState;
        private List<Transition> mActiveTransitions;
        
        public Unit Agent { get; private set; }
        public string StartStateName { get; private set; }

        // 条件维持在状态机，而不是状态内！

        public void Init(Unit agent, string startStateName)
        {
            Agent = agent;
            foreach (var bundle in Bundles)
            {
                // States added before Init receive the agent here; states added later get it in
                // AddState.
                bundle.Value.state.Agent = agent;
            }

            StartStateName = startStateName;
        }

        public void DeInit()
        {
            // Tears down the active state, its transitions and every global transition, leaving no
            // active state, so Update does nothing.
            mActiveState?.OnExit();
            mActiveState = null;
            if (mActiveTransitions != null)
            {
                foreach (var transition in mActiveTransitions)
                {
                    transition.OnExit(this);
                }

                mActiveTransitions = null;
            }

            foreach (var transition in GlobalTransitions)
            {
                transition.OnExit(this);
            }
        }

        public void Start()
        {
            // Global transitions are entered after the start state and its own transitions.
            ChangeState(StartStateName);
            foreach (var transition in GlobalTransitions)
            {
                transition.OnEnter(this);
            }
        }

        public void Update(float deltaTime)
        {
            if (mActiveState == null) return;

            // 检查全局转换
            foreach (var transition in GlobalTransitions)
            {
                // A global transition that targets the state already active is skipped, which
                // keeps it from re-entering that state every frame.
                if (transition.ToStateName == mActiveState.Name) continue;

                if (transition.CheckTransition(this))
                {
                    ChangeState(transition.ToStateName);
                    break;
                }
            }

            // 检查转换
            if (mActiveTransitions != null)
            {
                // This runs after any global switch, so it checks the new state's transitions in
                // the same frame and can change state a second time.
                foreach (var transition in mActiveTransitions)
                {
                    if (transition.CheckTransition(this))
                    {
                        ChangeState(transition.ToStateName);
                        break;
                    }
                }
            }

            // A change can leave no active state, hence the null check.
            mActiveState?.OnUpdate(deltaTime);
        }

        public StateBase GetState(string stateName)
        {
            if (string.IsNullOrEmpty(stateName))
            {
                D.I?.Error("StateMachine.GetState: state name is null or empty");
                return null;
            }

            Bundles.TryGetValue(stateName, out var bundle);
            return bundle?.state;
        }

        public StateBase GetActiveState()
        {
            return mActiveState;
        }

        public void AddState(StateBase state)
        {
            if (string.IsNullOrEmpty(state.Name))
            {
                D.I?.Error("StateMachine.AddState: state name is null or empty");
                return;
            }

            if (Bundles.ContainsKey(state.Name))
            {
                D.I?.ErrorFormat("StateMachine.AddState: state name {0} is already exist", state.Name);
                return;
            }

            state.Agent = Agent;
            var bundle = new Bundle
            {
                state = state
            };
            
            Bundles.Add(state.Name, bundle);
        }

        public bool AddTransition(Transition transition)
        {
            // With both ends known, toBundle is reassigned to the from-state's bundle. The next
            // line therefore creates the from-state's list if needed, and the transition is stored
            // there.
            if (Bundles.TryGetValue(transition.FromStateName, out var fromBundle) &&
                Bundles.TryGetValue(transition.ToStateName, out var toBundle))
            {
                toBundle = fromBundle;
                toBundle.transitions ??= new();
                fromBundle.transitions.Add(transition);
                return true;
            }

            // Otherwise, any transition whose target exists becomes global, which covers an empty
            // or unknown from-name. The method returns false only when the target is unknown.
            if (Bundles.TryGetValue(transition.ToStateName, out _))
            {
                GlobalTransitions.Add(transition);
                return true;
            }

            return false;
        }

        private void ChangeState(string stateName)
        {
            mActiveState?.OnExit();
            if (mActiveTransitions != null)
            {
                foreach (var transition in mActiveTransitions)
                {
                    transition.OnExit(this);
                }
            }
            // Exit handlers run before the lookup, so an unknown name still exits the old state
            // and leaves the machine idle.
            if (!Bundles.TryGetValue(stateName, out var bundle))
            {
                mActiveState = null;
                mActiveTransitions = null;
                return;
            }

            mActiveState = bundle.state;
            mActiveTransitions = bundle.transitions;
            mActiveState.OnEnter();

            if (mActiveTransitions != null)
            {
                foreach (var transition in mActiveTransitions)
                {
                    transition.OnEnter(this);
                }
            }
        }


        private class Bundle
        {
            public StateBase state;
            public List<Transition> transitions;
        }
    }
}
