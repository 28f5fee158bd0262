/*
 * Floating text-tip window. Each string is logged, then queued into a FloatTipsPlayer that clones
 * the SingleTip node and spaces tips by an interval, with up to eight on screen at once. The
 * interval is 0.3 seconds unless a CommonProperty component on the window supplies an "interval"
 * value. Hiding the window stops the visible tips; destroying it also discards queued ones.
 */
#region 脚本工具生成的代码

using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using DG.Tweening;
using UI;
using GameCommon;

namespace UI
{
    [Identifier(1398568432)]
    [UIDescribe("Assets/Res/UI/Prefab/Public/UIFloatTips.prefab", "Floats", UILabel.SingleInternational)]
    public class UIFloatTips : UITipsBase<UIFloatTips, string>
    {
        /// <summary>
        /// Tip item that caches its Animation, AnimationOut and BG nodes, the BG image and the text
        /// on load; SetData only sets the text.
        /// </summary>
        [UINodeDescribe(typeof(UIFloatTips), "SingleTip")]
        class UISingleFloatTips : FloatTipsItemBase<string>
        {
            private UnityEngine.GameObject mGoAnimation;
            private UnityEngine.GameObject mGoAnimationOut;
            private UnityEngine.GameObject mGoBG;
            private GARBEZO.UI.GARBEZOImage mGARBEZOImageBG;
            private EmojiText mText;

            public UnityEngine.GameObject GoAnimation => mGoAnimation;
            public UnityEngine.GameObject GoAnimationOut => mGoAnimationOut;
            public UnityEngine.GameObject GoBG => mGoBG;
            public GARBEZO.UI.GARBEZOImage GARBEZOImageBG => mGARBEZOImageBG;
            public EmojiText Text => mText;

            public UISingleFloatTips()
            {
            }

            public UISingleFloatTips(UnityEngine.GameObject go)
            {
                base.GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void SetData(string data)
            {
                mText.text = data;
            }

            private void OnAutoLoad()
            {
                mGoAnimation = mGo.FindByFullPath("Animation");
                mGoAnimationOut = mGo.FindByFullPath("Animation/AnimationOut");
                mGoBG = mGo.FindByFullPath("Animation/BG");
                mGARBEZOImageBG = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Animation/BG");
                mText = mGo.GetComponent<EmojiText>("Animation/BG/Txt");
            }
        }

        FloatTipsPlayer<string, UISingleFloatTips> mPlayer;
        
        protected GameObject mSingleTip;

        
        protected override void OnLoad()
        {
            OnAutoLoad();
            mSingleTip.SetActive(false);
            // Example: with 0.3, three tips added together start about 0, 0.3 and 0.6 seconds
            // apart, each on the first update past its mark.
            float interval = 0.3f;
            var property = GetComponent<CommonProperty>();
            if (property != null)
            {
                interval = property.GetValue("interval", interval);
            }
            // maxCount and duration use the player's defaults: eight tips, with a duration from
            // the template's longest tween end, or 1 second without tweens.
            mPlayer = new FloatTipsPlayer<string, UISingleFloatTips>(mSingleTip, interval);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Visible items return to the pool, but queued strings remain until the next Add
            // restarts playback.
            mPlayer?.StopAll();
        }

        protected override void OnDestroyed()
        {
            mPlayer?.Clear();
            base.OnDestroyed();
        }

        protected override void Play(string data)
        {
            D.I?.Info($"FloatMsg={data}");
            mPlayer.Add(data);
        }

        private void OnAutoLoad()
        {
            mSingleTip = base.GameObject.FindByFullPath("SingleTip");
        }
    }
}
#endregion
