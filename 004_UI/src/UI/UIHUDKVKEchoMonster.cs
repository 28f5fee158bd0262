/*
 * A HUD over a monster that shows its name, a difficulty icon from its level config and a blood
 * bar. OnLoad wraps the blood bar object in the UIBloodUnit that SetHpValue feeds, and OnHide
 * hides that bar before running the base hide.
 */
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/HUD/UIHUDKVKEchoMonster.prefab")]
    public class UIHUDKVKEchoMonster : HUDUIElement
    {
        private GameObject mGoUIBloodUnit;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProLabPower;
        private GARBEZOImage mGARBEZOImageIcon;
        private UIBloodUnit mUIBloodUnit;

        public UIHUDKVKEchoMonster()
        {
        }
        
        public UIHUDKVKEchoMonster(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoUIBloodUnit = mGo.FindByFullPath("Root/UIBloodUnit");
            mGARBEZOTextMeshProLabPower = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Content/lab_power");
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Root/Content/lab_power/icon");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBloodUnit = new UIBloodUnit(mGoUIBloodUnit);
        }

        protected override void OnHide()
        {
            mUIBloodUnit.Hide();
            base.OnHide();
        }

        public void SetEchoMonsterInfo(string name,bool isCrowd,int level)
        {
            mGARBEZOTextMeshProLabPower.text = UIHelper.GetExpdMonsterName(name, isCrowd);
            var levelCfg = CKVKEchoMonsterLevel.I(level);
            // An unknown level gives an empty display key instead of null.
            var iconName = levelCfg?.DKDifficultyIcon ?? "";
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, iconName);
        }
        
        public void SetHpValue(int currentHp, int maxHp,bool checkMaxHide = false)
        {
            // When checkMaxHide is set, a monster at full health hides the bar. For example,
            // 500/500 hides it and 499/500 passes the values to Set.
            if (checkMaxHide && currentHp == maxHp)
            {
                mUIBloodUnit.Hide();
                return;
            }
            mUIBloodUnit.Set(currentHp, maxHp);
        }
    }
}
