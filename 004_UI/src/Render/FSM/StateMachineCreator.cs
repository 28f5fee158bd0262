/*
 * An asset that describes a state machine in the editor and builds a fresh StateMachine for an
 * agent. Create initialises the machine and adds one state per bundle through its creator. It then
 * adds each bundle's transitions and finally the global ones. All states must exist before
 * transitions are added, because AddTransition looks up both names. Failures are logged with the
 * asset name and indices rather than thrown.
 */
using System.Collections.Generic;
using Render.Scene;
using GARBEZO;
using UnityEngine;

namespace Render.FSM
{
    [CreateAssetMenu(menuName = "Assets/X3/AI/StateMachine", fileName = "StateMachine")]
    public class StateMachineCreator : ScriptableObject
    {
        [SerializeField, HideInInspector] private List<StateCreatorBase> stateCreators = new();
        [SerializeField, HideInInspector] private List<ConditionCreatorBase> conditionCreators = new();
        
        [SerializeField] private string startStateName;
        [SerializeField] private List<StateBundle> bundles = new();
        [SerializeField] private List<TransitionData> globalTransitions = new();

        private static IEnumerable<string> AllStateNames()
        {
            yield break;
        }

        public StateMachine Create(Unit agent)
        {
            var sm = new StateMachine();
            sm.Init(agent, startStateName);
            for (var i = 0; i < bundles.Count; i++)
            {
                var bundle = bundles[i];
                if (bundle.stateCreator != null)
                {
                    // The bundle's name is passed to the creator, and transitions refer to states
                    // by that same name.
                    var state = bundle.stateCreator.Create(bundle.name);
                    sm.AddState(state);
                    continue;
                }

                // A bundle without a creator adds no state. Its transitions below then have no
                // from-state, so AddTransition stores them as global when their target exists.
                D.I?.ErrorFormat("StateMachineCreator {0} 的第 {1} 个状态为空", name, i);
            }

            for (var i = 0; i < bundles.Count; i++)
            {
                var bundle = bundles[i];
                if (bundle.transitions == null) continue;

                for (var j = 0; j < bundle.transitions.Count; j++)
                {
                    var transitionData = bundle.transitions[j];
                    var transition = new Transition(bundle.name, transitionData.toStateName, transitionData.instantly);
                    if (transitionData.conditionCreator != null)
                    {
                        // A transition without a condition creator fires whenever its from-state
                        // can exit.
                        transition.Condition = transitionData.conditionCreator.Create();
                    }
                    if (!sm.AddTransition(transition))
                    {
                        D.I?.ErrorFormat("StateMachineCreator {0} 的第 {1} 个状态的第 {2} 个转换失败", name, i, j);
                    }
                }
            }
 
            for (var i = 0; i < globalTransitions.Count; i++)
            {
                var transitionData = globalTransitions[i];
                // The empty from-name matches no state, which makes AddTransition treat these
                // transitions as global.
                var transition = new Transition(string.Empty, transitionData.toStateName, transitionData.instantly);
                if (transitionData.conditionCreator != null)
                {
                    transition.Condition = transitionData.conditionCreator.Create();
                }
                if (!sm.AddTransition(transition))
                {
                    D.I?.ErrorFormat("StateMachineCreator {0} 的第 {1} 个全局转换失败", name, i);
                }
            }

            return sm;
        }

        [System.Serializable]
        private class StateBundle
        {
            public string name;
            public StateCreatorBase stateCreator;
            public List<TransitionData> transitions;

            private void OnStateCreatorChange(StateCreatorBase creator)
            {
                // Fills an empty name from the creator asset's name with "StateCreator" removed,
                // so IdleStateCreator becomes Idle; a name already set is kept.
                if (string.IsNullOrEmpty(name) && creator != null)
                {
                    name = creator.name.Replace("StateCreator", string.Empty);
                }
            }
        }

        [System.Serializable]
        private class TransitionData
        {
            public string toStateName;
            public ConditionCreatorBase conditionCreator;
            public bool instantly;

            private static IEnumerable<string> AllStateNamesInner()
            {
                return AllStateNames();
            }
        }
    }
}
