/*
 * A widget that rolls a Text's number from the shown value to a target over a fixed number of
 * frame updates. Set either jumps straight to the target or, when smooth, starts a roll. Update is
 * registered with the frame registry while events are registered. It steps the shown value and
 * redraws it, either through the parse function or as a comma-grouped integer.
 */
using System;

namespace UI
{
    public class UITextNumberRollUnit: UIWidget
    {
        /// <summary>
        /// The number of frames per roll, the same whatever the distance.
        /// </summary>
        private const int SLIDER_ANIMATION_COUNT = 20;

        private double mLastValue;
        private double mCurValue;
        private double mAnimationInterval;
        private float mCurAnimationCount;

        private readonly UnityEngine.UI.Text mText;
        private Func<double, string> mParseFunc;
        
        public UITextNumberRollUnit(UnityEngine.UI.Text txt, Func<double, string> parseFunc = null)
        {
            mText = txt;
            mParseFunc = parseFunc;
        }

        protected override void OnLoad() { }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GARBEZO.FrameUpdateRegistry.RegisterUpdate(this, Update);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GARBEZO.FrameUpdateRegistry.UnregisterUpdate(this);
        }

        /// <summary>
        /// 设置目标值
        /// </summary>
        public void Set(double target, bool smooth = false)
        {
            if (!smooth)
            {
                mLastValue = target;
                mCurValue = target;
                mCurAnimationCount = -1;
                Refresh();
                return;
            }

            Move(target);
        }

        private void Move(double cur)
        {
            // Setting the same target again keeps any roll that is in progress.
            if (cur.Equals(mCurValue)) return;
            
            mCurValue = cur;
            mCurAnimationCount = SLIDER_ANIMATION_COUNT;
            // The step is computed from the value currently shown, so changing the target mid-roll
            // continues smoothly; a roll from 0 to 1000 steps by 50.
            mAnimationInterval = (cur - mLastValue) / SLIDER_ANIMATION_COUNT;
        }

        private void ForceRefresh(string val)
        {
            mCurAnimationCount = -1;
            mAnimationInterval = 0;
            mText.text = val;
        }

        public void Update(float dealTime)
        {
            var stepsLeft = mCurAnimationCount;
            if (stepsLeft < 0) return;

            switch (stepsLeft)
            {
                // The final tick snaps to the exact target, clearing any floating-point drift,
                // then moves the count to -1 to stop; a roll takes 21 updates in total.
                case 0:
                    mLastValue = mCurValue;
                    mCurAnimationCount--;
                    break;
                default:
                    mCurAnimationCount--;
                    mLastValue += mAnimationInterval;
                    break;
            }
            
            Refresh();
        }

        private void Refresh()
        {
            if (mParseFunc != null)
            {
                mText.text = mParseFunc?.Invoke(mLastValue);
            }
            else
            {
                // Without a parse function, the value is truncated toward zero to a long before
                // grouping.
                mText.text = UIHelper.ThreeDigitsCommaSeparated((long)mLastValue);
            }
        }
    }
}
