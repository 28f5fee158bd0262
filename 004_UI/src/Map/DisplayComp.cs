/*
 * Gives a map unit its on-screen presence: it owns a DisplayCtrl, passes animation, material,
 * transform, visibility and effect calls on to it, and turns clicks into selection, camera moves
 * and info windows. PostInit builds the controller, wires its visibility and click events, chooses
 * a visibility rule by scene mode and starts loading the GameObject. Once the load succeeds and
 * the unit, its scene and the token are all still alive, the object is linked to the unit, its
 * bind data is recorded, Loaded is set and Master.EnterScene runs. ExitScene then decides by unit
 * type whether the object is destroyed, kept or given a death show, and clears the HUD.
 */
using Logic;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Const;
using Const = GameCommon.Const;
using MapCommon;
using System;
using Services;
using Services.Effect;
using UnityEngine;
using UI;
using Utils;

namespace Map
{
    [Order(-488)]
    public class DisplayComp : UnitComp, IVisibleChecker
    {
        /// <summary>
        /// Subscriptions go straight onto the controller's event with no null check, so PostInit
        /// must have created mCtrl before anyone subscribes.
        /// </summary>
        public event Action<string> OnAnimEnd
        {
            add => mCtrl.OnAnimEnd += value;
            remove => mCtrl.OnAnimEnd -= value;
        }
        
        public Render.Anim.IPlayableState PlayAnim(string animName, float normalizedTime = 0)
        {
            return mCtrl?.PlayAnim(animName, normalizedTime);
        }

        public void PauseAnim()
        {
            mCtrl?.PauseAnim();
        }

        public void UnpauseAnim()
        {
            mCtrl?.UnpauseAnim();
        }

        public void StopAnim(string animationName)
        {
            mCtrl?.StopAnim(animationName);
        }

        public Render.Anim.IPlayableState GetPlayableState(string stateName) =>
            mCtrl?.GetPlayableState(stateName);

        /// <summary>
        /// Reports false while there is no controller, so callers can probe for a state before
        /// loading without a null check of their own.
        /// </summary>
        public bool Exists(string stateName) => mCtrl?.Exists(stateName) ?? false;

        /// <summary>
        /// Chosen in PostInit by scene mode; while it is null, CheckVisible reports SHOW.
        /// </summary>
        private Func<Unit, DisplayVisibleState> mCheckVisibleFunc;
        
        private DisplayCtrl mCtrl;

        #region ClickEvent
        /// <summary>
        /// If any handler is attached, it replaces the whole default click behaviour below;
        /// ExitScene clears it so a hidden unit no longer reacts.
        /// </summary>
        public event Action<GameObject, UnityEngine.EventSystems.PointerEventData> OnClick;

        /// <summary>
        /// Fire-and-forget; the async part takes the unit's cancellation token, so a pending camera
        /// move is dropped with the unit.
        /// </summary>
        public void HandleClick(GameObject go = null, UnityEngine.EventSystems.PointerEventData data = null)
        {
            HandleClickAsync(go, data, Master.GetCancellationToken()).Forget();
        }
        
        private async UniTask HandleClickAsync(GameObject go, UnityEngine.EventSystems.PointerEventData data, System.Threading.CancellationToken token)
        {
            // A click can arrive after destruction because the async path runs later; a destroyed
            // unit is ignored.
            if (Master.IsDestroyed) return;
            if (OnClick != null)
            {
                OnClick?.Invoke(go, data);
                return;
            }
            // A moving unit that follows another passes the click to the followed unit's display,
            // so the selection lands on that unit; if the followed unit or its DisplayComp is
            // missing, this unit is selected at its move destination instead.
            var moveComp = GetComponent<MovementComp>();
            if (null != moveComp && moveComp.MoveState == MoveState.Moving)
            {
                if (moveComp.FollowedUnitID > 0)
                {
                    var followedUnit = GetSystem<UnitSystem>().GetUnit(moveComp.FollowedUnitID);
                    DisplayComp followedDisplayComp = followedUnit?.GetComponent<DisplayComp>();
                    if (followedDisplayComp != null)
                    {
                        followedDisplayComp.HandleClick(null, null);
                        return;
                    }
                }
                // The info window is not opened here; OnSureSelect runs only when the selection
                // system invokes the selectEvent callback.
                GetSystem<SelectSystem>()?.Select(Master.ID, true, moveComp.Destination, selectEvent: _ => OnSureSelect());
            }
            else
            {
                // A stationary unit first moves the camera in the map type that matches its scene,
                // then opens its info and finally re-selects itself, as the existing comment
                // explains.
                if(Master.BelongScene.SceneMode == alteria.SceneMode.Expd)
                {
                    await UIHelper.GoToExpdMapByPositionAsync(Master.BelongScene.ID, Master.Position, token);
                }
                else
                {
                    await UIHelper.GoToWorldByPositionAsync(Master.Position, token);
                }
                
                // This runs after an await, which is why OnSureSelect checks IsDestroyed again
                // itself.
                OnSureSelect();
                // 点击点击主动选中后 清理选中状态 否则点击地图 周围6个连续的格子都能选中
                GetSystem<SelectSystem>()?.Select(Master.ID);
            }
        }

        /// <summary>
        /// Picks the window for a confirmed selection. Units with type 9 whose owner has type 5 are
        /// handled first: their summary gets ownerTypeID replaced by the owning unit's TypeID, and
        /// if that owner unit cannot be found nothing opens.
        /// </summary>
        private void OnSureSelect()
        {
            if (Master.IsDestroyed) return;

            // Types that IsNeedClickPopUI rejects open no window at all.
            if (!CheckCanNeedClick()) return;
            // The data source tells the info window whether the unit comes from an expedition
            // scene or the regular map.
            var dataSource = Master.BelongScene.SceneMode == alteria.SceneMode.Expd ? UIMapUnitInfoData.DataSource.ExpdUnit : UIMapUnitInfoData.DataSource.MapUnit;
            if (Master.UnitType == 9 && Master.OwnerUnitType == 5)
            {
                var sailerUnit = GetSystem<UnitSystem>().GetUnit(Master.OwnerID);
                if (sailerUnit != null)
                {
                    var sailerSummary = Master.UnitToUnitSummary();
                    sailerSummary.ownerTypeID = sailerUnit.TypeID;

                    WndMgr.Show<UIMapUnitInfo>(new UIMapUnitInfoData() { dataSource = dataSource, unitData = sailerSummary});
                }
                return;
            }

            switch (Master.UnitType)
            {
                // In expedition scenes relics and strongholds open the expedition cell window for
                // the tile under the unit, or nothing if no tile is configured there; outside
                // expedition scenes they break out to the generic info window at the end.
                case CUnitType.UNITTYPE_RELICS:
                case CUnitType.UNITTYPE_STRONGHOLD:
                {
                    if (Master.BelongScene.SceneMode == alteria.SceneMode.Expd)
                    {
                        if (GetSystem<ExpdSystem>().ExpdTileConfig.TryGetTile(Master.Position, out var tileData))
                        {
                            var reason = $"DisplayComp.Click.OnSureSelect, UnitType={Master.UnitType}, TypeID={Master.TypeID}";
                            var expdDataSource = new UIExpedMapCellData()
                            {
                                sceneHandle = Master.BelongScene,
                                tileID = tileData.ID,
                                pos = Master.Position,
                                resaon = reason,
                            };
                            WndMgr.Show<UIExpedMapCell>(expdDataSource);
                        }
                        return;
                    }

                    break;
                }
                case CUnitType.CITY:
                {
                    WndMgr.Show<UIMapUnitInfo>(new UIMapUnitInfoData() { dataSource = dataSource, unitData = Master.UnitToUnitSummary()});
                    return;
                }
                case CUnitType.UNITTYPE_RANKMONSTER:
                {
                    WndMgr.Show<UIMapUnitInfo>(new UIMapUnitInfoData() { dataSource = dataSource, unitData = Master.UnitToUnitSummary()});
                    return;
                }
                // An activity boss without top info opens nothing. Otherwise the first open
                // activity found while walking its config IDs shows its rank and stops; only when
                // none of them is open does the champion list open.
                case CUnitType.UNITTYPE_ACTBOSS:
                {
                    if (Master.GetUnitInfo().activityTopInfo == null)
                    {
                        return;
                    }
                    var meta = G.Player.GetMeta<Logic.ActivityMeta>();
                    foreach (var kv in Master.GetUnitInfo().activityTopInfo.activityTopInfos)
                    {
                        foreach (var openedID in meta.GetActivityIdsByCfgID(kv.Key))
                        {
                            if (meta.CheckIsActivityOpen(openedID))
                            {
                                UIHelper.ShowActivityRank(openedID);
                                return;
                            }
                        }
                    }
                    WndMgr.Show<HeroChampionList>(new HeroChampionListData() { activityTopInfo = Master.GetUnitInfo().activityTopInfo });
                    return;
                }
            }
            

            // Fallback for every type not returned from above, including relics and strongholds
            // outside expedition scenes.
            WndMgr.Show<UIMapUnitInfo>(new UIMapUnitInfoData() { dataSource = dataSource, unitData = Master.UnitToUnitSummary() });

        }

        /// <summary>
        /// The type 9 unit owned by a type 5 unit always passes, so it bypasses the per-type
        /// IsNeedClickPopUI table; this mirrors the special branch in OnSureSelect.
        /// </summary>
        private bool CheckCanNeedClick()
        {
            if (Master.UnitType == 9 && Master.OwnerUnitType == 5)
            {
                return true;
            }
            return Const.CUnitType.IsNeedClickPopUI(Master.UnitType);
        }

        #endregion

        #region Property

        /// <summary>
        /// Set to true in EnterScene; nothing in this class sets it back to false.
        /// </summary>
        public bool UseCommonHudWidget { get; private set; }

        /// <summary>
        /// Set only after a successful async load and cleared in ExitScene; ExitScene uses it to
        /// choose between destroying outright and per-type handling.
        /// </summary>
        public bool Loaded { get; set; }

        public GameObject GameObject => mCtrl?.GameObject;
        /// <summary>
        /// Assigned once the GameObject has loaded, so it is null until then.
        /// </summary>
        public UnitBindData BindPointData { get; private set; }

        #endregion

        #region VisibleProperty
        public event Action<DisplayVisibleState> OnVisibleStateChanged;
        public static int CitySkinID { get; set; }
        /// <summary>
        /// Asked by the controller for the current state; with no rule assigned the unit counts as
        /// shown.
        /// </summary>
        DisplayVisibleState IVisibleChecker.CheckVisible()
        {
            return mCheckVisibleFunc?.Invoke(Master) ?? DisplayVisibleState.SHOW;
        }

        /// <summary>
        /// The HUD is refreshed first so it follows the new visibility; any state other than SHOW
        /// cancels selection so a hidden unit cannot stay selected; outside subscribers hear about
        /// it last.
        /// </summary>
        void HandleVisibleStateChanged(DisplayVisibleState state)
        {
            UpdateHUDUI();

            if (state != DisplayVisibleState.SHOW)
            {
                GetComponent<SelectComp>()?.CancelSelect();
            }
            
            OnVisibleStateChanged?.Invoke(state);
        }

        #endregion

        #region Override
        /// <summary>
        /// The controller and its event wiring must exist before the async load starts, because the
        /// load goes through mCtrl and the events may fire during it.
        /// </summary>
        public override void PostInit()
        {
            base.PostInit();
            mCtrl = new DisplayCtrl(this);
            mCtrl.OnVisibleStateChanged += HandleVisibleStateChanged;
            mCtrl.OnClick += HandleClick;
            // Expedition visibility comes from ExpdSystem and is rechecked as the unit moves.
            // Elsewhere the rule compares sea areas and does not read position, so rechecks come
            // through OnSeaAreaChanged instead.
            if (Master.BelongScene.SceneMode == alteria.SceneMode.Expd)
            {
                mCtrl.UpdateVisibleWhenPositionChanged = true;
                mCheckVisibleFunc = GetSystem<ExpdSystem>().CheckUnitVisible;
            }
            else
            {
                mCtrl.UpdateVisibleWhenPositionChanged = false;
                mCheckVisibleFunc = CheckVisible_SeaArea;
            }
            InitGameObjectAsync(Master.GetCancellationToken()).Forget();
        }

        public void OnSeaAreaChanged()
        {
            mCtrl?.UpdateVisible();
        }

        public void OnUnitTypeChanged()
        {
            mCtrl?.SetScale(Master.Scale);
        }


        /// <summary>
        /// Cities take the prefab from their CityComp skin, which assumes a city unit carries a
        /// CityComp; every other type uses the configured DK prefab.
        /// </summary>
        public string GetDkPrefab()
        {
            if (Master.UnitType == CUnitType.CITY)
            {
                var cityComp = GetComponent<CityComp>();
                return cityComp.GetSkinPrefab();
            }

            return Master.UnitConfig.DKPrefab;
        }
        
        public void SetVisible(bool value)
        {
            mCtrl?.SetVisible(value);
        }

        public void UpdateVisible()
        {
            mCtrl?.UpdateVisible();
        }

        /// <summary>
        /// NONE, not SHOW, when there is no controller yet.
        /// </summary>
        public DisplayVisibleState VisibleState => mCtrl?.VisibleState ?? DisplayVisibleState.NONE;


        public void SetMaterial(string matDisplayKey)
        {
            mCtrl?.SetMaterial(matDisplayKey);
        }

        public void RestoreMaterial()
        {
            mCtrl?.RestoreMaterial();
        }
        #endregion
        
        /// <summary>
        /// Builds load parameters from the unit's current state, so position, direction and scale
        /// are those at PostInit time.
        /// </summary>
        private async UniTaskVoid InitGameObjectAsync(System.Threading.CancellationToken cancellationToken)
        {
            DisplayLoadParams param = new DisplayLoadParams()
            {
                DkPrefab = GetDkPrefab(),
                Parent = G.GetUnitRoot(Master.UnitType).transform,
                Position = Master.Position,
                EulerAngles = Master.Direction,
                Scale = Master.Scale,
                DefaultLayer = (int)Master.BelongScene.SceneMode.GetDefaultLayer(),
                EffectLayer = (int)Master.BelongScene.SceneMode.GetEffectLayer(),
                DebugName = M.GetDebugName(Master),
                GhostShipMaterialKey = Master.UnitType == CUnitType.UNITTYPE_GHOSTSHIP ? "DK_GhostShip01" : null,
            };
            await mCtrl.InitAsync(param, cancellationToken);
            
            // A failed load, a destroyed unit or scene, or cancellation stops here with Loaded
            // still false, so a later ExitScene simply destroys whatever object the controller
            // holds.
            if(mCtrl.GameObject == null) return;
            if (Master.IsDestroyed 
                || Master.BelongScene.IsDestroyed 
                || cancellationToken.IsCancellationRequested) return;
            
            UnitLinker.Link(mCtrl.GameObject, this.Master);
            BindPointData = UnitBindData.GetOrCreate(mCtrl.GameObject, Master.ID);
            BindPointData.BelongSceneID = Master.BelongScene.ID;

            Loaded = true;
            
            // Called on the unit only after a successful load, so entering the scene waits for the
            // display to exist.
            Master.EnterScene();
        }
        
        public override void EnterScene()
        {
            base.EnterScene();
            mCtrl?.NotifyEnterScene();
            // Marks the unit as using the common HUD widget once it is in the scene.
            UseCommonHudWidget = true;
        }

        public override void ExitScene()
        {
            mCtrl?.NotifyExitScene();
            OnClick = null; // 隐藏后不处理点击事件
            // A display that never finished loading is always destroyed, whatever the unit type.
            if (!Loaded)
            {
                mCtrl?.DestroyGameObject();
            }
            else
            {
                switch (Master.UnitType) 
                {
                    case CUnitType.UNITTYPE_SAILOR:
                        mCtrl?.DestroyGameObject();
                        break;
                    // A non-NPC troop with a fake movement returns early: its GameObject is kept
                    // and Loaded, the HUD and base.ExitScene are all left untouched.
                    case CUnitType.TROOP:
                    {
                        if(!GetComponent<TroopComp>().IsNpc && GetComponent<MovementComp>().IsFake)
                            return;
                        mCtrl?.DestroyGameObject();
                    }
                        break;
                    // Dead monsters play their death show instead of being destroyed at once;
                    // living ones are destroyed.
                    case CUnitType.MONSTER:
                    case CUnitType.UNITTYPE_RANKMONSTER:
                        if(GetComponent<NumericComp>().IsDie)
                            mCtrl?.TryPlayDeathShow();
                        else
                            mCtrl?.DestroyGameObject();
                        break;
                    default:
                        mCtrl?.DestroyGameObject();
                        break;
                }
            }
            Loaded = false;

            // Clearing the HUD type also hides the widget through UpdateHUDUI.
            HideHUD();
            
            base.ExitScene();
        }
        
        public Transform GetMountPoint(string mountPoint)
        {
            return mCtrl?.GetMountPoint(mountPoint);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            mCtrl?.SetPositionAndRotation(position, rotation);
        }

        public void SetPosition(Vector3 position)
        {
            mCtrl?.SetPosition(position);
        }

        public void SetRotation(Quaternion rotation)
        {
            mCtrl?.SetRotation(rotation);
        }
        /// <summary>
        /// Hides a unit whose origin sea area does not match the current one, using
        /// SeaAreaConst.IsMatched; position plays no part.
        /// </summary>
        private static DisplayVisibleState CheckVisible_SeaArea(Unit unit)
        {
            if (!Const.SeaAreaConst.IsMatched(unit.OriginSeaArea, G.CurSeaArea))
            {
                return DisplayVisibleState.CHECK_NOT_MATCH_SEA_AREA_HIDE;
            }
            
            return DisplayVisibleState.SHOW;
        }

        #region Effect
        /// <summary>
        /// Each of these overloads returns default while there is no controller, so callers get an
        /// empty identifier rather than an exception.
        /// </summary>
        public EffectIdentifier CreateMountPointEffect(string effectDisplayKey, string mountPoint, bool checkVisible = true, float? duration = null)
        {
            return mCtrl?.CreateMountPointEffect(effectDisplayKey, mountPoint, checkVisible, duration) ?? default;
        }

        public EffectIdentifier CreateMountPointEffect(string effectDisplayKey, string mountPoint, Vector3 offset, bool checkVisible = true, float? duration = null)
        {
            return mCtrl?.CreateMountPointEffect(effectDisplayKey, mountPoint, offset, checkVisible, duration) ?? default;
        }

        public EffectIdentifier CreateMountPointEffect(string effectDisplayKey, string mountPoint, Vector3 offset, Vector3 scale, bool checkVisible = true, float? duration = null)
        {
            return mCtrl?.CreateMountPointEffect(effectDisplayKey, mountPoint, offset, scale, checkVisible, duration) ?? default;
        }

        public EffectIdentifier CreateMountPointEffect(string effectDisplayKey, string mountPoint, Vector3 offset, Vector3 scale, Vector3 eulerAngles, bool checkVisible = true, float? duration = null)
        {
            return mCtrl?.CreateMountPointEffect(effectDisplayKey, mountPoint, offset, scale, eulerAngles, checkVisible, duration) ?? default;
        }
        
        public EffectIdentifier CreateOffsetEffect(string effectDisplayKey, Vector3 offset, bool checkVisible = true) => CreateOffsetEffect(effectDisplayKey, offset, Quaternion.identity, Vector3.one, checkVisible);

        public EffectIdentifier CreateOffsetEffect(string effectDisplayKey, Vector3 offset, Quaternion rotation, bool checkVisible = true) => CreateOffsetEffect(effectDisplayKey, offset, rotation, Vector3.one, checkVisible);

        /// <summary>
        /// The offset is in the unit's local frame: it is rotated by the unit's rotation and then
        /// added to its position. For example, a unit turned 90° about Y with offset (0,0,1) gets
        /// its effect at position plus (1,0,0); the effect's rotation is also composed with the
        /// unit's.
        /// </summary>
        public EffectIdentifier CreateOffsetEffect(string effectDisplayKey, Vector3 offset, Quaternion rotation, Vector3 scale,bool checkVisible = true)
        {
            var pos = this.Master.Position + this.Master.Rotation * offset;
            var rot = this.Master.Rotation * rotation;
            return mCtrl?.CreateEffect(effectDisplayKey, pos, rot, scale, checkVisible) ?? default;
        }
        
        public EffectIdentifier CreateEffect(string effectDisplayKey, Vector3 pos, bool checkVisible = true)
        {
            return mCtrl?.CreateEffect(effectDisplayKey, pos, checkVisible) ?? default;
        }

        public EffectIdentifier CreateEffect(string effectDisplayKey, Vector3 pos,Quaternion rotation,bool checkVisible = true)
        {
            return mCtrl?.CreateEffect(effectDisplayKey, pos,rotation,checkVisible) ?? default;
        }

        public EffectIdentifier CreateEffect(string effectDisplayKey, Vector3 pos, Quaternion rotation, Vector3 scale,  bool checkVisible = true)
        {
            return mCtrl?.CreateEffect(effectDisplayKey, pos, rotation, scale, checkVisible) ?? default;
        }

        public void CancelEffect(EffectIdentifier effectIdentifier)
        {
            mCtrl?.CancelEffect(effectIdentifier);
        }
        
        /// <summary>
        /// Returns EffectHandler.Invalid while there is no controller.
        /// </summary>
        public EffectManager.EffectHandler GetEffectHandler(EffectIdentifier effectIdentifier)
        {
            return mCtrl?.GetEffectHandler(effectIdentifier) ?? EffectManager.EffectHandler.Invalid;
        }
        #endregion
        
        /// <summary>
        /// Null means no HUD should be shown for this unit.
        /// </summary>
        private HudType<Unit> mHUDType;
        public void ShowHUD(HudType<Unit> type)
        {
            mHUDType = type;
            UpdateHUDUI();
        }

        /// <summary>
        /// The widget is shown only when a HUD type is set, the controller reports the unit as
        /// visible and the GameObject exists; otherwise it is hidden. The layer is null when the
        /// unit has no scene.
        /// </summary>
        private void UpdateHUDUI()
        {
            int? layer = Master.BelongScene != null ? (int?)Master.BelongScene.SceneMode.GetHudLayer() : null;
            if (mHUDType != null && (mCtrl?.IsVisible ?? false) && mCtrl?.GameObject != null)
            {
                UIHUDMapWidgets.ShowUnit(Master.ID, mHUDType, Master, layer);
            }
            else
            {
                UIHUDMapWidgets.HideUnit(Master.ID, layer);
            }
        }

        public void HideHUD()
        {
            mHUDType = null;
            UpdateHUDUI();
        }

        /// <summary>
        /// Passes straight through to GameAudio and returns its value unchanged; the unit's own
        /// transform is not used unless it is passed in as attachNode.
        /// </summary>
        public int PlaySound(int id, float volume = 1f, Transform attachNode = null)
        {
            return GameAudio.PlaySound(id, volume, attachNode);
        }

        public int PlaySound(GARBEZO.AudioChannelType channelType, string assetPath, float time, float volume = 1f)
        {
            return GameAudio.PlaySound(channelType, assetPath, time, volume);
        }
    }
}
