/*
 * Turns clicks on uncovered map ground into tile selections whose response depends on the LOD at
 * click time. At LOD 3 it highlights the tile and shows a go-to bubble whose callback flies the
 * camera to the tile at LOD 1. At LOD 2 it highlights the tile and opens the tile cell window, and
 * at LOD 1 it moves the camera to the clicked point and then opens the window. One selection's
 * state lives in mTileID, mLOD and the effect handle. Clean resets that state before each pick and
 * when the window hides, and dismisses a pending bubble on camera operations.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameEvent;
using Global;
using Logic;
using Map;
using Render.LOD;
using Render.Scene;
using Services.Effect;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;

namespace Render.Expedition.Tile
{
    public class TilePicker : WorldSpaceClickTrigger, ILODElement
    {
        private readonly MapSceneHandle SceneHandle;
        
        /// <summary>
        /// Holds the LOD captured at pick time, or -1 after Clean; a value of 3 means the go-to
        /// bubble is up and must be hidden.
        /// </summary>
        private int mLOD;
        private int mTileID;
        private Vector3 mPickTileCenterPos;
        private EffectManager.EffectHandler mEffectHandle;
        
        public TilePicker(MapSceneHandle sceneHandle) : base(true)
        {
            SceneHandle = sceneHandle;
        }
        
        public IContext Context { get; set; }

        void ILODElement.Activate()
        {
            Enable();
        }

        void ILODElement.Deactivate()
        {
            Disable();
        }

        void ILODElement.UpdateLOD()
        {
        }

        void ILODElement.OnExit()
        {
            Clean();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Starting to move, zoom or rotate the camera dismisses a pending go-to bubble.
            EventMgr.I.RegisterEvent(TEventType.OnOperateMoveStart, CheckCancelGoto, this);
            EventMgr.I.RegisterEvent(TEventType.OnOperateZoomStart, CheckCancelGoto, this);
            EventMgr.I.RegisterEvent(TEventType.OnOperateRotationStart, CheckCancelGoto, this);
        }

        protected override void OnDisable()
        {
            EventMgr.I.UnregisterEvent(this);
            base.OnDisable();
        }
        
        public void SelectTileAtPosition(Vector3 worldPosition)
        {
            // Unlike HandleClick, this skips the raycast check and picks the tile under the point
            // even if objects cover it.
            Clean();
            ApplyClickAtPosition(worldPosition);
        }

        protected override void HandleClick(Vector3 worldPosition, IReadOnlyList<RaycastHit> raycastHits, int hitCount)
        {
            Clean();

            // A click that hit any collider is left to that object, so no tile is picked, although
            // the previous selection has already been cleared.
            if (hitCount > 0)
            {
                return;
            }

            ApplyClickAtPosition(worldPosition);
        }

        private void ApplyClickAtPosition(Vector3 worldPosition)
        {
            var expdSystem = SceneHandle.GetSystem<ExpdSystem>();
            if (expdSystem == null)
                return;
            if (!expdSystem.ExpdTileConfig.TryGetTile(worldPosition, out var pickedTile))
                return;

            // notInMist is only written to the debug log; the pick proceeds either way.
            var notInMist = false;
            var unionBase = expdSystem.GetMyUnionBase();
            if (unionBase != null)
            {
                var unionBaseComp = unionBase.GetComponent<ExpdUnionBaseComp>();
                if (unionBaseComp != null)
                {
                    notInMist = unionBaseComp.IsTileMistUnlocked(pickedTile.ID);
                }
            }
            var logger = GARBEZO.D.I;
            if (logger != null)
                GARBEZO.DExtensions.DebugFormat(logger, "worldPosition: {0}, tileID: {1}, notInMist: {2}", worldPosition, pickedTile.ID, notInMist);

            mTileID = pickedTile.ID;
            // Context must be set before any pick. LOD values outside 1–3 record the tile but show
            // nothing.
            mLOD = Context.LOD;
            mPickTileCenterPos = pickedTile.Center;
            
            switch (mLOD)
            {
                case 3:
                    mPickTileCenterPos = pickedTile.Center;
                    ShowEffect(pickedTile);
                    EventMgr.I.FireEvent(TEventType.ShowExpdGotoBubble, mPickTileCenterPos, (System.Action)GotoTileCenter);
                    break;
                case 2:
                    mPickTileCenterPos = pickedTile.Center;
                    ShowEffect(pickedTile);
                    ShowTileUI();
                    break;
                case 1:
                    // At LOD 1, the window is anchored at the clicked point rather than the tile
                    // centre, and it opens only when the camera move's callback runs.
                    mPickTileCenterPos = worldPosition;
                    var cameraSystem = SceneHandle.GetSystem<WorldCameraSystem>();
                    cameraSystem?.MoveToLookTargetCurHeight(worldPosition, true, ShowTileUI);
                    break;
            }
        }

        protected override void HandleClickAny(GameObject go, PointerEventData data)
        {
            // Any click reaching this handler dismisses a pending go-to bubble.
            CheckCancelGoto();
        }

        private void ShowEffect(Extend.StaticExpdTile tile)
        {
            var rect = tile.Rect;
            var bounds = rect.size;
            // The effect is stretched over the tile rect; for example, a 12 by 8 rect gives scale
            // (12, 1, 8).
            var scale = new Vector3(bounds.x, 1, bounds.y);
            
            mEffectHandle = EffectManager.Instance.CreateEffect("DK_ExpdTilePicked", tile.Center, Quaternion.identity, scale);
            mEffectHandle.SetLayer((int)Global.UnityLayers.ExpdMapEffect);
        }

        private void Clean()
        {
            mEffectHandle.Release();
            // Only a LOD 3 pick raised the bubble, so only then is a hide event sent. Resetting
            // mLOD to -1 keeps a second Clean from sending it again.
            if (mLOD == 3)
                EventMgr.I.FireEvent(TEventType.HideExpdGotoBubble);
            mTileID = 0;
            mLOD = -1;
        }

        private void ShowTileUI()
        {
            if (SceneHandle.IsValid)
            {
                UIExpedMapCellData uiData = new UIExpedMapCellData
                {
                    sceneHandle = SceneHandle,
                    tileID = mTileID,
                    pos = mPickTileCenterPos,
                    resaon = "TilePicker.ShowTileUI",
                };
                var ui = WndMgr.Show<UIExpedMapCell>(uiData);
                // Closing the window clears the selection and releases the highlight effect.
                ui.OnHiddenCallback += Clean;
            }
            else
            {
                Clean();
            }
        }

        private void GotoTileCenter()
        {
            // Cleaning right after the move also hides the bubble, because mLOD is still 3 here.
            SceneCameraManager.I?.Current.MoveToLookTargetWithLod(mPickTileCenterPos, 1, true, true);
            Clean();
        }

        private void CheckCancelGoto()
        {
            if (mLOD == 3)
            {
                Clean();
            }
        }
    }
}
