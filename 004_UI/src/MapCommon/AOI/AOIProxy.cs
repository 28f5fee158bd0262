/*
 * Represents one entity in the area-of-interest system and keeps track of who sees whom. Trigger
 * ranges are set per tag with SetAOIRadius, put into the shared X and Z lists by Enter, moved by
 * UpdatePosition and taken out by Leave; trigger callbacks arrive at AddNode and LeaveNode. Each
 * crossing updates both sides, this proxy's AOIWatched and the other's AOIWatch and Watch, and the
 * changed IDs are queued in EnterSet or LeaveSet before the manager is told through
 * NotifyProxyChanged. Enter must succeed before UpdatePosition or Leave do anything.
 */
using GameCommon.Const;
using System;
using System.Collections.Generic;
using alteria;
using GARBEZO;
using UnityEngine;

namespace MapCommon.AOI
{
    public class AOIProxy
    {
        public Action<HashSet<long>> OnUnitsEnterAOIEvent;
        public Action<HashSet<long>> OnUnitsLeaveAOIEvent;

        /// <summary>
        /// 这个是全量看到的
        /// </summary>
        public readonly HashSet<long> SeenPlayerIDs;

        /// <summary>
        /// Set only by a successful Enter and reset at the end of Leave; UpdatePosition and Leave
        /// do nothing while it is false.
        /// </summary>
        private bool mEnterSuccess;
        private AOIManager mManager;
        /// <summary>
        /// Radius per trigger tag, kept even before Enter so that Enter can create one trigger for
        /// each stored tag.
        /// </summary>
        private readonly Dictionary<ulong, float> mTagRadiusDict;
        /// <summary>
        /// Per tag, the IDs currently inside that tag's trigger; an entity stays in AOIWatched
        /// while any tag still holds it.
        /// </summary>
        private Dictionary<ulong, HashSet<long>> mTagEntityIDs;
        private SeaAreaFlag mSeaArea;

        public long EntityID { get; private set; }

        public EntityRangeListNode EntityNode { get; private set; }

        /// <summary>
        /// Union of AOIWatch and AlwaysWatch; the add and remove methods keep an ID here while
        /// either set still has it.
        /// </summary>
        public HashSet<long> Watch { get; private set; }

        /// <summary>
        /// IDs of proxies whose triggers currently hold this one, filled by their AddNode through
        /// AddWatch.
        /// </summary>
        public HashSet<long> AOIWatch { get; private set; }

        public HashSet<long> AlwaysWatch { get; private set; }

        /// <summary>
        /// IDs of entities inside at least one of this proxy's triggers.
        /// </summary>
        public HashSet<long> AOIWatched { get; private set; }

        public HashSet<long> AlwaysWatched { get; private set; }

        /// <summary>
        /// 新增视野列表 用于同步到客户端
        /// </summary>
        public HashSet<long> EnterSet { get; private set; }
        /// <summary>
        /// 离开视野列表 用于同步到客户端
        /// </summary>
        public HashSet<long> LeaveSet { get; private set; }

        /// <summary>
        /// Bit mask ANDed with a trigger's tag in TriggerNode; zero matches no trigger.
        /// </summary>
        public ulong AOITag { get; set; }

        public int Lod { get; set; }

        /// <summary>
        /// Assigning the current value does nothing; CheckVisible compares this area against the
        /// other proxy's area.
        /// </summary>
        public SeaAreaFlag SeaArea
        {
            get => mSeaArea;
            set
            {
                if (mSeaArea == value)
                    return;
                mSeaArea = value;
                OnSeaAreaChanged();
            }
        }

        /// <summary>
        /// Compared against the other side's SeenPlayerIDs in CheckVisible.
        /// </summary>
        public long PlayerID { get; set; }

        public AOIProxy(AOIManager mgr,long entityID)
        {
            Watch = new HashSet<long>();
            EntityID = entityID;
            AOIWatched = new HashSet<long>();
            AlwaysWatched = new HashSet<long>();
            AOIWatch = new HashSet<long>();
            AlwaysWatch = new HashSet<long>();
            SeenPlayerIDs = new HashSet<long>();
            mTagRadiusDict = new Dictionary<ulong, float>();
            mTagEntityIDs = new Dictionary<ulong, HashSet<long>>();
            EnterSet=new HashSet<long>();
            LeaveSet=new HashSet<long>();
            mManager = mgr;
        }

        /// <summary>
        /// Only clears state and drops references, including the entity node; unlinking from the
        /// lists and telling other proxies happens in Leave.
        /// </summary>
        public void Destroy()
        {
            Watch.Clear();
            AOIWatched.Clear();
            AOIWatch.Clear();
            mTagEntityIDs.Clear();
            EnterSet.Clear();
            LeaveSet.Clear();
            EntityNode?.Destroy();
            EntityNode = null;
            OnUnitsEnterAOIEvent = null;
            OnUnitsLeaveAOIEvent = null;
            mManager = null;
        }

        public void SetAOIRadius(float radius, ulong tag)
        {
            // Radii above 400 are logged but still applied.
            if (radius > 400f)
            {
                D.I?.ErrorFormat("aoiRadius{0} is overpass MaxAOIRadius:{1}", radius, 400f);
            }
            bool exist = mTagRadiusDict.ContainsKey(tag);
            // A change under 0.1 counts as no change, e.g. going from 100 to 100.05 is ignored.
            if (exist && Math.Abs(mTagRadiusDict[tag] - radius) < 0.1)
                return;
            // Before Enter only the radius is stored; Enter builds the trigger from it.
            if (EntityNode == null)
            {
                mTagRadiusDict[tag] = radius;
                return;
            }
            if (!exist)
            {
                mTagRadiusDict[tag] = radius;
                EntityNode.AddTrigger(tag, radius);
                return;
            }
            mTagRadiusDict[tag] = radius;
            EntityNode.UpdateTrigger(tag, radius);
        }

        public void SetSeenPlayerIDs(HashSet<long> ids)
        {
            SeenPlayerIDs.Clear();
            foreach (var playerId in ids)
            {
                SeenPlayerIDs.Add(playerId);
            }
        }

        /// <summary>
        /// Both sides' filters must pass: an empty SeenPlayerIDs allows everyone, otherwise the
        /// other PlayerID must be listed. E.g. if this proxy's set is {5} and the other's PlayerID
        /// is 7, the result is false even when the other set is empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public bool CheckVisible(AOIProxy proxy)
        {
            if (!SeaAreaConst.IsMatched(SeaArea, proxy.SeaArea))
                return false;
            if ((proxy.SeenPlayerIDs.Count > 0 && !proxy.SeenPlayerIDs.Contains(PlayerID))
                || (SeenPlayerIDs.Count > 0 && !SeenPlayerIDs.Contains(proxy.PlayerID)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read from the entity node, so they throw a NullReferenceException before a successful
        /// Enter.
        /// </summary>
        public float PosX => EntityNode.PosX;
        public float PosZ => EntityNode.PosZ;

        /// <summary>
        /// Called by one of this proxy's triggers when another proxy comes inside it.
        /// </summary>
        public void AddNode(ulong tag, AOIProxy proxy)
        {
            var entityID = proxy.EntityID;
            if (!mTagEntityIDs.TryGetValue(tag, out var watchedEntitys))
            {
                watchedEntitys = new HashSet<long>();
                mTagEntityIDs[tag] = watchedEntitys;
            }
            // The tag set is updated even when the entity is already watched through another tag,
            // so that LeaveNode knows it is still held.
            watchedEntitys.Add(entityID);
            if (AOIWatched.Contains(entityID))
                return;

            // Both sides are updated: this proxy records that it sees the entity, and the entity
            // records this proxy in its AOIWatch and Watch.
            AddWatched(entityID);
            proxy.AddWatch(EntityID);

            EnterSet.Add(entityID);
            mManager.NotifyProxyChanged(EntityID);
        }

        public void LeaveNode(ulong tag, AOIProxy proxy)
        {
            var entityID = proxy.EntityID;
            if (mTagEntityIDs.TryGetValue(tag, out var watchedEntitys))
            {
                watchedEntitys.Remove(entityID);
            }
            // Leaving one tag's trigger does not end the relation while another tag still holds
            // the entity.
            if (!AOIWatched.Contains(entityID) || IsInAnyTag(entityID))
                return;

            RemoveWatched(entityID);
            proxy.RemoveWatch(EntityID);
            LeaveSet.Add(entityID);
            mManager.NotifyProxyChanged(EntityID);
        }

        /// <summary>
        /// A position the manager rejects is only logged; the proxy then stays out and SetAOIRadius
        /// keeps storing radii only.
        /// </summary>
        public void Enter(Vector3 pos)
        {
            if (!mManager.CheckInMap(pos))
            {
                D.I?.Warn($"AOIProxy: Enter pos: {pos} not in map area");
                return;
            }
            mEnterSuccess = true;
            // Triggers are added before EntityNode.Enter so their sentinels are sorted and linked
            // together with the normal nodes.
            EntityNode = new EntityRangeListNode(mManager, this, pos);
            foreach (var kv in mTagRadiusDict)
            {
                EntityNode.AddTrigger(kv.Key, kv.Value);
            }
            EntityNode.Enter();
            mManager.HandleChangeProxies(EntityID);
        }

        /// <summary>
        /// Breaks both directions of every watch relation before unlinking the nodes: proxies
        /// watching this one get it in their LeaveSet, and this proxy's LeaveSet receives
        /// everything it was seeing.
        /// </summary>
        public void Leave()
        {
            if (!mEnterSuccess)
                return;
            foreach(var entityID in AOIWatch)
            {
                var watchProxy=mManager.GetProxy(entityID);
                if(watchProxy!=null && entityID!=EntityID)
                {
                    watchProxy.RemoveWatched(EntityID);
                    // Removed from every tag set of the watcher as well, so its tag bookkeeping no
                    // longer holds this entity.
                    foreach (var ids in watchProxy.mTagEntityIDs.Values)
                        ids.Remove(EntityID);
                    watchProxy.LeaveSet.Add(EntityID);
                    mManager.NotifyProxyChanged(entityID);
                }
            }
            // Cleared first so the notification that follows lists exactly the entities this proxy
            // was seeing at Leave.
            LeaveSet.Clear();
            foreach (var entityID in AOIWatched)
            {
                var watchedProxy = mManager.GetProxy(entityID);
                if (watchedProxy != null && entityID != EntityID)
                {
                    watchedProxy.RemoveWatch(EntityID);
                    LeaveSet.Add(entityID); 
                }
            }
            mManager.NotifyProxyChanged(EntityID);
            mManager.HandleChangeProxies(EntityID);

            // The sets are cleared only after both loops have read them; Watch falls back to the
            // IDs in AlwaysWatch.
            AOIWatch.Clear();
            AOIWatched.Clear();
            mTagEntityIDs.Clear();
            Watch.Clear();
            Watch.UnionWith(AlwaysWatch);
            OnUnitsEnterAOIEvent = null;
            OnUnitsLeaveAOIEvent = null;

            EntityNode.Leave();
            mManager.Leave(this);
            mEnterSuccess = false;
        }

        public void UpdatePosition(Vector3 pos,int lod=0)
        {
            if (!mEnterSuccess)
                return;
            
            var curPos = EntityNode.CurPos;
            // Moves of at most 0.5 on both x and z are dropped, e.g. from (10,0,10) to
            // (10.4,0,10.5); y is never compared.
            if(Mathf.Abs(pos.x-curPos.x)<=0.5f && Mathf.Abs(pos.z - curPos.z) <= 0.5f)
                return;
            EntityNode.UpdatePosition(pos);
            mManager.HandleChangeProxies(EntityID);
        }

        public void AddAlwaysWatch(long viewId)
        {
            AlwaysWatch.Add(viewId);
            Watch.Add(viewId);
        }

        /// <summary>
        /// The ID stays in Watch while AOIWatch still holds it.
        /// </summary>
        public void RemoveAlwaysWatch(long viewId)
        {
            AlwaysWatch.Remove(viewId);
            if (!AOIWatch.Contains(viewId))
            {
                Watch.Remove(viewId);
            }
        }

        /// <summary>
        /// Returns false when the ID was already in AOIWatch.
        /// </summary>
        private bool AddWatch(long entityID)
        {

            Watch.Add(entityID);
            return AOIWatch.Add(entityID);
        }

        private void OnSeaAreaChanged()
        {
        }

        /// <summary>
        /// Mirror of RemoveAlwaysWatch: the ID stays in Watch while AlwaysWatch still holds it.
        /// </summary>
        private void RemoveWatch(long entityID)
        {
            AOIWatch.Remove(entityID);
            if (!AlwaysWatch.Contains(entityID))
            {
                Watch.Remove(entityID);
            }
        }

        private bool AddWatched(long entityID)
        {
            return AOIWatched.Add(entityID);
        }

        private void RemoveWatched(long entityID)
        {
            AOIWatched.Remove(entityID);
        }

        private bool IsInAnyTag(long entityID)
        {
            foreach (var ids in mTagEntityIDs.Values)
            {
                if (ids.Contains(entityID))
                    return true;
            }
            return false;
        }

        public void GetEntitiesWithRules()
        {

        }
    }
}
