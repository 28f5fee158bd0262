/*
 * Works out which floor skin patches become redundant when a new patch is laid over those already
 * applied, and issues a put-to-room request for furniture that is not shown. The calculation
 * resets the shared grid sTempFloorGrid to the default skin. It then paints the kept patches in
 * list order and the new patch on top, so later paints win. Only after that does it read the grid
 * back to see which patches still show.
 */
namespace GameCommon.Const
{
    using UnityEngine;
    using System.Linq;
    using Logic;
    using alteria;
    using System.Collections.Generic;
    using System;
    using GameCommon.Cfg;

    public class FurnitureUtils
    {
        // 地板皮肤grid设计规则为12 * 12 填充时index从0开始 12和12
        public const int FLOOR_GRID_WIDTH = 12;
        public const int FLOOR_GRID_HEIGHT = 12;
        /// <summary>
        /// Skin id that every cell is reset to before each calculation.
        /// </summary>
        public const int FLOOR_GRID_DEFAULT_SKIN_CFG_ID = 2001001;

        /// <summary>
        /// Scratch grid shared by every call and indexed [x, y]. Each calculation overwrites all of
        /// it, so it means something only during a call.
        /// </summary>
        public static int[,] sTempFloorGrid = new int[FLOOR_GRID_WIDTH, FLOOR_GRID_HEIGHT];

        /// <summary>
        /// 计算需要移除掉的数据ID
        /// 由于 preview 和 preAdd 阶段都会叠加 floor 皮肤数据，但新添加数据可能包含已经被叠加过的数据，所以当前阶段的操作需要把这些相同的都干掉，而最终的表现又要是最新的
        /// </summary>
        public static List<int> CalculateNeedRemoveSkinDataIDs(List<FloorSkinData> operateData, FloorSkinData newData)
        {
            // A null or empty list returns null, not an empty list.
            if (operateData == null || operateData.Count <= 0)
            {
                return null;
            }

            CopySkinDataToTempFloorGrid(0, 0, FLOOR_GRID_WIDTH, FLOOR_GRID_HEIGHT, FLOOR_GRID_DEFAULT_SKIN_CFG_ID, sTempFloorGrid);
            List<int> ret = new();
            foreach (var data in operateData)
            {
                // A patch lying wholly inside the new one, with the same skin id, is listed at
                // once and not painted. For example, an old 2×2 patch at (1,1) under a new 3×3
                // patch at (0,0) gives 1+2 ≤ 0+3 on both axes. The new patch repaints those cells
                // with that id, so the later check finds the patch and doesn't list it again.
                if (newData.x <= data.x && newData.y <= data.y && 
                    (newData.x + newData.width) >= (data.x + data.width) && 
                    (newData.y + newData.height) >= (data.y + data.height) &&
                    newData.cfgID == data.cfgID)
                {
                    ret.Add(data.ID);
                }
                else
                {
                    CopySkinDataToTempFloorGrid(data, sTempFloorGrid);
                }
            }

            CopySkinDataToTempFloorGrid(newData, sTempFloorGrid);
            // AddRange runs this deferred query at once, while the grid still holds this call's
            // paint. A patch whose every cell now shows another skin is listed, e.g. an old 2×2
            // patch of skin 5 fully covered by the new patch or by a later one.
            var beRemove = operateData.Where(data => { return !CheckSkinDataIsExist(data, sTempFloorGrid); })
                        .Select(data => { return data.ID; });

            ret.AddRange(beRemove);
            return ret;
        }

        private static void CopySkinDataToTempFloorGrid(FloorSkinData data, int[,] temp)
        {
            CopySkinDataToTempFloorGrid(data.x, data.y, data.width, data.height, data.cfgID, temp);
        }

        /// <summary>
        /// Paints cells x to x + w − 1 and y to y + h − 1, which must lie within 0–11 or the array
        /// index throws; a zero or negative size paints nothing.
        /// </summary>
        private static void CopySkinDataToTempFloorGrid(int x, int y, int w, int h, int cfgID, int[,] temp)
        {
            for (int X = 0; X < w; X++)
            {
                for (int Y = 0; Y < h; Y++)
                {
                    temp[x + X, y + Y] = cfgID;
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any cell still holds the patch's skin id; a patch of zero width
        /// or height always returns false.
        /// </summary>
        private static bool CheckSkinDataIsExist(FloorSkinData data, int[,] temp)
        {
            for (int X = 0; X < data.width; X++)
            {
                for (int Y = 0; Y < data.height; Y++)
                {
                    if (temp[data.x + X, data.y + Y] == data.cfgID)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Hidden furniture is put into the room at the default position and rotation the build
        /// manager gives for its cfgID. When no build manager exists, it goes to (-1, -1, -1) with
        /// zero rotation. Either way the request's error code is returned, and furniture already
        /// shown returns success with no request.
        /// </summary>
        public static ErrorCode CheckFurnitureAdd(Furniture furniture)
        {
            if (!furniture.show)
            {
                FurnitureMeta furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
                if (EasyBuildSystem.Features.BuildManager.I != null)
                {
                    EasyBuildSystem.Features.BuildManager.I.GetManager<EasyBuildSystem.Features.PieceManager>().GetDefaultPosAndRotation(furniture.cfgID, out var p, out var r);
                    return furnitureMeta.PutFurnitureToRoomReq(furniture.ID, p, r, furniture.skinID);
                }
                else
                {
                    return furnitureMeta.PutFurnitureToRoomReq(furniture.ID, new Vector3(-1, -1, -1), new Vector3(0, 0, 0), furniture.skinID);
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
    }
}
