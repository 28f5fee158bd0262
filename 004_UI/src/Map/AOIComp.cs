/*
 * Registers the owning unit with AOISystem as a proxy when it enters the scene, setting its tag,
 * LOD, sea area and position, and passes the proxy's enter and leave notices on to UnionShipComp
 * for union ships. Always-watch IDs and per-tag radii are also kept in local collections, because
 * ExitScene drops the proxy; they are replayed onto the fresh proxy on the next entry. Position
 * changes either go straight to the proxy or, for unit types in NeedUpdateAOITimerUnitTypes, are
 * flagged and sent by a one-second repeating timer. OnPostEnterScene must run before positions
 * reach the proxy, and ExitScene leaves the AOI and clears both proxy and timer.
 */
using alteria;
using GameCommon;
using GameCommon.Const;
using static GameCommon.Const.CUnitType;
using System;
using System.Collections.Generic;
using MapCommon.AOI;
using GARBEZO.Google.Protobuf;

namespace Map
{
    [Order(498)]
    [Name("AOIComp")]
    public sealed class AOIComp : UnitComp, IAOIComp
    {
        /// <summary>
        /// Non-null only between OnPostEnterScene and ExitScene; every proxy call elsewhere checks
        /// it first.
        /// </summary>
        private AOIProxy mAoiProxy;
        private HashSet<long> mExceptSelfHash;
        
        private HashSet<long> mSeenPlayerIDs;

        public override void InitFromData(UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
        }

        /// <summary>
        /// AOI tag per unit type, read once when the proxy is built; types missing here get the
        /// fallback tag given in OnPostEnterScene.
        /// </summary>
        private static Dictionary<int, ulong> sAoiTags = new Dictionary<int, ulong>()
        {
            { 2, 4ul },
            { CUnitType.UNION_SHIP, 16ul },
            { 11, 8ul },
            { CUnitType.TROOP, 32ul },
            { 21, 64ul },
        };

        /// <summary>
        /// LOD per unit type; types not listed get LOD 1.
        /// </summary>
        private static Dictionary<int, int> sAoiLods = new Dictionary<int, int>()
        {
            { 21, 2 },
        };
        
        /// <summary>
        /// Radius per tag. It is filled even while no proxy exists, so radii set outside the scene
        /// are applied to the next proxy.
        /// </summary>
        private Dictionary<ulong, float> mTagRadius;
        /// <summary>
        /// Handle of the throttling timer; 0 means there is none, and UpdateAOIMove then pushes
        /// positions at once.
        /// </summary>
        private long mUpdateAOITimer = 0;
        private bool mPosChanged = false;
        /// <summary>
        /// Timer callback that sends a position only if UpdateAOIMove flagged a move since the last
        /// tick, so many moves within one second become one update with the latest Master.Position.
        /// </summary>
        private void UpdateAOI(float deltaTime)
        {
            if (!mPosChanged)
                return;
            
            mPosChanged = false;
            mAoiProxy?.UpdatePosition(Master.Position, 0);
        }

        /// <summary>
        /// A new proxy is created on each entry, since ExitScene drops it; always-watch IDs and radii
        /// recorded so far are replayed into it.
        /// </summary>
        public void OnPostEnterScene()
        {
            // After ExitScene the proxy is null and a new one is built; a second call without an
            // exit keeps the existing proxy and only repeats Enter.
            if (mAoiProxy == null)
            {
                mAoiProxy = GetSystem<AOISystem>().AddAOIProxy(Master.ID);
                mAoiProxy.AOITag = sAoiTags.GetValueOrDefault(Master.UnitType, 1073741824ul);
                mAoiProxy.Lod = sAoiLods.GetValueOrDefault(Master.UnitType, 1);
                
                mAoiProxy.SeaArea = SeaAreaConst.GetMergedSeaAreaFlag(Master.OriginSeaArea);
                mAoiProxy.OnUnitsEnterAOIEvent = OnUnitsEnterAOI;
                mAoiProxy.OnUnitsLeaveAOIEvent = OnUnitsLeaveAOI;
                if (mAlwaysWatch?.Count > 0)
                {
                    foreach (var viewId in mAlwaysWatch)
                    {
                        mAoiProxy.AddAlwaysWatch(viewId);
                    }
                }

                if (mTagRadius?.Count > 0)
                {
                    foreach (var kv in mTagRadius)
                    {
                        mAoiProxy.SetAOIRadius(kv.Value, kv.Key);
                    }
                }
            }
            mExceptSelfHash = new HashSet<long> { Master.ID };
            // Entering happens after the watches and radii are replayed, so the proxy is fully
            // configured when it joins the AOI.
            mAoiProxy.Enter(Master.Position);
            
            if (CUnitType.NeedUpdateAOITimerUnitTypes.Contains(Master.UnitType))
            {
                // Repeats forever: no initial delay, 1000 ms interval.
                mUpdateAOITimer = GetComponent<TimerComp>().AddRepeatForeverTimer(0L, 1000L,
                    UpdateAOI);
            }
        }

        /// <summary>
        /// Both branches record the radius, and a repeated tag overwrites the old value. For
        /// example, SetAOIRadius(50, 4) before entry stores {4: 50}, replayed as SetAOIRadius(50,
        /// 4) on the new proxy.
        /// </summary>
        public void SetAOIRadius(float radius, ulong tag)
        {
            if (mAoiProxy != null)
            {
                mAoiProxy.SetAOIRadius(radius, tag);
                (mTagRadius ??= new Dictionary<ulong, float>())[tag] = radius;
                return;
            }

            mTagRadius ??= new Dictionary<ulong, float>();
            mTagRadius[tag] = radius;
        }

        /// <summary>
        /// Ignored outside the scene and not stored; a later proxy takes its sea area from
        /// Master.OriginSeaArea.
        /// </summary>
        public void OnSeaAreaChanged(SeaAreaFlag seaArea)
        {
            if (mAoiProxy != null)
                mAoiProxy.SeaArea = SeaAreaConst.GetMergedSeaAreaFlag(seaArea);
        }

        /// <summary>
        /// Only union ships react to AOI changes; other unit types drop the notice.
        /// </summary>
        private void OnUnitsEnterAOI(HashSet<long> unitIDs)
        {
            if (Master.UnitType == CUnitType.UNION_SHIP)
            {
                Master.GetComponent<UnionShipComp>()?.OnUnitsEnterAOI(unitIDs);
            }
        }

        private void OnUnitsLeaveAOI(HashSet<long> unitIDs)
        {
            if (Master.UnitType == CUnitType.UNION_SHIP)
            {
                Master.GetComponent<UnionShipComp>()?.OnUnitsLeaveAOI(unitIDs);
            }
        }

        public override void ExitScene()
        {
            base.ExitScene();

            // The proxy leaves before its reference is cleared; mAlwaysWatch and mTagRadius stay
            // for the next entry.
            mAoiProxy?.Leave();
            mAoiProxy = null;
            
            // Deleting the timer stops further UpdateAOI ticks, and resetting to 0 makes
            // UpdateAOIMove send directly again.
            if (mUpdateAOITimer != 0L)
            {
                GetComponent<TimerComp>().DelTimer(mUpdateAOITimer);
                mUpdateAOITimer = 0L;
            }
        }

        private HashSet<long> mAlwaysWatch;
        /// <summary>
        /// IDs are kept in a set, so duplicates collapse and are replayed on each entry.
        /// </summary>
        public void AddAlwaysWatch(long viewId)
        {
            if (mAoiProxy == null)
            {
                mAlwaysWatch ??= new HashSet<long>();
                mAlwaysWatch.Add(viewId);
                return;
            }
            mAoiProxy.AddAlwaysWatch(viewId);
            (mAlwaysWatch ??= new HashSet<long>()).Add(viewId);
        }

        /// <summary>
        /// Outside the scene, only the stored set is edited, so the removed ID is not replayed on
        /// the next entry.
        /// </summary>
        public void RemoveAlwaysWatch(long viewId)
        {
            if (mAoiProxy == null)
            {
                mAlwaysWatch?.Remove(viewId);
                return;
            }
            mAoiProxy.RemoveAlwaysWatch(viewId);
            mAlwaysWatch?.Remove(viewId);
        }

        /// <summary>
        /// With no timer, the position is sent at once, or not at all while the proxy is null; with
        /// a timer, only the flag is set.
        /// </summary>
        public void UpdateAOIMove()
        {
            if (mUpdateAOITimer == 0L)
            {
                mAoiProxy?.UpdatePosition(Master.Position, 0);
                return;
            }
            
            mPosChanged = true;
        }
        
        public void BroadcastAOISceneMessage(IMessage msg, HashSet<long> exceptIDs = null)
        {
        }

        public void BroadcastAOISceneMessageExceptSelf(IMessage msg) {
        }

        public void BroadcastAOIUnitMessage(long unitID, IMessage msg, HashSet<long> exceptIDs = null)
        {
        }

        public void BroadcastAOIUnitMessageExceptSelf(long unitID, IMessage msg)
        {
        }
    }
}
