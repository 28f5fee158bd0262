/*
 * Maintains one build area's grid of cell states and answers placement queries against it. Every
 * query first rebuilds the shared OccupyCalculator through ScanGridState. That scan resets all
 * cells to state 1 and clears the edit rectangles, clearing room-bound ones only once their room
 * is unlocked. It then optionally runs the same-layer category filter, sets the walls of rooms
 * still being built, and can set the door rectangle. Queries then test one rectangle
 * (CheckIsInRange) or search outward ring by ring for the first free spot, returned through
 * GetGridPos so its y carries mAreaID. Because the calculator is shared, each scan overwrites the
 * previous result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class BuildAreaBehaviour : BuildAreaBase
    {
        /// <summary>
        /// Written into the y component of every grid position this area returns, so a grid
        /// position also records which area it belongs to.
        /// </summary>
        public int mAreaID;

        /// <summary>
        /// When false, ScanGridState runs FilterSampLayerCategory with allowCategory during scans
        /// that check cover furniture.
        /// </summary>
        [SerializeField] private bool allowCover;
        [HideInInspector] [SerializeField] public List<string> allowCategory;


        /// <summary>
        /// A null or empty allowCategory accepts any category; otherwise the match is an exact
        /// string Contains.
        /// </summary>
        public bool IsAllowCategory(string category)
        {
            if (allowCategory == null || allowCategory.Count == 0)
            {
                return true;
            }

            return allowCategory.Contains(category);
        }
        /// <summary>
        /// Grid rectangles that make up the usable floor; the first one containing a grid position
        /// supplies its height offset in GetWorldPos.
        /// </summary>
        public List<BuildAreaRectData> editAreaRectDatas = new List<BuildAreaRectData>();
        [SerializeField] public bool needShowLine = true;
        /// <summary>
        /// Set in the grid by ScanGridState only when filterDoor is requested and both size
        /// components are positive.
        /// </summary>
        public BuildAreaRectData mDoorArea = new BuildAreaRectData();

        public void ResetLine()
        {
            GetManager<AreaManager>().DrawLine(this);
        }

        /// <summary>
        /// A rectangle with bindRoomID above zero is cleared only once RoomManager reports that
        /// room unlocked; one with zero or negative bindRoomID is cleared unconditionally.
        /// </summary>
        private void AddVisibleGrid(AreaGridOccupyCalculator calculator)
        {
            foreach (var item in editAreaRectDatas)
            {
                if (item.bindRoomID > 0)
                {
                    if (GetManager<RoomManager>().RoomIsUnlock(item.bindRoomID))
                    {
                        //全解锁了，添加可见范围
                        calculator.RemoveGridState(item.StartPos, item.Size);
                    }

                    continue;
                }

                calculator.RemoveGridState(item.StartPos, item.Size);
            }
        }
        /// <summary>
        /// Registers with AreaManager; OnDestroy uses a null-conditional because GetManager returns
        /// null once BuildManager.Internal is gone, while Awake assumes it exists.
        /// </summary>
        public void Awake()
        {
            GetManager<AreaManager>().AddArea(this);
        }

        public void OnDestroy()
        {
            GetManager<AreaManager>()?.RemoveArea(this);
        }
        /// <summary>
        /// The reset comes first so earlier scans leave nothing behind, and edit rectangles are
        /// cleared before walls and the door are set, so an overlapping rectangle cannot undo those
        /// later additions.
        /// </summary>
        private void ScanGridState(AreaGridOccupyCalculator calculator, bool needCheckCoverFurniture = true,
            bool filterDoor = false)
        {
            calculator.ResetGirdOccupy(1);
            AddVisibleGrid(calculator);
            if (needCheckCoverFurniture && !allowCover)
            {
                FilterSampLayerCategory(calculator, allowCategory);
            }

            AddUnLockRoomState(calculator);
            if (filterDoor)
            {
                var rectData = mDoorArea;
                if (rectData != null && rectData.Size.x > 0 && rectData.Size.y > 0)
                {
                    calculator.AddGridState(mDoorArea.StartPos, mDoorArea.Size);
                }
            }
        }
        /// <summary>
        /// Unlike ScanGridState this resets to -1, sets every edit rectangle regardless of room
        /// lock, always applies the category filter, and skips room walls and the door; the
        /// returned object is the shared OccupyCalculator, so the next scan overwrites it.
        /// </summary>
        public AreaGridOccupyCalculator ScanGridStateWithNoRoom()
        {
            OccupyCalculator.ResetGirdOccupy(-1);
            foreach (var item in editAreaRectDatas)
            {
                OccupyCalculator.AddGridState(item.StartPos, item.Size);
            }

            FilterSampLayerCategory(OccupyCalculator, allowCategory);

            return OccupyCalculator;
        }

        /// <summary>
        /// For each room in the Building state, wall pieces that contain that room and have a
        /// collider get their bounds set in the grid, with start offset by the piece position and
        /// end.x and end.z passed as the extent; the pooled list is released at the end.
        /// </summary>
        private void AddUnLockRoomState(AreaGridOccupyCalculator calculator)
        {
            var containInRoomList = GARBEZO.Utility.ListPool<PieceBehaviour>.Get();
            foreach (var item in GetManager<RoomManager>().Rooms)
            {
                if (item.mRoomState == RoomState.Building)
                {
                    GetManager<PieceManager>().GetPiecesByCategory(FurnitureCategory.wall, containInRoomList);
                    foreach (var furniture in containInRoomList)
                    {
                        if (furniture.ContainsRoom(item.roomID) &&
                            furniture.Collider != null)
                        {
                            BoundCalculator.GetBounds(furniture.Collider, out Vector3 start, out Vector3 end);
                            calculator.AddGridState(start + furniture.transform.position,
                                end.x, end.z);
                        }
                    }
                }
            }

            GARBEZO.Utility.ListPool<PieceBehaviour>.Release(containInRoomList);
        }

        /// <summary>
        /// Category is checked before any grid work. The footprint is the collider's bounds size in
        /// x and z from piece.Min; containSelf is true for a created piece that is not OnlyView, so
        /// its own cells do not block it.
        /// </summary>
        public bool CheckAllowedPlacement(PieceBehaviour piece)
        {
                if (!IsAllowCategory(piece.category))
                {
                    return false;
                }
            
            var extend = piece.Collider.bounds.size;

            return CheckIsInRange(PieceBehaviourHelper.IsCreate(piece) && !piece.OnlyView,
                new AreaRectData(piece.Min, extend.x, extend.z));
        }

        //由于允许一定范围内可放置
        public bool CheckIsInRange(bool containSelf, AreaRectData rectData)
        {
            // Rebuilds the grid on every call so the answer reflects current rooms and walls; when
            // containSelf is set, the rectangle's own cells are cleared before CheckState so an
            // already placed piece can be re-tested in place.
            ScanGridState(OccupyCalculator);
            rectData.SetPerSize(GPerL, GPerW);
            //移除自身占用
            if (containSelf)
            {
                OccupyCalculator.RemoveGridState(rectData.Min, rectData.L, rectData.W);
            }

            return OccupyCalculator.CheckState(rectData.Min, rectData.L, rectData.W);
        }

        public override Vector3 GetGridPos(Vector3 worldPos)
        {
            var value = base.GetGridPos(worldPos);
            // A base result of (3, 0, 5) in an area with mAreaID 2 comes back as (3, 2, 5).
            value.y = mAreaID;
            return value;
        }

        /// <summary>
        /// Ranges are half-open and gridPos.z is compared with the rectangles' y components;
        /// StartPos (2, 4) with Size (3, 1) covers x 2 to 4 at z 4 only. The first match wins and
        /// null means none matched.
        /// </summary>
        BuildAreaRectData GetEditAreaByGirdPos(Vector3 gridPos)
        {
            var pos = gridPos.x;
            var pos2 = gridPos.z;
            foreach (var rect in editAreaRectDatas)
            {
                if (pos >= rect.StartPos.x && pos < rect.StartPos.x + rect.Size.x && pos2 >= rect.StartPos.y &&
                    pos2 < rect.StartPos.y + rect.Size.y)
                {
                    return rect;
                }
            }

            return null;
        }

        /// <summary>
        /// Positions outside every edit rectangle keep the base height.
        /// </summary>
        public override Vector3 GetWorldPos(Vector3 gridPos)
        {
            var value = base.GetWorldPos(gridPos);
            var areaData = GetEditAreaByGirdPos(gridPos);
            if (areaData != null)
            {
                value.y += areaData.heightOffset;
            }

            return value;
        }

        public bool GetNearestEmptyAreaMinGridPointByBox(BoxCollider box, float checkLength, float checkWidth,
            IReadOnlyList<CategoryName> category, List<BoxCollider> extraBox, Func<Vector3, bool> filterFunc,
            out Vector3 oPos, int[] branchIndex = null, int maxStep = -1)
        {
            // start and end come from the collider bounds; the search centre is derived from end,
            // and the candidate rectangle uses the given length and width rather than the collider
            // size.
            BoundCalculator.GetBounds(box, out var start, out var end);
            var rectData = new AreaRectData(start, checkLength, checkWidth);

            rectData.SetPerSize(GPerL, GPerW);

            //扩散逻辑，按照
            var branchPoint = GetGetNearestBranchPoint(box.transform.position + start);
            // A maxStep of zero or less falls back to the larger area dimension in cells.
            maxStep = maxStep > 0 ? maxStep : Mathf.Max(size.x, size.y);
            ScanGridState(OccupyCalculator);
            // extraBox colliders are added after the scan, so they count as taken for this search
            // only.
            OccupyCalculator.AddBoxColliders(extraBox);


            using var _ = GameCommon.Pool.ListPool<Vector3Int>.Get(out var coords);


            // Each step asks AreaRectangleRoundCalculator for the ring of points at that distance
            // around (cX, cZ), ordered by the box's back direction and the optional branchIndex;
            // the first candidate passing both CheckState and filterFunc is returned, so nearer
            // rings win.
            for (var step = 0; step < maxStep; step++)
            {
                coords.Clear();


                int cX = FormatGrid(end.x);
                int cZ = Mathf.RoundToInt(end.z / GPerW);
                //获取起始点的位置，
                AreaRectangleRoundCalculator.GetRoundPoint(step, cX, cZ, box.transform.rotation * Vector3.back, coords,
                    branchIndex);

                foreach (var point in coords)
                {
                    var coord = point;
                    //根据x轴偏离增加相应的y的偏移
                    if (point.x < 0 && point.z < cZ)
                    {
                        // Shifts the start so the rectangle's far x edge lands on the ring point;
                        // with point.x -2 and GL 3, coord.x becomes -4.
                        coord.x = point.x - rectData.GL + 1;
                    }

                    //根据y轴偏离增加相应的x的偏移
                    if (point.z < 0 && point.x < cX)
                    {
                        // Same shift along z using GW, so a ring point on the negative side
                        // becomes the rectangle's far z edge.
                        coord.z = point.z - rectData.GW + 1;
                    }


                    // Converts the ring cell to a world offset from the area's Min and moves it
                    // onto the nearest branch point.
                    var startOccupyPoint = GetWorldPos(coord) - Min + branchPoint;
                    if (OccupyCalculator.CheckState(startOccupyPoint, checkLength, checkWidth))
                    {
                        // A candidate rejected by filterFunc does not end the search; the loop
                        // moves on to the next point.
                        if (filterFunc == null || filterFunc(startOccupyPoint))
                        {
                            oPos = GetGridPos(startOccupyPoint);
                            if (BuildManager.EnableDebug)
                            {
                                GARBEZO.D.I?.Info(
                                    $"GetNearestEmptyAreaMinGridPointByBox retPoint{oPos} category{string.Join<CategoryName>(",", category)} length:{checkLength} width{checkWidth} colliderPos{box.transform.position}");
                            }

                            return true;
                        }

                        if (BuildManager.EnableDebug)
                        {
                            GARBEZO.D.I?.Info(
                                $"GetNearestEmptyAreaMinGridPointByBox startOccupyPoint{startOccupyPoint} category{string.Join<CategoryName>(",", category)} length:{checkLength} width{checkWidth} colliderPos{box.transform.position}");
                        }
                    }
                }
            }

            if (BuildManager.EnableDebug)
            {
                GARBEZO.D.I?.Info(
                    $"GetNearestEmptyAreaMinGridPointByBox 未获取到可用位置 category{string.Join<CategoryName>(",", category)} length:{checkLength} width{checkWidth} colliderPos{box.transform.position}");
            }

            // On failure oPos is zero, unlike the rectangle overload, which returns the branch
            // point.
            oPos = Vector3.zero;
            return false;
        }

        /// <summary>
        /// First searches with the door rectangle set, and only if that finds nothing searches
        /// again with the door cells left open.
        /// </summary>
        public bool GetNearestEmptyAreaMinGridPoint(AreaRectData rectData, out Vector3 oPos, bool checkSame)
        {
            if (GetNearestEmptyAreaMinGridPoint(rectData, out oPos, checkSame, true))
            {
                return true;
            }
            return GetNearestEmptyAreaMinGridPoint(rectData, out oPos, checkSame, false);
        }
        public bool GetNearestEmptyAreaMinGridPoint(AreaRectData rectData, out Vector3 oPos, bool checkSame,bool filterExtra)
        {
            //起始位置是分支线之下的位置
            var branchPoint = GetGetNearestBranchPoint(rectData.Min);
            rectData.SetPerSize(GPerL, GPerW);

            //扩散逻辑，按照
            int maxStep = Mathf.Max(size.x, size.y);
            // checkSame controls the same-layer category filter and filterExtra controls whether
            // the door rectangle is set.
            ScanGridState(OccupyCalculator, checkSame,filterExtra);

            for (var step = 0; step < maxStep; step++)
            {
                // Unlike the box search, candidates come from GetRectanglePoints with no direction
                // or edge shift, and the free test uses rectData.L and rectData.W.
                var coords = AreaRectangleRoundCalculator.GetRectanglePoints(step);

                foreach (var coord in coords)
                {
                    var startOccupyPoint = GetWorldPos(coord) - Min + branchPoint;
                    if (OccupyCalculator.CheckState(startOccupyPoint, rectData.L, rectData.W))
                    {
                        oPos = GetGridPos(startOccupyPoint);
                        return true;
                    }
                }
            }

            // On failure oPos is the branch point rather than a grid position.
            oPos = branchPoint;
            return false;
        }

        //围绕之外计算最后的坐标,3x3  2x2.。。。
        public bool FindMinGridPointRoundPoint(AreaRectData rectData,string category, out Vector3 oPos, BoxCollider collider = null)
        {
            // Returns false before scanning when rectData.Min lies outside the area; the
            // collider's own cells are cleared so the piece does not block itself.
            oPos = Vector3.zero;
            if (!InRange(rectData.Min)) return false;

            rectData.SetPerSize(GPerL, GPerW);


            ScanGridState(OccupyCalculator);

            OccupyCalculator.RemoveGridState(collider);
            
            var maxStep = Mathf.Max(rectData.GL, rectData.GW);
            // Walks square shells of offsets p and q up to x, moving the rectangle back from Min
            // by p cells in x and q in z; since p stays below GL and q below GW, every candidate
            // still covers the original Min. With GL 2 and GW 1 the offsets tried are (0,0), then
            // (0,0) again and (1,0).
            for (int x = 0; x < maxStep; x++)
            {
                for (int p = 0; p <= x; p++)
                {
                    for (int q = 0; q <= x; q++)
                    {
                        //从0处来获取位置
                        if (p < rectData.GL && q < rectData.GW)
                        {
                            var newVector = new Vector3(rectData.Min.x - p * perSize.x, rectData.Min.y,
                                rectData.Min.z - q * perSize.y);
                            //成功
                            if (OccupyCalculator.CheckState(newVector, rectData.GL, rectData.GW))
                            {
                                //将世界坐标转换为相对等数值的坐标
                                oPos = GetGridPos(newVector);
                                return true;
                            }
                        }
                    }
                }
            }


            return false;
        }
    }
}
