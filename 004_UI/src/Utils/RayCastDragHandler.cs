/*
 * Turns EasyTouch finger input into drag events for the collider under this object. On touch start
 * it raycasts the screen point, and if the collider is hit before any UI-layer object it locks
 * onto that finger. Later touch-down updates for that finger report movement through OnDrag, and
 * lifting it raises OnTouchUp and unlocks. Subscriptions follow OnEnable and OnDisable.
 */
using System;
using HedgehogTeam.EasyTouch;
using GameCommon.Pool;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Utils
{
    [DisallowMultipleComponent]
    public class RayCastDragHandler : MonoBehaviour
    {
        /// <summary>
        /// Finger down on Collider
        /// 参数1为鼠标点击的屏幕坐标
        /// </summary>
        public event Action<Vector2> OnTouchStart;
        
        /// <summary>
        /// Mouse dragging
        /// 参数1为拖拽开始位置, 参数2为当前位置
        /// </summary>
        public event Action<Vector2, Vector2> OnDrag;
        
        /// <summary>
        /// Finger up
        /// 参数1为鼠标点击的屏幕坐标
        /// </summary>
        public event Action<Vector2> OnTouchUp;

        /// <summary>
        /// GameObject of the first Collider found on this object or its children in Start; a touch
        /// must hit it to start a drag.
        /// </summary>
        private GameObject mCollideGameObject;
        private bool mIsSelected;
        private int mFingerIndex;
        private Vector2 mLastPosition;
        
        private void Start()
        {
            var collider = GetComponentInChildren<Collider>();
            if (collider != null)
            {
                mCollideGameObject = collider.gameObject;
            }
        }

        private void OnEnable()
        {
            EasyTouch.On_TouchStart += OnEasyTouchStart;
            EasyTouch.On_TouchDown += OnEasyTouchDown;
            EasyTouch.On_TouchUp += OnEasyTouchUp;
        }

        private void OnDisable()
        {
            EasyTouch.On_TouchStart -= OnEasyTouchStart;
            EasyTouch.On_TouchDown -= OnEasyTouchDown;
            EasyTouch.On_TouchUp -= OnEasyTouchUp;
        }

        private void OnEasyTouchStart(Gesture gesture)
        {
            // Only one finger is tracked at a time; new touches are ignored until it lifts.
            if (mIsSelected)
            {
                return;
            }

            using var _ = ListPool<RaycastResult>.Get(out var results);
            UIHelper.RaycastAll(gesture.position, results);
            // Results are checked in list order, so a UI-layer object met first blocks the touch,
            // and other non-matching hits are skipped.
            foreach (var result in results)
            {
                var hitGO = result.gameObject;
                if (hitGO.layer == (int)Global.UnityLayers.UI)
                {
                    break;
                }
                
                if (hitGO != mCollideGameObject)
                {
                    continue;
                }
                
                mIsSelected = true;
                mFingerIndex = gesture.fingerIndex;
                mLastPosition = gesture.position;
                OnTouchStart?.Invoke(gesture.position);
                break;
            }
        }
        
        private void OnEasyTouchDown(Gesture gesture)
        {
            // Reports each move from the previous position to the current one, not from the touch
            // start: a start at (100,100) followed by (105,100) and (110,100) gives
            // OnDrag((100,100),(105,100)) then OnDrag((105,100),(110,100)). Unchanged positions
            // raise nothing.
            if (mIsSelected && gesture.fingerIndex == mFingerIndex && mLastPosition != gesture.position)
            {
                OnDrag?.Invoke(mLastPosition, gesture.position);
                mLastPosition = gesture.position;
            }
        }
        
        private void OnEasyTouchUp(Gesture gesture)
        {
            // A different finger lifting does not end the drag.
            if (mIsSelected && gesture.fingerIndex == mFingerIndex)
            {
                mIsSelected = false;
                OnTouchUp?.Invoke(gesture.position);
            }
        }
    }
}
