/*
 * One attribute row: a description text plus an optional icon, filled by UICommonAttribute through
 * Refresh.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Logic;
using GameCommon;

namespace UI {
	[UINodeDescribe(path: "Assets/Res/UI/Prefab/Ship/UICommonAttributeUnit.prefab")]
    public class UICommonAttributeUnit : UIWidget {
        public UICommonAttributeUnit() {
        }

        public UICommonAttributeUnit(GameObject go) {
            GameObject = go;
        }

        private void OnAutoLoad() {
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Icon");
            mGARBEZOTextDesc = mGo.GetComponent<GARBEZOText>("Desc");
        }

        protected override void OnLoad() {
            OnAutoLoad();
        }

        private GARBEZOImage mGARBEZOImageIcon;
        private GARBEZOText mGARBEZOTextDesc;

        public void Refresh(string desc, string icon = "") {
            mGARBEZOTextDesc.text = desc;
            // A null or empty icon key hides the icon object, so only the text shows. Any other
            // key reactivates the icon and sets its image from that key.
            if (string.IsNullOrEmpty(icon)) {
                mGARBEZOImageIcon.gameObject.SetActive(false);
                return;
            }
            mGARBEZOImageIcon.gameObject.SetActive(true);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, icon);
        }
    } // UICommonAttributeUnit
} // UI
