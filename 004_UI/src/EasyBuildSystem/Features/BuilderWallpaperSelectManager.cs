/*
 * Drives selection of wallpaper pieces. It remembers the selected piece, steps it to the next or
 * previous wallpaper slot that BuildWallpaperManager reports, and turns the edit-wall camera
 * toward the nearest socket. The select callbacks set or clear mSelectedPiece, and the move and
 * camera methods do nothing while it is null.
 */
using GameCommon.Cfg;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class BuilderWallpaperSelectManager : BuildManagerBase, IMgrSelect, IMoveNextOrPrev
    {
        PieceBehaviour mSelectedPiece;

        /// <summary>
        /// Fixed to wallpaper, so CanSelect rejects every other category.
        /// </summary>
        private FurnitureCategory mCategory = FurnitureCategory.wallpaper;

        public bool CanSelect(PieceBehaviour piece)
        {
            return piece != null && mCategory == piece.Category;
        }

        public void MoveNext()
        {
            if (mSelectedPiece == null)
                return;
            // The socket is taken before the piece moves. The camera therefore turns from the old
            // wall's back direction to the one found at the new position.
            var socket = this.GetManager<BuildSocketManager>().GetNearest(mSelectedPiece.Position, mSelectedPiece.Category);
            var wallPaper = this.GetManager<BuildWallpaperManager>().GetNearest(mSelectedPiece.Position);
            // The next slot is found from the ID of the wallpaper nearest to the piece; MovePrev
            // uses FindForeSocket for the opposite step.
            var target = this.GetManager<BuildWallpaperManager>().FindNext(wallPaper.ID);
            mSelectedPiece.UnitTransform.GPosition = target.UnitTransform.GPosition;
            mSelectedPiece.UpdateSelect(true);
            UpdateCameraPosition(socket.Back, true);
        }

        void FixedUpdate()
        {
            // Calls UpdateSelect(false) every physics step, while the move methods call
            // UpdateSelect(true) right after repositioning.
            mSelectedPiece?.UpdateSelect(false);
        }

        public void MovePrev()
        {
            if (mSelectedPiece == null)
                return;
            var socket = this.GetManager<BuildSocketManager>().GetNearest(mSelectedPiece.Position, mSelectedPiece.Category);
            var wallPaper = this.GetManager<BuildWallpaperManager>().GetNearest(mSelectedPiece.Position);
            var target = this.GetManager<BuildWallpaperManager>().FindForeSocket(wallPaper.ID);
            mSelectedPiece.UnitTransform.GPosition = target.UnitTransform.GPosition;
            mSelectedPiece.UpdateSelect(true);
            UpdateCameraPosition(socket.Back, true);
        }

        void UpdateCameraPosition(Vector3? last, bool smooth = false)
        {
            if (mSelectedPiece == null)
                return;
            var conEditWall = Render.Scene.SceneCameraManager.I?.Current as Render.Scene.CameraControllerEditWall;
            // Only the edit-wall camera controller is moved; any other active camera is ignored.
            if (conEditWall == null)
                return;
            var socket = this.GetManager<BuildSocketManager>().GetNearest(mSelectedPiece.Position, mSelectedPiece.Category);
            if (last == null)
            {
                // With no previous direction, the start is the socket's back rotated 90° about up.
                // For example, a back of (0,0,1) gives (1,0,0).
                last = Quaternion.AngleAxis(90, Vector3.up) * socket.Back;
            }

            conEditWall.Move(last.Value, socket.Back, mSelectedPiece.Position, smooth);
        }

        public void OnEnterSelect(PieceBehaviour pieceManager)
        {
            mSelectedPiece = pieceManager;
            UpdateCameraPosition(null);
        }

        public void OnChangeSelect(PieceBehaviour last, PieceBehaviour cur)
        {
            mSelectedPiece = cur;
            // The camera moves from the socket nearest the previous piece, so last must be
            // non-null here.
            var socket = this.GetManager<BuildSocketManager>().GetNearest(last.Position, last.Category);
            UpdateCameraPosition(socket.Back, true);
        }

        public void OnExitSelect(PieceBehaviour pieceManager)
        {
            mSelectedPiece = null;
        }
    }
}
