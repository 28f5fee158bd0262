/*
 * Handles show and hide for one UI GameObject. Visibility is applied through UIUtils in the mode
 * checked at construction, and an optional UIAnimation plays on show and before hiding. A hide
 * that plays an animation owns a CancellationTokenSource, so any later Show or Hide cancels it
 * before doing its own work. If the hide animation reports failure, the object stays visible and
 * false is returned.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using GARBEZO;
using UnityEngine;
using DG.Tweening;

namespace UI
{
    /// <summary>
    /// 封装显示/隐藏逻辑，包括可见性切换、动画触发
    /// </summary>
    public class UIActiveHandler
    {
        private readonly GameObject GameObject;
        private UIAnimation mAnimation;
        private CancellationTokenSource mHideAnimCts;

        public UIActiveHandler(GameObject gameObject, UIVisibilityMode visibilityMode = UIVisibilityMode.SET_ROOT_ACTIVE)
        {
            GameObject = gameObject;
            VisibilityMode = UIUtils.VerifyVisibleMode(GameObject, visibilityMode);
            InitComponents();
        }

        public UIVisibilityMode VisibilityMode { get; }

        /// <summary>
        /// UI 显示
        /// </summary>
        public void Show()
        {
            // 取消隐藏
            CancelHide();
            SetVisibility(true, true);
            // The show animation runs fire-and-forget with no token, so a Hide called meanwhile
            // does not stop it.
            if (mAnimation != null) mAnimation.PlayShowAsync(CancellationToken.None).Forget();
        }

        /// <summary>
        /// 隐藏 UI
        /// </summary>
        /// <param name="instant">true: 立刻隐藏， false: 播放动画后隐藏</param>
        /// <returns>当前正在播放的动画是否播完</returns>
        public UniTask<bool> Hide(bool instant)
        {
            CancelHide();
            // A token source is made only when an animation will actually play. An instant or
            // unanimated hide keeps mHideAnimCts null and completes without awaiting.
            mHideAnimCts = instant || mAnimation == null ? null : new CancellationTokenSource();
            return DoHideAsync(instant, mHideAnimCts?.Token ?? CancellationToken.None);
        }

        /// <summary>
        /// This overload uses the caller's token instead of an owned source. After CancelHide,
        /// mHideAnimCts stays null, so a later Show cannot cancel this animation; only the caller's
        /// token can.
        /// </summary>
        public UniTask<bool> Hide(bool instant, CancellationToken cancellationToken)
        {
            CancelHide();
            return DoHideAsync(instant, cancellationToken);
        }

        public void SetVisibility(bool visible, bool ensureActiveIfVisible)
        {
            UIUtils.SetVisibility(GameObject, VisibilityMode, visible, ensureActiveIfVisible);
        }

        private void InitComponents()
        {
            if (GameObject.TryGetComponent<UIConfig>(out var uiConfig))
            {
                if (uiConfig.disableInteractWhenShow)
                {
                    // GraphicRaycasterCtrl takes over enabling the raycaster, and LayerChanger
                    // then leaves that raycaster alone.
                    var ctrl = GameObject.CheckAddComponent<GraphicRaycasterCtrl>();
                    ctrl.EnableDelayTime = UIConfig.DisableInteractWhenShowDuration;
                }

                if (uiConfig.EnableShowDoTweenAnimation || uiConfig.EnableCloseDoTweenAnimation)
                {
                    // The animation is looked up only when a DoTween flag is set. Otherwise an
                    // object with a UIConfig never animates, even if it has a UIAnimation.
                    mAnimation = GameObject.GetComponent<UIAnimation>();
                    if (mAnimation == null)
                        D.I?.ErrorFormat("UI {0} enabled do tween animation but not found {1} component",
                            GameObject.transform.GetHierarchyPath(), nameof(UIAnimation));
                }
            }
            else
            {
                mAnimation = GameObject.GetComponent<UIAnimation>();
            }
        }

        private void CancelHide()
        {
            if (mHideAnimCts != null)
            {
                mHideAnimCts.Cancel();
                mHideAnimCts.Dispose();
                mHideAnimCts = null;
            }
        }

        private async UniTask<bool> DoHideAsync(bool instant, CancellationToken token)
        {
            if (!instant && mAnimation != null)
            {
                var playSuccess = await mAnimation.PlayHideAsync(token);
                // When the animation fails, the object is not hidden and false is returned to the
                // caller.
                if (!playSuccess) return false;
            }

            SetVisibility(false, true);
            return true;
        }
    }
}
