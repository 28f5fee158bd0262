// Stand-in for the DOTween plug-in's DG.Tweening.DOTweenModuleUI: the DO… tweens of uGUI components.
using System;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            float start = 0;
            var tweener = new Tweener(duration, () => start = target.value, f =>
            {
                float value = start + (endValue - start) * f;
                target.value = snapping ? (float)Math.Round(value) : value;
            });
            tweener.target = target;
            return DOTween.Add(tweener);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Max(0, Math.Min(1, endValue));
            float start = 0;
            var tweener = new Tweener(duration, () => start = target.fillAmount,
                f => target.fillAmount = start + (endValue - start) * f);
            tweener.target = target;
            return DOTween.Add(tweener);
        }
    }
}
