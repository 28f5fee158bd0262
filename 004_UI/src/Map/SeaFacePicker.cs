/*
 * Turns a tap on open sea into a sea-face pick for the teleport system. Enable and Disable attach
 * and detach the tap and UI-click listeners once each. A tap is passed on only if no UI click
 * happened in the same frame, it is not over UI, it maps to a world point inside the current sea
 * area, and the ray hits no collider.
 */
using GameCommon;
using HedgehogTeam.EasyTouch;
using Logic;
using Render.Scene;
using GARBEZO;
using UI;
using UnityEngine;

namespace Map
{
    public class SeaFacePicker
    {
        #region fields
        
        // onclick any只在此逻辑内使用
        private int mClickAnyFrame;
        
        #endregion
        
        public bool IsEnabled { get; private set; }

        public void Enable()
        {
            if (IsEnabled)
            {
                return;
            }
            IsEnabled = true;
            // Both subscriptions are made through type names, so they keep a reference to the
            // picker until Disable runs.
            EasyTouch.On_SimpleTap += OnClick;
            EventTriggerListener.onClickAny.AddListener(OnClickAny);
        }

        public void Disable()
        {
            if (!IsEnabled)
            {
                return;
            }
            EasyTouch.On_SimpleTap -= OnClick;
            EventTriggerListener.onClickAny.RemoveListener(OnClickAny);
            IsEnabled = false;
        }
        
        #region listener
        
        private void OnClick(Gesture gesture)
        {
            // 防止UI事件和UnityEvent重复触发
            if (mClickAnyFrame == Time.frameCount)
            {
                return;
            }
            
            // 各种检查的保险措施
            if (G.MainCamera == null || G.CurScene == null)
            {
                return;
            }
            var screenPos = gesture.position;
            if (UIHelper.IsOverUI(screenPos))
            {
                return;
            }
            if (!UIHelper.ConvertScreenPositionToWorldPosition(screenPos, G.MainCamera, out var worldPos, out _))
            {
                D.I?.Warn("OnMapClick: ConvertScreenPositionToWorldPosition failed");
                return;
            }
            if (!G.CurScene.GetSystem<LocationSystem>().IsPosInSeaArea(worldPos, G.CurSeaArea))
            {
                D.I?.Debug("OnMapClick: Not in sea area");
                return;
            }
            // Any collider hit means an object lies under the tap, so the sea is not picked.
            if (Physics.RaycastNonAlloc(G.MainCamera.ScreenPointToRay(screenPos), Global.PhysicsConst.RaycastHits) > 0)
            {
                return;
            }
            
            // 调用系统
            G.CurScene.GetSystem<TeleportSystem>().PickSeaFace(worldPos);
        }
        
        private void OnClickAny(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Records the frame so that OnClick can drop a tap arriving later in the same frame.
            mClickAnyFrame = Time.frameCount;
        }
        
        #endregion
    }
}
