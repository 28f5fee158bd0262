#if FB_DEV
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Hero;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [UINodeDescribe(typeof(UIHeroEquipAffixUnit), "Assets/Res/UI/Prefab/Role/UIHeroEquipAffixUnit.prefab")]
    public class UIHeroEquipAffixUnit : UIWidget
    {
        #region 自动生成

        private GameObject mGoFXShipEquipUpgrade;
		
		private GARBEZOText mGARBEZOTextDesc;

        private void OnAutoLoad()
        {
            mGoFXShipEquipUpgrade = mGo.FindByFullPath("FX_ShipEquip_Upgrade");
			mGARBEZOTextDesc = mGo.GetComponent<GARBEZOText>("Desc");
        }

        #endregion
        
        public UIHeroEquipAffixUnit()
        {
        }

        public UIHeroEquipAffixUnit(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mGoFXShipEquipUpgrade.SetActive (false);
        }

        public void Refresh(string desc)
        {
            mGARBEZOTextDesc.text = desc;
        }

        public void StopPlayEffect()
        {
            mGoFXShipEquipUpgrade.SetActive(false);
        }
        
        public void PlayEffect()
        {
            mGoFXShipEquipUpgrade.Reactivate ();
        }
    }
}
#endif
