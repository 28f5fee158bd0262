/*
 * Tracks the build areas and decides, from the build mode and the selected piece's category, which
 * areas show their pieces' select tips and which one gets its outline drawn through
 * BuildAreaLineTools. Awake, mode changes and the enter, exit and change selection hooks all lead
 * into ResetGroupVisible, which toggles tips per category and then calls DrawLine or HideLine. The
 * lookup helpers pick an area by category and distance or by ID, then hand grid and world
 * conversions to that area.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using UnityEngine;
using UnityEngine.Serialization;

namespace EasyBuildSystem.Features
{
    public class AreaManager : BuildManagerBase, IMgrSelect
    {
        /// <summary>
        /// Unity does not serialize this list; it is filled and reused through GetBehavioursInChild
        /// whenever Areas is read.
        /// </summary>
        [NonSerialized]
        private List<BuildAreaBehaviour> mAreas;

        [SerializeReference]
        private BuildAreaLineTools mAreaTools;

        public List<BuildAreaBehaviour> Areas
        {
            get
            {
                return GetBehavioursInChild(ref mAreas);
            }
        }

        /// <summary>
        /// Looked up on first use among MgrRoot's children, inactive ones included, then cached; it
        /// stays null if no such child exists, which DrawLine and HideLine both check.
        /// </summary>
        public BuildAreaLineTools AreaTools
        {
            get
            {
                if(mAreaTools == null)
                    mAreaTools = MgrRoot.GetComponentInChildren<BuildAreaLineTools>(true);
                return mAreaTools;
            }
        }

        /// <summary>
        /// Runs the mode-change path once so tips and outline start in the state that matches the
        /// current mode and selection.
        /// </summary>
        protected override void Awake()
        {
            OnChangeModel(BuildMode.None, BuildMode.None);
        }

        public override void OnChangeModel(BuildMode last, BuildMode cur)
        {
            ResetGroupVisible();
        }

        /// <summary>
        /// The Contains check keeps each area in the list at most once.
        /// </summary>
        public void AddArea(BuildAreaBehaviour buildArea)
        {
            if(!Areas.Contains(buildArea))
                Areas.Add(buildArea);
        }

        public void RemoveArea(BuildAreaBehaviour buildArea)
        {
            if(Areas.Contains(buildArea))
                Areas.Remove(buildArea);
        }

        /// <summary>
        /// For each listed category, fills one pooled list with that category's pieces and turns
        /// their select tips on or off; pieces without a UnitSelect are skipped.
        /// </summary>
        private void ResetPieceEditAreaVisible(List<string> allCategory, bool show)
        {
            using(ListPool<PieceBehaviour>.Get(out var list))
            {
                foreach(string category in allCategory)
                {
                    GetManager<PieceManager>().GetPiecesByCategory(category, list);
                    foreach(var pieceBehaviour in list)
                    {
                        pieceBehaviour.UnitSelect?.CanSelectTips(show);
                    }
                }
            }
        }
        
        /// <summary>
        /// An area qualifies when the selected piece has a category it allows, or, with no piece or
        /// an empty category, when its ID is 0. Qualifying areas show their pieces' tips only in
        /// Edit or Placement mode, and all other areas hide theirs. The last qualifying area seen
        /// in those modes is the outline candidate. Example: Edit mode with nothing selected makes
        /// area 0 qualify, so its tips show and its outline is drawn if needShowLine is set; every
        /// other outcome ends in HideLine.
        /// </summary>
        public void ResetGroupVisible()
        {
            var allowEdit = CurrentMode == BuildMode.Edit || CurrentMode == BuildMode.Placement;
            var curSelectedPiece = GetManager<BuilderSelectManager>().SelectedPiece;
            var category = curSelectedPiece == null ? null : curSelectedPiece.category;
            bool allowCategory = !string.IsNullOrEmpty(category);
            BuildAreaBehaviour showLine = null;
            foreach(var build in Areas)
            {
                bool showByCategory = allowCategory && build.IsAllowCategory(category);
                bool showAreaZeroByNotBuilding = build.mAreaID == 0 && !allowCategory;
                if(showByCategory || showAreaZeroByNotBuilding)
                {
                    if(allowEdit)
                    {
                        showLine = build;
                    }
                    ResetPieceEditAreaVisible(build.allowCategory, allowEdit);
                    continue;
                }
                ResetPieceEditAreaVisible(build.allowCategory, false);
            }
            if(showLine != null && showLine.needShowLine)
            {
                DrawLine(showLine);
                return;
            }
            HideLine();
        }

        /// <summary>
        /// Clears the previous outline, then draws only rects with bindRoomID 0 or below, or whose
        /// bound room RoomManager reports unlocked. For rects bound to rooms 0, 4 and 9 with only
        /// room 4 unlocked, the first two are drawn.
        /// </summary>
        public void DrawLine(BuildAreaBehaviour areaBehaviour)
        {
            HideLine();
            var tool = AreaTools;
            if(tool != null)
            {
                var total = areaBehaviour.editAreaRectDatas;
                var list = new List<BuildAreaRectData>();

                RoomManager roomMgr = GetManager<RoomManager>();
                foreach(var areaRectData in total)
                {
                    if(areaRectData.bindRoomID <= 0 || roomMgr.RoomIsUnlock(areaRectData.bindRoomID))
                    {
                        list.Add(areaRectData);
                    }
                }

                tool.DrawRect(areaBehaviour.transform.position, list, areaBehaviour.perSize);
            }
        }

        public void HideLine()
        {
            var tool = AreaTools;
            if(tool != null)
            {
                tool.Reset();
            }
        }
        
        /// <summary>
        /// Among areas that allow the category, returns the first in list order whose range
        /// contains the position, or else the one whose Center is closest. Returns null when no
        /// area allows the category.
        /// </summary>
        public BuildAreaBehaviour GetNearestArea(Vector3 position, CategoryName category)
        {
            float minDistance = float.MaxValue;
            BuildAreaBehaviour result = null;
            foreach(var area in Areas)
            {
                if(!area.IsAllowCategory(category))
                    continue;
                if(area.InRange(position))
                    return area;
                float startDistance = Vector3.Distance(position, area.Center);
                if(startDistance < minDistance)
                {
                    result = area;
                    minDistance = startDistance;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Searches the area nearest rectData.Min; with no area or a failed search, defaultPos
        /// falls back to rectData.Min and the result is false.
        /// </summary>
        public bool GetNearestEmptyAreaMinGridPoint(AreaRectData rectData, string category, out Vector3 defaultPos, bool checkSamp = true)
        {
            BuildAreaBehaviour areaBehaviour = GetNearestArea(rectData.Min, category);
            if(areaBehaviour != null && areaBehaviour.GetNearestEmptyAreaMinGridPoint(rectData, out defaultPos, checkSamp))
                return true;
            defaultPos = rectData.Min;
            return false;
        }
        /// <summary>
        /// The furniture category picks the area nearest the collider and is the only category
        /// passed to the box search; position is zero when no point is found.
        /// </summary>
        public bool GetNearestRoomStandPoint(BoxCollider collider, float length, float width, out Vector3 position,
            List<BoxCollider> boxColliders = null, Func<Vector3, bool> filterFunc = null, int[] branchIndex = null, int maxStep = -1)
        {
            BuildAreaBehaviour areaBehaviour = GetNearestArea(collider.transform.position, FurnitureCategory.furniture);
            if(areaBehaviour != null)
            {
                using(ListPool<CategoryName>.Get(out var list))
                {
                    list.Add(FurnitureCategory.furniture);
                    if(areaBehaviour.GetNearestEmptyAreaMinGridPointByBox(collider, length, width, list, boxColliders, filterFunc, out position, branchIndex, maxStep))
                        return true;
                }
            }
            position = default;
            return false;
        }

        public BuildAreaBehaviour GetAreaByID(int id)
        {
            BuildAreaBehaviour result = null;
            foreach(var area in Areas)
            {
                if(area.mAreaID == id)
                {
                    result = area;
                    break;
                }
            }
            return result;
        }
        
        public Vector3 GetGridPosition(Vector3 position, string category)
        {
            BuildAreaBehaviour areaBehaviour = GetNearestArea(position, category);
            if(areaBehaviour != null)
                return areaBehaviour.GetGridPos(position);
            return default;
        }

        /// <summary>
        /// The y component of a grid position carries the area ID, truncated to int, so grid (3, 2,
        /// 5) is resolved by area 2. Returns Vector3.zero when no area has that ID, and
        /// GetWorldCenterPos follows the same rule.
        /// </summary>
        public Vector3 GetWorldPos(Vector3 gridPos)
        {
            BuildAreaBehaviour areaBehaviour = GetAreaByID((int)gridPos.y);
            if(areaBehaviour != null)
                return areaBehaviour.GetWorldPos(gridPos);
            return default;
        }

        public Vector3 GetWorldCenterPos(Vector3 gridPos)
        {
            BuildAreaBehaviour areaBehaviour = GetAreaByID((int)gridPos.y);
            if(areaBehaviour != null)
                return areaBehaviour.GetWorldCenterPos(gridPos);
            return default;
        }

        public bool CanSelect(PieceBehaviour cur)
        {
            return true;
        }

        public void OnEnterSelect(PieceBehaviour cur)
        {
            ResetGroupVisible();
        }

        public void OnExitSelect(PieceBehaviour last)
        {
            ResetGroupVisible();
        }

        public void OnChangeSelect(PieceBehaviour last, PieceBehaviour cur)
        {
            ResetGroupVisible();
        }
    }
}
