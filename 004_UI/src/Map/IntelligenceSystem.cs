/*
 * Keeps map markers for the player's intelligence tasks in step with the task data in
 * IntelligenceMeta, and places each marker on free ground near the player's city. Once the city is
 * entered, StartupAsync builds a TaskView for each shown task in priority order, then subscribes
 * to task-update, task-start and obstacle events. A TaskView is either a client-side monster unit
 * or a pooled model with a HUD widget, and both open the unit info window on click. Any moved
 * position is sent back through RequestSetTaskPos. Obstacle events set a shared reason flag, so
 * that one repositioning pass runs on the next frame.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Troop;
using GameEvent;
using Logic;
using Map.UnitBuilder;
using MapCommon;
using Services.Pool.UObjectPool;
using GARBEZO;
using GARBEZO.Localization;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnitTypeCommon = GameCommon.Const.CUnitType;

namespace Map
{
    /// <summary>
    /// Owns one TaskView per task ID, the root transform that model views hang under, and the
    /// cancellation source for its async work; these are created in Initialize and OnSceneLoaded
    /// and torn down in PreDestroy.
    /// </summary>
    public class IntelligenceSystem : SceneSystem
    {
        /// <summary>
        /// Visual for one task: a monster unit registered in UnitSystem when the task config parses
        /// as a monster, otherwise a pooled model loaded asynchronously. IsMonster decides whether
        /// MonsterUnitID or GameObject is the meaningful field.
        /// </summary>
        public class TaskView
        {
            /// <summary>
            /// Owning system; set to null in Destroy, so a model that finishes loading afterwards
            /// is returned to the pool instead of being shown.
            /// </summary>
            private IntelligenceSystem mSystem;

            public long ID { get; }
            public GameObject GameObject { get; private set; }
            /// <summary>
            /// Last value given to SetPosition. It is kept even before the model exists, so
            /// GotGameObject can place the model, and IntersectTaskOccupant reads it.
            /// </summary>
            public Vector3 Position { get; private set; }
            /// <summary>
            /// While true, IntersectTaskOccupant ignores this view, so a view being re-placed does
            /// not block its own current spot or other views being placed in the same pass.
            /// </summary>
            public bool AdjustingPosition { get; set; }
            public bool IsMonster { get; private set; }
            public long MonsterUnitID { get; private set; }

            /// <summary>
            /// ID and mSystem are assigned before Init because Init reads both: the ID becomes the
            /// monster's bind ID and mSystem supplies the unit system.
            /// </summary>
            public TaskView(IntelligenceTaskData taskData, IntelligenceSystem system)
            {
                ID = taskData.id;
                mSystem = system;
                Init(taskData);
            }

            /// <summary>
            /// For a monster the unit itself is moved; if the unit is missing, only Position is
            /// stored. For a model that is still loading, only Position is stored, and
            /// GotGameObject applies it later.
            /// </summary>
            public void SetPosition(Vector3 pos)
            {
                Position = pos;

                if (IsMonster)
                {
                    var unit = mSystem?.GetSystem<UnitSystem>().GetUnit(MonsterUnitID);
                    if (unit != null)
                    {
                        unit.Position = pos;
                        return;
                    }
                }
                else if (GameObject != null)
                {
                    GameObject.transform.position = pos;
                }
            }

            /// <summary>
            /// removeUnit is false from PreDestroy and true from DelTaskView, so only single-task
            /// deletion removes the monster unit from UnitSystem. mSystem is cleared last, which
            /// marks the view as dead for a GotGameObject that is still pending.
            /// </summary>
            public void Destroy(bool removeUnit)
            {
                if (IsMonster)
                {
                    if (removeUnit)
                    {
                        mSystem?.GetSystem<UnitSystem>().RemoveUnit(MonsterUnitID);
                    }
                }
                else if (GameObject != null)
                {
                    // The click listener and HUD widget are removed before the object returns to
                    // the pool, so the reused pooled object carries no stale handler or widget.
                    UIHelper.RemoveListener(GARBEZO.EventTriggerType.PointerClick, GameObject);
                    UIHUDMapWidgets.HideUnit(ID, (int)SceneLayerUtils.GetHudLayer(SceneMode.Map));
                    Singleton<GameObjectPool>.Instance.Release(GameObject);
                    GameObject = null;
                }

                this.mSystem = null;
            }

            /// <summary>
            /// Monster views route the click through the unit's DisplayComp, as if the unit was
            /// tapped on the map. If the unit is gone, or for model views, it falls back to
            /// OnClick, which opens the info window directly.
            /// </summary>
            public void HandleClick()
            {
                if (IsMonster)
                {
                    var unit = mSystem.GetSystem<UnitSystem>().GetUnit(MonsterUnitID);
                    if (unit != null)
                    {
                        unit.GetComponent<DisplayComp>().HandleClick();
                        return;
                    }
                }

                OnClick(null, null);
            }

            /// <summary>
            /// An unknown task config leaves the view empty (not a monster, no GameObject), so
            /// SetPosition and Destroy then only touch Position.
            /// </summary>
            private void Init(IntelligenceTaskData taskData)
            {
                var taskCfg = CIntelligenceTask.I(taskData.cfgID);
                if (taskCfg == null)
                {
                    return;
                }

                var (isMonster, monsterCfg) = IntelligenceUtils.ParseMonsterInfo(taskCfg);
                if (isMonster)
                {
                    IsMonster = true;

                    // The unit is owned by the player's city and tagged with the Intelligence
                    // source and this task ID as bind ID; the obstacle handlers later read that
                    // bind ID back through MonsterComp to find the task.
                    var unitInfo = new UnitInfo
                    {
                        typeID = monsterCfg.ID,
                        ownerID = G.Player.CityID,
                        monsterInfo = new MonsterUnitInfo
                        {
                            createSource = MonsterCreateSource.Intelligence,
                            createSourceBindID = taskData.id,
                            taskCfgID = taskData.cfgID,
                            taskSourceCfgID = taskData.sourceCfgID
                        }
                    };
                    // The soldier list is filled from the task's monster power together with the
                    // player's strongest soldiers.
                    IntelligenceUtils.FillMonsterSoldiers(taskData.monsterPower, G.Player.GetMeta<IntelligenceMeta>().StrongestSoldiers,  unitInfo.monsterInfo.soldiers);

                    // The unit is created client-side in the city's origin sea area with this
                    // system's monster builder, so it gets only the components that builder
                    // registers.
                    var unit = mSystem.GetSystem<UnitSystem>().CreateClientUnit(UnitTypeCommon.MONSTER, unitInfo.typeID, G.City.OriginSeaArea, unitInfo, mSystem.mIntelligenceMonsterBuilder);
                    if (unit != null)
                    {
                        MonsterUnitID = unit.ID;
                        // Subscribing OnClick here makes a tap on the monster open the same
                        // intelligence info window as a model view.
                        unit.GetComponent<DisplayComp>().OnClick += OnClick;
                    }
                }
                else
                {
                    var unitKey = IntelligenceUtils.GetTaskUnitModelDisplayKey(taskCfg);
                    // Loading is asynchronous and tied to the scene's cancellation token, so the
                    // view may be destroyed before GotGameObject runs.
                    Singleton<GameObjectPool>.Instance.GetWithDisplayKeyAsync(unitKey, cancellationToken: mSystem.Scene.GetCancellationToken()).ContinueWith(GotGameObject);
                }
            }

            /// <summary>
            /// A null object from a failed or cancelled load leaves the view without a model.
            /// </summary>
            private void GotGameObject(GameObject go)
            {
                if (go == null)
                {
                    return;
                }

                // The view was destroyed while loading, so the object goes straight back to the
                // pool.
                if (mSystem == null)
                {
                    Singleton<GameObjectPool>.Instance.Release(go);
                    return;
                }

                go.SetActive(true);
                var tf = go.transform;
                // Parenting with worldPositionStays false and then setting the world position from
                // Position applies any SetPosition calls made during the load.
                tf.SetParent(mSystem.mTaskRoot, false);
                tf.position = Position;
                tf.localScale = Vector3.one;
                tf.localRotation = Quaternion.identity;

                this.GameObject = go;

                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, go, OnClick, true);
                // The HUD widget is given this TaskView as its data source.
                UIHUDMapWidgets.ShowUnit(ID, HudTypes.LocalIntelligenceTask, this, (int)SceneLayerUtils.GetHudLayer(SceneMode.Map));
            }

            /// <summary>
            /// Reads the live task data by ID, so the camera target and info window use the current
            /// position; if the task was removed from IntelligenceMeta, the click does nothing. The
            /// window opens only in the callback, after the camera has moved to the task position.
            /// </summary>
            private void OnClick(GameObject go, PointerEventData data)
            {
                var taskData = G.Player.GetMeta<IntelligenceMeta>().GetTask(ID);
                if (taskData == null)
                {
                    return;
                }

                UIHelper.GoToWorldByPosition(taskData.pos.Pos3, () =>
                {
                    WndMgr.Show<UIMapUnitInfo>(new UIMapUnitInfoData
                    {
                        dataSource = UIMapUnitInfoData.DataSource.Intelligence,
                        intelligenceData = new UIMapUnitInfoData.IntelligenceData
                        {
                            taskID = ID,
                            taskCfgID = taskData.cfgID,
                            position = taskData.pos.Pos3,
                            isMonster = IsMonster,
                            monsterUnitID = MonsterUnitID
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Builder passed to CreateClientUnit for intelligence monsters. It fixes the unit type to
        /// monster, looks up monster configs, and registers the five listed components, including
        /// the DisplayComp that TaskView hooks for clicks and the MonsterComp that the obstacle
        /// handlers read.
        /// </summary>
        private class UnitIntelligenceMonsterBuilder : UnitBuilderBase
        {
            public override int UnitType()
            {
                return UnitTypeCommon.MONSTER;
            }

            public override IUnitConfigBase GetUnitConfig(int typeid)
            {
                return CUnitConfigMonster.I(typeid);
            }

            protected override void RegisterUnitCompTypes()
            {
                this.RegisterCompType<DisplayComp>();
                this.RegisterCompType<SelectComp>();
                this.RegisterCompType<FormulaAdapterComp>();
                this.RegisterCompType<MonsterComp>();
                this.RegisterCompType<NumericComp>();
            }
        }

        /// <summary>
        /// Pending cause of a full repositioning pass; None means no pass is queued.
        /// MyCityObstacleChanged is never downgraded to OtherObstacleAdded while a pass is pending.
        /// </summary>
        private enum AdjustAllTaskPositionReason
        {
            None,
            MyCityObstacleChanged,
            OtherObstacleAdded,
        }

        /// <summary>
        /// Maps config task Type to the statuses in which a view is shown. A type missing from the
        /// map, or a status missing from its array, makes UpdateTaskView delete the view; only type
        /// 3 keeps its view once Started.
        /// </summary>
        private static readonly Dictionary<int, IntelligenceTaskStatus[]> ViewStatusMap = new Dictionary<int, IntelligenceTaskStatus[]>
        {
            { 1, new IntelligenceTaskStatus[] { IntelligenceTaskStatus.NotStarted } },
            { 2, new IntelligenceTaskStatus[]{ IntelligenceTaskStatus.NotStarted } },
            { 3, new IntelligenceTaskStatus[]{ IntelligenceTaskStatus.NotStarted, IntelligenceTaskStatus.Started } },
            { 4, new IntelligenceTaskStatus[]{ IntelligenceTaskStatus.NotStarted } },
            { 5, new IntelligenceTaskStatus[]{ IntelligenceTaskStatus.NotStarted } },
            { 6, new IntelligenceTaskStatus[]{ IntelligenceTaskStatus.NotStarted } },
            { 7, new IntelligenceTaskStatus[]{ IntelligenceTaskStatus.NotStarted } }
        };


        private UnityEngine.Transform mTaskRoot;
        private CancellationTokenSource mCts;
        /// <summary>
        /// Written by OnObstacleAdded and reset to None at the end of AdjustAllTaskPositionAsync.
        /// </summary>
        private AdjustAllTaskPositionReason mAdjustAllTaskPositionReason = AdjustAllTaskPositionReason.None;
        private UnitIntelligenceMonsterBuilder mIntelligenceMonsterBuilder;
        /// <summary>
        /// Views are added only by UpdateTaskView and OnObstacleRemoved, and both check for an
        /// existing entry first.
        /// </summary>
        private Dictionary<long, TaskView> mTaskViews = new Dictionary<long, TaskView>();

        public override void Initialize()
        {
            base.Initialize();
            // Built once and shared by every monster unit this system creates.
            mIntelligenceMonsterBuilder = new UnitIntelligenceMonsterBuilder();
        }

        /// <summary>
        /// Creates the marker root at the world origin with identity rotation and unit scale, so a
        /// child's world position equals its Position. StartupAsync runs under a fresh token that
        /// PreDestroy cancels.
        /// </summary>
        public override void OnSceneLoaded()
        {
            mTaskRoot = new GameObject("IntelligenceTaskRoot").transform;
            // The root survives Unity scene loads, so PreDestroy destroys it explicitly.
            UnityEngine.Object.DontDestroyOnLoad(mTaskRoot.gameObject);
            mTaskRoot.position = UnityEngine.Vector3.zero;
            mTaskRoot.localScale = UnityEngine.Vector3.one;
            mTaskRoot.rotation = Quaternion.identity;

            mCts = new CancellationTokenSource();
            StartupAsync(mCts.Token).Forget();
        }

        /// <summary>
        /// Cancels first, which stops StartupAsync and any repositioning pass still waiting for its
        /// frame. Unregistering events next keeps the handlers from touching views while they are
        /// cleared. Views are destroyed with removeUnit false, so their monster units are not
        /// removed here.
        /// </summary>
        public override System.Threading.Tasks.Task PreDestroy(bool removeFromDB)
        {
            mCts?.Cancel();
            mCts?.Dispose();
            mCts = null;

            EventMgr.I.UnregisterEvent(this);

            foreach (var (taskID, taskView) in mTaskViews)
            {
                taskView.Destroy(false);
            }
            mTaskViews.Clear();

            if (mTaskRoot != null)
            {
                UnityEngine.Object.Destroy(mTaskRoot.gameObject);
                mTaskRoot = null;
            }

            return base.PreDestroy(removeFromDB);
        }

        /// <summary>
        /// Falls back to a unit whose ID equals the task ID when no view exists; if neither is
        /// found, nothing happens.
        /// </summary>
        public void WatchTask(long taskID)
        {
            if (this.mTaskViews.TryGetValue(taskID, out var taskView))
            {
                taskView.HandleClick();
                return;
            }

            var unit = this.GetSystem<UnitSystem>().GetUnit(taskID);
            if (unit != null)
            {
                unit.GetComponent<DisplayComp>()?.HandleClick();
                return;
            }
        }

        /// <summary>
        /// Uses the same lookups as WatchTask, so it reports true whenever WatchTask would find
        /// something to click.
        /// </summary>
        public bool CheckTaskCanWatch(long taskID)
        {
            if (this.mTaskViews.TryGetValue(taskID, out _))
            {
                return true;
            }

            var unit = this.GetSystem<UnitSystem>().GetUnit(taskID);
            if (unit != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// An unknown task returns ErrCodeIntelligenceTaskCfgNotExists. A NotStarted monster task
        /// opens troop creation and returns success without a request; a NotStarted non-monster
        /// task sends RequestStartTask and returns its code. A Started monster task is refused with
        /// ErrCodeIntelligenceAlreadyHasTroop; a Started non-monster task reruns OnStartTask
        /// locally with success. Any other status returns success and does nothing.
        /// </summary>
        public ErrorCode StartTask(long taskID, bool isRally)
        {
            var taskData = G.Player.GetMeta<IntelligenceMeta>().GetTask(taskID);
            if (taskData == null)
            {
                return ErrCode.ErrCodeIntelligenceTaskCfgNotExists;
            }

            if (taskData.status == IntelligenceTaskStatus.NotStarted)
            {
                var (isPirateMonster, pirateMonsterCfg) = IntelligenceUtils.ParseMonsterInfo(taskData.cfgID);
                if (isPirateMonster)
                {
                    // A full troop queue stops the call before any window opens.
                    if (!TroopUnitHelper.CheckTroopQueue(true))
                    {
                        return ErrCode.ErrCodeTroopQueueFull;
                    }

                    // Example: a monsterPower of 0 falls back to the power computed from the
                    // monster config's soldiers, while a positive value is used as is.
                    var pirateMonsterCombatPower = taskData.monsterPower;
                    if (pirateMonsterCombatPower <= 0)
                    {
                        //兼容之前的数据 后端没有给专用的排兵战力
                        pirateMonsterCombatPower = TroopUtils.CalcMonsterSoldierCombatPower(pirateMonsterCfg.Soldiers);
                    }
                    var taskCfg = CIntelligenceTask.I(taskData.cfgID);
                    // Both the target unit ID and the owner ID are the task ID, so the troop
                    // window targets the task rather than a spawned unit.
                    var targetData = new UITroopCreateDataMapUnit(new TargetInfoData
                    {
                        unitType = UnitTypeCommon.MONSTER,
                        unitID = taskID,
                        typeID = pirateMonsterCfg.ID,
                        ownerUnitType = 14,
                        ownerID = taskID,
                        ownerTypeID = taskData.cfgID,
                        targetPos = new Vec3 { V3 = taskData.pos.Pos3 },
                        isPirateTaskMonster = taskCfg.Type == 1
                    })
                    {
                        TargetPower = pirateMonsterCombatPower,
                        TaskId = taskCfg.TaskID
                    };
                    // A HeroID of 0 adds no recommended hero.
                    if (taskCfg.HeroID != 0)
                    {
                        targetData.RecommendHeroCfgIds.Add(taskCfg.HeroID);
                    }

                    var createTroopData = new UIMapCreateTroopData
                    {
                        createData = targetData
                    };
                    // isRally chooses the rally timing popup over the direct troop window; both
                    // receive the same data.
                    if (isRally)
                    {
                        WndMgr.Show<UIRallyTimePop>(createTroopData);
                    }
                    else
                    {
                        WndMgr.Show<UIMapCreateTroop>(createTroopData);
                    }
                }
                else
                {
                    var errCode = G.Player.GetMeta<IntelligenceMeta>().RequestStartTask(taskID);
                    // The error is shown to the player before the code is returned to the caller.
                    UIHelper.CheckErrorCode(errCode, true);
                    return errCode;
                }
            }
            else if (taskData.status == IntelligenceTaskStatus.Started)
            {
                if (IntelligenceUtils.ParseMonsterInfo(taskData.cfgID).isValid)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeIntelligenceAlreadyHasTroop);
                    return ErrCode.ErrCodeIntelligenceAlreadyHasTroop;
                }
                else
                {
                    // Handled as if the start had just been confirmed with success; for a
                    // CollectResource task this requests finishing the task again.
                    this.OnStartTask(taskData.id, ErrCodeCommon.ErrCodeSuccess);
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Polls every frame until the city exists and has been entered, because placement reads
        /// the city and its position. Tasks are placed in CompareTask order, so higher-priority
        /// types claim spots near the city first. Event handlers are registered only after that,
        /// and only when IntelligenceMeta exists.
        /// </summary>
        private async UniTaskVoid StartupAsync(CancellationToken cancellationToken)
        {
            while (G.City == null || !G.City.IsEntered)
            {
                await UniTask.NextFrame(cancellationToken);
            }

            var intelligenceMeta = G.Player?.GetMeta<IntelligenceMeta>();
            if (intelligenceMeta != null)
            {
                // Keys are copied into a pooled list so they can be sorted; the list goes back to
                // the pool when the using block ends.
                using (ListPool<long>.Get(out var taskIDs))
                {
                    taskIDs.AddRange(intelligenceMeta.Tasks.Keys);
                    taskIDs.Sort(CompareTask);
                    foreach (var taskID in taskIDs)
                    {
                        var taskData = intelligenceMeta.GetTask(taskID);
                        this.UpdateTaskView(taskData);
                    }
                }

                // Each handler is registered with this as owner, which lets UnregisterEvent(this)
                // in PreDestroy remove all four.
                EventMgr.I.RegisterEvent<IReadOnlyList<long>, IReadOnlyList<IntelligenceTaskData>>(TEventType.IntelligenceUpdateTask, this.OnIntelligenceUpdateTask, this);
                EventMgr.I.RegisterEvent<long, ErrorCode>(TEventType.IntelligenceStartTask, this.OnStartTask, this);
                EventMgr.I.RegisterEvent<Unit, int, bool>(TEventType.SceneObstacleAdded, this.OnObstacleAdded, this);
                EventMgr.I.RegisterEvent<Unit>(TEventType.SceneObstacleRemoved, this.OnObstacleRemoved, this);
            }
        }

        /// <summary>
        /// Records why positions must be checked again and queues at most one
        /// AdjustAllTaskPositionAsync. A pass starts only when the previous reason was None, so
        /// several obstacle events within one frame share a single pass. The player's city sets
        /// MyCityObstacleChanged; any other unit sets OtherObstacleAdded unless the city reason is
        /// already pending.
        /// </summary>
        private void OnObstacleAdded(Unit unit, int obstacleRadius, bool isPositionChanged)
        {
            var oldReason = mAdjustAllTaskPositionReason;

            if (unit == G.City)
            {
                mAdjustAllTaskPositionReason = AdjustAllTaskPositionReason.MyCityObstacleChanged;
            }
            else
            {
                if (unit.UnitType == UnitTypeCommon.MONSTER)
                {
                    // When the new obstacle is this player's intelligence monster, the view for
                    // its bound task is deleted with removeUnit true.
                    if (IntelligenceUtils.IsIntelligenceMonsterOwnPlayer(unit, G.PlayerID))
                    {
                        DelTaskView(unit.GetComponent<MonsterComp>().CreateSourceBindID);
                    }
                }

                if (mAdjustAllTaskPositionReason != AdjustAllTaskPositionReason.MyCityObstacleChanged)
                {
                    mAdjustAllTaskPositionReason = AdjustAllTaskPositionReason.OtherObstacleAdded;
                }
            }

            if (oldReason == AdjustAllTaskPositionReason.None)
            {
                // Uses mCts.Token, so a cancel from PreDestroy also drops a pass still waiting for
                // its frame.
                AdjustAllTaskPositionAsync(mCts.Token).Forget();
            }
        }

        /// <summary>
        /// Recreates a view for this player's living intelligence monster when its obstacle is
        /// removed, at the unit's position. It ignores non-monsters, units without MonsterComp,
        /// other create sources, dead monsters, other players' monsters, tasks that already have a
        /// view, and tasks or configs that are gone.
        /// </summary>
        private void OnObstacleRemoved(Unit unit)
        {
            if (unit.UnitType != UnitTypeCommon.MONSTER)
            {
                return;
            }

            var monsterComp = unit.GetComponent<MonsterComp>();
            if (monsterComp == null)
            {
                return;
            }

            if (monsterComp.CreateSource != MonsterCreateSource.Intelligence)
            {
                return;
            }

            if (monsterComp.IsDead)
            {
                return;
            }

            if (!IntelligenceUtils.IsIntelligenceMonsterOwnPlayer(unit, G.PlayerID))
            {
                return;
            }

            // 【特殊处理】当情报怪物从野外重新移动到主城保护圈外时，obstacle会被先remove然后再add，remove的时候一定不会有该task id
            // 所以在add的时候，如果发现有该task id的task view则不会强行重建而导致重复了
            var taskID = monsterComp.CreateSourceBindID;
            if (this.mTaskViews.ContainsKey(taskID))
            {
                return;
            }

            var taskData = G.Player.GetMeta<IntelligenceMeta>().GetTask(taskID);
            if (taskData == null)
            {
                return;
            }
            var cfg = CIntelligenceTask.I(taskData.cfgID);
            if (cfg == null)
            {
                return;
            }

            // Unlike UpdateTaskView, this skips the ViewStatusMap check and the position search:
            // the view goes straight to the unit's position, and no RequestSetTaskPos is sent.
            var taskView = new TaskView(taskData, this);
            mTaskViews.Add(taskID, taskView);
            taskView.SetPosition(unit.Position);
        }

        /// <summary>
        /// Waits one frame so obstacle events raised together collapse into one pass, then acts on
        /// the latest reason. All views are flagged AdjustingPosition first; each is unflagged once
        /// placed, in priority order, so later tasks avoid the new spots of earlier ones. The
        /// reason resets to None at the end, which lets the next obstacle event queue another pass.
        /// </summary>
        private async UniTaskVoid AdjustAllTaskPositionAsync(CancellationToken cancellationToken)
        {
            await UniTask.NextFrame(cancellationToken);

            var reason = mAdjustAllTaskPositionReason;
            switch (reason)
            {
                case AdjustAllTaskPositionReason.MyCityObstacleChanged:
                    using (ListPool<long>.Get(out var taskIDs))
                    {
                        foreach (var (taskID, taskView) in this.mTaskViews)
                        {
                            taskIDs.Add(taskID);
                            taskView.AdjustingPosition = true;
                        }

                        taskIDs.Sort(CompareTask);

                        var intelligenceMeta = G.Player.GetMeta<IntelligenceMeta>();
                        foreach (var taskID in taskIDs)
                        {
                            var taskView = mTaskViews[taskID];

                            var taskData = intelligenceMeta.GetTask(taskID);
                            // A view whose task data is gone keeps its position but is still
                            // unflagged.
                            if (taskData != null)
                            {
                                // City change: each task is placed again from scratch around the
                                // city; only a changed position is sent to the server and applied.
                                var newPosition = FindBornPosition(taskData);
                                if (taskView.Position != newPosition)
                                {
                                    intelligenceMeta.RequestSetTaskPos(taskID, newPosition);
                                    taskView.SetPosition(newPosition);
                                }
                            }
                            taskView.AdjustingPosition = false;
                        }
                    }
                    break;
                case AdjustAllTaskPositionReason.OtherObstacleAdded:
                    using (ListPool<long>.Get(out var taskIDs))
                    {
                        foreach (var (taskID, taskView) in this.mTaskViews)
                        {
                            taskIDs.Add(taskID);
                            taskView.AdjustingPosition = true;
                        }

                        taskIDs.Sort(CompareTask);

                        var intelligenceMeta = G.Player.GetMeta<IntelligenceMeta>();
                        foreach (var taskID in taskIDs)
                        {
                            var taskView = mTaskViews[taskID];

                            // Other obstacle: each view moves only to the nearest free spot around
                            // its current position.
                            var newPosition = FindValidPosition(taskView.Position);
                            if (taskView.Position != newPosition)
                            {
                                intelligenceMeta.RequestSetTaskPos(taskID, newPosition);
                                taskView.SetPosition(newPosition);
                            }
                            taskView.AdjustingPosition = false;
                        }
                    }
                    break;
            }
            mAdjustAllTaskPositionReason = AdjustAllTaskPositionReason.None;
        }

        /// <summary>
        /// Deletions run before updates.
        /// </summary>
        private void OnIntelligenceUpdateTask(IReadOnlyList<long> delTaskIDs, IReadOnlyList<IntelligenceTaskData> updateTaskDatas)
        {
            foreach (var taskID in delTaskIDs)
            {
                this.DelTaskView(taskID);
            }

            foreach (var taskData in updateTaskDatas)
            {
                this.UpdateTaskView(taskData);
            }
        }

        /// <summary>
        /// A task is shown only when its config exists, its Type is a key of ViewStatusMap and its
        /// status is in that entry; otherwise any view it has is removed with its unit. Example: a
        /// type-3 task in Started keeps its view, while a type-1 task in Started loses it. Existing
        /// views are reused and placed again.
        /// </summary>
        private void UpdateTaskView(IntelligenceTaskData taskData)
        {
            var cfg = CIntelligenceTask.I(taskData.cfgID);
            if (!(cfg != null && ViewStatusMap.TryGetValue(cfg.Type, out var showStatuses) && Array.IndexOf(showStatuses, taskData.status) >= 0))
            {
                this.DelTaskView(taskData.id);
                return;
            }

            if (!mTaskViews.TryGetValue(taskData.id, out var taskView))
            {
                taskView = new TaskView(taskData, this);
                mTaskViews.Add(taskView.ID, taskView);
            }
            this.UpdateTaskViewOccupy(taskView, taskData);
        }

        private void DelTaskView(long taskID)
        {
            if (!mTaskViews.TryGetValue(taskID, out var taskView))
            {
                return;
            }

            taskView.Destroy(true);
            // The entry is removed only after Destroy has released the view's unit or model.
            mTaskViews.Remove(taskID);
        }

        /// <summary>
        /// Flags the view as adjusting so its own old spot doesn't count as occupied during the
        /// search. A missing position, or one outside the valid range, gets a fresh born position
        /// that is always sent to the server. An in-range position is moved to the nearest free
        /// spot and sent only if it changed.
        /// </summary>
        private void UpdateTaskViewOccupy(TaskView taskView, IntelligenceTaskData taskData)
        {
            taskView.AdjustingPosition = true;

            Vector3 taskPos;
            if (taskData.pos == null)
            {
                taskPos = FindBornPosition(taskData);
                G.Player.GetMeta<IntelligenceMeta>().RequestSetTaskPos(taskData.id, taskPos);
            }
            else if (IntelligenceUtils.IsPosInValidRange(taskData))
            {
                taskPos = FindValidPosition(taskData.pos.Pos3);
                if (taskPos != taskData.pos.Pos3)
                {
                    G.Player.GetMeta<IntelligenceMeta>().RequestSetTaskPos(taskData.id, taskPos);
                }
            }
            else
            {
                taskPos = FindBornPosition(taskData);
                G.Player.GetMeta<IntelligenceMeta>().RequestSetTaskPos(taskData.id, taskPos);
            }

            taskView.SetPosition(taskPos);
            taskView.AdjustingPosition = false;
        }

        /// <summary>
        /// Kill-type tasks need nothing here. Only CollectResource acts, and only when errCode
        /// tests true; other types do nothing.
        /// </summary>
        private void OnStartTask(long taskID, ErrorCode errCode)
        {
            var taskData = G.Player.GetMeta<IntelligenceMeta>().GetTask(taskID);
            if (taskData == null)
            {
                return;
            }
            var taskCfg = CIntelligenceTask.I(taskData.cfgID);
            if (taskCfg == null)
            {
                return;
            }

            switch ((IntelligenceTaskType)taskCfg.Type)
            {
                case IntelligenceTaskType.KillPirate:
                case IntelligenceTaskType.KillMonster:
                case IntelligenceTaskType.KillActvMonster:
                    break;
                case IntelligenceTaskType.CollectResource:
                    if (errCode)
                    {
                        // 1、collect资源类由后端处理,后端会给前端收取资源
                        // 2、没有立马消除计时器 后端下一次请求会消除掉
                        G.Player.GetMeta<IntelligenceMeta>().RequestFinishTask(taskID);

                        // The success tip and effect appear only while the task still has a view.
                        if (mTaskViews.TryGetValue(taskID, out var taskView))
                        {
                            var taskName = LocalizationMgr.Get(IntelligenceUtils.GetTaskName(taskCfg.ID));
                            UIHelper.PopTips(LocalizationMgr.Format("Text_World_Player_Salvage_Success", taskName));

                            // 播放成功特效
                            var displayComp = G.City?.GetComponent<DisplayComp>();
                            if (displayComp != null)
                            {
                                // The effect spawns 7 units above the view's position through the
                                // city's DisplayComp; without a city DisplayComp, no effect is
                                // shown.
                                var effectPos = taskView.Position + new Vector3(0, 7, 0);
                                displayComp.CreateEffect("DK_map_success_3d", effectPos);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Chooses the create range by task type: KillPirate and KillActvMonster share the pirate
        /// range, HeroVerifyMonster reads a range for its own config, and every other type uses the
        /// normal range. An unknown config returns Vector3.zero.
        /// </summary>
        private Vector3 FindBornPosition(IntelligenceTaskData taskData)
        {
            var taskCfg = CIntelligenceTask.I(taskData.cfgID);
            if (taskCfg == null)
            {
                return Vector3.zero;
            }

            switch ((IntelligenceTaskType)taskCfg.Type)
            {
                case IntelligenceTaskType.KillPirate:
                case IntelligenceTaskType.KillActvMonster:
                    {
                        var range = IntelligenceUtils.GetPirateUnitCreateRange();
                        return FindBornPosition(range.min, (float)range.scope, (float)range.max);
                    }
                case IntelligenceTaskType.HeroVerifyMonster:
                    {
                        var range = IntelligenceUtils.GetIntelligenceUnitCreateRange(taskData.cfgID);
                        return FindBornPosition(range.min, (float)range.scope, (float)range.max);
                    }
                default:
                    {
                        var range = IntelligenceUtils.GetNormalUnitCreateRange();
                        return FindBornPosition(range.min, (float)range.scope, (float)range.max);
                    }
            }
        }

        /// <summary>
        /// Searches outward from the city in up to two ring passes, from minRadius to the smaller
        /// max radius, then on to the larger. It returns the first point that can hold a 0.5
        /// occupant in the current sea area and is clear of other views. Example: min 10 with radii
        /// 30 and 20 searches the 20 ring before the 30 ring; equal radii (by Mathf.Approximately)
        /// give one pass. If nothing fits, it logs an error and returns a random navigable point
        /// within the largest radius.
        /// </summary>
        private Vector3 FindBornPosition(float minRadius, float maxRadius1, float maxRadius2)
        {
            using (ListPool<float>.Get(out var radiusList))
            {
                if (Mathf.Approximately(maxRadius1, maxRadius2))
                {
                    radiusList.Add(maxRadius1);
                }
                else if (maxRadius1 < maxRadius2)
                {
                    radiusList.Add(maxRadius1);
                    radiusList.Add(maxRadius2);
                }
                else
                {
                    radiusList.Add(maxRadius2);
                    radiusList.Add(maxRadius1);
                }

                var locationSystem = this.GetSystem<LocationSystem>();
                var cityPos = G.CityPosition;

                // preRadius starts at minRadius, and each ring's radius becomes the value given to
                // the next ring's enumeration.
                float preRadius = minRadius;
                foreach (var currRadius in radiusList)
                {
                    foreach (var pos in MapUtils.EnumeratePosAround(cityPos, currRadius, 0.5f, 0, 0, true, preRadius, false))
                    {
                        if (locationSystem.CanPlaceOccupant(pos, 0.5f, G.CurSeaArea) && !IntersectTaskOccupant(pos))
                        {
                            return pos;
                        }
                    }
                    preRadius = currRadius;
                }

                // radiusList[^1] is the larger radius because the list was built in ascending
                // order.
                var result = this.GetSystem<NavSystem>().FindRandomPosInCircle(cityPos, radiusList[^1], G.CurSeaArea);
                D.I?.ErrorFormat("find pos failed, return random pos: {0} minRadius: {1} maxRadius1: {2} maxRadius2: {3}", result.ToString(), minRadius, maxRadius1, maxRadius2);
                return result;
            }
        }

        /// <summary>
        /// Returns the first point around pos, enumerated out to radius 200, that is placeable and
        /// clear of other views. If no point qualifies, it logs an error and returns pos itself.
        /// Callers compare the result with the old position to decide whether to send
        /// RequestSetTaskPos.
        /// </summary>
        private Vector3 FindValidPosition(Vector3 pos)
        {
            var locationSystem = this.GetSystem<LocationSystem>();
            foreach (var p in MapUtils.EnumeratePosAround(pos, 200, 0.5f))
            {
                if (locationSystem.CanPlaceOccupant(p, 0.5f, G.CurSeaArea) && !IntersectTaskOccupant(p))
                {
                    return p;
                }
            }

            D.I?.ErrorFormat("find pos failed, return input pos: {0}", pos.ToString());
            return pos;
        }

        /// <summary>
        /// True when pos lies strictly inside the occupy radius of any view that is not adjusting;
        /// squared distances avoid a square root. Example: radius 3 gives sqrRadius 9, so a view
        /// 2.9 away blocks the point and one exactly 3 away does not.
        /// </summary>
        private bool IntersectTaskOccupant(Vector3 pos)
        {
            var sqrRadius = CConstCfg.Instance.IntelligenceMonsterOccupyRadiusValue * CConstCfg.Instance.IntelligenceMonsterOccupyRadiusValue;
            foreach (var (id, taskView) in this.mTaskViews)
            {
                var viewInfo = taskView;
                if (viewInfo.AdjustingPosition)
                {
                    continue;
                }

                if ((viewInfo.Position - pos).sqrMagnitude < sqrRadius)
                {
                    return true;
                }
            }

            return false;
        }

        private readonly static Comparison<long> TaskComparer = CompareTask;
        /// <summary>
        /// Orders tasks by type priority, with ties broken by ascending task ID; it returns 0
        /// (equal) when either config is missing.
        /// </summary>
        private static int CompareTask(long id1, long id2)
        {
            var intelligenceMeta = G.Player.GetMeta<IntelligenceMeta>();
            var task1 = intelligenceMeta.GetTask(id1);
            var task2 = intelligenceMeta.GetTask(id2);

            var cfg1 = CIntelligenceTask.I(task1.cfgID);
            var cfg2 = CIntelligenceTask.I(task2.cfgID);
            if (cfg1 == null || cfg2 == null)
            {
                return 0;
            }

            var priority1 = GetTaskTypeSortPriority(cfg1.Type);
            var priority2 = GetTaskTypeSortPriority(cfg2.Type);
            var result = priority1.CompareTo(priority2);
            if (result != 0)
            {
                return result;
            }

            return id1.CompareTo(id2);
        }

        /// <summary>
        /// Type 4 sorts first, then 1, 2 and 3. Every other type gets int.MaxValue, so those tie
        /// with each other and fall back to ID order.
        /// </summary>
        private static int GetTaskTypeSortPriority(int taskType)
        {
            return taskType switch
            {
                4 => 0,
                1 => 1,
                2 => 2,
                3 => 3,
                _ => int.MaxValue
            };
        }
    }
}
