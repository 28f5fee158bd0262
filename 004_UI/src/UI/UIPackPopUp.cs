/*
 * Shows a timed pop-up for a gift pack: an image and a line of dialogue from the pack's gift
 * config, with the root sliding from a start marker to a target marker. Showing the window fires
 * PlayPackTipAnim with the pack id, then plays the animation. A later PlayPackTipAnimSetTargetPos
 * event moves the target marker and replays the animation from the start. Each play owns one
 * DOTween sequence and one cancellation token. StopAnims releases both before a replay and when
 * the window hides. The window closes itself when the "PackTip" UIAnimation completes.
 */
using GameCommon;
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using DG.Tweening;
using Logic;
using Cysharp.Threading.Tasks;
using System.Threading;

namespace UI
{
    [Identifier(-103707977)]
    [UIDescribe("Assets/Res/UI/Prefab/Package/UIPackPopUp.prefab", "Warning", UILabel.None)]
    public class UIPackPopUp : UIBase<UIPackPopUpData>
    {
        protected GameObject mGoRoot;
        protected GameObject mGoTargetPos;
        protected GameObject mGoStartPos;
        protected GARBEZOImage mImageRole;
        protected GARBEZOText mTextDesc;
        protected UIAnimation mUIAnimation;
        protected DOTweenAnimation mMoveAnim;

        /// <summary>
        /// Cancels the running "PackTip" UIAnimation. It is non-null only between PlayAnim and the
        /// next StopAnims.
        /// </summary>
        private CancellationTokenSource mCts;
        /// <summary>
        /// The slide tween built in PlayAnim. It is set to null once killed, so StopAnims can run
        /// any number of times.
        /// </summary>
        private Sequence mSequence;

        private void OnAutoLoad()
        {
            mGoRoot = this.GameObject.FindByFullPath("Root");
            mGoTargetPos = this.GameObject.FindByFullPath("TargetPos");
            mGoStartPos = this.GameObject.FindByFullPath("StartPos");
            mImageRole = this.GameObject.GetComponent<GARBEZOImage>("Root/Mask/Img");
            mTextDesc = this.GameObject.GetComponent<GARBEZOText>("Root/Bubble/Txt");
            mUIAnimation = this.GameObject.GetComponent<UIAnimation>("Root");
            mMoveAnim = this.GameObject.GetComponent<DOTweenAnimation>("Root/MoveAnim");
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        protected override void OnShown()
        {
            base.OnShown();
            // The event is fired before PlayAnim, so a handler that answers with a target position
            // during this call causes a second, replacing play.
            EventMgr.I.FireEvent(GameEvent.TEventType.PlayPackTipAnim, this.Data.packID);
            PlayAnim();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            StopAnims();
        }

        /// <summary>
        /// Cancelling the token stops the pending PlayAnimAsync. Because of that, OnShowComplete is
        /// not expected to close a window that was hidden or replayed.
        /// </summary>
        private void StopAnims()
        {
            if (mCts != null)
            {
                mCts.Cancel();
                mCts.Dispose();
                mCts = null;
            }

            if (mSequence != null)
            {
                // Passing false kills the tween without jumping it to its end, so the root stays
                // where the slide stopped.
                mSequence.Kill(false);
                mSequence = null;
            }
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<Vector3>(GameEvent.TEventType.PlayPackTipAnimSetTargetPos, this.OnPlayPackTipAnimSetTargetPos, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// A new target can arrive while a slide is running, and PlayAnim stops the current
        /// sequence and token before starting again.
        /// </summary>
        void OnPlayPackTipAnimSetTargetPos(Vector3 pos)
        {
            mGoTargetPos.transform.position = pos;
            PlayAnim();
        }
        void PlayAnim()
        {
            // Only the end value, delay, duration and ease are read from the DOTweenAnimation
            // component. The move itself is driven by the sequence built below.
            mMoveAnim.endValueV3 = mGoTargetPos.transform.position;
            // The root snaps back to the start marker on every play, so a replay with a new target
            // restarts the slide instead of continuing it.
            mGoRoot.transform.position = mGoStartPos.transform.position;
            StopAnims();
            mSequence = DOTween.Sequence();
            mSequence.AppendInterval(mMoveAnim.delay);
            mSequence.Append(mGoRoot.transform.DOMove(mMoveAnim.endValueV3, mMoveAnim.duration).SetEase(mMoveAnim.easeType));

            mCts = new CancellationTokenSource();
            // The slide and "PackTip" run in parallel. Closing is tied only to "PackTip"
            // finishing, not to the slide.
            mUIAnimation.PlayAnimAsync("PackTip", mCts.Token, OnShowComplete).Forget();

            var packCfg = G.Player.GetMeta<GiftMeta>().GetGiftCfg(this.Data.packID);
            // When the pack id has no gift config, the image and text keep whatever they showed
            // before.
            if (packCfg != null)
            {
                UIHelper.SetImageWithDisplayKey(mImageRole, packCfg.PopUpImg);
                mTextDesc.text = packCfg.PopUpDialogue;
            }
        }

        private void OnShowComplete()
        {
            this.CloseSelf();
        }
    }
}
