/*
 UI 脚本模板
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.Events;
using GARBEZO.UI;
using GARBEZO;

namespace UI
{
    public partial class UIActvWonderScoreTaskPop
    {


        /// <summary>
        /// Filled by UIHelper.GetTaskDesc from the task config on every refresh.
        /// </summary>
        protected GARBEZOText mGARBEZOTextDesc;
        protected Slider mSliderSlider;
        protected GARBEZOText mGARBEZOTextSliderTxt;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnBtnDonate;
        protected GameObject mBtnBtnGo;
        /// <summary>
        /// Only one of Donate, Go and Ok is active at a time after RefreshUI.
        /// </summary>
        protected GameObject mBtnBtnOk;


        /// <summary>
        /// Resolves each widget by its path under the popup root and wires the click handlers. The
        /// out arguments store the button objects that RefreshUI later shows and hides. OnLoad
        /// calls this, so the fields stay null until the prefab has loaded.
        /// </summary>
        void OnAutoLoad()
        {
            mGARBEZOTextDesc = this.GameObject.GetComponent<GARBEZOText>("Animation/Content/Desc");
            mSliderSlider = this.GameObject.GetComponent<Slider>("Animation/Content/Slider");
            mGARBEZOTextSliderTxt = this.GameObject.GetComponent<GARBEZOText>("Animation/Content/Slider/Txt");
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Animation/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Animation/Btn/btn_Donate", OnBtnBtnDonateTrigger, out mBtnBtnDonate);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Animation/Btn/btn_Go", OnBtnBtnGoTrigger, out mBtnBtnGo);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Animation/Btn/btn_Ok", OnBtnBtnOkTrigger, out mBtnBtnOk);

        }
    }
}
