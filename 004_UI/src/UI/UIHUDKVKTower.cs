/*
 * Shows a tower's charging attack: a group toggled by SetTowerAttackVisible, plus a progress bar
 * and a remaining-time label computed from the start time and the ChargeTime of the tower's level.
 */
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    public class UIHUDKVKTower : HUDUIElement
    {
        private GameObject mGoAttacking;
        private GARBEZOSlider mGARBEZOSliderProgressBar;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProAttackingText;

        public UIHUDKVKTower()
        {
        }
        
        public UIHUDKVKTower(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoAttacking = mGo.FindByFullPath("Root/Attacking");
            mGARBEZOSliderProgressBar = mGo.GetComponent<GARBEZOSlider>("Root/Attacking/ProgressBar");
            mGARBEZOTextMeshProAttackingText = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Attacking/AttackingText");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        
        public void SetTowerAttackVisible(bool visible)
        {
            mGoAttacking.SetActive(visible);
        }
        
        public void RefreshTowerAttackInfo(long startTime,int level)
        {
            var chargeTime = CKVKTower.I(level).ChargeTime;
            var endTime = startTime + chargeTime;
            // alreadyTime is the time left until endTime, and it goes negative once charging is
            // over while the bar stays clamped at 1. For example, start 100, ChargeTime 50 and now
            // 120 give a bar of 0.4 and 30 left.
            var alreadyTime = endTime - GameTime.Time;
            mGARBEZOSliderProgressBar.value = Mathf.Clamp01((GameTime.Time - startTime) / (float)chargeTime);
            mGARBEZOTextMeshProAttackingText.text = LocalizationMgr.Format("Text_Kvk_Tower_Attacking", UIHelper.FormatTimeStr(alreadyTime));
        }
    }
}
