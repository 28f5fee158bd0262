/*
 * Draws one blueprint-based gift slot for a hero: the item icon or a mask over it, plus a quality
 * frame. The icon shows when the hero has a non-zero gift quality recorded for the item or the
 * player owns the blueprint; otherwise the mask shows. A successful HeroGiftGive for an item whose
 * blueprint matches this slot triggers a redraw.
 */
using UnityEngine;
using GARBEZO.UI;
using alteria;
using GameCommon;
using GARBEZO;
using GameCommon.Cfg;
using GameCommon.Hero;
using Logic;
using GameEvent;

namespace UI
{

    public class UIHeroGiftItem : UIWidget
    {
        private GARBEZOImage mImageItemMask;
        private GARBEZOImage mImageItemIcon;
        private GARBEZOImage mImageQualityBg;

        /// <summary>
        /// Set by Show; RefreshView, OnHeroGiftGive and the details handler all read it.
        /// </summary>
        private UIHeroGiftItemData mData;

        public UIHeroGiftItem()
        {
        }

        public UIHeroGiftItem(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mImageItemMask = mGo.GetComponent<GARBEZOImage>("Item/ItemMask");
            mImageItemIcon = mGo.GetComponent<GARBEZOImage>("Item/ItemIcon");
            mImageQualityBg = mGo.GetComponent<GARBEZOImage>("Item/QualityBg");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Show(UIHeroGiftItemData data)
        {
            // Calls the base Show first, so the widget is visible before mData is set and drawn.
            Show();

            mData = data;
            RefreshView();
        }

        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<GameCommon.ErrorCode, long, long>(TEventType.HeroGiftGive, OnHeroGiftGive, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnHeroGiftGive(GameCommon.ErrorCode errorCode, long heroID, long itemID)
        {
            // An error code that converts to true is a success, the same test GiveHeroGift uses,
            // so only successful gives redraw the slot.
            if ((bool)errorCode)
            {
                var itemCfg = CItem.I(ItemUtils.GetItemCfgID(itemID));
                // An unknown item config gives a null blueprint ID, which matches no slot.
                var bpCfgID = itemCfg?.Blueprint;
                if (bpCfgID == mData.BpCfgID)
                {
                    RefreshView();
                }
            }
        }

        private void RefreshView()
        {
            var bpCfg = CBlueprints.I(mData.BpCfgID)!;
            var itemCfg = CItem.I(bpCfg.ItemLink)!;
            
            UIHelper.SetImageWithDisplayKey(mImageItemIcon, itemCfg.DKIcon);
            UIHelper.SetImageWithDisplayKey(mImageItemMask, itemCfg.DKIcon);

            // Takes the quality recorded on the hero for the linked item; zero is treated as "no
            // quality" in the lock test below.
            var itemQualityType = G.Player.GetMeta<HeroMeta>().GetHeroGiftItemQuality(mData.HeroCfgID, bpCfg.ItemLink);
            var haveBp = G.Player.GetMeta<ManufactureMeta>().IsHaveBlueprint(mData.BpCfgID);
            // The slot counts as locked only when both conditions hold: zero quality and no owned
            // blueprint.
            var isLock = itemQualityType == 0 && !haveBp;
            
            mImageItemIcon.gameObject.SetActive(!isLock);
            mImageItemMask.gameObject.SetActive(isLock);

            // The same quality value selects the frame sprite, even when the slot is locked.
            UIHelper.SetItemQualityFrameSprite((ItemQualityType)itemQualityType, mImageQualityBg);
        }

        private void OnBtnListQualityTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Opens the blueprint details and passes this slot's hero as context.
            UIHelper.ShowBlueprintsDetailInfo(mData.BpCfgID, heroCfgID: mData.HeroCfgID);
        }
    }
}
