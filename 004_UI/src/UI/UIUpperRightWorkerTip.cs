/*
 * Shows a worker tip. On load it binds a UIWorkerItem to the UIWorkerItem child; Show then fills
 * that item from TipID, sets the slider to the ratio of CurValue to MaxValue, and shows AddValue
 * through the localized "Text_Discount_Increased" format.
 */
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UIUpperRightWorkerTip : UIWidget
    {
        private GameObject mGoUIWorkerItem;
        private Slider mSliderWorker;
        private GARBEZOText mTextSliderWorker;
        //工作单元界面
        private UIWorkerItem mUIWorkerItem;

        public UIUpperRightWorkerTip()
        {
        }

        public UIUpperRightWorkerTip(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIWorkerItem = mGo.FindByFullPath("UIWorkerItem");
            mSliderWorker = mGo.GetComponent<Slider>("Slider");
            mTextSliderWorker = mGo.GetComponent<GARBEZOText>("Slider/text");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIWorkerItem = new UIWorkerItem(mGoUIWorkerItem);
        }

        public void Show(UIUpperRightTipData data)
        {
            Show();

            // TipID is passed on as the worker item's id.
            int sheildID = data.TipID;

            mUIWorkerItem.SetData(sheildID);

            mSliderWorker.value = (float)data.CurValue / data.MaxValue;

            mTextSliderWorker.text = LocalizationMgr.Format("Text_Discount_Increased", data.AddValue);
            // An AddValue of zero overrides the ratio and text set just above: the slider is
            // forced full and the label is set to the Text_uper_limit key.
            if (data.AddValue == 0)
            {
                mSliderWorker.value = 1;
                mTextSliderWorker.text = "Text_uper_limit";
            }
        }
    }
}
