/*
 * Project asset holding one transition collection by reference, a new hybrid config by default,
 * creatable from the asset menu.
 */
using Animancer;
using UnityEngine;

namespace Render.Anim
{
    [CreateAssetMenu(menuName = "Animancer/Transition Collection", fileName = "AnimationTransitions")]
    public class TransitionAsset : ScriptableObject
    {
        [SerializeReference] public IAnimationTransitionCollection transitions = new HybridTransitionConfig();
    }
}
