/*
 * Fills a Cap tip row. When the widget loads, it looks up the slider and its label under the bound
 * GameObject; Show then makes the widget visible, sets the slider to the ratio of current to max,
 * and writes both values as text.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UIUpperRightCapTip : UIWidget
    {
        private Slider mSliderCap;
        private GARBEZOText mTextSliderCap;

        public UIUpperRightCapTip()
        {
        }

        public UIUpperRightCapTip(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mSliderCap = mGo.GetComponent<Slider>("Slider");
            mTextSliderCap = mGo.GetComponent<GARBEZOText>("Slider/text");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Show(UIUpperRightTipData data)
        {
            Show();
            // The cast to float keeps the fraction. For example, CurValue 30 and MaxValue 120 set
            // the slider to 0.25 and the label to "30/120".
            mSliderCap.value = (float)data.CurValue / data.MaxValue;
            mTextSliderCap.text = string.Format("{0}/{1}", data.CurValue, data.MaxValue);
        }
    }
}
