/*
 * Drives a fill image and a set of divider lines spread evenly around a circle. The fill is set
 * either as a 0–1 fraction or as a value measured in line units. Changing the line count reuses,
 * creates or hides children under mLineRoot, then rotates the active ones. Awake applies the
 * serialized fill and line count so the inspector values show at startup.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using EasyBuildSystem.Features.Scripts.Extensions;

namespace UI
{
    public class CircleBloodComp : MonoBehaviour
    {
        [SerializeField]
        GARBEZOImage mImageFill;

        [SerializeField]
        Transform mLineRoot;

        [SerializeField]
        Object mLinePrefab;
        
        [SerializeField,Range(-360f,360f)]
        float mOffsetAngle;

        [SerializeField]
        int mCurLineCount = 1;
        
        [SerializeField]
        float mCurFillAmount = 1f;

        void Awake()
        {
            SetSliderBy01(mCurFillAmount);

            RefreshLineCount(mCurLineCount);
        }

        public void SetLineCount(int count)
        {
            if (mCurLineCount != count)
            {
                mCurLineCount = count;

                RefreshLineCount(count);
            }
        }

        public void SetSliderByCountVal(float value)
        {
            // Converts a value in line units to a fraction: with 4 lines, 3 gives 0.75, and
            // Clamp01 in SetSliderBy01 caps the result to the 0–1 range.
            SetSliderBy01(value / mCurLineCount);
        }

        public void SetSliderBy01(float value)
        {
            mImageFill.fillAmount = Mathf.Clamp01(value);
        }

        void RefreshLineCount(int count)
        {
            // Children below count are shown, missing ones are added from the prefab, and any
            // beyond count are hidden rather than destroyed; count 3 with 5 existing children
            // hides children 3 and 4.
            var curChildCount = mLineRoot.childCount;
            var max = Mathf.Max(count, curChildCount);

            for (int i = 0; i < max; i++)
            {
                if (i < count)
                {
                    if (i < curChildCount)
                    {
                        mLineRoot.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        var child = mLineRoot.gameObject.AddChild(mLinePrefab);
                        child.SetActive(true);
                    }
                }
                else
                {
                    if (i < curChildCount)
                    {
                        mLineRoot.GetChild(i).gameObject.SetActive(false); // 多余的line隐藏掉
                    }
                }
            }
            
            SetLineRotate(count);
        }

        void SetLineRotate(int count)
        {
            // SetLineRotate reads children by index, so it expects the first count children to be
            // the lines; with count 4 and offset 0 they sit at 0, 90, 180 and 270 degrees.
            for (int i = 0; i < count; i++)
            {
                var lineTrans = mLineRoot.GetChild(i);
                var angle = (360f / (count)) * i;
                lineTrans.localEulerAngles = new Vector3(0, 0, angle + mOffsetAngle);
            }
        }
    }
}
