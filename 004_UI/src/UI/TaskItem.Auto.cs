/*
 * Caches the task row's goto and receive buttons, claimed tip, reward view, description, progress
 * slider and slider text from fixed child paths. OnAutoLoad runs from OnLoad and also hooks
 * handlers onto both buttons, so the row's buttons respond only after loading.
 */
using GARBEZO.Localization;
using GARBEZO.UI;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public partial class TaskItem
    {
        private GameObject mGoUIBtnGoto;
        private GameObject mGoUIBtnReceive;
        private GameObject mGoTip;
        private ItemUnitView mItemUnitViewUIItemTemplate;
        private GARBEZOText mGARBEZOTextDesc;
        private Slider mSliderSlider;
        private GARBEZOText mGARBEZOTextTxt;
        private GameObject mBtnUIBtnGoto;
        private GameObject mBtnUIBtnReceive;
        public TaskItem() {}
        public TaskItem(GameObject go)
        {
            GameObject = go;
        }
        private void OnAutoLoad()
        {
            mGoUIBtnGoto = mGo.FindByFullPath("State/UIBtnGoto");
            mGoUIBtnReceive = mGo.FindByFullPath("State/UIBtnReceive");
            mGoTip = mGo.FindByFullPath("State/Tip");
            mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("Item/UIItemTemplate");
            mGARBEZOTextDesc = mGo.GetComponent<GARBEZOText>("Desc");
            mSliderSlider = mGo.GetComponent<Slider>("Slider");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("Slider/Txt");
            // The button objects are fetched again from the same paths as mGoUIBtnGoto and
            // mGoUIBtnReceive; the handlers fire on pointer down, not on release.
            mBtnUIBtnGoto = mGo.FindByFullPath("State/UIBtnGoto");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mBtnUIBtnGoto, OnBtnUIBtnGotoTrigger);
            mBtnUIBtnReceive = mGo.FindByFullPath("State/UIBtnReceive");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mBtnUIBtnReceive, OnBtnUIBtnReceiveTrigger);
        }
    }
}
