/*
 * Shows queued power-change tips one at a time in a floating window. ShowPowerTips enqueues the
 * value and opens the window only when it is not already active. Each shown window plays its
 * tweens, flies a power resource when the "PowerIn" tween ends, and closes itself when the longest
 * tween ends. On hide it rewinds the tweens and, one frame later, dequeues the next value, so a
 * burst of calls plays back in order.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameEvent;
using GARBEZO;
using UnityEngine;
using Localization = GARBEZO.Localization;

namespace UI
{
    [UIDescribe(typeof(UIFloatPowerTips), "Floats", "Assets/Res/UI/Prefab/Public/UIFloatPowerTips.prefab", UILabel = UILabel.Empty, Id = 211896226)]
    public class UIFloatPowerTips : UIBase<UIFloatPowerTipsData>
    {
        protected GameObject mGoAnimation;
        protected GARBEZO.UI.GARBEZOText mTextPower;

        void OnAutoLoad()
        {
            mGoAnimation = GameObject.FindByFullPath("PowerTip/Animation");
            mTextPower = GameObject.GetComponent< GARBEZO.UI.GARBEZOText>("PowerTip/Animation/Power/TextPower");
        }

        /// <summary>
        /// Static, so it is shared across instances; values wait here while a tip is on screen. For
        /// example, three calls in a row show the first at once and the other two after each
        /// following hide.
        /// </summary>
        private static Queue<long> sPowerQueue = new ();

        public static void ShowPowerTips(long power)
        {
            sPowerQueue.Enqueue(power);
            DoShowPowerTips();
        }
        
        private static void DoShowPowerTips()
        {
            if (sPowerQueue.Count == 0)
            {
                return;
            }

            UIFloatPowerTips uiFloatPowerTips = WndMgr.Get<UIFloatPowerTips>();
            // Returning here leaves the value queued, and the next hide-triggered attempt picks it
            // up.
            if (uiFloatPowerTips != null && uiFloatPowerTips.IsActive)
            {
                return;
            }

            WndMgr.Show<UIFloatPowerTips>(new UIFloatPowerTipsData()
            {
                power = sPowerQueue.Dequeue()
            });
        }

        private static void OnPowerTipsHidden()
        {
            DoShowPowerTips();
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            mTextPower.text = Localization.LocalizationMgr.Format("Text_Player_Power_Change", UIHelper.ThreeDigitsCommaSeparated(Data.power));
            SetCompleteEvent();
            DOTween.Play(mGoAnimation);
        }

        private void OnAniIn()
        {
            UIResourceFly.FlyPower(1);
        }

        private void OnAniOut()
        {
            CloseSelf();
        }

        /// <summary>
        /// DOTween 设置 onComplete 事件
        /// </summary>
        void SetCompleteEvent()
        {
            // Finds the tween that ends last by delay plus duration: with 0.2 + 0.5 and 0 + 1.0,
            // the second wins. The strict comparison keeps the first on a tie. Its onComplete
            // replaces any handler set earlier, including the PowerIn one.
            float tweenMaxDouration = 0;
            DOTweenAnimation maxDurationTween = null;
            foreach (var tween in mGoAnimation.GetComponents<DOTweenAnimation>())
            {
                // Tweens not yet built are created here so that onComplete can be assigned before
                // play.
                if (tween.tween == null) tween.RecreateTween();
                if (tween.id == "PowerIn")
                {
                    tween.tween.onComplete = OnAniIn;
                }

                float tweenTime = tween.delay + tween.duration;
                if (tweenTime > tweenMaxDouration)
                {
                    tweenMaxDouration = tweenTime;
                    maxDurationTween = tween;
                }
            }

            if (maxDurationTween != null)
            {
                maxDurationTween.tween.onComplete = OnAniOut;
            }
        }
        
        protected override void OnHidden()
        {
            foreach (var tween in mGoAnimation.GetComponents<DOTweenAnimation>())
            {
                if (tween.tween != null)
                {
                    // Rewinding returns the animation to its start so the next show plays from the
                    // beginning.
                    tween.tween.Rewind(true);
                }
            }

            base.OnHidden();
            // Waits one frame before trying the next queued value. The wait is cancelled if this
            // window's GameObject is destroyed.
            DelayShowNext(GameObject.GetCancellationTokenOnDestroy()).Forget();
        }

        private async UniTaskVoid DelayShowNext(System.Threading.CancellationToken cancellationToken)
        {
            await UniTask.Yield(cancellationToken);
            OnPowerTipsHidden();
        }
    }
}
