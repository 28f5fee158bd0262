/*
 * Drives a slider's fill from a hit-point ratio and animates changes in fixed steps. InitData, or
 * a subclass, sets the values and snaps the bar at once. Move records a new target and splits the
 * gap between the shown value and the target into SLIDER_ANIMATION_COUNT equal steps. Each Update
 * call then advances one step and redraws. mLastValue holds the value currently shown, and HP and
 * MaxHP are virtual so a subclass can read them from another source.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class BloodUpdateHelper
    {
        /// <summary>
        /// The animation is counted in Update calls, not seconds, so it takes 25 steps plus a final
        /// snap however long each frame lasts.
        /// </summary>
        private const int SLIDER_ANIMATION_COUNT = 25;

        public BloodUpdateHelper(GameObject go)
        {
            GoHpSlider = go;
            HpSlider = go.GetComponentInChildren<Slider>();
        }

        public void InitData( long hp, long maxHp )
        {
            MaxHP = maxHp;
            HP = hp;
            mLastValue = HP;
            SetHp();
        }

        /// <summary>
        /// Example: shown 100, target 50, interval -2. The calls at counts 25 down to 1 each add
        /// -2, reaching 50. The call at count 0 sets the value to HP exactly, which removes float
        /// drift. The count then drops to -1 and the animation stops.
        /// </summary>
        public void Update(float dealTime)
        {
            if(mCurAnimationCount >= 0)
            {
                if (mCurAnimationCount == 0)
                    mLastValue = HP;
                else
                    mLastValue += mAnimationInterval;
                mCurAnimationCount--;
                UpdateCurHp( );
            }
        }

        public void  Move( long curHp )
        {
            // Compares against the value on screen, not the last target, so a Move back to the
            // displayed value during an animation is ignored.
            if (Mathf.Approximately(mLastValue, curHp)) return;
            HP = curHp;
            mCurAnimationCount = SLIDER_ANIMATION_COUNT;
            // mLastValue is a float, so this division keeps fractions instead of truncating to a
            // long.
            mAnimationInterval = (curHp - mLastValue) / SLIDER_ANIMATION_COUNT;
        }
        private void UpdateCurHp()
        {
            // Mathf.Max(1, MaxHP) keeps the divisor at least 1, so a MaxHP of 0 cannot divide by
            // zero.
            SetSliderValue( mLastValue / Mathf.Max(1, MaxHP) );
        }

        public void SetSliderValue(float value)
        {
            // Values outside 0..1 are clamped before scaling, so Factor is the slider value of a
            // full bar.
            value = Mathf.Clamp01(value);
            HpSlider.value = value * Factor;
        }

        protected void SetHp()
        {
            SetSliderValue(HP / Mathf.Max(1, MaxHP));
        }

        protected virtual long HP { get; set; }
        protected virtual long MaxHP { get; set; }
        public float Factor { get; set; } = 1;

        public void SetSliderVisible(bool visible)
        {
            GoHpSlider.SetActive(visible);
        }

        public virtual void OnRelease() { }

        protected float mLastValue;
        private float mAnimationInterval;
        private int mCurAnimationCount = -1;
        private readonly GameObject GoHpSlider;
        private readonly Slider HpSlider;
    }
}
