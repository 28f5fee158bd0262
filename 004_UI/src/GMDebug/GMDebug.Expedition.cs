/*
 * Debug commands for the expedition mode: printing the player's expedition meta, toggling tile
 * labels and mist, and dumping neighbor IDs or the live state of a tile. The toggles write a
 * static flag on ExpdConst and also update the live controller when one exists. The setting is
 * therefore recorded even when no expedition view is loaded.
 */
using GameCommon;
using GameCommon.GM;
using Unity.Profiling;
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using UnityEngine;
using UI;
using Logic;
using Render;
using alteria;
using GameCommon.Troop;
using GameCommon.Numeric;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using GameCommon.Const;
using Map;
using Render.Expedition;
using Render.Expedition.Tile;
using Render.Expedition.Mist;
using UnityEngine.Pool;
using GARBEZO;
using Extend;

namespace GMDebug
{
    public partial class GMDebug
    {
        [GMHandler(GMMenuType.Expedition, "[KVK_远征]打印远征相关数据")]
        private void GMPrintExpdInfo()
        {
            var expdMeta = G.Player.GetMeta<ExpdMeta>();
            D.I?.InfoFormat($"ExpdMeta Info: serverID: {expdMeta.ExpdServerID}, sceneID: {expdMeta.ExpdSceneID}, seasonCfgID: {expdMeta.ExpdSeasonCfgID}");
        }

        [GMHandler(GMMenuType.Expedition, "[KVK_远征]地块信息显隐")]
        private void GMExpdTileBriefVisible(bool show)
        {
            ExpdConst.BriefActive = show;
            if (TileCoordCtrl.Instance != null)
            {
                TileCoordCtrl.Instance.SetTextVisible(show);
            }
        }
        
        [GMHandler(GMMenuType.Expedition, "[KVK_远征]迷雾显隐")]
        private void GMExpdMistVisible(bool show)
        {
            ExpdConst.MistActive = show;
            if (GridMistCtrl.Instance != null)
            {
                GridMistCtrl.Instance.SetVisible(show);
            }
        }
        
        /// <summary>
        /// Collects neighbor IDs from the expedition config into a pooled builder, space separated
        /// (for example '12 13 20 '). The builder goes back to the cache when the method exits.
        /// </summary>
        [GMHandler(GMMenuType.Expedition, "[KVK_远征]打印邻接地块ID")]
        private void GMPrintAdjacentTileIDs(int tileID)
        {
            var eCfg = G.Player.GetMeta<ExpdMeta>().GetExpdConfig();
            using var _ = StringBuilderCache.Acquire(out var zb, 256);
            foreach (var id in eCfg.IterNeighborTiles(tileID))
            {
                zb.Append(id).Append(' ');
            }
            D.I?.InfoFormat($"AdjacentTileIDs: {zb}");
        }
        
        [GMHandler(GMMenuType.Expedition, "[KVK_远征]打印地块信息")]
        private void GMPrintTileInfo(int tileID)
        {
            // Tile data exists only in the expedition scene, so outside it the command stops with
            // an error.
            if (G.ExpdScene == null)
            {
                D.I?.Error("请先进入远征场景");
                return;
            }
            var tileInfo = G.ExpdScene.GetSystem<ExpdTileSystem>().GetTileInfo(tileID);
            if (tileInfo == null)
            {
                D.I?.Error($"地块 {tileID} 不存在");
                return;
            }
            // A pooled dictionary gathers the tile fields and is serialized to indented JSON. The
            // using returns it to the pool at method exit, after logging.
            using var _ = UnityEngine.Pool.CollectionPool<Dictionary<string, object>, KeyValuePair<string ,object>>.Get(out var data);
            data.Add("tileID", tileID);
            data.Add("occupied", tileInfo.occupied);
            data.Add("unionID", tileInfo.unionID);
            data.Add("influence", tileInfo.influence);
            data.Add("distance", tileInfo.distance);
            data.Add("beAttacked", tileInfo.beAttacked);
            data.Add("underThreat", tileInfo.underThreat);
            data.Add("hasMonsterCrowd", tileInfo.hasMonsterCrowd);
            D.I?.InfoFormat("TileInfo: {0}", JsonConvert.SerializeObject(data, Formatting.Indented));
        }
    }
}
