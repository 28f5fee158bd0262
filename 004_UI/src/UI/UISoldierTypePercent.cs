/*
 * A small widget in the troop-creation screen that shows one soldier type's icon and its share as
 * a percentage. OnLoad binds the Icon and Text children, and Refresh fills them, so Refresh needs
 * OnLoad to have run first.
 */
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using Logic;
using UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(typeof(UIMapCreateTroop), @"Root/Animation/CreateRoot/SoldType/List/UISoldierTypePercent")]
    public class UISoldierTypePercent : UIWidget
    {
        GARBEZOImage mGARBEZOImageIcon;
        GARBEZOText mGARBEZOTextText;

        public UISoldierTypePercent()
        {
        }

        public UISoldierTypePercent(GameObject go)
        {
            GameObject = go;
        }

        #region
        private void OnAutoLoad()
        {
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>(@"Icon");
            mGARBEZOTextText = mGo.GetComponent<GARBEZOText>(@"Text");
        }
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(int soldierType, int percent)
        {
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, UIHelper.GetSoldierTypeDk(soldierType));
            // The percent is shown as given with a percent sign appended, so 35 shows "35%"; no
            // rounding or range check is applied here.
            mGARBEZOTextText.text = percent + "%";
        }
    }
}
