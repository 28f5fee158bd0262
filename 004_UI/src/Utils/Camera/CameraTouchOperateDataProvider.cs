/*
 * Turns EasyTouch gestures into camera inputs. While enabled, one-finger swipes fill Position and
 * Delta, pinches fill Pinch, and twists fill Twist. A null value means there is no fresh input,
 * and gestures that started over UI produce null. The consumer reads the values and calls Use,
 * which clears them until the next gesture event; ending a swipe or lifting two fingers clears the
 * matching values too.
 */
using HedgehogTeam.EasyTouch;
using GARBEZO;
using UI;
using UnityEngine;

namespace Utils.Camera
{
    public class CameraTouchOperateDataProvider : ICameraOperateDataProvider
    {
        public bool IsEnabled { get; private set; } = false;

        private const bool OVER_UI_CHECK_GRAPHIC = false;

        public void Enable()
        {
            IsEnabled = true;
            EasyTouch.On_Swipe += OnSwipe;
            EasyTouch.On_SwipeEnd += OnSwiped;
            EasyTouch.On_Twist += OnTwist;
            EasyTouch.On_Pinch += OnPinch;
            EasyTouch.On_TouchUp2Fingers += OnTouchUp2Fingers;
        }

        public void Disable()
        {
            EasyTouch.On_Swipe -= OnSwipe;
            EasyTouch.On_SwipeEnd -= OnSwiped;
            EasyTouch.On_Pinch -= OnPinch;
            EasyTouch.On_Twist -= OnTwist;
            EasyTouch.On_TouchUp2Fingers -= OnTouchUp2Fingers;
            Delta = null;
            Pinch = 0;
            Twist = 0;
            IsEnabled = false;
        }

        // Swipe
        public Vector2 StartPosition { get; private set; }

        public Vector2 Position { get; private set; }

        public Vector2? Delta { get; private set; }

        public float? Pinch { get; private set; }

        public float? Twist { get; private set; }

        /// <summary>
        /// Clears the pending inputs so a consumer applies each gesture update once; StartPosition
        /// and Position keep their last values.
        /// </summary>
        public void Use()
        {
            Delta = null;
            Pinch = null;
            Twist = null;
        }

        private void OnSwipe(Gesture gesture)
        {
            // Multi-finger swipes leave Delta null, so pinch and twist gestures do not also pan.
            if (gesture.touchCount != 1)
            {
                Delta = null;
                return;
            }

            // Checked at the gesture's start position, so a swipe that began on UI stays ignored
            // for its whole length.
            if (UIHelper.IsOverUI(gesture.startPosition, OVER_UI_CHECK_GRAPHIC))
            {
                Delta = null;
                return;
            }

            StartPosition = gesture.startPosition;
            Position = gesture.position;
            Delta = gesture.deltaPosition;
        }

        private void OnSwiped(Gesture gesture)
        {
            StartPosition = default;
            Delta = null;
        }

        private void OnPinch(Gesture gesture)
        {
            if (UIHelper.IsOverUI(gesture.startPosition, OVER_UI_CHECK_GRAPHIC))
            {
                Pinch = null;
                return;
            }

            // The pinch delta is multiplied by the event's deltaTime before it is stored.
            Pinch = gesture.deltaPinch * gesture.deltaTime;
            D.I?.DebugFormat("scroll {0}, {1}", Pinch, gesture.deltaTime);
        }

        private void OnTwist(Gesture gesture)
        {
            if (UIHelper.IsOverUI(gesture.startPosition, OVER_UI_CHECK_GRAPHIC))
            {
                Twist = null;
                return;
            }

            Twist = gesture.twistAngle;
            D.I?.DebugFormat("twist {0}, {1}", Twist, gesture.deltaTime);
        }

        private void OnTouchUp2Fingers(Gesture gesture)
        {
            Twist = null;
            Pinch = null;
        }
    }
}
