/*
 * Click trigger that passes taps on empty sea surface to the current scene's TeleportSystem. A
 * click is ignored when there is no scene, when the raycast hit anything, or when the point lies
 * outside the current sea area.
 */
using GameCommon.Const;
using HedgehogTeam.EasyTouch;
using GARBEZO;
using UnityEngine;
using Utils;

namespace Map
{
    public class SeaSurfacePicker : WorldSpaceClickTrigger
    {
        public SeaSurfacePicker() : base(false)
        {
        }

        protected override bool CheckClick(Gesture gesture)
        {
            if (Logic.G.CurScene == null)
            {
                return false;
            }

            return base.CheckClick(gesture);
        }

        protected override void HandleClick(Vector3 worldPosition, System.Collections.Generic.IReadOnlyList<RaycastHit> raycastHits, int hitCount)
        {
            // Any hit means an object was clicked rather than open water.
            if (hitCount > 0)
            {
                return;
            }
            
            if (!Logic.G.CurScene.GetSystem<LocationSystem>().IsPosInSeaArea(worldPosition, Logic.G.CurSeaArea))
            {
                D.I?.Debug("OnMapClick: Not in sea area");
                return;
            }
            
            Logic.G.CurScene.GetSystem<TeleportSystem>().PickSeaFace(worldPosition);
        }
    }
}
