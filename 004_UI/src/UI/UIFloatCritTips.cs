/*
 * Floating crit-tip window. Each string shown is played as a copy of the SingleTip node through a
 * FloatTipsPlayer with zero interval and at most eight tips on screen, so a new tip can start on
 * every player update. Hiding the window stops the visible tips. Destroying it also drops queued
 * and buffered ones.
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
    [Identifier(-1380447510)]
    [UIDescribe("Assets/Res/UI/Prefab/Public/UIFloatCritTips.prefab","Floats", UILabel.SingleInternational)]
    public class UIFloatCritTips : UITipsBase<UIFloatCritTips, string>
    {
        /// <summary>
        /// Tip item whose SetData writes the string into the EmojiText under Animation/BG/Txt,
        /// which is looked up on load.
        /// </summary>
        [UINodeDescribe(typeof(UIFloatCritTips), "SingleTip")]
        class UISingleCritTip : FloatTipsItemBase<string>
        {
            private EmojiText mText;

            public EmojiText Text => mText;

            public UISingleCritTip()
            {
            }

            public UISingleCritTip(GameObject go)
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
                mText = mGo.GetComponent<EmojiText>("Animation/BG/Txt");
            }
        }
        
        FloatTipsPlayer<string, UISingleCritTip> mPlayer;
        
        protected GameObject mSingleTip;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The template stays hidden so that only its clones appear.
            mSingleTip.SetActive(false);
            // With interval 0, the elapsed-time check always passes, so queued tips are limited
            // only by one per update.
            mPlayer = new FloatTipsPlayer<string, UISingleCritTip>(mSingleTip, 0, 8);
        }
        
        protected override void OnHidden()
        {
            base.OnHidden();
            mPlayer?.StopAll();
        }

        protected override void OnDestroyed()
        {
            mPlayer?.Clear();
            base.OnDestroyed();
        }
        
        protected override void Play(string data)
        {
            mPlayer.Add(data);
        }

        private void OnAutoLoad()
        {
            mSingleTip = base.GameObject.FindByFullPath("SingleTip");
        }
    }
}
#endregion
