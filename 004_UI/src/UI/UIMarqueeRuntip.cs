/*
 * Plays queued marquee messages one at a time from Data.marqueeMgr in a floating window. OnShown
 * takes the current message, and RefreshView picks its layout from the config's PrefabType: 1
 * scrolls the text across a viewport with a DOTween tween, and 2 plays the "WonderTip" animation.
 * When a message ends, by tween completion, by animation completion or by the tip's close button,
 * ShowNext removes it from the manager. It then either closes the window or stops the running
 * animations and shows the next message. mMarqueeData holds the current message, and mCts and
 * mSequence are the running animation handles that StopAnims releases when the window hides and
 * between messages.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    [Identifier(636851889)]
    [UIDescribe("Assets/Res/UI/Prefab/Marquee/UIMarqueeRuntip.prefab", "Floats", UILabel.CN)]
    public class UIMarqueeRuntip : UIBase<UIMarqueeRuntipData>
    {
        protected GameObject mGoViewport;
        protected GameObject mGoNormorTip;
        protected GameObject mGoWonderTip;
        protected GARBEZO.UI.GARBEZOText mTextMarquee;
        protected GARBEZO.UI.GARBEZOImage mImageHeroBody;
        protected GARBEZO.UI.GARBEZOText mTextTipTitle;
        protected GARBEZO.UI.GARBEZOText mTextTipDesc;
        protected UIAnimation mUIAnimation;
        protected GameObject mBtnTipClose;

        private MarqueeData mMarqueeData;
        /// <summary>
        /// Created for each wonder tip so the animation can be cancelled. It is null when no tip
        /// animation is owned.
        /// </summary>
        private System.Threading.CancellationTokenSource mCts;
        /// <summary>
        /// The scrolling tween of the current run tip, or null.
        /// </summary>
        private Sequence mSequence;


        #region [ExtraUIBind]
        private void OnAutoLoad()
        {
            mGoViewport = GameObject.FindByFullPath("Root/NormorTip/Animation/Viewport");
            mGoNormorTip = GameObject.FindByFullPath("Root/NormorTip");
            mGoWonderTip = GameObject.FindByFullPath("Root/WonderTip");
            mTextMarquee = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/NormorTip/Animation/Viewport/MarqueeText");
            mImageHeroBody = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/WonderTip/Animation/mask/Icon");
            mTextTipTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/WonderTip/Animation/Title");
            mTextTipDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/WonderTip/Animation/Desc");
            mUIAnimation = GameObject.GetComponent<UIAnimation>("Root");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/WonderTip/Animation/btn_close", OnBtnTipCloseTrigger, out mBtnTipClose);
        }
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();

            mMarqueeData = Data.marqueeMgr.GetShowMarqueeData();
            RefreshView();
        }
        
        protected override void OnHidden()
        {
            base.OnHidden();
            mGoNormorTip.SetActive(false);
            mGoWonderTip.SetActive(false);
            StopAnims();
        }

        /// <summary>
        /// 停止动画
        /// </summary>
        private void StopAnims()
        {
            // Cancel, Dispose, then set to null, so a second call does nothing.
            if (mCts != null)
            {
                mCts.Cancel();
                mCts.Dispose();
                mCts = null;
            }
            // Kill(false) stops the tween without completing it, so its OnComplete, and therefore
            // ShowNext, does not fire on a forced stop.
            mSequence?.Kill(false);
            mSequence = null;
        }

        private void RefreshView()
        {
            // If there is no message, or its config cannot be found, control falls through to
            // ShowNext, which removes the message and moves on.
            if(mMarqueeData != null)
            {
                var cfg = CMarqueeRuntips.I(mMarqueeData.CfgID);
                if (cfg != null)
                {
                    // Value 1 is the scrolling run tip and 2 is the wonder tip. Any message with a
                    // config returns here whichever case ran.
                    switch (cfg.PrefabType)
                    {
                        case 1:
                            ShowRunTip();
                            break;
                        case 2:
                            ShowFloatTip();
                            break;
                    }
                    return;
                }
            }

            //不存在数据
            ShowNext();
        }

        private void ShowRunTip()
        {
            mGoNormorTip.SetActive(true);
            mGoWonderTip.SetActive(false);
            var CMarqueeCfg = CMarqueeRuntips.I(mMarqueeData.CfgID);
            mTextMarquee.text = mMarqueeData.Content;
            // The text width is read after the content is set, so it measures this message.
            var preferredWidth = mTextMarquee.preferredWidth;
            var rectWidth = mGoViewport.transform.AsRectTransform().rect.width;
            // The text starts just past the viewport's right edge and ends at minus its own width,
            // so it enters from the right and leaves completely on the left.
            var startPosX = rectWidth;
            var endPosX = -preferredWidth;

            mTextMarquee.transform.localPosition = new Vector3(startPosX, 0, 0);

            // The duration is the total travel divided by 120 units per second,
            // for example a 600 wide viewport and 360 wide text take 8 seconds per pass.
            var duration = (rectWidth + preferredWidth) / 120;
            mSequence = DOTween.Sequence();
            // The move repeats MarqueeCycle times from the start, and OnShowComplete runs only
            // after all loops. For example, 3 cycles of an 8-second pass take 24 seconds.
            mSequence.Append(mTextMarquee.transform.DOLocalMoveX(endPosX, duration, false).SetLoops(CMarqueeCfg.MarqueeCycle, LoopType.Restart).SetEase(Ease.Linear))
            .OnComplete(OnShowComplete);
        }

        private void ShowFloatTip()
        {
            mGoNormorTip.SetActive(false);
            mGoWonderTip.SetActive(true);
            mTextTipTitle.text = mMarqueeData.Title;
            mTextTipDesc.text = mMarqueeData.Content;
            UIHelper.SetImageWithDisplayKey(mImageHeroBody, mMarqueeData.Body);
            // Stored so that StopAnims can cancel the tip animation when the window hides or the
            // message is skipped. OnShowComplete is passed as the completion callback.
            mCts = new System.Threading.CancellationTokenSource();
            mUIAnimation.PlayAnimAsync(
                            "WonderTip",
                            mCts.Token,
                            OnShowComplete
                        ).Forget();
        }

        private void OnShowComplete()
        {
            ShowNext();
        }

        /// <summary>
        /// Shared by both completion callbacks and the close button. The current message is always
        /// removed before the next one is fetched.
        /// </summary>
        private void ShowNext()
        {
            //隐藏此条数据
            Data.marqueeMgr.RemoveMarquee(mMarqueeData);

            var data = Data.marqueeMgr.GetShowMarqueeData();
            if (data == null)
            {
                //没有下条数据关闭ui
                CloseSelf();
            }
            else
            {
                //显示下条数据
                StopAnims();
                // StopAnims runs before the switch, so the previous tween or animation cannot
                // complete later and skip the new message.
                mMarqueeData = data;
                RefreshView();
            }
        }

        /// <summary>
        /// Lets the user dismiss a wonder tip early. This moves on exactly as if its animation had
        /// finished.
        /// </summary>
        private void OnBtnTipCloseTrigger(GameObject arg0, PointerEventData arg1)
        {
            ShowNext();
        }
    }
}
