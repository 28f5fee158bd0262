// Stand-in for the DOTween plug-in's DG.Tweening.DOVirtual: tweens that move no object.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        // Calls back once the delay has passed.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var tween = new Tweener(0, null, f => { });
            tween.Delay = delay;
            tween.EaseType = Ease.Linear;
            tween.IsIndependentUpdate = ignoreTimeScale;
            tween.onStepComplete = callback;
            return DOTween.Add(tween);
        }
    }
}
