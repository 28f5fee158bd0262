/*
 * Tracks what one unit's viewer sees on the map. It keeps an AOI proxy at the view point and a
 * 180×180 view rectangle registered with ViewSystem. It also keeps three id sets: units always
 * watched, units already marked as created for this view, and march troops linked to the view.
 * EnterScene assigns the ViewID that AddView then uses to set up the proxy, its per-tag radii and
 * the rectangle. UpdateViewReq messages move the view, and RemoveView (also run from ExitScene)
 * tears down the proxy and clears the per-view state.
 */
using System.Collections.Generic;
using System.Diagnostics;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using MapCommon;
using MapCommon.AOI;
using UnityEngine;
using Debug = System.Diagnostics.Debug;

namespace Map
{
    [Order(499)]
    [Name("ViewComp")]
    public sealed class ViewComp : UnitComp, IViewComp
    {
        public string PlayerSessionID { get; private set; }
        public long PlayerID { get; private set; }
        /// <summary>
        /// A fresh id is generated on every EnterScene; it is the id registered with AOISystem and
        /// handed to other units' AOIComp as the watcher, so AddView relies on EnterScene having
        /// run first.
        /// </summary>
        public long ViewID { get; private set; }
        public long OwnerID { get; private set; }
        private AOIProxy mAoiProxy;
        /// <summary>
        /// Ids kept in view regardless of distance; InitFromData seeds it with this unit's own id,
        /// and AddView drops ids whose units no longer exist.
        /// </summary>
        private HashSet<long> mAlwaysWatchIds = new HashSet<long>();
        /// <summary>
        /// Ids already counted as created for this view: filled by AddView for always-watched units
        /// and when always-watched or march ids are already inside the AOI; emptied by RemoveView
        /// and DestroyAlwaysUnits.
        /// </summary>
        private HashSet<long> mCreatedWatchIds = new HashSet<long>();
        /// <summary>
        /// Troop ids linked to marches; while an id is here, RemoveAlwaysWatch keeps its created
        /// mark.
        /// </summary>
        private HashSet<long> mMarchTroopIds = new HashSet<long>();
        private bool mInView;
        /// <summary>
        /// Square in the x/z ground plane, 180 units wide, whose corner sits 90 units below and
        /// left of the view position.
        /// </summary>
        private Rect mViewRect;
        private SeaAreaFlag mViewSeaArea;
        public bool InView => mInView;
        /// <summary>
        /// Assigning the current value does nothing; a new value is pushed to the live proxy
        /// through OnSeaAreaChanged.
        /// </summary>
        public SeaAreaFlag SeaArea { 
            get => mViewSeaArea;
            set
            {
                if (mViewSeaArea == value)
                {
                    return;
                }
                mViewSeaArea = value;
                OnSeaAreaChanged();
            }
        }

        /// <summary>
        /// The proxy always gets the new position; the rectangle is rebuilt only when lod is not 2
        /// and its corner moved more than 30 units on either axis. Example: rectangle x is 10
        /// (pos.x was 100); pos.x 125 gives x 35, a difference of 25, so nothing is sent; pos.x 131
        /// gives 41, a difference of 31, so the rectangle moves and ViewSystem is told.
        /// </summary>
        public void UpdateViewPos(Vector3 pos, int lod)
        {
            mAoiProxy?.UpdatePosition(pos, lod);
            if (lod == 2)
            {
                // 静止状态
                return;
            }
            // The world z axis serves as the rectangle's y, since the map plane is x/z.
            var x = pos.x - 90f;
            var y = pos.z - 90f;
            if (Mathf.Abs(x - mViewRect.x) > 30f || Mathf.Abs(y - mViewRect.y) > 30f)
            {
                mViewRect = new Rect(x, y, 180f, 180f);
                GetSystem<ViewSystem>().UpdateViewPos(Master.ID, mViewRect, mViewSeaArea);
            }
        }

        /// <summary>
        /// The set is rebuilt on every init so the unit itself is always part of its own view.
        /// </summary>
        public override void InitFromData(UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            mAlwaysWatchIds.Clear();
            mAlwaysWatchIds.Add(Master.ID);
        }

        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateViewReq(UpdateViewReq req)
        {
            UpdateViewPos(req.position.Pos3, req.lod);
        }

        /// <summary>
        /// Records the id and registers this ViewID as a permanent watcher on the target's AOIComp;
        /// if the view is active and the proxy already sees the unit, it is marked created at once.
        /// </summary>
        public void AddAlwaysWatch(long unitID)
        {
            mAlwaysWatchIds.Add(unitID);
            // 对方总知道我
            GetSystem<UnitSystem>().GetUnit(unitID)?.GetComponent<AOIComp>()?.AddAlwaysWatch(ViewID);
            if (!mInView || mCreatedWatchIds.Contains(unitID) || mAoiProxy == null)
            {
                return;
            }

            if (mAoiProxy.AOIWatched.Contains(unitID))
            {
                mCreatedWatchIds.Add(unitID);
            }
        }

        /// <summary>
        /// Undoes AddAlwaysWatch on both sides; the created mark is left alone while the id is
        /// still a march troop.
        /// </summary>
        public void RemoveAlwaysWatch(long unitID)
        {
            mAlwaysWatchIds.Remove(unitID);
            GetSystem<UnitSystem>().GetUnit(unitID)?.GetComponent<AOIComp>()?.RemoveAlwaysWatch(ViewID);
            if (mMarchTroopIds.Contains(unitID))
            {
                // 被行军队列引用,不能剔除
                return;
            }

            if (!mCreatedWatchIds.Remove(unitID))
            {
                return;
            }

            if (mAoiProxy == null)
            {
                return;
            }
            if (mAoiProxy.AOIWatched.Contains(unitID))
            {
                return;
            }
        }

        /// <summary>
        /// Order matters: view state and mInView are set first, any old proxy leaves, then every
        /// always-watched unit is registered and serialized into a CreateUnitsNtf before the new
        /// proxy enters at pos.
        /// </summary>
        public void AddView(long ownerID, long playerID, string playerSessionID, Vector3 pos, SeaAreaFlag seaArea)
        {
            SeaArea = seaArea;
            PlayerID = playerID;
            PlayerSessionID = playerSessionID;
            OwnerID = ownerID;
            mInView = true;

            if (mAoiProxy != null)
            {
                mAoiProxy?.Leave();
                mAoiProxy = null;
            }
            var unitInfos = new CreateUnitsNtf();
            var unitSystem = GetSystem<UnitSystem>();
            var notExistUnitIds = new HashSet<long>();
            foreach (long unitId in mAlwaysWatchIds)
            {
                var unit = unitSystem.GetUnit(unitId);
                if (unit == null)
                {
                    notExistUnitIds.Add(unitId);
                    continue;
                }
                unit.GetComponent<AOIComp>()?.AddAlwaysWatch(ViewID);
                mCreatedWatchIds.Add(unitId);
                UnitInfo info = unit.GetUnitInfo(false);
                // The ownership flag from IsOwner is passed to the serializer together with the
                // unit info.
                bool isOwner = IsOwner(unit);
                byte[] bytes = info.MsgToBytes(true, isOwner);
                unitInfos.unitBytes.Add(bytes);
            }
            // Missing ids are collected during the loop and removed afterwards because a HashSet
            // cannot be changed while it is being enumerated.
            mAlwaysWatchIds.ExceptWith(notExistUnitIds);

            //根据观察半径计算AOI
            var aoiSystem = GetSystem<AOISystem>();
            mAoiProxy = aoiSystem.AddAOIProxy(ViewID);
            aoiSystem.AddViewID(ViewID, Master.ID);
            bool isExpd = Master.BelongScene.SceneMode == SceneMode.Expd;
            var battlefield = CUnionShipLevel.Instance.MaxRangeRadius;
            const int kViewSize = 90;
            // Radii by tag: if the union-ship battlefield radius is at most 90, every tag uses 90.
            // Otherwise main cities and lairs use the battlefield radius, except in expedition
            // scenes, where these calls give them no radius. Example: MaxRangeRadius 150 in a
            // normal scene gives buildings 90 and main cities and lairs 150.
            if (battlefield <= kViewSize)
            {
                mAoiProxy.SetAOIRadius(kViewSize, (ulong) (AOITags.Self | AOITags.MainCity | AOITags.Building |
                                                           AOITags.Lair | AOITags.Wonder | AOITags.Monument));
            }
            else
            {
                mAoiProxy.SetAOIRadius(kViewSize, (ulong) (AOITags.Self | AOITags.Building | AOITags.Wonder | AOITags.Monument));
                if (!isExpd)
                {
                    mAoiProxy.SetAOIRadius(battlefield, (ulong) (AOITags.MainCity | AOITags.Lair));
                }
            }
            //探险需要看所有东西
            if (isExpd)
            {
                // Expedition scenes additionally watch enemies out to 360.
                mAoiProxy.SetAOIRadius(360, (ulong) AOITags.Enemy);
            }
            mAoiProxy.AOITag = (ulong) AOITags.Self;
            mAoiProxy.SeaArea = mViewSeaArea;
            mAoiProxy.PlayerID = playerID;
            mAoiProxy.OnUnitsEnterAOIEvent = OnUnitsEnterAOI;
            mAoiProxy.OnUnitsLeaveAOIEvent = OnUnitsLeaveAOI;

            mAoiProxy.Enter(pos);

            //计算视野位置
            mViewRect = new Rect(pos.x - kViewSize, pos.z - kViewSize, kViewSize * 2, kViewSize * 2);

            GetSystem<ViewSystem>().AddView(Master.ID, mViewRect, mViewSeaArea);
        }

        /// <summary>
        /// Replaces the march set with troopIds and mutates the argument, which ends as the newly
        /// added ids not yet created. Example: old {1,2} and new {2,3} give a removal set {1}, a
        /// march set {2,3} and a troopIds of {3}; if the proxy already watches 3, it is marked
        /// created.
        /// </summary>
        public void AddMarchTroopIds(HashSet<long> troopIds)
        {
            if (!mInView)
            {
                return;
            }
            if (troopIds.Count == 0 && mMarchTroopIds.Count == 0)
            {
                return;
            }

            //要删除的 TroopId，老的里面有，新的没有
            var willDeleteTroopIds = new HashSet<long>(mMarchTroopIds);
            // Ids that were tracked before but are absent from the new set.
            willDeleteTroopIds.ExceptWith(troopIds);
            //要添加的 TroopId，在新添加的里面有，老的没有
            mMarchTroopIds.ExceptWith(willDeleteTroopIds);
            troopIds.ExceptWith(mMarchTroopIds);
            mMarchTroopIds.UnionWith(troopIds);

            troopIds.ExceptWith(mCreatedWatchIds);
            foreach (long troopId in troopIds)
            {
                // 如果队伍在视野范围内，直接标记为已创建
                if (mAoiProxy.AOIWatched.Contains(troopId))
                {
                    mCreatedWatchIds.Add(troopId);
                }
            }

            willDeleteTroopIds.ExceptWith(mAlwaysWatchIds);
            willDeleteTroopIds.IntersectWith(mCreatedWatchIds);
            if (willDeleteTroopIds.Count > 0)
            {
                var toDeleteTroopId = new HashSet<long>();
                foreach (long unitID in willDeleteTroopIds)
                {
                    if (mAoiProxy != null && !mAoiProxy.AOIWatched.Contains(unitID))
                    {
                        toDeleteTroopId.Add(unitID);
                    }
                }
                _ = toDeleteTroopId.Count;
            }
        }

        /// <summary>
        /// Does nothing outside the view or when the id is already tracked.
        /// </summary>
        public void AddMarchTroopId(long troopId)
        {
            if (!mInView)
            {
                return;
            }

            // 已经加过了
            if (!mMarchTroopIds.Add(troopId))
            {
                return;
            }

            if (mCreatedWatchIds.Contains(troopId))
            {
                return;
            }
        }

        /// <summary>
        /// 移除关联的 troopId
        /// </summary>
        public void RemoveMarchTroopId(long troopId)
        {
            if (!mInView)
            {
                return;
            }
            if (!mMarchTroopIds.Contains(troopId))
            {
                return;
            }

            mMarchTroopIds.Remove(troopId);
            if (mAlwaysWatchIds.Contains(troopId))
            {
                return;
            }
            if (mAoiProxy == null || mAoiProxy.AOIWatched.Contains(troopId))
            {
                return;
            }
            if (mCreatedWatchIds.Contains(troopId))
            {
                return;
            }
        }

        /// <summary>
        /// Only the created marks are dropped; the always-watch and march sets stay.
        /// </summary>
        public void DestroyAlwaysUnits()
        {
            // 强制删了
            mCreatedWatchIds.Clear();
        }
        
        /// <summary>
        /// The always-watch set and ViewID survive, so a later AddView re-registers the
        /// always-watched units under the same ViewID within this scene visit.
        /// </summary>
        public void RemoveView()
        {
            GetSystem<ViewSystem>().RemoveView(Master.ID);
            mInView = false;
            mCreatedWatchIds.Clear();
            GetSystem<AOISystem>().RemoveViewID(ViewID);
            mMarchTroopIds.Clear();
            PlayerSessionID = "";
            mAoiProxy?.Leave();
            mAoiProxy = null;
        }
        public override void EnterScene()
        {
            base.EnterScene();
            ViewID = IdGenerater.Instance.GenerateId();
        }

        private void OnUnitsEnterAOI(HashSet<long> unitIDs)
        {
           
        }

        private void OnUnitsLeaveAOI(HashSet<long> unitIDs)
        {
           
        }

        public override void ExitScene()
        {
            base.ExitScene();
            // RemoveView runs even if AddView never did, so it also tolerates a null proxy.
            RemoveView();
        }
        /// <summary>
        /// Null gives false; a main city belongs to the viewer when its player id matches; a battle
        /// or expedition troop only when its unit id equals OwnerID; every other type counts as
        /// owned.
        /// </summary>
        private bool IsOwner(Unit unit)
        {
            if (unit is null)
            {
                return false;
            }
            switch (unit.UnitType)
            {
                case (int)UnitType.MainCity:
                    return this.PlayerID == unit.PlayerID;
                case (int)UnitType.BattleTroop:
                case (int)UnitType.ExpdTroop:
                    return unit.ID == OwnerID;
                default:
                    return true;
            }
        }

        [Conditional("_SERVERLOGIC_")]
        private void NotifyClientCreateUnit(HashSet<long> unitIDs)
        {
        }

        [Conditional("_SERVERLOGIC_")]
        private void NotifyClientDestroyUnit(HashSet<long> unitIDs)
        {
        }
        
       
        /// <summary>
        /// The proxy is updated only while in view; AddView copies the current sea area when it
        /// builds a new proxy.
        /// </summary>
        private void OnSeaAreaChanged()
        {
            if (mInView && mAoiProxy != null)
            {
                mAoiProxy.SeaArea = mViewSeaArea;
            }
        }
    }
}
