/*
 * Handles the selection and stepping of wall furniture along wall sockets. Each step finds the
 * socket nearest the piece and moves the piece to the next or previous socket through
 * BuildSocketManager. It then refreshes the selection and swings a wall-edit camera from the old
 * socket's back direction to the new one. mSelectedPiece is set by the enter and change callbacks
 * and cleared on exit, so stepping does nothing without a selection.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using Render.Scene;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class BuilderWallMgrSelectManager : BuildManagerBase, IMgrSelect, IMoveNextOrPrev
    {
        readonly List<FurnitureCategory> selectCategoryList = new List<FurnitureCategory>()
        {
            FurnitureCategory.wallfurniture,
        };
        
        PieceBehaviour mSelectedPiece;
        
        public bool CanSelect(PieceBehaviour piece)
        {
            return piece != null && selectCategoryList.Any(category => category == piece.Category);
        }

        public void MoveNext()
        {
            if (mSelectedPiece == null) return;
            var pos = mSelectedPiece.Position;
            // Found before the move so that the camera starts from the old socket's direction.
            var socket = this.GetManager<BuildSocketManager>().GetNearest(pos, (string)mSelectedPiece.Category);
            mSelectedPiece.UnitTransform.GPosition  = this.GetManager<BuildSocketManager>()
                .NextSocketPosition(mSelectedPiece.Position, (string)mSelectedPiece.Category);
            mSelectedPiece.UpdateSelect(true);
            UpdateCameraPosition(socket.Back, true);
        }
        private void FixedUpdate()
        {
            // Refreshes the selection every physics step while something is selected.
            mSelectedPiece?.UpdateSelect();
        }

        public void MovePrev()
        {
            if (mSelectedPiece == null) return;
            var pos = mSelectedPiece.Position;
            var socket = this.GetManager<BuildSocketManager>().GetNearest(pos, (string)mSelectedPiece.Category);
            mSelectedPiece.UnitTransform.GPosition = this.GetManager<BuildSocketManager>()
                .ForeSocketPosition(mSelectedPiece.Position, (string)mSelectedPiece.Category);
            mSelectedPiece.UpdateSelect(true); 
            UpdateCameraPosition(socket.Back, true);
        }

        void UpdateCameraPosition(Vector3? last, bool smooth = false)
        {
            if (mSelectedPiece == null) return;
            // Only wall-edit cameras are moved; any other camera is left as it is.
            if (SceneCameraManager.I?.Current is CameraControllerEditWall cameraController)
            {
                var behaviourPos = mSelectedPiece.Position;
                var socket = this.GetManager<BuildSocketManager>().GetNearest(behaviourPos, (string)mSelectedPiece.Category);
                // Without a start direction, the camera starts 90° around the up axis from the
                // socket's back. A back of (0, 0, 1) gives a start of (1, 0, 0).
                var lastVal = last ?? Quaternion.AngleAxis(90,Vector3.up)* socket.Back;
                last ??= lastVal;

                cameraController.Move(last.Value, socket.Back, mSelectedPiece.Position, smooth);
            }
        }

        public void OnEnterSelect(PieceBehaviour pieceManager)
        {
            mSelectedPiece = pieceManager;
            // Passes no start direction and no smoothing on first entry.
            UpdateCameraPosition(null);
        }

        public void OnChangeSelect(PieceBehaviour last, PieceBehaviour cur)
        {
            mSelectedPiece = cur;
            // The previous piece's nearest socket gives the start direction, so the camera turns
            // from there to the new piece.
            var socket = this.GetManager<BuildSocketManager>().GetNearest(last.Position, (string)last.Category);
            UpdateCameraPosition(socket.Back, true);
        }

        public void OnExitSelect(PieceBehaviour pieceManager)
        {
            mSelectedPiece = null;
        }
    }
}
