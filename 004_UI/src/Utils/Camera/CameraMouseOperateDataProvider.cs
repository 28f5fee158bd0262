/*
 * Polls the legacy Input mouse API once per frame through a repeating frame timer and turns it
 * into gesture values: left-drag gives Delta with StartPosition and Position, the scroll wheel
 * gives Pinch, and horizontal right-drag gives Twist. Presses that start over UI are ignored. A
 * consumer reads the nullable values and then calls Use to clear them until the next poll.
 */
using UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Utils.Camera
{
    public class CameraMouseOperateDataProvider : ICameraOperateDataProvider
    {
        public bool IsEnabled { get; private set; }

        private long mTimer;

        public void Enable()
        {
            IsEnabled = true;

            Logic.G.Timer.DelTimer(mTimer);
            // Deleting the old timer first means a second Enable call replaces the repeating timer
            // instead of adding another one.
            mTimer = Logic.G.Timer.AddRepeatForeverFrameTimer(0, 1, Update);
        }

        private const bool OVER_UI_CHECK_GRAPHIC = false;


        public void Disable()
        {
            Logic.G.Timer.DelTimer(mTimer);

            // Clears any pending values so nothing queued before disabling is applied later, and
            // ends the left drag.
            Use();
            IsEnabled = false;
            mIsLeftHandling = false;
        }

        public Vector2 StartPosition { get; private set; }

        public Vector2 Position { get; private set; }

        public Vector2? Delta { get; private set; }

        public float? Pinch { get; private set; }

        public float? Twist { get; private set; }

        public void Use()
        {
            Delta = null;
            Pinch = null;
            Twist = null;
        }

        private bool mIsLeftHandling;
        private bool mIsRightHandling;

        private Vector2 mLastLeftPos;
        private Vector2 mLastRightPos;

        /// <summary>
        /// The left and right buttons are tracked separately, each with its own last position, so
        /// both drags can run at the same time.
        /// </summary>
        private void Update(float dt)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (!UIHelper.IsOverUI(Input.mousePosition))
                {
                    mIsLeftHandling = true;
                    StartPosition = Input.mousePosition;
                    mLastLeftPos = Input.mousePosition;
                }
            }
            else if (Input.GetMouseButton(0))
            {
                if (mIsLeftHandling)
                {
                    // Delta is the pixel movement since the previous poll; e.g. moving from
                    // (100,50) to (110,45) gives (10,-5).
                    Delta = (Vector2)Input.mousePosition - mLastLeftPos;
                    mLastLeftPos = Input.mousePosition;
                    
                    Position = Input.mousePosition;
                }
            }

            // Releasing ends the drag and clears Delta, so no movement is applied on the release
            // frame.
            if (Input.GetMouseButtonUp(0))
            {
                mIsLeftHandling = false;
                Delta = null;
            }

            if (!UIHelper.IsOverUI(Input.mousePosition))
            {
                // Set on every poll while the pointer is off UI, usually to 0; CheckInputData in
                // CameraOperateCtrl treats a near-zero pinch as no input.
                Pinch = Input.mouseScrollDelta.y;
            }

            if (Input.GetMouseButtonDown(1))
            {
                if (!UIHelper.IsOverUI(Input.mousePosition))
                {
                    mIsRightHandling = true;
                    mLastRightPos = Input.mousePosition;
                }
            }
            else if (Input.GetMouseButton(1) && mIsRightHandling)
            {
                var delta = (Vector2)Input.mousePosition - mLastRightPos;
                mLastRightPos = Input.mousePosition;

                // Only horizontal movement counts as twist; vertical right-drag movement is
                // ignored.
                Twist = delta.x;
            }
            else if (Input.GetMouseButtonUp(1))
            {
                mIsRightHandling = false;
                // On release Twist becomes 0 rather than null.
                Twist = 0;
            }
        }

    }
}
