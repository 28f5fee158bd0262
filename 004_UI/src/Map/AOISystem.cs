/*
 * Builds an area-of-interest manager sized to the scene's map and keeps a lookup from view IDs to
 * unit IDs. InitFromData must succeed on the base before the manager exists, and Destroy tears it
 * down and clears the lookup, so proxies can only be added between those two calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GameCommon;
using GameCommon.Const;
using MapCommon.AOI;
using UnityEngine;

namespace Map
{
    [Name("AOISystem")]
    [Order((int)SystemOrder.AOISystem)]
    public sealed class AOISystem : SceneSystem, IAOISystem
    {
        private AOIManager mAoiManager;
        /// <summary>
        /// Maps a view ID to the unit it stands for; filled by AddViewID and emptied on Destroy.
        /// </summary>
        Dictionary<long, long> mViewId2UnitId = new Dictionary<long, long>();

        protected override async Task<bool> InitFromData()
        {
            if (!await base.InitFromData())
                return false;
            // The map size is used for both width and height, so the managed area is square and
            // anchored at the origin.
            int radio = Scene.MapSize;

            mAoiManager = new AOIManager(radio, radio, new Vector3(0, 0, 0));
            return true;
        }

        public AOIProxy AddAOIProxy(long id)
        {
            return mAoiManager.AddProxy(id);
        }

        public void AddViewID(long viewID, long unitID)
        {
            // A view ID equal to its unit ID is not stored, so looking it up later yields 0.
            if (viewID == unitID)
                return;
            mViewId2UnitId[viewID] = unitID;
        } 

        public void RemoveViewID(long viewID)
        {
            mViewId2UnitId.Remove(viewID);
        }

        public long GetUnitIDByViewID(long viewID)
        {
            // Unknown view IDs give 0.
            return mViewId2UnitId.GetValueOrDefault(viewID, 0);
        }


        public void UpdateAOIMove(long id, Vector3 pos)
        {
        }

        public override Task Destroy(bool removeFromDB)
        {
            // The null-conditional lets Destroy run even when initialisation failed before the
            // manager was created.
            mAoiManager?.Destroy();
            mAoiManager = null;
            
            mViewId2UnitId.Clear();
            
            return base.Destroy(removeFromDB);
        }
    }
}
