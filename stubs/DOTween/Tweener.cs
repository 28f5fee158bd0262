// Stand-in for the DOTween plug-in's DG.Tweening.Tweener: moves one value from its start to its end value over the tween's time.
using System;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        // Reads the start value.
        readonly Action mStartup;
        // Sets the value at an eased fraction of the change.
        readonly Action<float> mApply;

        internal Tweener(float duration, Action startup, Action<float> apply)
        {
            Duration = duration;
            mStartup = startup;
            mApply = apply;
        }

        internal override void Startup()
        {
            mStartup?.Invoke();
        }

        internal override void ApplyTime(float time, int loop)
        {
            mApply(EasedFraction(time));
        }
    }
}
