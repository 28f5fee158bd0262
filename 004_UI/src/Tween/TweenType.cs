/*
 * Lists tween easing curves; members take implicit values from 0 (linear) to 33 (animationCurve)
 * in declared order, so inserting or reordering one shifts every later value and changes the
 * meaning of any value stored as a number.
 */
namespace Tween
{
    public enum TweenType
    {
        linear,
        clerp,
        easeOutQuad,
        easeInQuad,
        easeInOutQuad,
        easeInCubic,
        easeOutCubic,
        easeInOutCubic,
        easeInQuart,
        easeOutQuart,
        easeInOutQuart,
        easeInQuint,
        easeOutQuint,
        easeInOutQuint,
        easeInSine,
        easeOutSine,
        easeInOutSine,
        easeInExpo,
        easeOutExpo,
        easeInOutExpo,
        easeInCirc,
        easeOutCirc,
        easeInOutCirc,
        easeInBounce,
        easeOutBounce,
        easeInOutBounce,
        easeInBack,
        easeOutBack,
        easeInOutBack,
        easeInElastic,
        easeOutElastic,
        easeInOutElastic,
        easeSpring,
        animationCurve
    }
}
