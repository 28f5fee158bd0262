/*
 * Keeps the scene's units. It creates them through per-unit-type builders held in a static table,
 * indexes them by id, by unit type, and by owner and unit type, and removes them. CreateUnit
 * checks the builder, the config and the sea area, and replaces any unit with the same id. It then
 * binds pooled components, stores the unit by id, runs InitFromData and PostInit, and only then
 * adds it to the type and owner indexes. RemoveUnit makes the unit exit at once, but the unit
 * stays in mUnits until LateUpdate; lookups already treat it as gone. Callers can also register
 * ids they are waiting for, and they get an event once a unit with that id enters.
 */
using System;
using System.Collections.Generic;
using GameEvent;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using alteria;
using Framework;
using GameCommon;
using GameCommon.Pool;
using Map.UnitBuilder;
using GARBEZO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Map
{
    [Order(-500)]
    public sealed class UnitSystem : SceneSystem
    {
        #region waiting to enter unit
        /// <summary>
        /// Holds ids of units that callers wait for and that were not yet present. Entries leave
        /// the set when such a unit enters, through OnUnitEnter, or when UnregisterWaitingUnitID is
        /// called.
        /// </summary>
        HashSet<long> mWaitingUnitIDs = new HashSet<long>();

        public void RegisterWaitingUnitID(long unitID)
        {
            if (unitID <= 0) return;
            // If the unit is already present and not pending removal, the event fires at once and
            // nothing is queued.
            if(HasUnit(unitID))
            {
                EventMgr.I.FireEvent(TEventType.OnWaitingUnitEnterScene, unitID);
            }
            else
            {
                mWaitingUnitIDs.Add(unitID);
                Logger.InfoFormat("RegisterWaitingUnitID: {0}", unitID);
            }
        }

        public void UnregisterWaitingUnitID(long unitID)
        {
            mWaitingUnitIDs.Remove(unitID);
            Logger.InfoFormat("UnregisterWaitingUnitID: {0}", unitID);
        }
        
        void OnUnitEnterByUnitID(long unitID)
        {
            // The id is removed before the event fires, so each registration produces at most one
            // event.
            if(!mWaitingUnitIDs.Contains(unitID))
                return;

            mWaitingUnitIDs.Remove(unitID);
            // When the scene is already destroyed, the id is still dropped but no event fires.
            if (!Scene.IsDestroyed)
            {
                EventMgr.I.FireEvent(TEventType.OnWaitingUnitEnterScene, unitID);
            }
        }
        #endregion
        
        public Unit CreateClientUnit(int unitType, int typeid, SeaAreaFlag originSeaArea, UnitInfo unitInfo, IUnitBuilder unitBuilder)
        {
            // The builder already registered for the given unit type is saved so the
            // finally block can put it back.
            var prevBuilder = unitBuilder != null? sUnitBuilders.GetValueOrDefault(unitType): null;
            try
            {
                if (unitBuilder != null)
                    sUnitBuilders[unitType] = unitBuilder;
                // Any exception is logged and turns into a null result, including a component
                // failure that CreateUnit rethrows.
                return CreateUnit(unitType, typeid, originSeaArea, unitInfo);
            }
            catch (Exception e)
            {
                D.I?.Error("CreateClientUnit", e);
                return null;
            }
            finally
            {
                // When no builder was registered before, the override is removed from the static
                // table so it does not affect other scenes.
                if (unitBuilder != null)
                {
                    if(prevBuilder != null) 
                        sUnitBuilders[unitType] = prevBuilder;
                    else
                        sUnitBuilders.Remove(unitType);
                }
            }
        }

        public IUnitBuilder GetUnitBuilder(int unitType)
        {
            // Returns null when no builder is registered for the type.
            return sUnitBuilders.GetValueOrDefault(unitType);
        }

        #region Unit
        /// <summary>
        /// Can still hold units that RemoveUnit has marked until LateUpdate; the public lookups
        /// filter these out through mToRemoveIDs.
        /// </summary>
        Dictionary<long, Unit> mUnits = new Dictionary<long, Unit>();
        /// <summary>
        /// Maps a unit type to unit ids. A list stays in place when it becomes empty, and it can
        /// contain ids pending removal.
        /// </summary>
        Dictionary<int, List<long>> mUTUnits = new Dictionary<int, List<long>>();
        /// <summary>
        /// Maps an owner id to unit type and then to unit ids; only units with a nonzero OwnerID
        /// are entered here.
        /// </summary>
        Dictionary<long, Dictionary<int, List<long>>> mOwnerUTUnits = new Dictionary<long, Dictionary<int, List<long>>>();

        public Unit GetUnit(long unitID)
        {
            // A unit marked for removal returns null here, even though the object stays in mUnits
            // until LateUpdate.
            if (mToRemoveIDs.ContainsKey(unitID))
                return null;
            return mUnits.GetValueOrDefault(unitID);
        }

        public bool HasUnit(long unitID)
        {
            return !mToRemoveIDs.ContainsKey(unitID) && mUnits.ContainsKey(unitID);
        }
        
        public IEnumerable<Unit> GetUnitsByUnitType(int unitType)
        {
            if (!mUTUnits.TryGetValue(unitType, out var unitIDs))
                yield break;
            // The iterator is lazy, so the filter applies at enumeration time. Creating or
            // immediately removing a unit of the same type while enumerating changes the
            // underlying List, which makes it throw.
            foreach (var unitID in unitIDs.Where(unitID => !mToRemoveIDs.ContainsKey(unitID)))
            {
                if (!mUnits.TryGetValue(unitID, out var unit))
                    continue;
                yield return unit;
            }
        }

        public static void LoadUnitBuilders()
        {
            // Clearing first lets a reload replace the whole table. On duplicate unit types, the
            // first builder found is kept and later ones are logged.
            sUnitBuilders.Clear();
            foreach (var holder in TypeManager.Instance.CollectSubtypes(typeof(IUnitBuilder)))
            {
                var unitSpawnBuilder = (IUnitBuilder)Activator.CreateInstance(holder.type);
                if (unitSpawnBuilder == null)
                {
                    D.I?.ErrorFormat("LoadUnitBuilders: {0} create failed", holder.type);
                }
                else if (sUnitBuilders.ContainsKey(unitSpawnBuilder.UnitType()))
                {
                    D.I?.ErrorFormat("LoadUnitBuilders: builder for unitType {0} already exists", unitSpawnBuilder.UnitType());
                }
                else
                {
                    sUnitBuilders.Add(unitSpawnBuilder.UnitType(), unitSpawnBuilder);
                }
            }
            // Throws so that a scene never starts with no builders at all.
            if (sUnitBuilders.Count == 0)
            {
                throw new Exception("LoadUnitBuilders: no builder loaded");
            }
        }

        public override void OnPostInit()
        {
            base.OnPostInit();

            // Registered with this system as owner, so the UnregisterEvent(this) call in
            // PreDestroy removes it.
            EventMgr.I.RegisterEvent(TEventType.SeaAreaChanged, OnSeaAreaChanged, this);
        }

        public override void LateUpdate(float deltaTime)
        {
            // Units marked during the frame are destroyed here, after every Update.
            CheckToRemoveUnits();
        }

        public Unit CreateUnit(int unitType, int typeid, SeaAreaFlag originSeaArea, UnitInfo unitInfo, bool createFromDB = false, int serverId = 0)
        {

            if (Scene.IsDestroyed)
            {
                Logger.Error("UnitSystem CreateUnit: Scene is destroyed");
                return null;
            }
            // Writes unitType, and later id and originSeaArea, back into the caller's UnitInfo.
            unitInfo.unitType = unitType;
            var builder = sUnitBuilders.GetValueOrDefault(unitType);
            if (builder == null)
            {
                Logger.Error($"UnitSystem CreateUnit: {unitType}, {typeid} builder not found");
                return null;
            }
            if (builder.GetUnitConfig(typeid) == null)
            {
                Logger.Error($"UnitSystem CreateUnit: {unitType}, {typeid} config not found");
                return null;
            }
            if (originSeaArea == SeaAreaFlag.None)
            {
                Logger.Error($"UnitSystem CreateUnit: {unitType}, {typeid} originSeaArea is invalid");
                return null;
            }
            // An id of 0 means a new unit, so a fresh id is generated and stored in unitInfo.
            if (unitInfo.id == 0) unitInfo.id = IdGenerater.Instance.GenerateId();
            // A unit is cross-server only when its serverId differs from the scene's and crossInfo
            // is set.
            var crossUnit = unitInfo.serverId != Scene.ServerID && unitInfo.crossInfo != null;
            var unitID = unitInfo.id;
            unitInfo.originSeaArea = originSeaArea;
            // If a unit with this id is pending removal, its removal finishes now with the stored
            // DB flag. Otherwise the existing unit is destroyed immediately and logged as
            // recreated; either way the new unit takes its place.
            if (mUnits.TryGetValue(unitID, out var oldUnit))
            {
                if (mToRemoveIDs.Remove(unitID, out var destroyFromDB))
                {
                    Logger.WarnFormat("Unit {0} removed without delay", unitID);
                    DoRemoveUnit(unitID, destroyFromDB);
                }
                else
                {
                    Logger.ErrorFormat("Unit {0} recreated", unitID);
                    DoRemoveUnit(unitID);
                }
            }
            var unit = new Unit(unitID, unitType, typeid, Scene.ID)
            {
                CreateFromDB = createFromDB,
                IsCrossUnit = crossUnit
            };
            // Components are created in the builder's order. A failure rethrows before the unit is
            // stored, so mUnits and the indexes are left untouched.
            foreach (var compType in builder.GetUnitCompTypes())
            {
                try
                {
                    var comp = (UnitComp) RecyclableObjectPool.Instance.Get(compType);
                    comp.OnBindMaster(unit);
                    comp.Initialize();
                    unit.AddComponent(comp);
                }
                catch (Exception e)
                {
                    Logger.Error($"Create UnitComp {compType.Name} Error.\n{e}");
                    throw;
                }
            }
            { // add unit
                // The unit is stored by id before InitFromData and PostInit. The type and owner
                // indexes are only updated afterwards, so they use the OwnerID present after
                // initialisation.
                mUnits[unitID] = unit;
                unit.BelongScene = Scene;

                unit.InitFromData(unitInfo);
                unit.PostInit();
                HandleUnitData(unit, true);
                
                // Units that have a DisplayComp are not entered here.
                if(unit.GetComponent<DisplayComp>() == null)
                    unit.EnterScene();
            }
            return unit;
        }

        public void RemoveUnit(long unitID, bool removeFromDB = false)
        {
            // Checks run in order. A destroyed scene rejects the call. A scene being destroyed
            // removes the unit immediately, without the deferral and without the existence and
            // double-removal checks below.
            if (Scene.State == ObjectState.Destroyed)
            {
                Logger.ErrorFormat("UnitSystem RemoveUnit {0} {1} error: Scene is destroyed", unitID, removeFromDB);
                return;
            }
            if (Scene.State == ObjectState.Destroying) // 游戏马上结束了
            {
                DoRemoveUnit(unitID, removeFromDB);
                return;
            }
            if (!mUnits.ContainsKey(unitID))
            {
                Logger.Error($"SceneID: {Scene.ID} Unit {unitID} not found");
                return;
            }
            if (mToRemoveIDs.ContainsKey(unitID))
            {
                Logger.Error($"SceneID: {Scene.ID} {unitID}, destroy twice! ");
                return;
            }
            // The unit leaves the scene and is flagged as destroying now. The flag is recorded
            // against its id, and the unit is destroyed in LateUpdate.
            var unit = mUnits[unitID];
            if(unit.IsEntered)
                unit.ExitScene();
            unit.SetDestroying();
            mToRemoveIDs[unitID] = removeFromDB;
        }

        public override async Task PreDestroy(bool removeFromDB)
        {
            // Pending removals are flushed first so they keep their DB flag. Then, over key
            // snapshots, every entered unit exits before any unit is destroyed; ToArray is needed
            // because DoRemoveUnit removes from mUnits.
            CheckToRemoveUnits();
            foreach (var unitID in mUnits.Keys.ToArray())
            {
                var unit = GetUnit(unitID);
                if(unit != null && unit.IsEntered)
                    unit.ExitScene();
            }
            foreach (var unitID in mUnits.Keys.ToArray())
            {
                DoRemoveUnit(unitID);
            }
            EventMgr.I.UnregisterEvent(this);
            await base.PreDestroy(removeFromDB);
        }

        /// <summary>
        /// Maps a unit id to the removeFromDB flag passed to RemoveUnit; it is emptied by
        /// CheckToRemoveUnits.
        /// </summary>
        Dictionary<long, bool> mToRemoveIDs = new Dictionary<long, bool>();

        // delay remove to the end of frame.
        void CheckToRemoveUnits()
        {
            // Nothing may call RemoveUnit for another unit during this loop, since adding to
            // mToRemoveIDs while enumerating it would throw.
            foreach (var (key, removeFromDB) in mToRemoveIDs)
            {
                DoRemoveUnit(key, removeFromDB);
            }
            mToRemoveIDs.Clear();
        }
        
        void DoRemoveUnit(long unitID, bool needRemoveFromDB = false)
        {
            // A missing id is logged and ignored.
            if (!mUnits.TryGetValue(unitID, out var unit))
            {
                Logger.Error($"Unit {unitID} not found");
                return;
            }
            // The index entries are removed while the unit still reports its UnitType and OwnerID.
            // Then the unit leaves mUnits, exits if still entered, and is destroyed.
            HandleUnitData(unit, false);
            mUnits.Remove(unitID);
            if(unit.IsEntered)
                unit.ExitScene();
            unit.OnDestroy();
        }

        void HandleUnitData(Unit unit, bool isAdd)
        {
            // Example: unit 42 of type 3 with owner 9 is added to mUTUnits[3] and
            // mOwnerUTUnits[9][3]. Removal takes 42 out of both lists but leaves the now-empty
            // lists and maps in place.
            var ut = unit.UnitType;
            var tid = unit.TypeID;
            var unitID = unit.ID;
            if (isAdd)
            {
                // 添加索引
                if(mUTUnits.TryGetValue(ut, out var uList))
                    uList.Add(unitID);
                else
                    mUTUnits.Add(ut, new List<long>{unitID});
                
                var unitOwnerID = unit.OwnerID;
                // A unit with OwnerID 0 gets no owner index entry.
                if (unitOwnerID != 0)
                {
                    // 添加 OwnerUTUnitMap
                    if (!mOwnerUTUnits.TryGetValue(unitOwnerID, out var utMap))
                    {
                        utMap = new Dictionary<int, List<long>>();
                        mOwnerUTUnits.Add(unitOwnerID, utMap);
                    }
                    // 添加 OwnerUnitMap[unitOwnerID] 的 map
                    if (!utMap.TryGetValue(ut, out var ownerUnits))
                    {
                        ownerUnits = new List<long>();
                        utMap.Add(ut, ownerUnits);
                    }
                    ownerUnits.Add(unitID);
                }
            }
            else
            {
                // 移除索引
                if (mUTUnits.TryGetValue(ut, out var uList))
                    uList.Remove(unitID);
                
                var unitOwnerID = unit.OwnerID;
                if (unitOwnerID != 0 && mOwnerUTUnits.TryGetValue(unitOwnerID, out var utMap) &&
                    utMap.TryGetValue(ut, out var ownerUnits))
                {
                    ownerUnits.Remove(unitID);
                }
            }
        }

        public override void OnUnitEnter(Unit unit)
        {
            base.OnUnitEnter(unit);
            // Lets any caller waiting on this unit's id receive its event.
            OnUnitEnterByUnitID(unit.ID);
        }

        [MsgHandler(MsgScopeType.Scene, false)]
        void OnCreateUnitsNtf(CreateUnitsNtf msg)
        {
            // Each entry is decoded and created on its own, so one bad entry is logged and the
            // rest are still created.
            foreach (var unitBytes in msg.unitBytes)
            {
                try
                {
                    var unitInfo = ProtoUtility.BytesToMsg(unitBytes) as UnitInfo;
                    if(unitInfo == null)
                    {
                        Logger.Error("OnCreateUnitsNtf: unit is null");
                        continue;
                    }
                    CreateUnit(unitInfo.unitType, unitInfo.typeID, unitInfo.originSeaArea, unitInfo);
                }
                catch (Exception e)
                {
                    Logger.Error($"OnCreateUnitsNtf: {e}");
                }
            }
        }

        [MsgHandler(MsgScopeType.Scene, false)]
        void OnDestroyUnitsNt(DestroyUnitsNtf msg)
        {
            foreach (var unitID in msg.unitIDs)
            {
                // Ids that are unknown or already pending removal are skipped, so RemoveUnit does
                // not log them as errors.
                if (!HasUnit(unitID)) continue;
                RemoveUnit(unitID);
            }
        }

        [MsgHandler(MsgScopeType.Scene, false)]
        void OnDestroyUnitNtf(DestroyUnitNtf msg)
        {
            if (HasUnit(msg.id))
            {
                RemoveUnit(msg.id);
            }
        }

        [MsgHandler(MsgScopeType.Scene, false)]
        void OnUnitSkinChangedNtf(UnitSkinChangedNtf ntf)
        {
            if(!HasUnit(ntf.unitId))
                return;
            // Removal here is immediate and not deferred, so a replacement carrying the same id
            // does not take the recreate path in CreateUnit.
            DoRemoveUnit(ntf.unitId);

            var unitInfo = ntf.unitInfo;
            CreateUnit(unitInfo.unitType, unitInfo.typeID, unitInfo.originSeaArea, unitInfo);
        }

        void OnSeaAreaChanged()
        {
            // Also reaches units pending removal, since they stay in mUnits until LateUpdate.
            foreach (var unit in mUnits.Values)
            {
                unit?.GetComponent<DisplayComp>()?.OnSeaAreaChanged();
            }
        }
        #endregion

        #region Create unit
        /// <summary>
        /// Static, so it is shared by every UnitSystem instance. LoadUnitBuilders fills it, and
        /// CreateClientUnit overrides entries only for the length of one call.
        /// </summary>
        static Dictionary<int, IUnitBuilder> sUnitBuilders = new Dictionary<int, IUnitBuilder>();
        List<long> mCreateFromDBNonTroopUnitIDs = new List<long>();
        List<long> mCreateFromDBTroopUnitIDs = new List<long>();

        public Unit CreateStaticUnit(Extend.StaticUnitConfig staticUnitConfig)
        {
            var id = staticUnitConfig.ID;
            if (Scene.IsKvkServer)
            { // 联盟对抗服每个城市生成一个独立的静态unitID
                // staticUnitCfgID below still carries the config id when a generated id replaces
                // it.
                id = IdGenerater.Instance.GenerateId();
            }
            var unitInfo = new UnitInfo
            {
                typeID = staticUnitConfig.typeID,
                Pos3 = staticUnitConfig.transform.position,
                id = id,
                staticUnitCfgID = staticUnitConfig.ID
            };
            var unit = CreateUnit(staticUnitConfig.unitType, staticUnitConfig.typeID, staticUnitConfig.seaAreaFlag, unitInfo);
            // The rotation is set after CreateUnit has initialised the unit and possibly entered
            // it.
            if (unit != null)
                unit.Rotation = staticUnitConfig.transform.rotation;
            return unit;
        }
        
        public Unit CreateObserverUnit(long unitID, Vector3 pos, SeaAreaFlag originSeaArea)
        {
            var typeID = 10001;
            // With a unitID of 0, CreateUnit generates a new id.
            var unitInfo = new UnitInfo
            {
                id = unitID,
                typeID = typeID,
                Pos3 = pos,
            };
            
            return CreateUnit(100, typeID, originSeaArea, unitInfo);
        }

        /// <summary>
        ///  客户端测试观察模拟战斗用的
        /// </summary>
        public Unit CreateUnitByTypeid(int unitType, int typeid, Vector3 pos, SeaAreaFlag originSeaArea)
        {
            // No id is set, so CreateUnit always generates a new one.
            var unitInfo = new UnitInfo
            {
                typeID = typeid,
                Pos3 = pos,
            };
            
            return CreateUnit(unitType, typeid, originSeaArea, unitInfo);
        }
        
        public Unit CreateTroop(int typeid, TroopUnitInfo info, Vector3 pos, Vector3 eulerAngles, long ownerId, SeaAreaFlag originSeaArea, int serverId, CrossUnitInfo crossUnitInfo, long followedUnitId = 0)
        {
            // The unit id comes from the troop info rather than the generator. The owner's unit
            // type is looked up in this scene, with 2 used when the owner is not found.
            var unitInfo = new UnitInfo
            {
                typeID = typeid,
                Pos3 = pos,
                Dir = eulerAngles,
                id = info.troopInfo.ID,
                troopInfo = info,
                ownerID = ownerId,
                ownerUnitType = GetSystem<UnitSystem>().GetUnit(ownerId)?.UnitType ?? 2,
                serverId = serverId,
                crossInfo = crossUnitInfo
            };
            
            // Movement info is only created for a positive followedUnitId.
            if (followedUnitId > 0)
                unitInfo.movementInfo = new MovementUnitInfo { followedUnitId = followedUnitId };
            
            return CreateUnit(7, typeid, originSeaArea, unitInfo);
        }
        #endregion
    }
}
