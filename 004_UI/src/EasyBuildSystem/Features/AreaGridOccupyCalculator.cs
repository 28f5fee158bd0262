/*
 * Tracks how many objects occupy each cell of a rectangular grid on the world XZ plane, starting
 * at mPosition with cells perL by perW. SetBase must run first, since it allocates the count array
 * that every other method reads. World boxes, given either as a minimum and a size or taken from a
 * BoxCollider's bounds, become a half-open cell range. AddGridState increments that range,
 * RemoveGridState decrements it, and CheckState tests it, rejecting the range if any cell is above
 * zero or outside the grid. AddCalculator sums another grid's counts into this one at a rounded
 * cell offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace EasyBuildSystem.Features
{
    public class AreaGridOccupyCalculator
    {
        /// <summary>
        /// Cell counts along L (the first array index, world x) and along W (the second index,
        /// world z).
        /// </summary>
        private Vector2Int mSize;
        public short[,] GridState => gridState;

        /// <summary>
        /// World position of the corner of cell (0,0). Positions are converted by subtracting it,
        /// using world x and z directly with no rotation.
        /// </summary>
        public Vector3 mPosition { get; private set; }

        private Vector2 mPerSize;
        /// <summary>
        /// Per-cell occupancy count. A cell counts as free while its value is zero or below, so
        /// removals past zero still leave it free.
        /// </summary>
        private short[,] gridState; // 存储网格状态

        public  int sizeL=> mSize.x;
        public  int sizeW=> mSize.y;
        public  float perL=> mPerSize.x;
        public  float perW=> mPerSize.y;

        /// <summary>
        /// Distance, in cell units, within which a box edge snaps to the nearest whole cell line.
        /// </summary>
        private float CorrectionFactor => 0.2f;

        public  void SetBase(Vector3 gridStartPos, Vector2Int size, Vector2 perSize)
        {
            mSize = size;
            mPerSize = perSize;
            mPosition = gridStartPos;
            gridState = new short[size.x, size.y];
        }

        public  void ResetGirdOccupy(short count = 0)
        {
            for (int i = 0; i < gridState.GetLength(0); i++)
            {
                for (int j = 0; j < gridState.GetLength(1); j++)
                {
                    gridState[i, j] = count;
                }
            }
        }

        /// <summary>
        /// Turns a fractional cell coordinate into a cell line. Values within CorrectionFactor of
        /// an integer snap to it; otherwise a start edge (isL true) floors and an end edge ceils,
        /// so partly covered cells are included. Example: 2.15 gives 2 either way, 2.5 gives 2 as a
        /// start and 3 as an end, and 3.9 as a start snaps up to 4, which drops cell 3.
        /// </summary>
        private int GetCorrectionLength(float gLength, bool isL)
        {
            int lowerNum = Mathf.FloorToInt(gLength);
            int higherNum = Mathf.CeilToInt(gLength);
            if (Mathf.Abs(lowerNum - gLength) < CorrectionFactor)
            {
                return lowerNum;
            }
            else if (Mathf.Abs(higherNum - gLength) < CorrectionFactor)
            {
                return higherNum;
            }

            return isL ? lowerNum : higherNum;
        }

        // 标记离散点的占用状态
        public void AddGridState(BoxCollider collide)
        {
            if(collide==null)
                return;
            // GetBounds returns the box minimum relative to the collider's transform position, so
            // adding that position gives the world minimum; only the x and z extents are used.
            BoundCalculator.GetBounds(collide, out var outMin, out var outSize);
            AddGridState(outMin + collide.transform.position, outSize.x, outSize.z);
        }

        public void AddGridState(Vector3 pos, float length, float width)
        {
            Vector3 endPos = pos + new Vector3(length, 0, width);
            AddGridOccupyCount(pos, endPos);
        }

        /// <summary>
        /// Cell-index overload: start is inclusive and start + size is exclusive, with no rounding.
        /// </summary>
        public void AddGridState(Vector2Int start, Vector2Int size)
        {
            AddGridOccupyCount(start.x, start.y, start.x + size.x, start.y + size.y);
        }

        public void RemoveGridState(BoxCollider collide)
        {
            if(collide==null)
                return;
            BoundCalculator.GetBounds(collide, out var outMin, out var outSize);
            RemoveGridState(outMin + collide.transform.position, outSize.x, outSize.z);
        }

        public void RemoveGridState(Vector3 pos, float length, float width)
        {
            Vector3 endPos = pos + new Vector3(length, 0, width);
            // Removal is the same pass with a count of -1, so adding and then removing the same
            // box cancels exactly.
            AddGridOccupyCount(pos, endPos,-1);
        }

        public void RemoveGridState(Vector2Int start, Vector2Int size)
        {
            AddGridOccupyCount(start.x, start.y, start.x + size.x, start.y + size.y,-1);
        }

        public  void AddGridOccupyCount(Vector3 min, Vector3 max,short count=1)
        {
            min -= mPosition;
            max -= mPosition;

            // Each edge is snapped on its own, so two edges that snap to the same line give an
            // empty range that marks nothing; for example, 2.1 to 2.15 cells marks nothing.
            int lStartPos = GetCorrectionLength(min.x / perL, true);
            int wStartPos = GetCorrectionLength(min.z / perW, true);
            int lEndPos = GetCorrectionLength(max.x / perL, false);
            int wEndPos = GetCorrectionLength(max.z / perW, false);
            AddGridOccupyCount(lStartPos, wStartPos, lEndPos, wEndPos, count);
        }

        private void AddGridOccupyCount(int lStartPos, int wStartPos, int lEndPos, int wEndPos,short count=1)
        {
            // Skips cells outside the grid without error, so a box hanging over the edge only
            // touches its inside part; an empty or reversed range changes nothing.
            for (int i = lStartPos; i < lEndPos; i++)
            {
                for (int j = wStartPos; j < wEndPos; j++)
                {
                    if (i >= 0 && i < sizeL && j >= 0 && j < sizeW)
                    {
                        gridState[i, j] += count;
                    }
                }
            }
        }

        // 判断空间是否可被占用
        public bool CheckState(Vector3 min, int stepL, float stepW)
        {
            // The span is given in cells: stepL and stepW multiply the cell sizes, and the
            // world-box check then applies its own snapping.
            return CheckState(min, min + new Vector3(stepL * perL, 0, stepW * perW));
        }

        public bool CheckState(Vector3 pos, float length, float width)
        {
            Vector3 endPos = pos + new Vector3(length, 0, width);
            return CheckState(pos, endPos);
        }

        public bool CheckState(Vector3 min, Vector3 max)
        {
            min -= mPosition;
            max -= mPosition;

            int lStartPos = GetCorrectionLength(min.x / perL, true);
            int wStartPos = GetCorrectionLength(min.z / perW, true);
            int lEndPos = GetCorrectionLength(max.x / perL, false);
            int wEndPos = GetCorrectionLength(max.z / perW, false);
            return CheckState(lStartPos, wStartPos, lEndPos, wEndPos);
        }

        private bool CheckState(int lStartPos, int wStartPos, int lEndPos, int wEndPos)
        {
            // Returns false at the first out-of-grid or occupied cell; an empty range passes as
            // free.
            for (int i = lStartPos; i < lEndPos; i++)
            {
                for (int j = wStartPos; j < wEndPos; j++)
                {
                    if (i < 0 || i >= sizeL || j < 0 || j >= sizeW)
                    {
                        // 超界视为遮挡
                        return false;
                    }

                    if (gridState[i, j] > 0)
                    {
                        return false; // 被占用
                    }
                }
            }

            return true;
        }

        // 合并另一个 AreaGridOccupyCalculator 的状态
        public void AddCalculator(AreaGridOccupyCalculator calculator)
        {
            // Cell sizes must match exactly (float equality) because counts are copied cell for
            // cell; on a mismatch nothing is merged.
            if (perL != calculator.perL || perW != calculator.perW)
            {
                Debug.LogError("AreaGridOccupyCalculator size not match");
                return;
            }

            var offset = calculator.mPosition - mPosition; //两者偏移
            var xOffset = Mathf.RoundToInt(offset.x / perL); //0 1 0.002--> 0
            var zOffset = Mathf.RoundToInt(offset.z / perW);
            for (int oi = 0, c = calculator.gridState.GetLength(0); oi < c; oi++)
            {
                for (int oj = 0, len = calculator.gridState.GetLength(1); oj < len; oj++)
                {
                    // Source cell (oi, oj) lands at the offset cell here. For example, a source
                    // origin two cells further along x puts its cell (0,0) on cell (2,0); cells
                    // that fall outside this grid are dropped.
                    var selfI = xOffset + oi;
                    var selfJ = zOffset + oj;
                    if (selfI >= 0 && selfI < sizeL && selfJ >= 0 && selfJ < sizeW)
                    {
                        gridState[selfI, selfJ] += calculator.gridState[oi, oj];
                    }
                }
            }
        }

        public void AddBoxColliders(List<BoxCollider> boxColliders)
        {
            if (boxColliders == null)
                return;
            foreach (var boxCollider in boxColliders)
            {
                // Each collider is marked once per call, so adding the same list twice doubles the
                // counts.
                AddGridState(boxCollider);
            }
        }

        /// <summary>
        /// Visits every cell with the W index varying fastest, passing both indexes and the raw
        /// count.
        /// </summary>
        public void ForeachGridState(Action<int, int, short> action)
        {
            for (int i = 0; i < gridState.GetLength(0); i++)
            {
                for (int j = 0; j < gridState.GetLength(1); j++)
                {
                    action.Invoke(i, j, gridState[i, j]);
                }
            }
        }
    }
}
