/*
 * Looks up the popup's unit template, the content ChildGroupController that lays out one unit per
 * room, and the return button, whose click runs OnBtnReturnTrigger.
 */
using UnityEngine;
using GARBEZO;

namespace UI
{
    public partial class UISharePopup : UIBase<UISharePopupData>
    {
        
        private void OnAutoLoad()
        {
            mGoUISelectShareUnit = GameObject.FindByFullPath("Root/Scroll View/Viewport/Content/UISelectShareUnit");
            mChildGroupControllerContent = GameObject.GetComponent<ChildGroupController>("Root/Scroll View/Viewport/Content");
            UIHelper.AddListener( GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Return", OnBtnReturnTrigger, out mBtnReturn);
        }
    }
}
