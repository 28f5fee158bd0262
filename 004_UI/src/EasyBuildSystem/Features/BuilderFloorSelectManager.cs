/*
 * Reacts to the selection of floor-skin edit pieces. Entering hides furniture, snaps the piece to
 * the nearest free area at the view position and, in placement mode, points the camera at it;
 * leaving shows the furniture again. Changing between two such pieces and the step methods do
 * nothing.
 */
using System.Collections.Generic;
using Render.Scene;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class BuilderFloorSelectManager : BuildManagerBase, IMgrSelect
    {
        private List<FurnitureCategory> hideFurnitureCategory = new List<FurnitureCategory>()
        {
            FurnitureCategory.furniture,
            FurnitureCategory.outerfurniture,
            FurnitureCategory.floorfurniture,
        };
        public bool CanSelect(PieceBehaviour cur)
        {
            return cur != null && cur.IsFloorSkinEdit();
        }

        public void OnEnterSelect(PieceBehaviour cur)
        {
            this.GetManager<PieceManager>().SetFurniturePieceVisible(false);
            var viewPosition = BuildRayManager.GetViewPosition();
            // A 1×1 area at the view position seeds the search. The piece only moves when a free
            // area is found; otherwise it keeps its grid position.
            if (this.GetManager<AreaManager>()
                .GetNearestEmptyAreaMinGridPoint(new AreaRectData(viewPosition, 1, 1), cur.category,
                out var gridPoint
                , true))
            {
                cur.UnitTransform.GPosition = gridPoint;
            }

            if (BuildManager.Internal.CurrentMode is BuildMode.Placement)
            {
                SceneCameraManager.I?.Current.MoveToLookTarget(cur.Position);
            }
        }

        public void OnExitSelect(PieceBehaviour last)
        {
            this.GetManager<PieceManager>().SetFurniturePieceVisible(true);
        }

        public void OnChangeSelect(PieceBehaviour last, PieceBehaviour cur)
        {
        }

        public void MoveNext()
        {
        }

        public void MovePrev()
        {
        }
    }
}
