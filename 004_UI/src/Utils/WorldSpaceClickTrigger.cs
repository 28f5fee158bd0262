/*
 * Base for handlers of taps on the 3D world. Enable hooks EasyTouch simple taps (and double taps
 * when asked) plus the UI click event, and Disable unhooks them; repeat calls return early, and
 * each calls the OnEnable or OnDisable hook. A tap that passes CheckClick is converted to a world
 * position and a physics raycast along the camera ray, and subclasses receive both in HandleClick.
 * UI clicks are forwarded to HandleClickAny and also mark the frame, so a tap in that same frame
 * is ignored.
 */
using System.Collections.Generic;
using Logic;
using GARBEZO;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Utils
{
    public abstract class WorldSpaceClickTrigger
    {
        readonly bool IsHandleDoubleClick;
        /// <summary>
        /// Frame of the last UI click, compared against Time.frameCount in OnClick.
        /// </summary>
        private int mClickAnyFrame;

        protected WorldSpaceClickTrigger(bool isHandleDoubleClick)
        {
            IsHandleDoubleClick = isHandleDoubleClick;
        }

        public bool IsEnabled { get; private set; }

        public void Enable()
        {
            if (IsEnabled)
            {
                return;
            }

            IsEnabled = true;
            HedgehogTeam.EasyTouch.EasyTouch.On_SimpleTap += OnClick;
            if (IsHandleDoubleClick)
            {
                // Double taps go to the same OnClick handler as single taps.
                HedgehogTeam.EasyTouch.EasyTouch.On_DoubleTap += OnClick;
            }

            EventTriggerListener.onClickAny.AddListener(OnClickAny);
            OnEnable();
        }

        public void Disable()
        {
            if (!IsEnabled)
            {
                return;
            }

            HedgehogTeam.EasyTouch.EasyTouch.On_SimpleTap -= OnClick;
            if (IsHandleDoubleClick)
            {
                HedgehogTeam.EasyTouch.EasyTouch.On_DoubleTap -= OnClick;
            }

            EventTriggerListener.onClickAny.RemoveListener(OnClickAny);
            // Called before IsEnabled is cleared, so the hook still sees IsEnabled as true.
            // OnEnable likewise runs after the flag is set.
            OnDisable();
            IsEnabled = false;
        }

        protected virtual bool CheckClick(HedgehogTeam.EasyTouch.Gesture gesture)
        {
            return !UIHelper.IsOverUI(gesture.position);
        }
        
        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        void OnClick(HedgehogTeam.EasyTouch.Gesture gesture)
        {
            // Drops the tap when a UI click has already been handled in this frame, so one press
            // does not act on both the UI and the world.
            if (mClickAnyFrame == Time.frameCount)
            {
                return;
            }

            if (G.MainCamera == null || !CheckClick(gesture))
            {
                return;
            }

            if (!UIHelper.ConvertScreenPositionToWorldPosition(gesture.position, G.MainCamera, out var worldPos, out var rayLength))
            {
                D.I?.Warn("OnMapClick: ConvertScreenPositionToWorldPosition failed");
                return;
            }
                
            var ray = G.MainCamera.ScreenPointToRay(gesture.position);
            // Casts one unit past the converted distance into a shared buffer. hitCount, which is
            // capped at the buffer size, tells how many entries are valid.
            var hitCount = Physics.RaycastNonAlloc(ray, Global.PhysicsConst.RaycastHits, rayLength + 1);
            HandleClick(worldPos, Global.PhysicsConst.RaycastHits, hitCount);
        }

        /// <summary>
        /// Only the first hitCount entries belong to this click; the rest of the shared buffer may
        /// hold hits from earlier casts.
        /// </summary>
        protected abstract void HandleClick(Vector3 worldPosition, IReadOnlyList<RaycastHit> raycastHits, int hitCount);
        
        
        void OnClickAny(GameObject go, PointerEventData data)
        {
            mClickAnyFrame = Time.frameCount;
            HandleClickAny(go, data);
        }

        protected virtual void HandleClickAny(GameObject go, PointerEventData data)
        {
        }
    }
}
