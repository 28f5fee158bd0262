/*
 * Shows one blueprint reward cell. BindData looks up the blueprint config and its linked item
 * config and sets the same background and icon on both the owned and not-owned layouts. It then
 * activates exactly one layout, depending on whether the player's manufacture meta has the
 * blueprint.
 */
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;

namespace UI
{
    public class UIChestRewardItemTemplate : UIWidget
    {
        private GameObject mGoOwned;
        private GameObject mGoNotOwned;
        private GARBEZOImage mImageIconOwned;
        private GARBEZOImage mImageBgOwned;
        private GARBEZOImage mImageIconNotOwned;
        private GARBEZOImage mImageBgNotOwned;

        public UIChestRewardItemTemplate()
        {
        }

        public UIChestRewardItemTemplate(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Both layouts are filled on every bind, so the ownership state only decides which of the
        /// two is active.
        /// </summary>
        public void BindData(int blueprintCfgID)
        {
            CBlueprintsCfg bluepCfg = CBlueprints.I(blueprintCfgID);
            CItemCfg itemCfg = CItem.I(bluepCfg.ItemLink);
            UIHelper.SetImageWithDisplayKey(mImageBgOwned, bluepCfg.DKBackground, false);
            UIHelper.SetImageWithDisplayKey(mImageIconOwned, itemCfg.DKIcon, false);
            UIHelper.SetImageWithDisplayKey(mImageBgNotOwned, bluepCfg.DKBackground, false);
            UIHelper.SetImageWithDisplayKey(mImageIconNotOwned, itemCfg.DKIcon, false);
            bool isOwned = G.Player.GetMeta<ManufactureMeta>().IsHaveBlueprint(blueprintCfgID);
            mGoOwned.SetActive(isOwned);
            mGoNotOwned.SetActive(!isOwned);
        }

        /// <summary>
        /// Paths are relative to the widget root. Each layout has its icon under img_item and its
        /// background under BG/bg.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoOwned = mGo.FindByFullPath("Owned");
            mGoNotOwned = mGo.FindByFullPath("NotOwned");
            mImageIconOwned = mGo.GetComponent<GARBEZOImage>("Owned/img_item");
            mImageBgOwned = mGo.GetComponent<GARBEZOImage>("Owned/BG/bg");
            mImageIconNotOwned = mGo.GetComponent<GARBEZOImage>("NotOwned/img_item");
            mImageBgNotOwned = mGo.GetComponent<GARBEZOImage>("NotOwned/BG/bg");
        }
    }
}
