/*
 * Picks a piece of furniture for a visiting unit and tracks how many units are visiting each
 * piece. GetVisitFurniture collects the config IDs of eligible pieces, draws one config weighted
 * by its LikeNum, then picks a random piece of that config that is neither excluded nor full.
 * RegisterVisitFurniture and UnregisterVisitFurniture maintain the per-piece visitor lists, which
 * GetVisitFurniture reads to enforce MaxVisitors.
 */
using System.Collections.Generic;
using System.Linq;
using EasyBuildSystem.Features;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Random;
using GARBEZO;

namespace Render.Scene
{
    public class VisitFurnitureSystem : SceneSystem
    {
        /// <summary>
        /// Maps a furniture piece ID to the IDs of the units visiting it. Entries are created on
        /// first registration and never removed, only emptied.
        /// </summary>
        private readonly Dictionary<long, List<long>> VisitingFurnitureUnitIDs = new();

        public PieceBehaviour GetVisitFurniture(HashSet<int> excludeFurnitureCfgIDs, HashSet<long> excludeFurnitureIDs)
        {
            using var hashSetPool = HashSetPool<int>.Get(out var enableFurnitureCfgIDs);

            var pieceManager = BuildManager.I.GetManager<PieceManager>();

            // A config ID qualifies if at least one of its pieces is not excluded, has a config
            // whose Type is listed in VisitFurnitureType, and has fewer registered visitors than
            // MaxVisitors.
            foreach (var piece in pieceManager.Pieces)
            {
                if (excludeFurnitureIDs?.Contains(piece.ID) == true)
                {
                    continue;
                }

                var furnitureCfg = CFurnitureDecorate.I(piece.pieceBindData.cfgId);
                if (furnitureCfg == null || !CConstCfg.Instance.VisitFurnitureType.Contains(furnitureCfg.Type))
                {
                    continue;
                }

                if (VisitingFurnitureUnitIDs.TryGetValue(piece.ID, out var unitIDs) && unitIDs.Count >= furnitureCfg.MaxVisitors)
                {
                    continue;
                }

                enableFurnitureCfgIDs.Add(piece.pieceBindData.cfgId);
            }

            if (excludeFurnitureCfgIDs != null)
            {
                enableFurnitureCfgIDs.ExceptWith(excludeFurnitureCfgIDs);
            }

            // Returning null here is the only no-furniture result, so callers must check for it.
            if (enableFurnitureCfgIDs.Count == 0)
            {
                return null;
            }

            using var indices = ListPool<int>.Get(out var enableFurnitureCfgIDsList);
            enableFurnitureCfgIDsList.AddRange(enableFurnitureCfgIDs);
            // This fallback is the first ID in the set's enumeration order. If every roll below
            // fails, the loop empties the list and this ID is used. For example, with candidates A
            // and B: A is drawn and fails its roll, so it is removed. B is then drawn, and if it
            // also fails, the list is empty and the fallback stays.
            var furnitureCfgID = enableFurnitureCfgIDsList[0];
            // 检查是否有喜欢的物品
            while (enableFurnitureCfgIDsList.Count > 0)
            {
                var index = RandomUtils.Range(0, enableFurnitureCfgIDsList.Count);
                var cfgID = enableFurnitureCfgIDsList[index];
                var furnitureCfg = CFurnitureDecorate.I(cfgID);
                // A drawn candidate is accepted when a RandomUtils.Range(0, 101) roll falls below
                // its LikeNum. Otherwise it is removed, so each candidate is tried at most once.
                if (furnitureCfg != null && RandomUtils.Range(0, 101) < furnitureCfg.LikeNum)
                {
                    furnitureCfgID = cfgID;
                    break;
                }
                
                enableFurnitureCfgIDsList.RemoveAt(index);
            }

            using var furnitures = ListPool<PieceBehaviour>.Get(out var furnitureList);
            // This re-queries every piece of the chosen config, then drops pieces that are full
            // or in excludeFurnitureIDs.
            pieceManager.GetBehaviorsByCfgID(furnitureCfgID, furnitureList);
            var chosenCfg = CFurnitureDecorate.I(furnitureCfgID);
            furnitureList.RemoveAll(p => excludeFurnitureIDs?.Contains(p.ID) == true ||
                (VisitingFurnitureUnitIDs.TryGetValue(p.ID, out var visitorIDs) && visitorIDs.Count >= chosenCfg.MaxVisitors));
            // The chosen config came from a piece that passed the same exclusion and capacity
            // checks, so that piece should still be in the list when one is picked at random here.
            var index2 = RandomUtils.Range(0, furnitureList.Count);
            return furnitureList[index2];
        }

        /// <summary>
        /// A duplicate registration is logged as an error and not added again, so one unit counts
        /// once toward MaxVisitors.
        /// </summary>
        public void RegisterVisitFurniture(long furniturePieceID, long unitID)
        {
            if (!VisitingFurnitureUnitIDs.TryGetValue(furniturePieceID, out var unitIDs))
            {
                unitIDs = new List<long>();
                VisitingFurnitureUnitIDs.Add(furniturePieceID, unitIDs);
            }

            if (unitIDs.Contains(unitID))
            {
                D.I?.ErrorFormat("unit {0} already visit furniture {1}", unitID, furniturePieceID);
            }
            else
            {
                unitIDs.Add(unitID);
            }
        }

        /// <summary>
        /// Unknown piece IDs and unit IDs that are not registered are ignored. The emptied list
        /// stays in the dictionary.
        /// </summary>
        public void UnregisterVisitFurniture(long furniturePieceID, long unitID)
        {
            if (!VisitingFurnitureUnitIDs.TryGetValue(furniturePieceID, out var unitIDs))
            {
                return;
            }

            unitIDs.Remove(unitID);
        }
    }
}
