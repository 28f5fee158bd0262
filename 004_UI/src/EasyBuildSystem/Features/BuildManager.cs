/*
 * Acts as a scene-wide singleton that turns static build-system calls into work for sub-managers,
 * and turns placement, skin and mode actions into furniture requests on the player's
 * FurnitureMeta. Awake caches the instance and indexes the BuildManagerBase components found under
 * it, including inactive ones, by concrete type. Sub-managers whose NeedAdd is true also register
 * themselves through AddManager, and GetManager looks them up. Most static entry points first
 * check IsValid (an instance is cached) or IsDataValid (G.Player is also set) and return a neutral
 * value otherwise. Mode switches go through ChangeMode, which notifies every registered
 * sub-manager and then fires OnBuildModeChanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Cysharp.Threading.Tasks;

using GameEvent;

using Logic;

using GARBEZO;

using UnityEngine;

using Debug = UnityEngine.Debug;
using Random = System.Random;
using Material = UnityEngine.Material;

namespace EasyBuildSystem.Features {
    /// <summary>
    /// The build manager
    /// </summary>
    [ExecuteInEditMode]
    [DefaultExecutionOrder(-998)]
    [AddComponentMenu("Easy Build System/Build Manager")]
    public class BuildManager : MonoBehaviour {
        public bool showGUI = true;

        public static bool EnableDebug = false;

        public bool CanOperation { get; set; } = true; //能否操作建造
        /// <summary>
        /// SetSelectable writes this on the cached instance.
        /// </summary>
        public bool CanSelect { get; set; } = true; //能否选中建造装备

        // 编辑材质缓存
        public Dictionary<string, Dictionary<int, Material>> SpecialCacheMaterial = new Dictionary<string, Dictionary<int, Material>>();
        /// <summary>
        /// Starts as the shared EventMgr.I. The static EMgr setter can replace it, and ClearEvent
        /// or OnDestroy set it to null, after which ChangeMode fires no event.
        /// </summary>
        private IEventMgr mEventMgr = EventMgr.I;
        /// <summary>
        /// Holds one sub-manager per concrete runtime type. A later registration of the same type
        /// overwrites the earlier one. Filled by Awake and AddManager, and read by GetManager only
        /// in play mode.
        /// </summary>
        private readonly Dictionary<Type, BuildManagerBase> mMgrs = new Dictionary<Type, BuildManagerBase>();
        /// <summary>
        /// Static, so the previous mode can still be read when no instance exists. Only ChangeMode
        /// updates it.
        /// </summary>
        public static BuildMode LastMode { get; set; }
        /// <summary>
        /// Only ChangeMode changes this, so LastMode and the OnBuildModeChanged event stay in step
        /// with it.
        /// </summary>
        public BuildMode CurrentMode { get; private set; }
        private static BuildManager instance;
        public static bool CanPerspective { get; set; } = false;

        /// <summary>
        /// The getter goes through Internal, so in edit mode it may find the manager with a scene
        /// search. The setter only takes effect when an instance is already cached; otherwise the
        /// value is dropped.
        /// </summary>
        public static IEventMgr EMgr {
            get => Internal?.mEventMgr;
            set {
                if (instance != null)
                    instance.mEventMgr = value;
            }
        }

        /// <summary>
        /// Checks only the cached field and never searches the scene. In edit mode the static APIs
        /// below stay inactive until Awake has run or something has called Internal.
        /// </summary>
        private static bool IsValid => instance != null;

        /// <summary>
        /// Also requires G.Player, because the methods guarded by this read FurnitureMeta from it.
        /// </summary>
        private static bool IsDataValid => IsValid && G.Player != null;

        #region Api

        /// <summary>
        /// Tries up to three searches, moving on only when the previous one fails. The first uses
        /// the caller's branchIndex with a last argument of 2, the second Branch_F_R_L with 2, and
        /// the third Branch_F_R_B_L with -1. The out position is whatever the last search wrote,
        /// and false is returned if none succeeds.
        /// </summary>
        public static bool GetNearestRoomStandPoint(BoxCollider collider, out Vector3 position, List<BoxCollider> filterBoxColliders = null, float length = 1, float width = 1
            , Func<Vector3, bool> filterFunc = null, int[] branchIndex = null) {
            if (!IsValid) {
                // An out parameter must be assigned even when there is no manager.
                position = Vector3.zero;
                return false;
            }

            AreaManager areaManager = Internal.GetManager<AreaManager>();
            bool bFind = areaManager.GetNearestRoomStandPoint(collider, length, width, out position, filterBoxColliders, filterFunc, branchIndex, 2);
            if (!bFind) {
                bFind = areaManager.GetNearestRoomStandPoint(collider, length, width, out position, filterBoxColliders, filterFunc,
                    AreaRectangleRoundCalculator.Branch_F_R_L, 2);
            }

            if (!bFind) {
                bFind = areaManager.GetNearestRoomStandPoint(collider, length, width, out position, filterBoxColliders, filterFunc,
                    AreaRectangleRoundCalculator.Branch_F_R_B_L, -1);
            }

            // Converts the found grid position to world space and shifts it by half the footprint.
            // For example, length 2 and width 1 add (1, 0, 0.5) to the world position.
            if (bFind) {
                position = areaManager.GetWorldPos(position) + new Vector3(length / 2, 0, width / 2);
            }

            return bFind;
        }

        /// <summary>
        /// The null-conditional chain returns null when there is no AreaManager or no area with ID
        /// 0, as well as when there is no instance.
        /// </summary>
        public static AreaGridOccupyCalculator GetOccAreaGridOccupyCalculator() {
            if (!IsValid) {
                return null;
            }

            return Internal.GetManager<AreaManager>()?.GetAreaByID(0)?.ScanGridStateWithNoRoom();
        }

        /// <summary>
        /// Sends nothing and returns false when PieceManager has no default position and rotation
        /// for the config. Otherwise the result is the create request's error code as judged by
        /// UIHelper.CheckErrorCode.
        /// </summary>
        public static bool CreateByCfgID(int cfgID, int skinId) {
            if (!IsDataValid) {
                return false;
            }

            if (!Internal.GetManager<PieceManager>().GetDefaultPosAndRotation(cfgID, out var pos, out var euler)) {
                return false;
            }

            return UI.UIHelper.CheckErrorCode(G.Player.GetMeta<FurnitureMeta>().CreateFurnitureReq(cfgID, skinId, pos, euler), true);
        }

        /// <summary>
        /// Reads the framework skin ID from the provider and applies it through
        /// ChangeFrameworkSkin. A null provider changes nothing.
        /// </summary>
        public static void ResetFrameworkSkin(IHomeDataProvider homeDataProvider) {
            if (homeDataProvider == null) {
                return;
            }
            ChangeFrameworkSkin(homeDataProvider.GetSkinID(GameCommon.Const.FurnitureConst.CSkinFrameworkType));
        }

        /// <summary>
        /// Hands every saved floor skin rectangle, plus the default skin ID, to FloorManager, which
        /// rebuilds and reloads the whole floor.
        /// </summary>
        public static void ResetFloorSkin(IHomeDataProvider homeDataProvider) {
            if (homeDataProvider == null) {
                return;
            }

            var floorSkinDatas = homeDataProvider.GetFloorSkinDatas();

            Internal.GetManager<FloorManager>().StartLoadSkin(floorSkinDatas, homeDataProvider.GetFloorDefaultSkinID());
        }

        public static void ResetWallpaperSkin(IHomeDataProvider homeDataProvider) {
            if (homeDataProvider == null) {
                return;
            }

            ChangeWallPaperSkin(homeDataProvider);
        }

        /// <summary>
        /// Applies one rectangle without resetting the rest of the floor to the default skin.
        /// </summary>
        public static void AddFloorSkin(alteria.FloorSkinData floorSkinData) {
            if (floorSkinData == null) {
                return;
            }

            Internal.GetManager<FloorManager>().StartLoadSkin(floorSkinData);
        }

        /// <summary>
        /// 更换整体皮肤
        /// </summary>
        /// <param name="skinID"> 皮肤Id </param>
        public static void ChangeFrameworkSkin(int skinID) {
            // One pooled list is reused for doors, walls and pillars. It is cleared between
            // categories and released at the end, and each category switches to its own display
            // key from the skin config.
            if (!IsValid) {
                return;
            }

            var list = GARBEZO.Utility.ListPool<PieceBehaviour>.Get();
            var manager = Internal.GetManager<PieceManager>();
            var itemData = GameCommon.Cfg.CFurnitureSkin.I(skinID);
            manager.GetPiecesByCategory(FurnitureCategory.door, list);
            foreach (var componentedit in list) {
                componentedit.ChangePrefabs(itemData.DoorDisplaykey);
            }

            list.Clear();
            manager.GetPiecesByCategory(FurnitureCategory.wall, list);
            foreach (var componentedit in list) {
                componentedit.ChangePrefabs(itemData.WallDisplaykey);
            }

            list.Clear();
            manager.GetPiecesByCategory(FurnitureCategory.pillar, list);
            foreach (var componentedit in list) {
                componentedit.ChangePrefabs(itemData.PillarDisplaykey);
            }

            GARBEZO.Utility.ListPool<PieceBehaviour>.Release(list);
        }

        /// <summary>
        /// Each wallpaper piece looks up its own skin by category and piece ID. Pieces whose skin
        /// config is not found keep their current prefab.
        /// </summary>
        private static void ChangeWallPaperSkin(IHomeDataProvider homeDataProvider) {
            if (!IsValid) {
                return;
            }
            var wallpaperManager = Internal.GetManager<BuildWallpaperManager>();
            foreach (var behaviour in wallpaperManager.GetAllPieces()) {
                var skinConfig = GameCommon.Cfg.CFurnitureSkin.I(homeDataProvider.GetSkinID((int)FurnitureCategory.wallpaper, behaviour.ID));
                if (skinConfig != null) {
                    behaviour.ChangePrefabs(skinConfig.FloorMaterial);
                }
            }
        }

        /// <summary>
        /// 更换预制
        /// </summary>
        public static async UniTask<PieceBehaviour> ReplacePrefab(PieceBehaviour old, int cfgID, int skinCfgId, long signID, CancellationToken token = default) {
            // Changes the prefab of the existing piece in place instead of creating a new one.
            if (!IsValid) {
                return null;
            }
            var bindData = new PieceBindData {
                cfgId = cfgID,
                skinId = skinCfgId
            };
            await old.ChangePrefabs(bindData, token);
            // The await can span frames, so the piece is checked again. Null is returned if it was
            // destroyed meanwhile.
            return old.IsDestroyed() ? null : old;
        }

        /// <summary>
        /// Unlike ReplacePrefab, this creates a new piece through PieceManager at the given grid
        /// position and rotation.
        /// </summary>
        public static async UniTask<PieceBehaviour> PlacePrefab(int cfgID, int skinCfgId, long signID, Vector3 gridPos, Vector3 euler, CancellationToken token = default) {
            if (!IsValid)
                return null;

            var bindData = new PieceBindData {
                cfgId = cfgID,
                skinId = skinCfgId
            };
            return await Internal.GetManager<PieceManager>().PlacePrefab(bindData, signID, gridPos, euler, token);
        }

        public static void PlayRoomCompleteAnimation(int roomID, float delay) {
            if (!IsValid) {
                return;
            }

            Internal.GetManager<WallManager>().PlayRoomCompleteAnimation(roomID, delay);
        }

        /// <summary>
        /// A null category list is passed on unchanged to PieceManager.
        /// </summary>
        public static void SetFurniturePieceVisible(bool visible, List<FurnitureCategory> hideFurnitureCategories = null) {
            if (!IsValid) {

                return;
            }
            Internal.GetManager<PieceManager>().SetFurniturePieceVisible(visible, hideFurnitureCategories);
        }

        #endregion

        #region Apply

        /// <summary>
        /// Chooses the request from the piece's state. A created piece whose record has show false
        /// goes back to the room, a created piece that is shown is moved, and a piece not yet
        /// created is created.
        /// </summary>
        public static GameCommon.ErrorCode ApplyBehaviour(PieceBehaviour currentPreview) {
            if (!IsDataValid || currentPreview.IsDestroyed()) {
                return GameCommon.ErrCode.ErrCodeFurnitureSystemError;
            }

            if (PieceBehaviourHelper.IsCreate(currentPreview)) {
                if (!G.Player.GetMeta<FurnitureMeta>().GetFurniture(currentPreview.ID).show) {
                    return ApplyCellarBehaviour(currentPreview);
                }

                return ApplyModificationsBehaviour(currentPreview);
            }

            return ApplyCreateBehaviour(currentPreview);
        }

        /// <summary>
        /// Only a piece that passes its placement conditions and is not yet created gets this far.
        /// When creating it costs an item, the purchase window opens and no request is sent.
        /// </summary>
        private static GameCommon.ErrorCode ApplyCreateBehaviour(PieceBehaviour currentPreview) {
            if (!IsDataValid || currentPreview.IsDestroyed()) {
                return GameCommon.ErrCode.ErrCodeFurnitureSystemError;
            }

            if (!currentPreview.CheckExternalPlacementConditions()) {
                return GameCommon.ErrCode.ErrCodeFurnitureCannotBePlaced;
            }

            if (PieceBehaviourHelper.IsCreate(currentPreview)) {
                return GameCommon.ErrCode.ErrCodeFurnitureAlreadyExist;
            }

            // Both a positive cost ID and a positive count are needed for the purchase path;
            // otherwise creation goes straight to the server.
            G.Player.GetMeta<FurnitureMeta>().GetCurCreateCost(currentPreview.pieceBindData.cfgId, out int costId, out long costCount);
            if (costId > 0 && costCount > 0) {
                UI.WndMgr.Show<UI.FurnitureSkinBuy>(new UI.FurnitureSkinBuyUIData {
                    isSkin = false,
                    cfgID = currentPreview.pieceBindData.cfgId
                }, false, null, null);
                return GameCommon.ErrCode.ErrCodeFurniturePlacedNeedItem;
            }

            return ApplyCreateBehaviourToServer(currentPreview);
        }

        /// <summary>
        /// Uses the grid position from UnitTransform but the Unity transform's world euler angles.
        /// A result accepted by CheckErrorCode switches to Edit mode and clears the selection, and
        /// the error code is returned either way.
        /// </summary>
        public static GameCommon.ErrorCode ApplyCreateBehaviourToServer(PieceBehaviour currentPreview) {
            if (!IsDataValid || currentPreview.IsDestroyed()) {
                return GameCommon.ErrCode.ErrCodeFurnitureSystemError;
            }

            var previewTransform = currentPreview.transform;
            var furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
            var bindData = currentPreview.pieceBindData;
            var errorCode = furnitureMeta.CreateFurnitureReq(bindData.cfgId, bindData.skinId, currentPreview.UnitTransform.GPosition, previewTransform.eulerAngles);
            if (UI.UIHelper.CheckErrorCode(errorCode, false)) {
                ChangeBuildMode(BuildMode.Edit);
                Internal.GetManager<BuilderSelectManager>().CancelSelect();
            }

            return errorCode;
        }

        /// <summary>
        /// Returns a created but hidden piece to the room with its current transform and skin. A
        /// missing record and an already shown one both give ErrCodeFurnitureAlreadyExist.
        /// </summary>
        public static GameCommon.ErrorCode ApplyCellarBehaviour(PieceBehaviour currentPreview) {
            if (!IsDataValid || currentPreview.IsDestroyed()) {
                return GameCommon.ErrCode.ErrCodeFurnitureSystemError;
            }

            if (!currentPreview.CheckExternalPlacementConditions()) {
                return GameCommon.ErrCode.ErrCodeFurnitureCannotBePlaced;
            }

            var previewTransform = currentPreview.transform;
            if (!PieceBehaviourHelper.IsCreate(currentPreview)) {
                return GameCommon.ErrCode.ErrCodeFurnitureNotFound;
            }

            var furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
            var furniture = furnitureMeta.GetFurniture(currentPreview.ID);
            if (furniture == null || furniture.show) {
                return GameCommon.ErrCode.ErrCodeFurnitureAlreadyExist;
            }

            var bindData = currentPreview.pieceBindData;
            return furnitureMeta.PutFurnitureToRoomReq(currentPreview.ID, currentPreview.UnitTransform.GPosition, previewTransform.eulerAngles, bindData.skinId);
        }

        /// <summary>
        /// Moves a created, shown piece to its preview transform. A missing or hidden record gives
        /// ErrCodeFurnitureAlreadyExist.
        /// </summary>
        public static GameCommon.ErrorCode ApplyModificationsBehaviour(PieceBehaviour currentPreview) {
            if (!IsDataValid || currentPreview.IsDestroyed()) {
                return GameCommon.ErrCode.ErrCodeFurnitureSystemError;
            }

            if (!currentPreview.CheckExternalPlacementConditions()) {
                return GameCommon.ErrCode.ErrCodeFurnitureCannotBePlaced;
            }

            var previewTransform = currentPreview.transform;
            if (!PieceBehaviourHelper.IsCreate(currentPreview)) {
                return GameCommon.ErrCode.ErrCodeFurnitureNotFound;
            }

            var furnitureMeta = G.Player?.GetMeta<FurnitureMeta>();
            var furniture = furnitureMeta?.GetFurniture(currentPreview.ID);
            if (furniture == null || !furniture.show) {
                return GameCommon.ErrCode.ErrCodeFurnitureAlreadyExist;
            }

            var position = currentPreview.UnitTransform.GPosition;
            var euler = previewTransform.eulerAngles;
            // Unity's Vector3 equality tolerates tiny differences, so an unmoved piece returns
            // success without any request.
            if (position == furniture.position.V3 && euler == furniture.rotation.Euler) {
                return GameCommon.ErrCodeCommon.ErrCodeSuccess;
            }

            return furnitureMeta.OnChangeFurniturePosReq(currentPreview.ID, position, euler);
        }

        /// <summary>
        /// Restores the preview to the transform stored in the player's furniture record. Nothing
        /// happens for an unknown or hidden piece.
        /// </summary>
        public static void ResetPosition(PieceBehaviour currentPreview) {
            if (!IsDataValid || currentPreview.IsDestroyed()) {
                return;
            }

            var furniture = G.Player.GetMeta<FurnitureMeta>().GetFurniture(currentPreview.ID);
            if (furniture == null || !furniture.show) {
                return;
            }

            currentPreview.UnitTransform.Rotation = furniture.rotation.Quaternion;
            currentPreview.UnitTransform.GPosition = furniture.position.V3;
        }

        /// <summary>
        /// Runs only in play mode and only for the player's own home. The y coordinate of a shown
        /// wall furniture's position is used as a socket ID, and pieces whose socket is missing or
        /// not valid are sent to the cellar.
        /// </summary>
        public static void CheckWallDecorate(IHomeDataProvider homeDataProvider) {
            if (!Application.isPlaying || homeDataProvider == null || !homeDataProvider.IsSelf()) {
                return;
            }

            var furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
            foreach (var furniture in homeDataProvider.GetTypedFurniture((int)FurnitureCategory.wallfurniture)) {
                if (!furniture.show) {
                    continue;
                }

                var socket = Internal.GetManager<BuildSocketManager>().GetSocketByID(furniture.position.y);
                if (socket == null || !socket.IsValidate) {
                    furnitureMeta.PutFurnitureToCellarReq(furniture.ID);
                }
            }
        }

        /// <summary>
        /// Uses one of three requests. A floor edit sends a rectangle built from the integer parts
        /// of the grid position and scale; for example, position (3, _, 5) and scale (2, _, 4) give
        /// x 3, z 5, size 2 by 4. A wallpaper edit sends position.y as the single wallpaper ID.
        /// Anything else changes the framework skin.
        /// </summary>
        public static GameCommon.ErrorCode ApplySkinToServer(PieceBehaviour currentPreview) {
            if (!IsDataValid || currentPreview.IsDestroyed()) {
                return GameCommon.ErrCode.ErrCodeFurnitureSystemError;
            }

            var furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
            int skinCfgID = PieceBehaviourHelper.SkinCfgID(currentPreview);
            if (PieceBehaviourHelper.IsFloorSkinEdit(currentPreview)) {
                var position = currentPreview.UnitTransform.GPosition;
                var scale = currentPreview.UnitTransform.Scale;
                return furnitureMeta.ModifyFloorSkinReq(skinCfgID, (int) position.x, (int) position.z, (int) scale.x, (int) scale.z);
            }

            if (PieceBehaviourHelper.IsWallPaperWorkEdit(currentPreview)) {
                var position = currentPreview.UnitTransform.GPosition;
                return furnitureMeta.ChangeFurnitureSkinReq((int)FurnitureCategory.wallpaper, skinCfgID, new List<long> { (long) position.y });
            }

            return furnitureMeta.ChangeFurnitureSkinReq(GameCommon.Const.FurnitureConst.CSkinFrameworkType, skinCfgID);
        }

        #endregion

        /// <summary>
        /// Setting the current mode again does nothing. LastMode is updated before the loop so each
        /// sub-manager gets both the old and the new mode, and the event fires only after every
        /// sub-manager has reacted.
        /// </summary>
        private void ChangeMode(BuildMode mode) {
            if (CurrentMode == mode) {
                return;
            }

            LastMode = CurrentMode;
            CurrentMode = mode;
            foreach (var pair in mMgrs) {
                pair.Value.OnChangeModel(LastMode, CurrentMode);
            }

            EMgr?.FireEvent(TEventType.OnBuildModeChanged, LastMode, CurrentMode);
        }

        /// <summary>
        /// Goes through the static setter, so it clears the cached instance's event manager and
        /// does nothing when none is cached.
        /// </summary>
        public void ClearEvent() {
            EMgr = null;
        }

        /// <summary>
        /// Gives BuildMode.None when no instance is cached.
        /// </summary>
        public static BuildMode CurMode {
            get => instance == null ? BuildMode.None : instance.CurrentMode;
        }

        #region 材料展示

        /// <summary>
        /// Looks up the piece with one fixed config ID through PieceManager. Returns null without
        /// an instance.
        /// </summary>
        public static PieceBehaviour GetCounter() {
            if (!IsValid) {
                return null;
            }

            return Internal.GetManager<PieceManager>().GetBehaviourByCfgID(11101001);
        }

        public static PieceBehaviour GetBehaviourByID(long id) {
            if (!IsValid) {
                return null;
            }

            return Internal.GetManager<PieceManager>().GetBehaviourByID(id);
        }

        public static PieceBehaviour GetBehaviorsByCfgID(int cfgId) {
            if (!IsValid) {
                return null;
            }

            return Internal.GetManager<PieceManager>().GetBehaviourByCfgID(cfgId);
        }

        /// <summary>
        /// Fills the caller's list through PieceManager, and leaves it untouched when there is no
        /// instance.
        /// </summary>
        public static void GetBehaviorsByCfgID(int cfgId, List<PieceBehaviour> behaviours) {
            if (IsValid) {
                Internal.GetManager<PieceManager>().GetBehaviorsByCfgID(cfgId, behaviours);
            }
        }

        /// <summary>
        /// Forwards to BuilderSelectManager. The getter returns null and the setter does nothing
        /// when there is no instance.
        /// </summary>
        public static PieceBehaviour SelectedPiece {
            get {
                if (!IsValid) {
                    return null;
                }

                return Internal.GetManager<BuilderSelectManager>().SelectedPiece;
            }
            set {
                if (IsValid) {
                    Internal.GetManager<BuilderSelectManager>().SelectedPiece = value;
                }
            }
        }

        /// <summary>
        /// Selection goes through the SelectedPiece setter with whatever PieceManager returns for
        /// the ID.
        /// </summary>
        public static void ChangeSelectPiece(long id) {
            if (!IsValid) {
                return;
            }

            SelectedPiece = Internal.GetManager<PieceManager>().GetBehaviourByID(id);
        }

        public static void CancelSelect() {
            if (!IsValid) {
                return;
            }

            Internal.GetManager<BuilderSelectManager>().CancelSelect();
        }

        public static void SetSelectable(bool selectable) {
            if (!IsValid) {
                return;
            }

            Internal.CanSelect = selectable;
        }

        public static void CancelSelect(PieceBehaviour piece) {
            if (!IsValid) {
                return;
            }

            Internal.GetManager<BuilderSelectManager>().CancelSelect(piece);
        }
        /// <summary>
        /// An already destroyed piece is skipped before PieceManager is asked to destroy it.
        /// </summary>
        public static void DestroyPrefab(PieceBehaviour piece) {
            if (!IsValid) {
                return;
            }
            if (piece.IsDestroyed()) {
                return;
            }

            Internal.GetManager<PieceManager>().DestroyPiece(piece);
        }

        public static void ChangeBuildMode(BuildMode mode) {
            if (!IsValid) {
                return;
            }

            Internal.ChangeMode(mode);
        }

        /// <summary>
        /// Leaving build mode is a switch to BuildMode.None, so sub-managers and listeners are
        /// notified as for any other mode change.
        /// </summary>
        public static void ExitModel() {
            if (!IsValid) {
                return;
            }

            Internal.ChangeMode(BuildMode.None);
        }

        public static void ResetRoomUnlock(IHomeDataProvider homeDataProvider) {
            if (!IsValid) {
                return;
            }

            Internal.GetManager<RoomManager>().ResetUnlock(homeDataProvider);
        }

        #endregion

        /// <summary>
        /// Returns the cached instance when there is one. In play mode a missing instance stays
        /// null and the scene is never searched. In edit mode the first call searches with
        /// FindObjectOfType and caches the result.
        /// </summary>
        public static BuildManager Internal =>
            instance != null ? instance
                : Application.isPlaying ? instance
                    : instance = FindObjectOfType<BuildManager>();

        /// <summary>
        /// Gives the raw cached field without the edit-mode search.
        /// </summary>
        public static BuildManager I => instance;

        /// <summary>
        /// The execution order of -998 makes this Awake run ahead of default-order scripts. That
        /// sets instance before BuildManagerBase.Awake calls AddManager through Mgr.
        /// </summary>
        private void Awake() {
            instance = this;

            BuildManagerBase[] behaviours = GetComponentsInChildren<BuildManagerBase>(true);

            for (int i = 0; i < behaviours.Length; i++) {
                BuildManagerBase behaviour = behaviours[i];
                // A later child of the same concrete type replaces an earlier one.
                mMgrs[behaviour.GetType()] = behaviour;
            }
        }

        /// <summary>
        /// Keys by the object's runtime type rather than T, so GetManager must ask for that exact
        /// type.
        /// </summary>
        public void AddManager<T>(T mgr) where T : BuildManagerBase {
            var t = mgr.GetType();
            mMgrs[t] = mgr;
        }

        /// <summary>
        /// In edit mode only components on this same GameObject are found, through GetComponent;
        /// the registry is not used. In play mode the registry needs an exact type match, so a
        /// subclass is not found under its base type.
        /// </summary>
        public T GetManager<T>() where T : BuildManagerBase {
            if (!Application.isPlaying) {
                return GetComponent<T>();
            } else {
                var t = typeof(T);

                mMgrs.TryGetValue(t, out var behaviour);
                return behaviour as T;
            }
        }

        /// <summary>
        /// Clears the static instance unconditionally, after which the static APIs return their
        /// neutral values.
        /// </summary>
        public void OnDestroy() {
            mMgrs.Clear();
            mEventMgr = null;
            instance = null;
        }
    }

    /// <summary>
    /// Base class for sub-managers. It gives them access to the central manager, its current mode
    /// and the other sub-managers.
    /// </summary>
    public class BuildManagerBase : MonoBehaviour {
        protected BuildManager Mgr {
            get => BuildManager.Internal;
        }

        /// <summary>
        /// Subclasses that return true register themselves in Awake, in addition to the
        /// registration made by BuildManager.Awake.
        /// </summary>
        protected virtual bool NeedAdd => false;
        protected BuildMode CurrentMode {
            get {
                return Mgr.CurrentMode;
            }
        }

        [SerializeReference] private GameObject mgrRoot;

        /// <summary>
        /// Falls back to this component's own GameObject when no root is assigned.
        /// </summary>
        protected GameObject MgrRoot => mgrRoot == null ? gameObject : mgrRoot;

        protected virtual void Awake() {
            if (NeedAdd) {
                Mgr.AddManager(this);
            }
        }

        public virtual void OnChangeModel(BuildMode last, BuildMode cur) { }

        /// <summary>
        /// Gives default when no BuildManager can be found.
        /// </summary>
        public T GetManager<T>() where T : BuildManagerBase {
            return Mgr == null ? default : Mgr.GetManager<T>();
        }

        protected virtual void DrawGizmos() { }

        /// <summary>
        /// Scans MgrRoot, including inactive children, only when the cached list is null or empty.
        /// A filled list is returned as is on later calls, while an empty scan result is scanned
        /// again on the next call.
        /// </summary>
        protected List<T> GetBehavioursInChild<T>(ref List<T> retList) where T : MonoBehaviour {
            if (retList == null || retList.Count == 0) {
                retList ??= new List<T>();

                MgrRoot.GetComponentsInChildren<T>(true, retList);
            }

            return retList;
        }
    }
}
