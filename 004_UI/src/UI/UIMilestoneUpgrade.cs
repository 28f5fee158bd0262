/*
 * Shows one milestone upgrade result for a blueprint and closes when the collect button is
 * clicked. On each show, RefreshView looks up the blueprint config by Data.BpCfgID and picks the
 * milestone entry by Data.MsUpKey. It then sets the item icon, the background and a tip whose
 * number, text key and icon depend on the milestone type.
 */
using Framework;
using GameCommon.Const;
using System;
using System.Linq;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// 里程碑升颗
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Manufacture/UIMileStoneUpgrade.prefab", "Window", UILabel.Livemap)]
    public class UIMilestoneUpgrade : UIBase<UIMilestoneUpgradeData>
    {
        protected GARBEZOImage mImageItemIcon;
        protected GARBEZOImage mImageTipIcon;
        protected GARBEZOText mTextTipNum;
        protected GARBEZOText mTextTipDesc;
        protected GARBEZOImage mImageUpType;
        protected GARBEZOImage mImageItemBg;
        protected GameObject mBtnCollectBtn;

        private void OnAutoLoad()
        {
            mImageItemIcon = GameObject.GetComponent<GARBEZOImage>("Root/CollectContent/ItemIcon/Item");
            mImageTipIcon = GameObject.GetComponent<GARBEZOImage>("Root/CollectContent/Tips/Icon/Img");
            mTextTipNum = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Tips/Icon/Num");
            mTextTipDesc = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Tips/Desc/Type");
            mImageUpType = GameObject.GetComponent<GARBEZOImage>("Root/CollectContent/Icon/Img");
            mImageItemBg = GameObject.GetComponent<GARBEZOImage>("Root/CollectContent/ItemIcon/Bg1");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/CollectContent/CollectBtn", OnBtnCollectBtnTrigger, out mBtnCollectBtn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        private void RefreshView()
        {
            // Data has to name an existing blueprint whose CraftingUpDatas holds MsUpKey; these
            // lookups are used without null checks.
            var cfg = CBlueprints.I(Data.BpCfgID);
            var milestoneCfg = cfg.CraftingUpDatas[Data.MsUpKey];
            var itemCfg = CItem.I(cfg.ItemLink);

            UIHelper.SetImageWithDisplayKey(mImageItemIcon, itemCfg.DKIcon);
            UIHelper.SetImageWithDisplayKey(mImageItemBg, cfg.DKBackground);

            // Rwd is read per type: the two reduction types take an item ID at [0] and an amount
            // at [1], while the other three use only the first value.
            var upType = (GameCommon.Const.ManufatureConst.CraftingUpgradeType)milestoneCfg.Type;
            var iconstr = "";
            CItemCfg itemConfig = null;
            switch (upType)
            {
                case ManufatureConst.CraftingUpgradeType.SourceReduction:
                    // For example, Rwd [itemID, 5] shows "-5" with that item's icon.
                    mTextTipNum.text = $"-{milestoneCfg.Rwd[1]}";
                    mTextTipDesc.text = "Text_Milestone_Source";
                    itemConfig = CItem.I(milestoneCfg.Rwd[0]);
                    // When the item ID has no config, no icon key is taken from it.
                    if (itemConfig != null)
                    {
                        iconstr = itemConfig.DKIcon;
                    }
                    break;
                case ManufatureConst.CraftingUpgradeType.ComponentReduction:
                    mTextTipNum.text = $"-{milestoneCfg.Rwd[1]}";
                    mTextTipDesc.text = "Text_Milestone_Components";
                    itemConfig = CItem.I(milestoneCfg.Rwd[0]);
                    if (itemConfig != null)
                    {
                        iconstr = itemConfig.DKIcon;
                    }
                    break;
                case ManufatureConst.CraftingUpgradeType.Appreciation:
                    // Appreciation shows a multiplier, so Rwd [2] gives "x2"; its icon comes from
                    // the per-type table.
                    mTextTipNum.text = $"x{milestoneCfg.Rwd.First()}";
                    mTextTipDesc.text = "Text_Milestone_Value";
                    iconstr = ManufatureConst.CraftingUpgradeTypeDicIconDK[upType];
                    break;
                case ManufatureConst.CraftingUpgradeType.TimeReduction:
                    // A first value of 10 shows "-10%".
                    mTextTipNum.text = $"-{milestoneCfg.Rwd.First()}%";
                    mTextTipDesc.text = "Text_Milestone_Time";
                    iconstr = ManufatureConst.CraftingUpgradeTypeDicIconDK[upType];
                    break;
                case ManufatureConst.CraftingUpgradeType.QualityIncrease:
                    mTextTipNum.text = $"+{milestoneCfg.Rwd.First()}";
                    mTextTipDesc.text = "Text_Milestone_Quality";
                    iconstr = ManufatureConst.CraftingUpgradeTypeDicIconDK[upType];
                    break;
            }

            // The icon is applied once after the switch, so each case only chooses the key.
            UIHelper.SetImageWithDisplayKey(mImageTipIcon, iconstr);
        }

        private void OnBtnCollectBtnTrigger(GameObject go, PointerEventData data)
        {
            // Collecting only closes the window; no request is sent from here.
            CloseSelf();
        }
    }
}
