/*
 * Floating battle text that shows a damage value's display string and picks its color. Fishing
 * damage takes the color carried in the damage data, and all other damage goes through the
 * per-type color rules in RefreshNormal.
 */
using UnityEngine;
using GARBEZO.UI;
using GARBEZO;
using UnityEngine.UI;
using Logic;

namespace UI
{
    [UINodeDescribeAttribute(typeof(UIMapBattleDamage), "BattleNormal")]
    public class UIHUDBattleNormal : UIBattleFloatTipsBase
    {
        private TMPro.TextMeshProUGUI mTextMeshProUGUIDamageText;

        public UIHUDBattleNormal() { }

        public UIHUDBattleNormal(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mTextMeshProUGUIDamageText = mGo.GetComponent<TMPro.TextMeshProUGUI>("DamageText");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            base.OnLoad();
        }

        public override void OnRefresh()
        {
            if (mDamageData.typ == DamageType.Fishing)
            {
                RefreshFishing();
                return;
            }

            RefreshNormal();
        }

        private void RefreshNormal()
        {
            mTextMeshProUGUIDamageText.text = mDamageData.ShowDamage;

            // Negative damage on the player's own unit skips the lookup and uses the shared
            // injured color instead of any per-type color.
            if (mDamageData.damage < 0 && mDamageData.isOwn)
            {
                mTextMeshProUGUIDamageText.color = UIDamageTempConfig.sInjuredDefaultColor;
                return;
            }

            // When the type has no entry, TryGetValue leaves config null and the text falls back
            // to white.
            UIDamageTempConfig.Config.TryGetValue(mDamageData.typ, out var config);
            mTextMeshProUGUIDamageText.color = config != null ? config.textColor : UIHelper.GameColors.white;
        }

        private void RefreshFishing()
        {
            mTextMeshProUGUIDamageText.text = mDamageData.ShowDamage;
            mTextMeshProUGUIDamageText.color = mDamageData.damageColor;
        }
    }
}
