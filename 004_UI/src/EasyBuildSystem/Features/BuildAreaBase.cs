/*
 * Defines a build area as a grid of size.x × size.y cells, each perSize, laid in the transform's
 * local XZ plane with cell (0,0) at transform.position. It converts between world points and grid
 * coordinates through the transform, clamps points into the area and draws cell occupancy as
 * gizmos. It also owns an AreaGridOccupyCalculator, created on first access.
 * FilterSampLayerCategory marks the cells under active pieces of the given categories.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon.Pool;
using GARBEZO;
using UnityEngine;
using UnityEngine.Assertions;

namespace EasyBuildSystem.Features
{
    public class BuildAreaBase : BuildBehaviour
    {
        public Vector2Int size;

        protected int GL => size.x;
        protected int GW => size.y;

        public Vector2 perSize = Vector2.one;

        protected float GPerL => perSize.x;
        protected float GPerW => perSize.y;

        public float length => GL * GPerL;
        public float width => GW * GPerW;

        /// <summary>
        /// Created once, at first access, from the transform position, size and perSize; later
        /// changes to these are not passed on.
        /// </summary>
        private AreaGridOccupyCalculator occupyCalculator;

        public Vector3 Min => transform.position;
        public Vector3 Center => TransformPoint(new Vector3(length * 0.5f, 0, width * 0.5f));

        public AreaGridOccupyCalculator OccupyCalculator
        {
            get
            {
                if (occupyCalculator == null)
                {
                    
                    occupyCalculator = new AreaGridOccupyCalculator();
                    occupyCalculator.SetBase(transform.position, size, perSize);
                }

                return occupyCalculator;
            }
        }

        private Vector3 TransformPoint(Vector3 pos)
        {
            return transform.TransformPoint(pos);
        }

        private Vector3 InverseTransformPoint(Vector3 pos)
        {
            return transform.InverseTransformPoint(pos);
        }


        public bool InRange(Vector3 worldPoint)
        {
            // Tested in local space, so rotation and scale are followed; the range includes 0 and
            // excludes length and width.
            var pos = InverseTransformPoint(worldPoint);

            return pos.x < length && pos.x >= 0 && pos.z < width && pos.z >= 0;
        }

        /// <summary>
        /// Uses local x and z. For example, local (2.6, y, 1.3) with a perSize of 1 gives (3, 0,
        /// 1).
        /// </summary>
        public virtual Vector3 GetGridPos(Vector3 worldPos)
        {
            Vector3 p = InverseTransformPoint(worldPos);
            var col = FormatGrid(p.x);
            var row = Mathf.RoundToInt(p.z / perSize.y);
            return new Vector3(col, 0, row);
        }

        /// <summary>
        /// Divides by perSize.x, so it suits the x axis only. Rounding
        /// snaps to the nearest corner, not the containing cell.
        /// </summary>
        protected int FormatGrid(float length)
        {
            return Mathf.RoundToInt(length / perSize.x);
        }

        /// <summary>
        /// Inverse of GetGridPos for whole indices: scales by perSize into local space, then maps
        /// through the transform.
        /// </summary>
        public virtual Vector3 GetWorldPos(Vector3 gridPos)
        {
            var col = gridPos.x * perSize.x;
            var row = gridPos.z * perSize.y;

            return TransformPoint(new Vector3(col, 0, row));
        }

        /// <summary>
        /// Same as GetWorldPos, but shifted half a cell on both axes to the centre of the cell.
        /// </summary>
        public virtual Vector3 GetWorldCenterPos(Vector3 gridPos)
        {
            var col = gridPos.x * perSize.x;
            var row = gridPos.z * perSize.y;

            return TransformPoint(new Vector3(col + perSize.x * 0.5f, 0, row + perSize.y * 0.5f));
        }


        /// <summary>
        /// 放置时的位置矫正
        /// </summary>
        /// <param name="worldPos"></param>
        /// <returns></returns>
        public Vector3 FormatPosition(Vector3 worldPos)
        {
            // Snaps a world point to the nearest crossing of grid lines, dropping its local
            // height.
            Vector3 gridPos = GetGridPos(worldPos);
            return (GetWorldPos(gridPos));
        }

        public Vector2 GetGirdSize(float length, float width)
        {
            // Round already yields a whole number, so CeilToInt leaves it unchanged; for example,
            // 2.4 over 1 gives 2.
            var gl = Mathf.CeilToInt(Mathf.Round(length / perSize.x)); //round( 1/0.002)=500
            var gw = Mathf.CeilToInt(Mathf.Round(width / perSize.y));
            return new Vector2(gl, gw);
        }

        /// <summary>
        /// 获取到 范围内的世界坐标
        /// </summary>
        /// <param name="worldPos"></param>
        /// <returns></returns>
        public Vector3 GetGetNearestBranchPoint(Vector3 worldPos)
        {
            // Points inside the area come back unchanged; others are clamped per axis in local
            // space while keeping their local height. For example, with length 4 and width 3,
            // local (5, 0, -1) becomes (4, 0, 0).
            if (InRange(worldPos))
            {
                return worldPos;
            }

            Vector3 localPoint = InverseTransformPoint(worldPos);

            if (localPoint.x > length)
            {
                localPoint.x = length;
            }
            else if (localPoint.x < 0)
            {
                localPoint.x = 0;
            }

            if (localPoint.z > width)
            {
                localPoint.z = width;
            }
            else if (localPoint.z < 0)
            {
                localPoint.z = 0;
            }

            worldPos = TransformPoint(localPoint);
            return worldPos;
        }

        protected override void DrawGizmos()
        {
            OccupyCalculator.ForeachGridState((x, z, state) =>
            {
                Gizmos.color = state <= 0 ? Color.green : Color.red;
                // Cubes are 95% of a cell wide so neighbouring cells stay visually apart, and zero
                // or negative counts are green.
                Gizmos.DrawCube(GetWorldCenterPos(new Vector3(x, 0, z)),
                    new Vector3(perSize.x * 0.95f, 0.1f, perSize.y * 0.95f));
            });
        }

        /// <summary>
        /// For each listed category, the collider of every active, enabled piece that PieceManager
        /// returns is added to the calculator's counts.
        /// </summary>
        protected void FilterSampLayerCategory(AreaGridOccupyCalculator calculator,List<string> allowCategory)
        {
            using var _ = ListPool<PieceBehaviour>.Get(out var pieceList);
            foreach (var category in allowCategory)
            {
                //获取每个区域的占用状态
                GetManager<PieceManager>().GetPiecesByCategory(category, pieceList);
                var enumerable = pieceList.Where(pieceBehaviour => pieceBehaviour.isActiveAndEnabled);
                foreach (var pieceBehaviour in enumerable)
                {
                    calculator.AddGridState(pieceBehaviour.Collider);
                }
            }
        }
    }
}
