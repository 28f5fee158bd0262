/*
 * Shows a tip window previewing one ship equipment item described by Data.idVal. Refresh fills the
 * icon, type and durability from the item's config, then branches on the runtime type of idVal.
 * Owned equipment and map equipment show their live level, durability and attributes. Any other
 * value is treated as config only. The max-level preview button calls Refresh(false) when toggled,
 * which rebuilds the attributes without moving the window. A click on the "Touch" node closes it.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using Localization = GARBEZO.Localization;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    [UIDescribe(typeof(UIFixedTermEquipPreview), "Window", "Assets/Res/UI/Prefab/Ship/ShipEquip/UIFixedTermEquipPreview.prefab", UILabel = UILabel.Empty, Id = -1072810319)]
    public class UIFixedTermEquipPreview : UIBase<UIFixedTermEquipPreviewData>
    {
        protected GameObject mGoAttributeGroup;
        protected GameObject mGoReputation;
        protected GameObject mGoLevel;
        protected GameObject mGoMaxLevelPreviewBtn;
        protected GameObject mGoDurable;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextDurable;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextEquipType;
        protected ItemUnitView mItemUnitViewUIItemTemplate;
        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextLevel;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextReputation;
        protected GameObject mBtnTouch;

        /// <summary>
        /// Resolves the prefab's child nodes by path and hooks a pointer click on the "Touch" node,
        /// whose handler closes the window.
        /// </summary>
        void OnAutoLoad()
        {
            mGoAttributeGroup = GameObject.FindByFullPath("Touch/Root/TermBG/AttributeGroup");
            mGoReputation = GameObject.FindByFullPath("Touch/Root/Info/Info/Reputation");
            mGoLevel = GameObject.FindByFullPath("Touch/Root/Info/Info/Level");
            mGoMaxLevelPreviewBtn = GameObject.FindByFullPath("Touch/Root/Info/Info/MaxLevelPreviewBtn");
            mGoDurable = GameObject.FindByFullPath("Touch/Root/Info/Info/Durable");
            mGARBEZOTextDurable = GameObject.GetComponent< GARBEZO.UI.GARBEZOText>("Touch/Root/Info/Info/Durable/Durable");
            mGARBEZOTextEquipType = GameObject.GetComponent< GARBEZO.UI.GARBEZOText>("Touch/Root/Info/Info/EquipType/EquipType");
            mItemUnitViewUIItemTemplate = GameObject.GetComponent< ItemUnitView>("Touch/Root/Info/UIItemTemplate");
            mAutoFollowBubbleTipRoot = GameObject.GetComponent< AutoFollowBubbleTip>("Touch/Root");
            mGARBEZOTextLevel = GameObject.GetComponent< GARBEZO.UI.GARBEZOText>("Touch/Root/Info/Info/Level/Level");
            mGARBEZOTextReputation = GameObject.GetComponent< GARBEZO.UI.GARBEZOText>("Touch/Root/Info/Info/Reputation/Reputation");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,
                "Touch", OnBtnTouchTrigger, out mBtnTouch);
        }

        UIShipAttribute mUIShipAttribute;
        MaxLevelPreviewBtn mMaxLevelPreviewBtn;
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Both helpers wrap nodes found by OnAutoLoad, so OnAutoLoad must run first.
            mUIShipAttribute = new UIShipAttribute(mGoAttributeGroup);
            mMaxLevelPreviewBtn = new MaxLevelPreviewBtn(mGoMaxLevelPreviewBtn);
            mMaxLevelPreviewBtn.onSwitchPreview += OnSwitchPreview;
        }
        
        protected override void OnShown()
        {
            base.OnShown();
            // Resets the preview button with false on every show and shows it only for non-shared
            // previews; Refresh below may hide it again depending on the item.
            mMaxLevelPreviewBtn.Refresh(false);
            if (!Data.isShare)mMaxLevelPreviewBtn.Show();
            Refresh();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mMaxLevelPreviewBtn.Hide();
        }

        void Refresh(bool needPos = true)
        {
            // Config lookups key on the item's config ID. The durability text gets the quality's
            // maximum here, and the first two branches below overwrite it with live data.
            var shipEquipCfg = CShipEquip.I((int)Data.idVal.CfgID);
            var shipEquipQualityCfg = CShipEquipQuality.I(shipEquipCfg.EquipQuality);
            UIHelper.SetLongText(mGARBEZOTextDurable, shipEquipQualityCfg.DurableLimitMax);
            mItemUnitViewUIItemTemplate.Refresh(Data.idVal);
            mGARBEZOTextEquipType.text = UIHelper.GetShipEquipTypeName(shipEquipCfg.EquipType);
            mGoReputation.SetActive(false);
            mGoDurable.SetActive(!Data.isShare);
            // The branch is chosen by the runtime type of idVal: owned equipment data, map
            // equipment data, or anything else, which is treated as config only.
            if (Data.idVal is alteria.ShipEquipData shipEquip)
            {
                // Items with live data never offer the max-level preview: the button is reset and
                // hidden before IsPreviewOn is read.
                mMaxLevelPreviewBtn.Refresh(false);
                mMaxLevelPreviewBtn.Hide();
                mGoLevel.SetActive(true);
                UIHelper.RefreshShipEquipBaseInfo(shipEquip, mGARBEZOTextLevel, mGARBEZOTextEquipType, mGARBEZOTextDurable, null, null);
                mUIShipAttribute.RefreshByShipEquipData(shipEquip, mMaxLevelPreviewBtn.IsPreviewOn);
            }
            else if (Data.idVal is alteria.ShipMapEquipData shipMapEquip)
            {
                mMaxLevelPreviewBtn.Refresh(false);
                mMaxLevelPreviewBtn.Hide();
                mGoLevel.SetActive(true);
                // Map equipment carries its own level and durability fields, so the texts are set
                // directly rather than through RefreshShipEquipBaseInfo.
                mGARBEZOTextLevel.text = Localization.LocalizationMgr.Format("Text_ShipEquipMain_Upgrade_Text", shipMapEquip.level);
                mGARBEZOTextDurable.text = UIHelper.GetEquipDurabilityColorString(shipMapEquip.durability, shipMapEquip.maxDurability);
                mUIShipAttribute.RefreshByShipEquipData(shipMapEquip, mMaxLevelPreviewBtn.IsPreviewOn);
            }
            else
            {
                mGoLevel.SetActive(false);
                mGoReputation.SetActive(false);
                // Config-only items keep the preview button only when the config lists ship terms.
                // With an empty ShipTermID list it is reset and hidden.
                if (shipEquipCfg.ShipTermID.Count <= 0)
                {
                    mMaxLevelPreviewBtn.Refresh(false);
                    mMaxLevelPreviewBtn.Hide();
                    
                }
                // Preview attributes are requested only when terms exist and the button is on, so
                // an empty term list always gives the plain attributes.
                mUIShipAttribute.RefreshByEquipCfgID((int)Data.idVal.CfgID, true, shipEquipCfg.ShipTermID.Count > 0 && mMaxLevelPreviewBtn.IsPreviewOn);
            }

            // Repositioning is skipped when the preview toggles. With no target rect the method
            // ends here, which skips nothing else because positioning is the last step.
            if(needPos)
            {
                if (Data.rect == null) return;
                mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.rect, ArrowDir.YAxis).Forget();
            }
           
        }

        void OnBtnTouchTrigger(GameObject arg0, PointerEventData arg1)
        {
            CloseSelf();
        }

        void OnSwitchPreview(bool obj)
        {
            Refresh(false);
        }
    }
}
