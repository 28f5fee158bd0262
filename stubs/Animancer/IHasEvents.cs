// Stand-in for the Animancer plug-in's Animancer.IHasEvents: a transition that carries events.
namespace Animancer
{
    public interface IHasEvents
    {
        AnimancerEvent.Sequence Events { get; }
    }
}
