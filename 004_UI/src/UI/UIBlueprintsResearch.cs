/*
 * Popup for one blueprint, chosen by Data.BpCfgID. OnShown fills it from config tables: power, the
 * linked item's icon and name, the background, the blueprint type's name and icon, and a character
 * display taken from the hero of the first building in BuildingLevels. Nothing is updated after it
 * is shown, and the continue button closes it.
 */
using System;
using System.Linq;
using GARBEZO;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZO;
using UnityEngine;
using UI;
using alteria;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;
using Utils;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Manufacture/UIBPResearch.prefab", "Window", UILabel.Popup)] 
    [Identifier(592063581)]
    public class UIBlueprintsResearch : UIBase<UIBlueprintsResearchData>
    {
        #region 自动生成
		protected GARBEZOImage mImageIcon;
		protected GARBEZOText mTextName;
		protected GARBEZOImage mImageItemBg;
		protected GARBEZOText mTextPower;
		protected EffectDisplay mEffectDisplayCharcter;
		protected GARBEZOImage mImageBpType;
		protected GARBEZOText mTextBpType;
		protected GameObject mBtnContinue;

		private void OnAutoLoad()
		{
			mImageIcon = GameObject.GetComponent<GARBEZOImage>("Root/CollectContent/ItemIcon/Item");
			mTextName = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/ItemIcon/txt_name");
			mImageItemBg = GameObject.GetComponent<GARBEZOImage>("Root/CollectContent/ItemIcon/Bg");
			mTextPower = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Power/Text");
			mEffectDisplayCharcter = GameObject.GetComponent<EffectDisplay>("Root/characterContent/characterMask/charcter");
			mImageBpType = GameObject.GetComponent<GARBEZOImage>("Root/CollectContent/Type/Img");
			mTextBpType = GameObject.GetComponent<GARBEZOText>("Root/CollectContent/Type/Text");
			UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/CollectContent/Btn_Continue", OnBtnContinueTrigger, out mBtnContinue);
		}
		#endregion
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        protected override void OnShown()
        {
            base.OnShown();

            var cfg = CBlueprints.I(Data.BpCfgID);
            // Power is shown as its plain string form, with no digit grouping.
            mTextPower.text = $"{cfg.Power}";
            
            UIHelper.SetItemBasicInfo(cfg.ItemLink, mImageIcon, mTextName, null);
            // The item background comes from the blueprint config, not from the item.
            UIHelper.SetImageWithDisplayKey(mImageItemBg, cfg.DKBackground);
            
            if (cfg.BuildingLevels.Count > 0)
            {
                // Only the first entry is used, and its Key is read as a building ID. That
                // building's HeroID picks the hero whose DKSpine is displayed.
                var buildingParam = cfg.BuildingLevels.FirstOrDefault();
                var buildingCfg = CBuilding.I(buildingParam.Key);
                // If the building or hero config is missing, DisplayKey is not assigned and the
                // character display keeps whatever it had.
                if (buildingCfg != null)
                {
                    var heroCfg = CHero.I(buildingCfg.HeroID);
                    if (heroCfg != null)
                    {
                        mEffectDisplayCharcter.DisplayKey = heroCfg.DKSpine;
                    }
                }
            }

            var bpTypeCfg = CBlueprintsType.I(cfg.Type);
            // Without a type config, the type text and icon are left as they were.
            if (bpTypeCfg != null)
            {
                mTextBpType.text = bpTypeCfg.Name;
                UIHelper.SetImageWithDisplayKey(mImageBpType, bpTypeCfg.DKIcon);
            }
        }

        private void OnBtnContinueTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
