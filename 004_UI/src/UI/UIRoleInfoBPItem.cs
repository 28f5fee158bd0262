/*
 * Clickable card for one blueprint. It shows the item tier, item icon, blueprint type icon and
 * item name, all taken from config through the blueprint's cfgID. BindData stores the blueprint
 * and an ID list, and a click passes both to UIHelper.ShowBlueprintsDetailInfo, so BindData must
 * run before any click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using alteria;
using GameCommon.Cfg;
using GARBEZO;
using TFWUI = GARBEZO.UI;

namespace UI
{
    public class UIRoleInfoBPItem : UIWidget
    {
        private TFWUI.GARBEZOText mTextBPLevel;
        private TFWUI.GARBEZOImage mImageBPIcon;
        private TFWUI.GARBEZOImage mImageBPTypeIcon;
        private TFWUI.GARBEZOText mTextBPName;

        public UIRoleInfoBPItem()
        {

        }
        public UIRoleInfoBPItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mTextBPLevel = mGo.GetComponent<TFWUI.GARBEZOText>("level/txt");
            mImageBPIcon = mGo.GetComponent<TFWUI.GARBEZOImage>("head");
            mImageBPTypeIcon = mGo.GetComponent<TFWUI.GARBEZOImage>("name/icon");
            mTextBPName = mGo.GetComponent<TFWUI.GARBEZOText>("name/txt_name");
        }

        private BlueprintData mBpData;
        /// <summary>
        /// ID list passed along with the blueprint ID to the detail view on click.
        /// </summary>
        private System.Collections.Generic.List<int> mInts;

        protected override void OnLoad()
        {
            OnAutoLoad();
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnClickTrigger);
        }

        /// <summary>
        /// A null ints becomes a new list holding only this blueprint's cfgID. Tier, icon and name
        /// come from the item the blueprint config links to. The type icon comes from the blueprint
        /// type config.
        /// </summary>
        internal void BindData(BlueprintData bpData, System.Collections.Generic.List<int> ints = null)
        {
            if (ints == null)
            {
                ints = new System.Collections.Generic.List<int>();
                ints.Add(bpData.cfgID);
            }
            mBpData = bpData;
            mInts = ints;
            var blueprintCfg = CBlueprints.I(bpData.cfgID);
            var itemCfg = CItem.I(blueprintCfg.ItemLink);
            var typeCfg = CBlueprintsType.I(blueprintCfg.Type);
            mTextBPLevel.text = itemCfg.Tier.ToString();
            UIHelper.SetImageWithDisplayKey(mImageBPIcon, itemCfg.DKIcon);
            UIHelper.SetImageWithDisplayKey(mImageBPTypeIcon, typeCfg.DKIcon);
            mTextBPName.text = itemCfg.Name;
        }

        /// <summary>
        /// Uses the data from the most recent BindData call.
        /// </summary>
        private void OnBtnClickTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowBlueprintsDetailInfo(mBpData.cfgID,mInts);
        }
    }
}
