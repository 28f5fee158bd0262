/*
 * Floating obstacle text. OnLoad finds the text at Root/DamageText, and each refresh copies the
 * damage data's display string into it without changing color or animation.
 */
using UnityEngine;
using GARBEZO.UI;
using GARBEZO;
using GameCommon;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribeAttribute(typeof(UIMapBattleDamage), "BattleObstacleText")]
    public class UIHUDBattleObstacleText : UIBattleFloatTipsBase
    {
        private GARBEZOText mUIDamageText;

        public UIHUDBattleObstacleText() { }

        public UIHUDBattleObstacleText(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mUIDamageText = mGo.GetComponent<GARBEZOText>("Root/DamageText");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            base.OnLoad();
        }

        public override void OnRefresh()
        {
            mUIDamageText.text = mDamageData.ShowDamage;
        }
    }
}
