/*
 * Floating damage text paired with an icon, both tinted by the same rules. Negative damage on the
 * player's own unit uses the injured color. Other damage uses the per-type config color, or white
 * when the type has no config.
 */
using UnityEngine;
using GARBEZO.UI;
using GARBEZO;
using GameCommon;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribeAttribute(typeof(UIMapBattleDamage), "BattleSpriteText")]
    public class UIHUDBattleSpriteText : UIBattleFloatTipsBase
    {
        private GARBEZOImage mDamageIcon;
        private TMPro.TextMeshProUGUI mUIDamageText;

        public UIHUDBattleSpriteText() { }

        public UIHUDBattleSpriteText(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mDamageIcon = mGo.GetComponent<GARBEZOImage>("Root/DamageIcon");
            mUIDamageText = mGo.GetComponent<TMPro.TextMeshProUGUI>("Root/DamageIcon/DamageText");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            base.OnLoad();
        }

        public override void OnRefresh()
        {
            // The lookup happens before the branch because the icon key at the end needs the
            // config even in the injured case.
            UIDamageTempConfig.Config.TryGetValue(mDamageData.typ, out var config);
            mUIDamageText.text = mDamageData.ShowDamage;

            if (mDamageData.damage < 0 && mDamageData.isOwn)
            {
                mUIDamageText.color = UIDamageTempConfig.sInjuredDefaultColor;
                mDamageIcon.color = UIDamageTempConfig.sInjuredDefaultColor;
            }
            else
            {
                mUIDamageText.color = config != null ? config.textColor : UIHelper.GameColors.white;
                mDamageIcon.color = config != null ? config.textColor : UIHelper.GameColors.white;
            }

            // When the type has no config, the display key passed here is null.
            UIHelper.SetImageWithDisplayKey(mDamageIcon, config?.displayKey, false);
        }
    }
}
