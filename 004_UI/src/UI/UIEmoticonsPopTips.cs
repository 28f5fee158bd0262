/*
 * Previews one emoticon as a GIF in a bubble beside the element that opened it.
 * UIEmoticonsPopTipsData carries the emoticon config id, the RectTransform to follow and the arrow
 * direction, which defaults to down. On show, the window looks up the CEmoticons config and closes
 * at once if there is none; otherwise it sets the GIF's display key and positions the bubble.
 * Pointer up anywhere on the Touch layer closes it.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening.Core.Easing;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using TGS.Chat;
using UnityEngine;

namespace UI
{
    public class UIEmoticonsPopTipsData : UIData
    {
        public int emojiCfgId;
        public RectTransform clickRect;
        public ArrowDir arrowDir = ArrowDir.Down;
    }
    [Identifier(-202289232)]
    [UIDescribe("Assets/Res/UI/Prefab/Chat/UIEmoticonsPopTips.prefab", nameof(UILayer.Window), UILabel.TAU_PopPanel_None)]
    public class UIEmoticonsPopTips : UIBase<UIEmoticonsPopTipsData>
    {
        #region AUTO_LOAD
        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
        protected ImageBindGifTools mImageBindGifToolsGif;
        protected GameObject mBtnTouch;
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            var cfg = CEmoticons.I(Data.emojiCfgId);
            if (cfg == null)
            {
                // With no config for the id, the window closes before anything is displayed.
                CloseSelf();
                return;
            }
            mImageBindGifToolsGif.DisplayKey = cfg.Res;
            // Positioning runs without being awaited, so OnShown returns before the bubble has
            // moved.
            mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.clickRect,Data.arrowDir).Forget();
        }

        private void OnBtnTouchTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        #region UI_UTILITY
        private void OnAutoLoad()
        {
            mAutoFollowBubbleTipRoot = mGameObject.GetComponent<UI.AutoFollowBubbleTip>("Touch/Root");
            mImageBindGifToolsGif = mGameObject.GetComponent<UI.ImageBindGifTools>("Touch/Root/Content/Gif");
            // The Touch object covers the window, so any tap on it dismisses the tip.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, mGameObject, "Touch", OnBtnTouchTrigger, out mBtnTouch);
        }
        #endregion
    }
}
