/*
 * Derives pillar visibility and relief display from the walls each pillar belongs to.
 * CheckRenderVisible, called by PerspectiveManager after each check, makes a pillar's perspective
 * object visible when any active wall it belongs to is visible. The CheckReliefVisible overloads
 * reset a pillar's relief, then set it for the side each belonging wall lies on, based on that
 * wall's IsValidate. The pillar list is a reused buffer refilled from PieceManager on each pass.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class PillarManager : BuildManagerBase
    {
        public enum PositionDirection
        {
            Left,
            Right,
            Front,
            Back
        }

        private List<PieceBehaviour> mPillarList = new();

        /// <summary>
        /// value starts false and is ORed over the active walls. A pillar with no belong data, no
        /// active walls, or no bind data on those walls is therefore set invisible.
        /// </summary>
        public void CheckRenderVisible()
        {
            this.GetManager<PieceManager>().GetPiecesByCategory(FurnitureCategory.pillar, mPillarList);
            var wallManager = this.GetManager<WallManager>();
            foreach (var bindWallBehaviour in mPillarList)
            {
                var belongData = bindWallBehaviour.BelongData;
                var value = false;
                if (belongData != null)
                {
                    foreach (var wallID in belongData.belongWallIDs)
                    {
                        var wall = wallManager.GetWall(wallID);
                        var wallPieceBehaviour = wall.gameObject;
                        if (wallPieceBehaviour.activeSelf)
                        {
                            var perspectiveBindData = wallPieceBehaviour
                                .GetComponentInChildren<PerspectiveBindData>(true);
                            if (perspectiveBindData != null)
                            {
                                value |= perspectiveBindData.RenderVisible;
                            }
                        }
                    }
                }

                // The result goes to the bind data under the pillar's current prefab, searched
                // among inactive children too.
                var content = bindWallBehaviour.CurrentPrefabs;
                if (content != null)
                {
                    var perspectiveBindData = content.GetComponentInChildren<PerspectiveBindData>(true);
                    if (perspectiveBindData != null)
                    {
                        perspectiveBindData.RenderVisible = value;
                    }
                }
            }
        }

        /// <summary>
        /// The signed angle about world up splits the plane into four sectors around forward.
        /// Example: 30° gives Front, 90° gives Left and -90° gives Right, while exactly ±45° or
        /// ±135° matches no open range and falls to Back.
        /// </summary>
        private PositionDirection GetPositionDirection(Vector3 dir, Vector3 forward)
        {
            var angle = Vector3.SignedAngle(dir, forward, Vector3.up);
            dir.y = 0;
            forward.y = 0;
            PositionDirection positionDirection;
            //方向判断系数
            var co = 45f;
            if (angle > -co && angle < co)
                positionDirection = PositionDirection.Front;
            else if (angle > co && angle < 180 - co)
                positionDirection = PositionDirection.Left;
            else if (angle < -co && angle > -180 + co)
                positionDirection = PositionDirection.Right;
            else
                positionDirection = PositionDirection.Back;

            return positionDirection;
        }

        //检测某个pillar柱子是否显示
        public void CheckReliefVisible(PieceBehaviour pillar)
        {
            // Does nothing without belong data or a ReliefBindData; otherwise the relief is reset
            // and each belonging wall sets the side it lies on, passing !IsValidate.
            var manager = this.GetManager<WallManager>();
            var bindWallBehaviour = pillar.BelongData;
            if (bindWallBehaviour != null)
            {
                var reliefBindData = pillar.GetComponentInChildren<ReliefBindData>(true);
                if (reliefBindData == null)
                    return;
                // ResetRelief runs before any side is set, so each pass starts from the same
                // state.
                reliefBindData.ResetRelief(true);

                var forward = pillar.transform.forward;
                foreach (var wallId in bindWallBehaviour.belongWallIDs)
                {
                    var wall = manager.GetWall(wallId);
                    var dir = wall.transform.position - pillar.transform.position;
                    var positionDirection = GetPositionDirection(dir, forward);
                    reliefBindData.SetReliefVisible(!wall.IsValidate, positionDirection);
                }
            }
        }

        /// <summary>
        /// Applies the same per-pillar logic to every pillar, but skips pillars whose own object is
        /// inactive, which the single-pillar overload does not check.
        /// </summary>
        public void CheckReliefVisible()
        {
            this.GetManager<PieceManager>().GetPiecesByCategory(FurnitureCategory.pillar, mPillarList);
            var manager = this.GetManager<WallManager>();
            foreach (var pillar in mPillarList)
            {
                if (!pillar.gameObject.activeSelf)
                {
                    continue;
                }

                var bindWallBehaviour = pillar.BelongData;
                if (bindWallBehaviour != null)
                {
                    var reliefBindData = pillar.GetComponentInChildren<ReliefBindData>(true);
                    if (reliefBindData == null)
                        continue;
                    reliefBindData.ResetRelief(true);

                    var forward = pillar.transform.forward;
                    foreach (var wallId in bindWallBehaviour.belongWallIDs)
                    {
                        var wall = manager.GetWall(wallId);
                        var dir = wall.transform.position - pillar.transform.position;
                        var positionDirection = GetPositionDirection(dir, forward);
                        reliefBindData.SetReliefVisible(!wall.IsValidate, positionDirection
                        );
                    }
                }
            }
        }
    }
}
