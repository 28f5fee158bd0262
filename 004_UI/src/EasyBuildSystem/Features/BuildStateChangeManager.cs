/*
 * Keeps the HUD widgets, the furniture window, the scene camera and the main UI status in step
 * with the current build mode and the selected piece. A mode change first toggles the widgets and
 * the window, then refreshes the camera and the panel. Each selection callback does the same
 * refresh, so the camera and the panel always reflect both CurrentMode and BuilderSelectManager's
 * selected piece. Deselecting a door also resets the framework skin before the refresh.
 */
using Logic;
using UI;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class BuildStateChangeManager : BuildManagerBase, IMgrSelect
    {
        public override void OnChangeModel(BuildMode last, BuildMode cur)
        {
            // Map widgets are enabled only when build mode is left entirely, and FurnitureHome is
            // shown only in Edit mode.
            UIHUDMapWidgets.EnableAllWidget(cur == BuildMode.None);
            if (cur == BuildMode.Edit)
            {
                WndMgr.Show<FurnitureHome>();
            }
            else
            {
                WndMgr.Hide<FurnitureHome>();
            }
            UpdateCamera();
            UpdateMainPanel();
        }

        void UpdateCamera()
        {
            var sceneController = Render.Scene.SceneCameraManager.I;
            // With no camera manager or no active camera there is nothing to switch.
            if (sceneController == null || sceneController.Current == null)
                return;
            // A RoomArea camera is left in place whatever the mode is.
            if (sceneController.Current.Type == Render.Scene.GameCameraType.RoomArea)
                return;
            // Any mode not listed here leaves the camera unchanged.
            switch (CurrentMode)
            {
                case BuildMode.None:
                    sceneController.SwitchCamera(Render.Scene.GameCameraType.Normal);
                    break;
                case BuildMode.Edit:
                case BuildMode.Placement:
                    {
                        var piece = this.GetManager<BuilderSelectManager>().SelectedPiece;
                        // The controller type tests run before the framework check. A piece whose
                        // unit is an area, socket or wall-furniture controller therefore never
                        // reaches IsFrameWorkEdit. No selection gives the plain Edit camera.
                        if (piece == null || piece.UnitTransform is AreaUnitController)
                        {
                            sceneController.SwitchCamera(Render.Scene.GameCameraType.Edit);
                        }
                        else if (piece != null && piece.UnitTransform is SocketFurnitureController)
                        {
                            sceneController.SwitchCamera(Render.Scene.GameCameraType.EditWall);
                        }
                        else if (piece != null && piece.UnitTransform is WallFurnitureController)
                        {
                            sceneController.SwitchCamera(Render.Scene.GameCameraType.EditWallPaper);
                        }
                        else if (PieceBehaviourHelper.IsFrameWorkEdit(piece))
                        {
                            sceneController.SwitchCamera(Render.Scene.GameCameraType.EditWallSkin, null, true);
                        }
                        else
                        {
                            sceneController.SwitchCamera(Render.Scene.GameCameraType.Edit);
                        }
                        break;
                    }
                case BuildMode.Expansion:
                    sceneController.SwitchCamera(Render.Scene.GameCameraType.Expansion);
                    break;
            }
        }

        /// <summary>
        /// Accepts every non-null piece, so this manager is notified of all selections regardless
        /// of category.
        /// </summary>
        public bool CanSelect(PieceBehaviour cur)
        {
            return cur != null;
        }

        /// <summary>
        /// Mode and selection map to a status as follows. None with no selection gives Shop. None
        /// with a selection gives FurnitureEdit. Placement or Edit gives None without a selection
        /// and FurnitureEdit with one. Expansion always gives None. If EMgr is null, no event
        /// fires.
        /// </summary>
        void UpdateMainPanel()
        {
            var edittarget = this.GetManager<BuilderSelectManager>().SelectedPiece;
            if (CurrentMode == BuildMode.None)
            {
                if (edittarget == null)
                {
                    BuildManager.EMgr?.FireEvent(GameEvent.TEventType.OnChangeMainStatus, UIMainStatus.Shop);
                }
                else
                {
                    BuildManager.EMgr?.FireEvent(GameEvent.TEventType.OnChangeMainStatus, UIMainStatus.FurnitureEdit);
                }
            }
            else if (CurrentMode == BuildMode.Placement || CurrentMode == BuildMode.Edit)
            {
                if (edittarget == null)
                {
                    BuildManager.EMgr?.FireEvent(GameEvent.TEventType.OnChangeMainStatus, UIMainStatus.None);
                }
                else
                {
                    BuildManager.EMgr?.FireEvent(GameEvent.TEventType.OnChangeMainStatus, UIMainStatus.FurnitureEdit);
                }
            }
            else if (CurrentMode == BuildMode.Expansion)
            {
                BuildManager.EMgr?.FireEvent(GameEvent.TEventType.OnChangeMainStatus, UIMainStatus.None);
            }
        }
        public void OnEnterSelect(PieceBehaviour cur)
        {
            UpdateCamera();
            UpdateMainPanel();
        }

        public void OnExitSelect(PieceBehaviour last)
        {
            // Leaving a selected door restores the framework skin from the player's FurnitureMeta.
            // This happens before the camera and panel refresh.
            if (last != null && last.Category == FurnitureCategory.door)
            {
                BuildManager.ResetFrameworkSkin(G.Player?.GetMeta<FurnitureMeta>());
            }
            UpdateCamera();
            UpdateMainPanel();
        }

        public void OnChangeSelect(PieceBehaviour last, PieceBehaviour cur)
        {
            UpdateCamera();
            UpdateMainPanel();
        }
    }
}
