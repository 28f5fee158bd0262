// Stand-in for the Animancer plug-in's Animancer.AnimancerPlayable: the graph of a component's states, which can be paused.
namespace Animancer
{
    public class AnimancerPlayable
    {
        public bool IsGraphPlaying { get; private set; } = true;

        public void PauseGraph()
        {
            IsGraphPlaying = false;
        }

        public void UnpauseGraph()
        {
            IsGraphPlaying = true;
        }
    }
}
