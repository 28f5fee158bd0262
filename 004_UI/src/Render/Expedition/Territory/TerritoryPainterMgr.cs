/*
 * Holds one TerritoryPainter per union id as an LOD element, and all of them share one
 * TerritoryContext. Activate subscribes to union-created and tile-changed events, then syncs the
 * painters with the expedition system's union list. Deactivate unsubscribes and hides, UpdateLOD
 * passes the current level on, and OnExit destroys the context and every painter.
 */
using GameCommon.Pool;
using GameEvent;
using Map;
using Render.LOD;
using System;
using System.Collections.Generic;
using UnityEngine;
using ExpdTileInfo = alteria.ExpdTileInfo;
using Extend;
using alteria;
namespace Render.Expedition.Territory
{
    public class TerritoryPainterMgr : ILODElement
    {
        readonly TerritoryContext TerritoryContext;
        /// <summary>
        /// Painters keyed by union id. Entries are added on demand and removed only when ShowAll
        /// finds that a union is gone.
        /// </summary>
        readonly Dictionary<long, TerritoryPainter> TerritoryPainters
            = new(10);
        public TerritoryPainterMgr(MapSceneHandle sceneHandle)
        {
            TerritoryContext = new TerritoryContext(sceneHandle);
        }

        /// <summary>
        /// Supplies the current LOD level, which every show path reads, so it has to be set before
        /// Activate.
        /// </summary>
        public IContext Context { get; set; }

        void ILODElement.Activate()
        {
            EventMgr.I.RegisterEvent<long, int>(TEventType.ExpdUnionBaseCreated, OnExpdUnionBaseCreated, this);
            EventMgr.I.RegisterEvent<IReadOnlyList<ExpdTileInfo>>(TEventType.OnExpdTileInfoChanged, OnExpdTileInfoChanged, this);
            ShowAll();
        }

        void ILODElement.Deactivate()
        {
            EventMgr.I.UnregisterEvent(this);
            foreach (var (unionID, territoryPainter) in TerritoryPainters)
                territoryPainter.Hide();
        }

        void ILODElement.UpdateLOD()
        {
            int lod = Context.LOD;
            foreach (var (unionID, territoryPainter) in TerritoryPainters)
                territoryPainter.UpdateLOD(lod);
        }

        void ILODElement.OnExit()
        {
            TerritoryContext.Destroy();
            foreach (var (unionID, territoryPainter) in TerritoryPainters)
                territoryPainter.Destroy();
        }
        void OnExpdUnionBaseCreated(long unionID, int createIdx)
        {
            GetOrAddTerritoryPainter(unionID).Show(Context.LOD);
        }
        /// <summary>
        /// The changed tiles are not inspected. Each painter's Show checks its own union record and
        /// rebuilds only when that record changed.
        /// </summary>
        void OnExpdTileInfoChanged(IReadOnlyList<ExpdTileInfo> tileInfos)
        {
            foreach (var (unionID, territoryPainter) in TerritoryPainters)
                territoryPainter.Show(Context.LOD);
        }
        /// <summary>
        /// Unions missing from the expedition system are destroyed and dropped; then every current
        /// union is shown, and a painter is created for it if needed.
        /// </summary>
        void ShowAll()
        {
            using var _ = HashSetPool<long>.Get(out var curUnions);
            var sys = TerritoryContext.SceneHandle.GetSystem<ExpdSystem>();
            curUnions.UnionWith(sys.UnionIDs);
            if (TerritoryPainters.Count > 0)
            {
                // 销毁并移除
                using (ListPool<long>.Get(out var toRemove))
                {
                    // Removals are collected first and applied after the loop, because the
                    // dictionary cannot change while it is being enumerated.
                    foreach (var (unionID, territoryPainter) in TerritoryPainters)
                    {
                        if (!curUnions.Contains(unionID))
                        {
                            territoryPainter.Destroy();
                            toRemove.Add(unionID);
                        }
                    }
                    foreach (var unionID in toRemove)
                        TerritoryPainters.Remove(unionID);
                }
            }
            // 创建
            foreach (var unionID in curUnions)
                GetOrAddTerritoryPainter(unionID).Show(Context.LOD);
        }
        /// <summary>
        /// Returns the cached painter for the union, or creates and stores a new one that shares
        /// the manager's context.
        /// </summary>
        TerritoryPainter GetOrAddTerritoryPainter(long unionID)
        {
            if (TerritoryPainters.TryGetValue(unionID, out var res))
                return res;
            res = new TerritoryPainter(TerritoryContext, unionID);
            TerritoryPainters.Add(unionID, res);
            return res;
        }
    }
}
