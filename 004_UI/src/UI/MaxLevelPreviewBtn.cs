/*
 * A two-state preview toggle. IsPreviewOn picks which of the On and Off children is active, and
 * Refresh sets it from outside. A click either flips the state itself or only reports it,
 * depending on NeedUISwitch.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    /// <summary>
    /// 预览下一级属性
    /// </summary>
	public class MaxLevelPreviewBtn : UIWidget
    {
        /// <summary>
        /// 是否需要 UI 自动控制开关的状态
        /// </summary>
        public bool NeedUISwitch { get; set; } = true;

        /// <summary>
        /// 预览开关变化回调
        /// </summary>
        public System.Action<bool> onSwitchPreview;

        [UIComponentAutoLoad("PreviewSwitch/PreviewOn")]
        private GameObject mGoPreviewOn;

        [UIComponentAutoLoad("PreviewSwitch/PreviewOff")]
        private GameObject mGoPreviewOff;

        [UIComponentAutoLoad("Txt")]
        private GARBEZOText mGARBEZOTextTxt;


        [UIComponentAutoLoad("PreviewSwitch")]
        private GameObject mBtnPreviewSwitch;


        /// <summary>
        /// Only Refresh and the click handler change this. RefreshPreview keeps exactly one of the
        /// two children active to match it.
        /// </summary>
        public bool IsPreviewOn { get; private set; }

        public MaxLevelPreviewBtn(GameObject go)
        {
            this.GameObject = go;
        }
        public MaxLevelPreviewBtn()
        {
        }


        private void OnAutoLoad()
        {
            mGoPreviewOn = mGo.FindByFullPath("PreviewSwitch/PreviewOn");
            mGoPreviewOff = mGo.FindByFullPath("PreviewSwitch/PreviewOff");
            mGARBEZOTextTxt = mGo.GetComponent<GARBEZOText>("Txt");
            mBtnPreviewSwitch = mGo.FindByFullPath("PreviewSwitch");

            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnPreviewSwitch, OnBtnPreviewSwitchTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Draws the current IsPreviewOn, which starts as false.
            RefreshPreview();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="isPreviewOn"></param>
        public void Refresh(bool isPreviewOn)
        {
            IsPreviewOn = isPreviewOn;
            RefreshPreview();
        }

        /// <summary>
        /// UI 刷新
        /// </summary>
        private void RefreshPreview()
        {
            mGoPreviewOn.SetActive(IsPreviewOn);
            mGoPreviewOff.SetActive(!IsPreviewOn);
        }



        /// <summary>
        /// With NeedUISwitch true, the state flips and redraws before the callback receives the new
        /// value. With it false, nothing changes here and the callback receives the unchanged
        /// state, leaving the owner to call Refresh.
        /// </summary>
        private void OnBtnPreviewSwitchTrigger(GameObject go, PointerEventData data)
        {
            if (NeedUISwitch)
            {
                IsPreviewOn = !IsPreviewOn;
                RefreshPreview();
            }

            onSwitchPreview?.Invoke(IsPreviewOn);
        }

    }
}
