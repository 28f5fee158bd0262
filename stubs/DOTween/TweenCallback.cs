// Stand-in for the DOTween plug-in's DG.Tweening.TweenCallback.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
