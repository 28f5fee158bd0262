/*
 * Icon widget for a blueprint. SetBlueprintID looks up the blueprint config, follows its ItemLink
 * to the item config and shows that item's DKIcon in the icon image.
 */
using GARBEZO;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZO;
using UnityEngine;
using UI;
using alteria;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using HedgehogTeam.EasyTouch;
using GARBEZO.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;

namespace UI
{
    [UINodeDescribe((System.Type) null, "Assets/Res/UI/Prefab/Public/BluePrintIconItem.prefab")]
    public class UIBluePrintIconItem : UIWidget
    {
        private GARBEZOImage mImageBg;
		private GARBEZOImage mImageIcon;

        public UIBluePrintIconItem() { }
        public UIBluePrintIconItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mImageBg = mGo.GetComponent<GARBEZOImage>("ImageBg");
            mImageIcon = mGo.GetComponent<GARBEZOImage>("ImageIcon");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void SetBlueprintID(int blueprintID)
        {
            // Makes the widget visible before its image is set.
            Show();
            
            var bpCfg = CBlueprints.I(blueprintID);
            // The icon comes from the linked item's config, not from the blueprint config itself.
            var itemCfg = CItem.I(bpCfg.ItemLink);
            
            UIHelper.SetImageWithDisplayKey(mImageIcon, itemCfg.DKIcon);
        }
    }
}
