/*
 * Client side of an exploration unit, a circle of gathering points. Scene entry finds the "Gather"
 * child under the display object and turns one child per unlocked resource index into a clickable
 * point with a HUD widget. Unlock-count notifications grow or shrink that set. mQuestUnitInfo is
 * the shared state: the unlocked count and, per resource index, the ids of troops gathering there.
 * Troop-id helpers, admission checks in CheckCanCreateTroop, and an expire queue keyed by resource
 * index and ordered by the earliest troop finish time all read and change that map.
 */
using System.Collections.Generic;
using System.Linq;
using Extend;
using GameCommon;
using GameCommon.Pool;
using GameEvent;
using MapCommon;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Transform = UnityEngine.Transform;

namespace Map
{
    public sealed partial class ExploreComp : UnitComp
    {
        /// <summary>
        /// Parent of the point objects; child i is the point for resource index i, which lets
        /// HandleClickPoint map a clicked object back to its index.
        /// </summary>
        private Transform mPointsRootTransform;
        /// <summary>
        /// Displays indexed by resource index. Entries are created when points unlock and stay in
        /// the list when the count shrinks, so they can be reused.
        /// </summary>
        private List<GatheringPointDisplay> mPointDisplays;
        private alteria.QuestUnitInfo mQuestUnitInfo;
        /// <summary>
        /// Expire queue keyed by resource index; each key is queued at the earliest finish time of
        /// its troops.
        /// </summary>
        private GameCommon.ExpireQueue<int> mExploreExpireQueue;

        /// <summary>
        /// Moves the view to the point's world center, then opens the quest popup for that index
        /// and selects the unit with the index. Only acts when the unit config is a
        /// GatheringCircleConfig.
        /// </summary>
        public void SelectGatheringPoint(int resIndex)
        {
            if (Master.UnitConfig is GatheringCircleConfig cfg && cfg != null)
            {
                var pos = cfg.GetPointWorldCenter(resIndex);
                UIHelper.GoToWorldByPosition(pos, () =>
                {
                    // The unit may be gone by the time the callback runs, so it must not touch
                    // Master then.
                    if (Master == null || Master.IsDestroyed)
                    {
                        return;
                    }
                    WndMgr.Show<UIMapQuestPopup>(new UIMapQuestPopupData
                    {
                        unitType = Master.UnitType,
                        unityTypeID = Master.TypeID,
                        resIndex = resIndex,
                        unitID = Master.ID,
                        pos = pos,
                    });
                    GetSystem<SelectSystem>().Select(Master.ID, false, null, resIndex);
                });
            }
        }

        /// <summary>
        /// Returns null before any point has been built or for an index outside the list. An index
        /// that is locked again can still return its kept, hidden display.
        /// </summary>
        public GatheringPointDisplay GetPointDisplay(int resIndex)
        {
            if (mPointDisplays == null)
            {
                return null;
            }
            if (resIndex < 0 || resIndex >= mPointDisplays.Count)
            {
                return null;
            }
            return mPointDisplays[resIndex];
        }

        /// <summary>
        /// Applies the config's Y rotation to the point root so the points line up with the circle,
        /// then builds points for indices 0 to ResUnlockedNum - 1 as a growth from zero.
        /// </summary>
        private void InitPoints()
        {
            var rootTransform = GetComponent<DisplayComp>().GameObject.transform;
            mPointsRootTransform = rootTransform.Find("Gather");
            if (mPointsRootTransform != null)
            {
                if (Master.UnitConfig is GatheringCircleConfig cfg && cfg != null)
                {
                    mPointsRootTransform.localRotation = Quaternion.Euler(0, cfg.rotateAngle, 0);
                }
            }
            else
            {
                Logger.ErrorFormat("GatheringCircle [{0}:{1}] points root not found", Master.TypeID, Master.UnitConfig.DKPrefab);
            }
            if (ResUnlockedNum > 0)
            {
                UpdatePoints(0, ResUnlockedNum);
            }
        }

        /// <summary>
        /// Removes the click listener and HUD widget of every stored display, including hidden
        /// ones, and empties the list so the next InitPoints builds fresh displays.
        /// </summary>
        private void DeInitPoints()
        {
            if (mPointDisplays != null && mPointDisplays.Count > 0)
            {
                foreach (var point in mPointDisplays)
                {
                    UIHelper.RemoveListener(GARBEZO.EventTriggerType.PointerDown, point.GameObject);
                    UIHUDMapWidgets.HideUnit(point.ID, null);
                }
                mPointDisplays.Clear();
            }
            mPointsRootTransform = null;
        }

        /// <summary>
        /// Brings the active points from oldNum to newNum. Growth enables each point's collider,
        /// adds a click listener and shows the HUD widget. Shrinking undoes these for the indices
        /// from newNum upward. Both sides are clamped to the child count, and an error is logged
        /// when they exceed it. Example: oldNum 2, newNum 5, 4 children: i runs 2..3 and an error
        /// is logged.
        /// </summary>
        private void UpdatePoints(int oldNum, int newNum)
        {
            if (mPointDisplays == null)
            {
                mPointDisplays = new List<GatheringPointDisplay>();
            }
            if (newNum > oldNum)
            {
                var count = mPointsRootTransform.childCount;
                var iteratorNum = newNum;
                if (newNum > count)
                {
                    iteratorNum = count;
                    Logger.ErrorFormat("GatheringCircle [{0}:{1}] points count error, oldNum:{2}, newNum:{3}, childCount:{4}",
                        Master.TypeID, Master.UnitConfig.DKPrefab, oldNum, newNum, count);
                }
                for (int i = oldNum; i < iteratorNum; i++)
                {
                    var point = mPointsRootTransform.GetChild(i);
                    if (point.TryGetComponent(out Collider col))
                    {
                        col.enabled = true;
                    }
                    UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, point.gameObject, HandleClickPoint);
                    GatheringPointDisplay pointDisplay;
                    // Reuses a display left from an earlier shrink, which keeps its generated ID
                    // stable for the HUD.
                    if (i < mPointDisplays.Count)
                    {
                        pointDisplay = mPointDisplays[i];
                    }
                    else
                    {
                        // A config that is not a GatheringCircleConfig yields config id 0.
                        var cfgID = 0;
                        cfgID = (Master.UnitConfig as GatheringCircleConfig)?.resId ?? 0;
                        pointDisplay = new GatheringPointDisplay
                        {
                            ID = Singleton<IdGenerater>.Instance.GenerateId(),
                            MasterID = Master.ID,
                            ResIndex = i,
                            GatheringCfgID = cfgID,
                            GameObject = point.gameObject,
                            HeadRoot = point.Find("uiMountPoint/Head"),
                            NameRoot = point.Find("uiMountPoint/Name"),
                        };
                        mPointDisplays.Add(pointDisplay);
                    }
                    // The HUD layer mask comes from the scene mode the unit belongs to.
                    var mask = SceneLayerUtils.GetHudLayer(Master.BelongScene.SceneMode);
                    UIHUDMapWidgets.ShowUnit(pointDisplay.ID, HudTypes.LevelInfo, pointDisplay, (int)mask);
                }
            }
            else if (newNum < oldNum)
            {
                var count = mPointsRootTransform.childCount;
                var iteratorNum = oldNum;
                if (oldNum > count)
                {
                    iteratorNum = count;
                    Logger.ErrorFormat("GatheringCircle [{0}:{1}] points count error, oldNum:{2}, newNum:{3}, childCount:{4}",
                        Master.TypeID, Master.UnitConfig.DKPrefab, oldNum, newNum, count);
                }
                for (int i = newNum; i < iteratorNum; i++)
                {
                    var point = mPointsRootTransform.GetChild(i);
                    if (point.TryGetComponent(out Collider col))
                    {
                        col.enabled = false;
                    }
                    UIHelper.RemoveListener(GARBEZO.EventTriggerType.PointerDown, point.gameObject);
                    // Relies on the displays created by the earlier growth for these indices.
                    var pointDisplay = mPointDisplays[i];
                    var mask = SceneLayerUtils.GetHudLayer(Master.BelongScene.SceneMode);
                    UIHUDMapWidgets.HideUnit(pointDisplay.ID, (int)mask);
                }
            }
        }

        /// <summary>
        /// The listener only passes the GameObject, so the index is found by scanning the root's
        /// children. Clicks on objects that are not direct children are ignored.
        /// </summary>
        private void HandleClickPoint(GameObject go, PointerEventData data)
        {
            var index = -1;
            for (int i = 0; i < mPointsRootTransform.childCount; i++)
            {
                if (go == mPointsRootTransform.GetChild(i).gameObject)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
            {
                return;
            }
            SelectGatheringPoint(index);
        }

        #region message handle
        /// <summary>
        /// Adds each (resource index, troop id) pair; ids that are already stored or not positive
        /// are ignored by AddTroopId.
        /// </summary>
        [MsgHandler(MsgScopeType.UNIT)]
        private void OnAddQuestResTroopInfoNtf(alteria.AddQuestResTroopInfoNtf ntf)
        {
            foreach (var kv in ntf.addResInfos)
            {
                OnAddResTroopInfo(kv.Key, kv.Value);
            }
        }

        [MsgHandler(MsgScopeType.UNIT)]
        private void OnRemoveQuestResTroopInfoNtf(alteria.RemoveQuestResTroopInfoNtf ntf)
        {
            // removeIds and removeTroopIds are parallel lists, so the whole notification is
            // dropped when they are empty or differ in length.
            if (ntf.removeIds == null || ntf.removeIds.Count == 0 || ntf.removeIds.Count != ntf.removeTroopIds.Count)
            {
                return;
            }
            for (int i = 0; i < ntf.removeIds.Count; i++)
            {
                OnRemoveResTroopInfo(ntf.removeIds[i], ntf.removeTroopIds[i]);
            }
        }

        [MsgHandler(MsgScopeType.UNIT)]
        private void OnUpdateGatheringPointNumNtf(alteria.UpdateGatheringPointNumNtf ntf)
        {
            UpdateResUnlockedNum(ntf.resUnlockedNum);
        }
        #endregion

        /// <summary>
        /// Ensures mQuestUnitInfo is never null for the other members, then moves any single-troop
        /// entries into the per-index troop lists.
        /// </summary>
        public override void InitFromData(alteria.UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            mQuestUnitInfo = unitInfo.questUnitInfo ?? new alteria.QuestUnitInfo();
            CheckResTroopData();
        }

        public override void GetUnitInfo(alteria.UnitInfo unitInfo, bool isPersistent = false)
        {
            base.GetUnitInfo(unitInfo, isPersistent);
            unitInfo.questUnitInfo = mQuestUnitInfo;
        }

        public override void EnterScene()
        {
            base.EnterScene();
            InitPoints();
        }

        /// <summary>
        /// Tears down in the reverse order of EnterScene: own state first, then base.ExitScene
        /// last.
        /// </summary>
        public override void ExitScene()
        {
            mExploreExpireQueue?.Clear();
            mExploreExpireQueue?.Destroy();
            mExploreExpireQueue = null;
            DeInitPoints();
            base.ExitScene();
        }

        /// <summary>
        /// Does nothing when the count is unchanged. Listeners of OnResUnlockedNumChanged run after
        /// the new value is stored and before the points are updated.
        /// </summary>
        public void UpdateResUnlockedNum(int num)
        {
            if (mQuestUnitInfo.resUnlockedNum != num)
            {
                var oldNum = mQuestUnitInfo.resUnlockedNum;
                mQuestUnitInfo.resUnlockedNum = num;
                OnResUnlockedNumChanged?.Invoke(oldNum, num);
                UpdatePoints(oldNum, num);
            }
        }

        /// <summary>
        /// 检查行进的部队是否可以创建
        /// </summary>
        public GameCommon.ErrorCode CheckCanCreateTroop(int resIndex, long troopID, long playerID, long unionID)
        {
            // 位置未解锁
            if (resIndex < 0 || resIndex >= mQuestUnitInfo.resUnlockedNum)
            {
                return GameCommon.ErrCode.ErrCodeExploreResLock;
            }

            // 行进已存在的部队
            if (troopID > 0)
            {
                // 靶子单位保护期
                if (InProtect)
                {
                    return GameCommon.ErrCode.ErrCodeTroopTargetInProtectStage;
                }

                // 部队不存在
                if (!ContainTroopId(resIndex, troopID))
                {
                    return GameCommon.ErrCode.ErrCodeExploreResTroopNotExisted;
                }
                var troop = GetSystem<UnitSystem>().GetUnit(troopID);
                // The id is stored but no unit exists for it, so the stale id is dropped and the
                // request is allowed.
                if (troop == null)
                {
                    UpdateGatherTroopID(resIndex, troopID, false);
                    return GameCommon.ErrCodeCommon.ErrCodeSuccess;
                }
                else
                {
                    if (troop.GetComponent<TroopComp>().IsFriendly(playerID, unionID))
                    {
                        return GameCommon.ErrCode.ErrCodeTroopIsFriend;
                    }
                }
            }
            // 新建部队
            else
            {
                // 部队已满
                if (GatherTroopNum(resIndex) >= PlayerNum)
                {
                    return GameCommon.ErrCode.ErrCodeExploreResTroopFull;
                }
            }
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        public void UpdateExploreFinishTime(long troopID, int resIndex, long finishTime)
        {
        }

        public void OnTroopArrive(long arriveTroopId)
        {
        }

        /// <summary>
        /// Rebuilds the expire queue from scratch. For each index, troops whose finish time has
        /// passed are settled at once, troops with finish time 0 are skipped, and the earliest
        /// future time is queued. Example: now 100, finish times 90, 150, 120: the first is settled
        /// and the index is queued at 120. Entries are put without a timer rebuild, and
        /// RebuildTimer runs once at the end.
        /// </summary>
        private void CheckSettlements()
        {
            var resIds = mQuestUnitInfo.resId2Troops.Keys;
            var unitSystem = GetSystem<UnitSystem>();
            var now = GameTime.Time;
            ExploreExpireQueue.Clear();
            if (mQuestUnitInfo.resId2Troops.Count <= 0)
            {
                return;
            }
            using var pooledTroopIds = ListPool<long>.Get(out var troopIds);
            // finishTime is declared outside the point loop and reset for each point, so every
            // key is queued with its own earliest time.
            var finishTime = 0L;
            foreach (var key in resIds)
            {
                var troopIdsInThisRes = mQuestUnitInfo.resId2Troops[key].troopIds;
                if (troopIdsInThisRes.Count > 0)
                {
                    troopIds.Clear();
                    finishTime = 0L;
                    // Iterates a copy, so changes to the stored list during settlement cannot
                    // break the enumeration.
                    troopIds.AddRange(troopIdsInThisRes);
                    // Update the finish time of all the troops.
                    foreach (var id in troopIds)
                    {
                        var troop = unitSystem.GetUnit(id)?.GetComponent<TroopComp>();
                        if (troop == null)
                        {
                            continue;
                        }
                        var troopFinishTime = troop.ExploreFinishTime;
                        // Revert exist troops is going to finish explore.
                        if (troopFinishTime > 0)
                        {
                            if (troopFinishTime > now)
                            {
                                // still in progress
                                if (finishTime == 0 || troopFinishTime < finishTime)
                                {
                                    finishTime = troopFinishTime;
                                }
                            }
                            else
                            {
                                OnExploreFinish(key, id, "TroopBackGatherCompleteAuto");
                            }
                        }
                    }
                    if (finishTime > 0)
                    {
                        ExploreExpireQueue.Put(finishTime, key,false);
                    }
                }
            }
            ExploreExpireQueue.RebuildTimer();
        }

        /// <summary>
        /// Expire-queue callback for one index: settles the troop with the earliest finish time
        /// once that time has come, then re-queues the index or removes it from the queue.
        /// </summary>
        private void OnExploreFinish(int resID)
        {
            CalculateLatelyTroopId(resID, out var troopId, out var finishTime);
            if (finishTime <= GameTime.Time)
            {
                OnExploreFinish(resID, troopId, "TroopBackGatherCompleteAuto");
                UpdateExpireQueue(resID, true);
            }
        }

        /// <summary>
        /// Settles the troop's exploration and marks it finished. Ids that are not positive and
        /// units that no longer exist are skipped.
        /// </summary>
        private void OnExploreFinish(int resID, long troopId, string reason)
        {
            if (troopId <= 0)
            {
                return;
            }
            var troop = GetSystem<UnitSystem>().GetUnit(troopId)?.GetComponent<TroopComp>();
            troop?.ExploreSettlement(false);
            if (troop == null)
            {
                return;
            }
            troop.SetExploreFinish(true);
        }

        /// <summary>
        /// Idempotent wrapper: an add of a stored id or a remove of a missing id does nothing.
        /// </summary>
        private void UpdateGatherTroopID(int resIndex, long troopID, bool add)
        {
            var contain = ContainTroopId(resIndex, troopID);
            if (add)
            {
                if (contain)
                {
                    return;
                }
                AddTroopId(resIndex, troopID);
            }
            else
            {
                if (!contain)
                {
                    return;
                }
                RemoveTroopId(resIndex, troopID);
            }
        }

        private void OnAddResTroopInfo(int resIndex, long troopID)
        {
            AddTroopId(resIndex, troopID);
        }

        /// <summary>
        /// Keeps the queue entry for an index in step with its earliest troop: the entry is reset
        /// or inserted when a troop is found, and popped when none is left.
        /// </summary>
        private void UpdateExpireQueue(int resIndex, bool needRebuildTimerImp)
        {
            CalculateLatelyTroopId(resIndex, out var newTroopID, out var newExpireTime);
            if (newTroopID > 0)
            {
                if (ExploreExpireQueue.CheckIsIn(resIndex))
                {
                    ExploreExpireQueue.Reset(newExpireTime, resIndex);
                }
                else
                {
                    ExploreExpireQueue.Put(newExpireTime, resIndex, needRebuildTimerImp);
                }
            }
            else
            {
                if (ExploreExpireQueue.CheckIsIn(resIndex))
                {
                    ExploreExpireQueue.Pop(resIndex);
                }
            }
        }

        private void OnRemoveResTroopInfo(int resIndex, long troopID)
        {
            RemoveTroopId(resIndex, troopID);
        }

        private ExpireQueue<int> ExploreExpireQueue => mExploreExpireQueue;

        /// <summary>
        /// True when the config enables protection or more than one player may gather per point.
        /// Example: Protect false, PlayerNum 3 gives true.
        /// </summary>
        public bool InProtect
        {
            get
            {
                //配置是否开启保护
                var protectEnable = GatheringCircleConfig.I(Master.TypeID)?.Protect ?? false;
                return protectEnable || PlayerNum > 1;
                
            }
        }

        /// <summary>
        /// Per-point troop capacity. A missing config or a value of 0 or less becomes 1.
        /// </summary>
        public int PlayerNum
        {
            get
            {
                var num = GatheringCircleConfig.I(Master.TypeID)?.PlayerNum ?? 1;
                if (num <= 0)
                {
                    num = 1;
                } 
                return num;
            }
        }

        /// <summary>
        /// Returns the first stored troop for the index, or 0 when there is none.
        /// </summary>
        public long GetGatherTroopID(int resIndex)
        {
            if (!mQuestUnitInfo.resId2Troops.TryGetValue(resIndex, out var info)
                || info.troopIds.Count <= 0)
            {
                return 0;
            }
            return info.troopIds[0];
        }

        public bool HasFreeGather(int resIndex)
        {
            return GatherTroopNum(resIndex) < PlayerNum;
        }

        public int ResUnlockedNum => mQuestUnitInfo.resUnlockedNum;

        /// <summary>
        /// Moves each positive value of the single-id map resId2TroopId into the list map
        /// resId2Troops, then clears the old map. Example: {3: 77, 4: 0} adds 77 under index 3,
        /// skips index 4, and leaves resId2TroopId empty.
        /// </summary>
        private void CheckResTroopData()
        {
            if (mQuestUnitInfo.resId2TroopId.Count > 0)
            {
                foreach (var pair in mQuestUnitInfo.resId2TroopId)
                {
                    if (pair.Value > 0)
                    {
                        if (!mQuestUnitInfo.resId2Troops.TryGetValue(pair.Key, out var info))
                        {
                            info = new alteria.QuestTroopInfo();
                            mQuestUnitInfo.resId2Troops[pair.Key] = info;
                        }
                        info.troopIds.Add(pair.Value);
                    }
                }
                // 清空resId2TroopId
                mQuestUnitInfo.resId2TroopId.Clear();
            }
        }

        private int GatherTroopNum(int resId)
        {
            if (!mQuestUnitInfo.resId2Troops.TryGetValue(resId, out var info))
            {
                return 0;
            }
            return info.troopIds.Count;
        }

        /// <summary>
        /// Finds the stored troop with the smallest ExploreFinishTime. With no entry for the index
        /// the result is id 0 and end time long.MaxValue. When no stored id resolves to a troop,
        /// the result is id 0 and end time 0 if the list is empty. Otherwise it retries with count
        /// decreased, and when the count runs out from the default 5 the result is id 0 and
        /// long.MaxValue. A null count never stops the recursion early.
        /// </summary>
        private void CalculateLatelyTroopId(int resIndex, out long troopID, out long endTime, int? count = 5)
        {
            endTime = long.MaxValue;
            troopID = 0;
            if (count is <= 0)
            {
                return;
            }
            var unitSystem = GetSystem<UnitSystem>();
            if (mQuestUnitInfo.resId2Troops.TryGetValue(resIndex, out var info))
            {
                var troopIdsInThisRes = info.troopIds;
                using var pooledTroopIds = ListPool<long>.Get(out var troopIds);
                troopIds.AddRange(troopIdsInThisRes);
                foreach (var id in troopIds)
                {
                    var troop = unitSystem.GetUnit(id)?.GetComponent<TroopComp>();
                    if (troop != null && troop.ExploreFinishTime < endTime)
                    {
                        troopID = id;
                        endTime = troop.ExploreFinishTime;
                    }
                }

                if (!info.troopIds.Contains(troopID))
                {
                    troopID = 0;
                    endTime = 0;
                    if (info.troopIds.Count > 0)
                    {
                        count--;
                        CalculateLatelyTroopId(resIndex, out troopID, out endTime, count);
                    }
                }
            }
        }

        private bool ContainTroopId(int resId, long troopID)
        {
            if (mQuestUnitInfo.resId2Troops.TryGetValue(resId, out var info)
                && info.troopIds != null
                && info.troopIds.Count > 0
                && info.troopIds.Contains(troopID))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rejects ids that are 0 or less, creates the index entry on demand and stores each id
        /// once. Returns whether it was added.
        /// </summary>
        private bool AddTroopId(int resId, long troopID)
        {
            if (troopID <= 0)
            {
                return false;
            }
            if (!mQuestUnitInfo.resId2Troops.TryGetValue(resId, out var info))
            {
                info = new alteria.QuestTroopInfo();
                mQuestUnitInfo.resId2Troops[resId] = info;
            }
            if (!info.troopIds.Contains(troopID))
            {
                info.troopIds.Add(troopID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drops the index key once its list is empty, so GatherTroopNum and GetGatherTroopID then
        /// fall back to 0 for it.
        /// </summary>
        private bool RemoveTroopId(int resId, long troopID)
        {
            if (troopID <= 0)
            {
                return false;
            }
            if (mQuestUnitInfo.resId2Troops.TryGetValue(resId, out var info))
            {
                var needRemove = info.troopIds.Remove(troopID);
                if (info.troopIds.Count == 0)
                {
                    mQuestUnitInfo.resId2Troops.Remove(resId);
                }
                return needRemove;
            }
            return false;
        }
    }

    /// <summary>
    /// Per-point data handed to the HUD as the widget source: the HUD id, owning unit, resource
    /// index, config id and mount transforms.
    /// </summary>
    public class GatheringPointDisplay
    {
        public long ID { get; set; }
        public long MasterID { get; set; }
        public int ResIndex { get; set; }
        public int GatheringCfgID { get; set; }
        public GameObject GameObject { get; set; }
        public Transform HeadRoot { get; set; }
        public Transform NameRoot { get; set; }
    }
}
