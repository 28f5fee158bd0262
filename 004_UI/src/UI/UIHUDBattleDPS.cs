/*
 * A floating damage number for the DPS display. It loads one text that carries both alpha and
 * scale tweens and starts at "0". On each refresh it shows the negated damage and replays the
 * scale tween from its start.
 */
using UnityEngine;
using GARBEZO.UI;
using UnityEngine.UI;
using Render.Scene;
using GameCommon;
using Logic;
using GARBEZO;

namespace UI
{
    [UINodeDescribeAttribute(typeof(UIMapBattleDamage), "BattleDPS")]
    public class UIHUDBattleDPS : UIBattleFloatTipsBase
    {
        private Tween.TweenAlpha mTweenAlphaDamageText;
        private Tween.TweenScale mTweenScaleDamageText;
        private TMPro.TextMeshProUGUI mTextMeshProUGUIDamageText0;


        public UIHUDBattleDPS() { }

        public UIHUDBattleDPS(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mTweenAlphaDamageText = mGo.GetComponent<Tween.TweenAlpha>("DamageText");
            mTweenScaleDamageText = mGo.GetComponent<Tween.TweenScale>("DamageText");
            mTextMeshProUGUIDamageText0 = mGo.GetComponent<TMPro.TextMeshProUGUI>("DamageText");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Only the alpha tween is handed to the inherited mTweener, and it gets a delay of
            // 5.0. Both are set before base.OnLoad runs.
            mTweener = new Tween.TweenAlpha[] { mTweenAlphaDamageText };
            mTweenAlphaDamageText.delay = 5.0f;
            base.OnLoad();
        }

        public override void Init(bool isUI)
        {
            mTextMeshProUGUIDamageText0.text = string.Format("{0}", 0);
            base.Init(isUI);

            // 在Stage和EntityRoot里已经做过位置偏移了，这里就不用重复偏移了
            mOffsetPos = Vector3.zero;
        }

        public override void OnRefresh()
        {
            // The sign is flipped for display, so a damage of -120 shows "120" and a damage of 50
            // shows "-50". Resetting the scale tween before playing it makes every new value
            // animate from the beginning.
            mTextMeshProUGUIDamageText0.text = string.Format("{0}", -mDamageData.damage);
            mTweenScaleDamageText.ResetToBegin();
            mTweenScaleDamageText.PlayForward();
        }
    }
}
