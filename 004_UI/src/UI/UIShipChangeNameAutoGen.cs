/*
 * Binds the rename window's objects by path and hooks pointer-click listeners on the close area
 * and the confirm button. AddListener also hands back those button objects through its out
 * parameters. Free and ImgGems sit side by side under the button, and OnShown toggles them to pick
 * the cost display.
 */
namespace UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using GARBEZO;
    using GARBEZO.UI;
    /// <summary>
    /// 自动生成类
    /// </summary>
    public partial class UIShipChangeName : UIBase<UIShipChangeNameData>
    {
        /// <summary>
        /// 名字：“Free”，类型：“GameObject”
        /// </summary>
        protected UnityEngine.GameObject mGoFree;
        /// <summary>
        /// 名字：“ImgGems”，类型：“GameObject”
        /// </summary>
        protected UnityEngine.GameObject mGoImgGems;
        /// <summary>
        /// 名字：“Num”，类型：“GARBEZOText”
        /// </summary>
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextNum;
        /// <summary>
        /// 名字：“InputName”，类型：“GARBEZOInputField”
        /// </summary>
        protected GARBEZO.UI.GARBEZOInputField mGARBEZOInputFieldInputName;
        /// <summary>
        /// Filled through AddListener's out parameter, not by a direct lookup.
        /// </summary>
        protected UnityEngine.GameObject mBtnClose;
        protected UnityEngine.GameObject mBtnChangeName;

        private void OnAutoLoad()
        {
            mGoFree = GameObject.FindByFullPath("Root/Btn/Free");
            mGoImgGems = GameObject.FindByFullPath("Root/Btn/ImgGems");
            mGARBEZOTextNum = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Btn/ImgGems/Num");
            mGARBEZOInputFieldInputName = GameObject.GetComponent<GARBEZO.UI.GARBEZOInputField>("Root/Name/InputName");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Close", this.OnBtnCloseTrigger, out this.mBtnClose);
            // The whole Root/Btn object is the confirm target. Because the cost number sits inside
            // it, clicking the cost also submits.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Btn", this.OnBtnChangeNameTrigger, out this.mBtnChangeName);
        }
    }
}
