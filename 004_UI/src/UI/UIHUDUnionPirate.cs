/*
 * Fills a union pirate's nameplate with the level and name from its monster config and the given
 * power value.
 */
using GARBEZO.UI;
using UnityEngine;
using Logic;
using GameCommon.Cfg;
using alteria;
using GARBEZO;

namespace UI
{
    public class UIHUDUnionPirate : HUDUIElement
    {
        GARBEZOTextMeshPro mGARBEZOTextMeshProLevelText;
        GARBEZOTextMeshPro mGARBEZOTextMeshProName;
        GARBEZOTextMeshPro mGARBEZOTextMeshProLabPower;

        public UIHUDUnionPirate()
        {
        }

        public UIHUDUnionPirate(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGARBEZOTextMeshProLevelText = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/Level/LevelText");
            mGARBEZOTextMeshProName = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/Name");
            mGARBEZOTextMeshProLabPower = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Power/lab_power");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        public void Refresh(int cfgId, long power)
        {
            // The config is looked up by cfgId and used directly for the level and name fields.
            CUnitConfigMonsterCfg unitConfig = CUnitConfigMonster.I(cfgId);
            mGARBEZOTextMeshProLevelText.text = unitConfig.Level.ToString();
            mGARBEZOTextMeshProName.text = unitConfig.Name;
            // Power comes from the caller, not from the config.
            mGARBEZOTextMeshProLabPower.text = UIHelper.ThreeDigitsCommaSeparated(power);
        }
    }
}
