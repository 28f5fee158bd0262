/*
 * Binds the share target row's avatar holder, icon image and name text by path. It also attaches a
 * click listener on the row's root that calls OnBtnUISelectShareUnitTrigger. OnAutoLoad must run
 * before OnLoad wraps the avatar holder.
 */
using UnityEngine;
using GARBEZO.UI;
using GARBEZO;

namespace UI
{
    public partial class UISelectShareUnit : UIWidget
    {
        private UIPlayerAvatar mUIPlayerAvatar;
        private GameObject mGoUIPlayerAvatar;
        private UnityEngine.UI.Image mImageImg;
        private GARBEZOText mGARBEZOTextTxtName;

        public UISelectShareUnit(){}

        public UISelectShareUnit(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("UIPlayerAvatar");
            mImageImg = mGo.GetComponent<UnityEngine.UI.Image>("Img");
            mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("Txt_name");
            UIHelper.AddListener( GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnUISelectShareUnitTrigger, false);
        }
    }
}
