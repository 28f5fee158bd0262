// Stand-in for the Animancer plug-in's Animancer.ITransition: how to make (and find again) the state that plays an animation.
namespace Animancer
{
    public interface ITransition
    {
        // What the state is registered under in AnimancerComponent.States.
        object Key { get; }

        AnimancerState CreateState();
    }
}
