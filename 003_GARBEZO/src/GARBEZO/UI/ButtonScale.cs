/*
 * A Selectable button that animates its scale with DOTween on pointer events. It tracks a press
 * state, so a press and release plays a bounce and raises the static click event, while leaving
 * the button first cancels back to normal scale. The tweens act on controlTarget when it is set,
 * or else on the button's own transform, and each new animation first kills the running tweens on
 * that target. It also exposes interactable and grey flags that raise change events, and Awake
 * adds an EventTriggerListener when no listener component is present.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GARBEZO.UI
{

    [RequireComponent(typeof(EventTriggerListener))]
    public class ButtonScale : Selectable
    {
        public Vector3 normal = Vector3.one;
        public Vector3 pressed = new Vector3(0.85f, 0.85f, 0.85f);
        public float durationPress = 0.1f;

        [Range(0f, 1f)]
        public float boundValue = 0.15f;
        public float durationBound = 0.15f;
        public bool enableBound = true;
        public bool unscaleTime;
        /// <summary>
        /// This value is passed to buttonClicked on a release that is not a drag; 0 stops the event
        /// from being raised.
        /// </summary>
        public int clickAudioEvent = 100100;
        public Transform controlTarget;

        private bool m_IsGrey;
        /// <summary>
        /// The state is NORMAL at rest and PRESSED after an accepted pointer down. It becomes
        /// CANCEL if the pointer leaves while pressed, and RELEASE only inside OnPointerUp, which
        /// always resets it to NORMAL.
        /// </summary>
        private ButtonState mCurState;

        enum ButtonState
        {
            NORMAL,
            PRESSED,
            RELEASE,
            CANCEL
        }

        public event Action<bool> buttonInteractiveChanged;
        public event Action<bool> buttonFacadedChanged;
        public static event Action<int> buttonClicked;

        protected override void OnEnable()
        {
            base.OnEnable();
            (controlTarget != null ? controlTarget.transform : transform).transform.localScale = normal;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            KillTweens();
        }

        public new bool interactable
        {
            get => base.interactable;
            set
            {
                // The event fires only on a real change. Setting interactable also sets m_IsGrey
                // directly, without calling SetGrey, so the image itself is not greyed here.
                if (value != base.interactable) buttonInteractiveChanged?.Invoke(value);
                base.interactable = value;
                m_IsGrey = !value;
            }
        }

        public bool IsGrey
        {
            get => m_IsGrey;
            set
            {
                // SetGrey and the event run only on a change, but the field is assigned either
                // way.
                if (value != m_IsGrey)
                {
                    SetGrey(value);
                    buttonFacadedChanged?.Invoke(value);
                }

                m_IsGrey = value;
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            // A press on a disabled or non-interactable button leaves the state unchanged, so the
            // matching pointer up plays nothing.
            if (!enabled || !IsInteractable()) return;
            mCurState = ButtonState.PRESSED;
            PlayAction();
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            if (!enabled) return;
            if (mCurState == ButtonState.PRESSED)
                mCurState = ButtonState.CANCEL;
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            if (!enabled) return;
            if (mCurState == ButtonState.PRESSED)
            {
                mCurState = ButtonState.RELEASE;

                // A release at the end of a drag still plays the bounce but does not raise
                // buttonClicked.
                if (!eventData.dragging && clickAudioEvent != 0)
                    buttonClicked?.Invoke(clickAudioEvent);

                PlayAction();
            }
            else if (mCurState == ButtonState.CANCEL)
            {
                PlayAction();
            }

            mCurState = ButtonState.NORMAL;
        }

        public void SetGrey(bool setGrey)
        {
            // Only a GARBEZOImage on this object is affected, not one on controlTarget; without
            // one, nothing happens.
            var image = GetComponent<GARBEZOImage>();
            if (image == null) return;
            if (setGrey)
            {
                GARBEZOImage.SetSpriteGrey(image);
            }
            else
            {
                GARBEZOImage.SetSpriteNormal(image);
            }
        }

        protected override void Awake()
        {
            // 自动挂载EventTriggerListener，确保拖拽事件正常工作
            if (gameObject.GetComponent<EventTriggerListener>() == null && 
                gameObject.GetComponent<EventTriggerListenerWithoutDrag>() == null)
            {
                gameObject.AddComponent<EventTriggerListener>();
            }
        }

        private void PlayAction()
        {
            var target = controlTarget != null
                ? controlTarget.gameObject
                : gameObject;

            // Killing the running tweens first keeps the new scale tween from competing with one
            // still in progress on the same transform.
            KillTweens();

            if (mCurState == ButtonState.PRESSED)
            {
                target.transform
                    .DOScale(pressed, durationPress);
            }
            else if (mCurState == ButtonState.RELEASE)
            {
                if (enableBound)
                {
                    // With normal (1,1,1) and boundValue 0.15, the sequence scales to
                    // (1.15,1.15,1.15) over 0.075 s (durationBound/2), then back over another
                    // 0.075 s. Sign pushes the overshoot away from zero on negative axes.
                    var boundHalf = Mathf.Abs(boundValue);
                    var reachedValue = new Vector3(
                        normal.x + boundHalf * Mathf.Sign(normal.x),
                        normal.y + boundHalf * Mathf.Sign(normal.y),
                        normal.z + boundHalf * Mathf.Sign(normal.z)
                    );

                    // SetTarget links the sequence to the transform, so KillTweens finds and kills
                    // the sequence as well.
                    var seq = DOTween.Sequence().SetTarget(target.transform);
                    seq.Append(target.transform.DOScale(reachedValue, durationBound / 2));
                    seq.Append(target.transform.DOScale(normal, durationBound / 2));
                }
                else
                {
                    target.transform.DOScale(normal, durationBound / 2);
                }
            }
            else if (mCurState == ButtonState.CANCEL)
            {
                // A cancelled press returns to normal scale with no bounce and no click.
                target.transform
                    .DOScale(normal, durationBound / 2);
            }
        }

        private void KillTweens()
        {
            var target = controlTarget != null
                ? controlTarget
                : transform;

            if (DOTween.IsTweening(target))
            {
                var tweens = DOTween.TweensByTarget(target);
                if (tweens != null)
                {
                    foreach (var tween in tweens)
                    {
                        tween.Kill();
                    }
                }
            }
        }
    }
}
