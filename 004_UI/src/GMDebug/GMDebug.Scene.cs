/*
 * World-map and shop debug commands: moving the view to a position or unit, printing the selected
 * unit, forcing one skin ID for all main cities, and reporting how much of the furniture grid is
 * occupied.
 */
using GameCommon.GM;
using GARBEZO;
using GameCommon;
using UI;
using GameCommon.Cfg;
using TMPro;
using GameCommon.Numeric;
using Logic;
using GameCommon.Troop;
using Extend;
using UnityEngine;
using Render;
using Map;
using Cinemachine;
using alteria;
using UnityEngine.UI;
using EasyBuildSystem.Features;
using UnityEngine.EventSystems;
using Renderer = UnityEngine.Renderer;

namespace GMDebug
{
    public partial class GMDebug
    {
        [GMHandler(GMMenuType.Scene, "[大地图_Unit]视野跳转到位置")]
        private void GMJumpToWorldPosition(int x, int y, int z)
        {
            UIHelper.GoToWorldByPosition(new Vector3(x, y, z));
        }

        [GMHandler(GMMenuType.Scene, "[大地图_Unit]跳转到UnitID")]
        private void GMJumpToUnit(long unitID)
        {
             UIHelper.GoToWorldByUnitID(unitID);
        }

        /// <summary>
        /// With no current scene or select system, the target reads as null and the no-selection
        /// message is logged.
        /// </summary>
        [GMHandler(GMMenuType.Scene, "[大地图_Unit]打印选中单元 唯一ID")]
        private void GMPrintUnitID()
        {
            var unitID = G.CurScene?.GetSystem<SelectSystem>()?.Target;
            if(unitID == null)
            {
                D.I?.Info("当前没有选中任何Unit");
                return;
            }
            D.I?.Info(unitID.ToString());
        }

        /// <summary>
        /// Stores the skin ID in a static field, so it is shared by every DisplayComp.
        /// </summary>
        [GMHandler(GMMenuType.Scene, "[大地图_Unit]设置所有主城皮肤ID")]
        private void GMSetAllCitiesSkin(int skinID)
        {
            DisplayComp.CitySkinID = skinID;
        }

        /// <summary>
        /// Counts cells across the full bounds of the occupancy grid. A value above 0 is occupied,
        /// 0 or above is usable, and negative cells are left out of both counts. For cells -1, 0, 2
        /// and 3 it prints 2/3 and about 66.67%. occ times 100 is computed as an integer before
        /// being divided by all as a float.
        /// </summary>
        [GMHandler(GMMenuType.Scene, "[店铺_资源占比]打印家具资源占比")]
        private void GMPrintFurniture()
        {
            var areaGrid = BuildManager.GetOccAreaGridOccupyCalculator();
            if (areaGrid == null)
            {
                D.I?.Info("当前没有选中任何Unit");
                return;
            }

            int all = 0;
            int occ = 0;

            var gridState = areaGrid.GridState;
            var uBoundI = gridState.GetUpperBound(0);
            var uBoundJ = gridState.GetUpperBound(1);
            for (int i = gridState.GetLowerBound(0); i <= uBoundI; ++i)
            {
                for (int j = gridState.GetLowerBound(1); j <= uBoundJ; ++j)
                {
                    var value = gridState[i, j];
                    if (value > 0)
                    {
                        ++occ;
                    }

                    if (value >= 0)
                    {
                        ++all;
                    }
                }
            }
            D.I?.Info($"占用/总可利用数：{occ}/{all} 百分比:{occ * 100 / (float)all}%");
        }
    }
}
