/*
 * Two scene systems turn game events into scene units. FurnitureSystem resets the floor, framework
 * and wallpaper skins when the scene loads and creates a unit for each shown, configured
 * furniture. Piece-instantiated events then drain a pending list. Once that list is empty, the
 * system auto-creates missing function furniture one at a time and gives furniture with a negative
 * x a default position. HeroTalentTrailSystem builds customer data from the hero talent trail ids
 * and groups it by tavern event. It spawns at most two such customers per day and keeps the chosen
 * ids, their times and per-NPC removal times in per-role preferences. Both systems drop all their
 * event handlers on destroy.
 */
using alteria;
using EasyBuildSystem.Features;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using Logic;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GameCommon.Const;
using UnityEngine.Pool;

namespace Render.Scene
{
    /// <summary>
    /// Two lists drive the placement flow. InitialFurnitureIDs holds furniture whose pieces have
    /// not yet reported instantiation. CheckPosIds holds furniture that still needs a default
    /// position. mAutoCreateCfgID blocks further auto-creation and position checks while one
    /// auto-created piece is pending.
    /// </summary>
    public class FurnitureSystem : SceneSystem
    {
        /// <summary>
        /// Handlers are registered before the provider check, so they stay bound even when there is
        /// no home data provider. In that case no skin is reset, no furniture is created and
        /// IsAllInitialFurniturePlaced is true at once.
        /// </summary>
        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            GetSystem<EventSystem>().RegisterEvent<long>(GameEvent.TEventType.OnFurniturePlace, AddFurniture, this);
            GetSystem<EventSystem>().RegisterEvent(GameEvent.TEventType.OnFurniturePlaceFail, AddFurnitureFail, this);
            GetSystem<EventSystem>().RegisterEvent<long>(GameEvent.TEventType.OnFurnitureDisplayChange, OnFurnitureDisplayChange, this);
            GetSystem<EventSystem>().RegisterEvent<long>(GameEvent.TEventType.OnFurniturePrefabChange, OnFurniturePrefabChange, this);
            GetSystem<EventSystem>().RegisterEvent<int, int>(GameEvent.TEventType.OnFurnitureSkinChange, OnFurnitureSkinChange, this);
            GetSystem<EventSystem>().RegisterEvent<long>(GameEvent.TEventType.OnFurnitureInfoChange, OnFurnitureInfoChange, this);
            GetSystem<EventSystem>().RegisterEvent<long>(GameEvent.TEventType.OnFurnitureAdd, OnFurnitureAdd, this);
            GetSystem<EventSystem>().RegisterEvent<int, bool>(GameEvent.TEventType.FunctionStateChange, OnFunctionStateChange, this);
            GetSystem<EventSystem>().RegisterEvent<FloorSkinData>(GameEvent.TEventType.OnFloorSkinUpdate, OnFloorSkinUpdate, this);
            GetSystem<EventSystem>().RegisterEvent<PieceBehaviour>(GameEvent.TEventType.OnPieceInstantiated, OnPieceInstantiated, this);
            GetSystem<EventSystem>().RegisterEvent<long>(GameEvent.TEventType.OnFurniturePrefabSkinChange, OnFurniturePrefabSkinChange, this);
            GetSystem<EventSystem>().RegisterEvent<long, int>(GameEvent.TEventType.OnAddFurnitureHeroDisplay, OnAddFurnitureHeroDisplay, this);
            GetSystem<EventSystem>().RegisterEvent<long, int>(GameEvent.TEventType.OnCancelFurnitureHeroDisplay, OnCancelFurnitureHeroDisplay, this);

            var homeDataProvider = Scene.GetService<IHomeDataProvider>();
            if (homeDataProvider == null)
                return;

            BuildManager.EMgr = GetSystem<EventSystem>();
            BuildManager.ResetFloorSkin(homeDataProvider);
            BuildManager.ResetFrameworkSkin(homeDataProvider);
            BuildManager.ResetWallpaperSkin(homeDataProvider);

            // In the own home, furniture with a negative x goes only to CheckPosIds and gets no
            // unit here. Example: A at x=3 and B at x=-1 give Initial={A} and Check={B}; B's unit
            // appears later, once its position is set. In another player's home, every shown
            // furniture is created, and the negative-x ones are also tracked for local
            // repositioning.
            if (homeDataProvider.IsSelf())
            {
                InitialFurnitureIDs.AddRange(homeDataProvider.GetAllFurniture().Where(f => f.show && CFurnitureDecorate.I(f.cfgID) != null && f.position.x >= 0).Select(f => f.ID));
                CheckPosIds.AddRange(homeDataProvider.GetAllFurniture().Where(f => f.show && CFurnitureDecorate.I(f.cfgID) != null && f.position.x < 0).Select(f => f.ID));
            }
            else
            {
                foreach (var item in homeDataProvider.GetAllFurniture())
                {
                    if (item.show && CFurnitureDecorate.I(item.cfgID) != null)
                    {
                        InitialFurnitureIDs.Add(item.ID);
                        if (item.position.x < 0)
                            CheckPosIds.Add(item.ID);
                        else if (item.cfgID == 11101001)
                            mOtherViewPos = item.position.V3;
                    }
                }
            }

            // A pooled copy is iterated, so the loop is unaffected if InitialFurnitureIDs shrinks
            // while units are created (OnPieceInstantiated removes entries from it). The list goes
            // back to the pool when `_` is disposed at the end of the method.
            using var _ = ListPool<long>.Get(out List<long> furnitureIds);
            furnitureIds.AddRange(InitialFurnitureIDs);
            furnitureIds.ForEach(AddFurniture);
            GetSystem<CameraSystem>().ResetNormalCameraPosition(homeDataProvider.IsSelf());
        }

        /// <summary>
        /// heroCfgId is not used; the component reloads its displayed hero by itself. Nothing
        /// happens if the unit is missing or has no FurnitureComp. Adding a hero is handled the
        /// same way.
        /// </summary>
        private void OnCancelFurnitureHeroDisplay(long furnitureId, int heroCfgId)
        {
            var furnitureUnit = GetSystem<UnitSystem>().GetUnit(furnitureId);
            var furnitureComp = furnitureUnit?.GetComponent<FurnitureComp>();
            if (furnitureComp == null)
                return;

            furnitureComp.LoadDisplayHero();
        }

        private void OnAddFurnitureHeroDisplay(long furnitureId, int heroCfgId)
        {
            var furnitureUnit = GetSystem<UnitSystem>().GetUnit(furnitureId);
            var furnitureComp = furnitureUnit?.GetComponent<FurnitureComp>();
            if (furnitureComp == null)
                return;

            furnitureComp.LoadDisplayHero();
        }

        /// <summary>
        /// The skin is replaced in place on the existing unit, unlike OnFurniturePrefabChange,
        /// which rebuilds the unit.
        /// </summary>
        private void OnFurniturePrefabSkinChange(long furnitureId)
        {
            var furnitureUnit = GetSystem<UnitSystem>().GetUnit(furnitureId);
            var furnitureComp = furnitureUnit?.GetComponent<FurnitureComp>();
            if (furnitureComp == null)
                return;

            furnitureComp.ReplaceSkin();
        }

        private void OnFloorSkinUpdate(FloorSkinData skinData)
        {
            BuildManager.AddFloorSkin(skinData);
        }

        /// <summary>
        /// BuildManager is cleared and left before this system's handlers are unregistered. The
        /// camera position is saved only when the scene is the player's own home, matching the
        /// IsSelf flag passed to the camera reset on load.
        /// </summary>
        public override void OnDestroy()
        {
            BuildManager.I?.ClearEvent();
            BuildManager.ExitModel();
            GetSystem<EventSystem>().UnregisterEvent(this);

            var homeDataProvider = Scene.GetService<IHomeDataProvider>();
            if (homeDataProvider != null && homeDataProvider.IsSelf())
            {
                SceneCameraManager.I?.SaveNormalCameraPosition();
            }

            base.OnDestroy();
        }

        /// <summary>
        /// This becomes true once every id loaded at scene start has been removed, either by
        /// OnPieceInstantiated or because the furniture was hidden. It gates function-furniture
        /// creation and position checks.
        /// </summary>
        public bool IsAllInitialFurniturePlaced => InitialFurnitureIDs.Count == 0;

        /// <summary>
        /// Returns null when the scene, the provider or the furniture is missing; AddFurniture
        /// relies on this to skip unknown ids.
        /// </summary>
        public Furniture GetFurniture(long id)
        {
            return Scene?.GetService<IHomeDataProvider>()?.GetFurniture(id);
        }

        /// <summary>
        /// Unlike GetFurniture, this has no null propagation, so it needs a scene with a home data
        /// provider.
        /// </summary>
        public int GetDisplayHeroCfgID(long id)
        {
            return Scene.GetService<IHomeDataProvider>().GetDisplayHeroCfgID(id);
        }

        /// <summary>
        /// skinID is not used. The whole skin of the given type is rebuilt from the provider's
        /// current data, and any other furniture type is ignored.
        /// </summary>
        private void OnFurnitureSkinChange(int typ, int skinID)
        {
            switch ((FurnitureType)typ)
            {
                case FurnitureType.Framework:
                    BuildManager.ResetFrameworkSkin(Scene.GetService<IHomeDataProvider>());
                    break;
                case FurnitureType.Flat:
                    BuildManager.ResetFloorSkin(Scene.GetService<IHomeDataProvider>());
                    break;
                case FurnitureType.Wallpaper:
                    BuildManager.ResetWallpaperSkin(Scene.GetService<IHomeDataProvider>());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The unit takes the furniture id as its UnitData ID, so the old unit is deleted first and
        /// a new one is then built with the changed prefab.
        /// </summary>
        private void OnFurniturePrefabChange(long id)
        {
            RemoveFurniture(id);
            AddFurniture(id);
        }

        /// <summary>
        /// Creates a Furniture-type unit whose only component is a FurnitureComp; the HUD is shown
        /// only in the player's own home. This method does not check for an existing unit, so
        /// OnFurnitureAdd and OnFurnitureInfoChange call GetUnit first.
        /// </summary>
        private void AddFurniture(long id)
        {
            if (GetFurniture(id) == null)
            {
                return;
            }

            var unitSys = GetSystem<UnitSystem>();
            using var _ = GameCommon.Pool.ListPool<UnitComp>.Get(out List<UnitComp> comps);
            comps.Add(new FurnitureComp() { FurnitureID = id,IsShowHUD = Scene.GetService<IHomeDataProvider>().IsSelf() });
            unitSys.CreateUnit((int)UnitType.Furniture, comps, new UnitData() { ID = id });
        }

        /// <summary>
        /// Config id of the function furniture last auto-created by CheckFunctionFurniture and
        /// still awaiting instantiation; zero means none is pending. The place-fail event resets
        /// it, so the next check can try again.
        /// </summary>
        private int mAutoCreateCfgID = 0;
        private void AddFurnitureFail()
        {
            mAutoCreateCfgID = 0;
        }

        private void RemoveFurniture(long id)
        {
            GetSystem<UnitSystem>().DeleteUnit(id);
        }

        /// <summary>
        /// A function that closes, or one with no mapped furniture, triggers nothing.
        /// </summary>
        private void OnFunctionStateChange(int functionID, bool open)
        {
            if (open && CFurnitureDecorate.Instance.FunctionFurnitureMap.ContainsKey(functionID))
            {
                CheckFunctionFurniture();
            }
        }

        /// <summary>
        /// Hiding a furniture also removes it from the initial list, so a hidden piece that will
        /// never be instantiated cannot keep IsAllInitialFurniturePlaced false.
        /// </summary>
        private void OnFurnitureDisplayChange(long id)
        {
            var furniture = Scene.GetService<IHomeDataProvider>().GetFurniture(id);
            if (furniture != null)
            {
                if (furniture.show)
                {
                    AddFurniture(id);
                }
                else
                {
                    RemoveFurniture(id);
                    RemoveInitialFurnitureInfo(id);
                }
            }
        }

        /// <summary>
        /// Ids shown at load whose piece has not yet been instantiated; entries are removed one at
        /// a time.
        /// </summary>
        private readonly List<long> InitialFurnitureIDs = new();
        /// <summary>
        /// Ids whose stored x was negative at load. The own-home path never removes entries and
        /// only skips them once their x is non-negative; the other-home path removes each entry
        /// once it is placed.
        /// </summary>
        private readonly List<long> CheckPosIds = new();
        private Vector3 mOtherViewPos = new Vector3(0f, 0, 0);
        /// <summary>
        /// Data is read from the player's FurnitureMeta, not from the scene provider. Trace for the
        /// own home: CheckFurniturePos requests a position for B, and B's info change finds no
        /// unit. It creates B and returns without a position check. B's OnPieceInstantiated then
        /// calls CheckFurniturePos, which skips B because its x is now non-negative and moves on to
        /// the next entry.
        /// </summary>
        private void OnFurnitureInfoChange(long id)
        {
            var meta = G.Player.GetMeta<FurnitureMeta>();
            var furniture = meta.GetFurniture(id);
            if (furniture == null || !furniture.show)
            {
                return;
            }

            var unit = GetSystem<UnitSystem>().GetUnit(id);
            if (unit == null)
            {
                AddFurniture(id);
                return;
            }

            unit.GetComponent<FurnitureComp>().FurnitureInfoChange();

            CheckFurniturePos();
        }

        /// <summary>
        /// Creates a unit only for shown furniture that has none yet, so repeated add events do not
        /// duplicate units.
        /// </summary>
        private void OnFurnitureAdd(long id)
        {
            var meta = G.Player.GetMeta<FurnitureMeta>();
            var furniture = meta.GetFurniture(id);
            if (furniture == null || !furniture.show)
            {
                return;
            }

            if (GetSystem<UnitSystem>().GetUnit(id) == null)
            {
                AddFurniture(id);
            }
        }

        /// <summary>
        /// Passing the piece's cfgId lets CheckFunctionFurniture clear a matching pending
        /// auto-create and scan for the next one. Position checks wait until no auto-create is
        /// pending, so all function furniture is handled before default positions are requested.
        /// </summary>
        private void OnPieceInstantiated(PieceBehaviour piece)
        {
            RemoveInitialFurnitureInfo(piece.ID);
            if (IsAllInitialFurniturePlaced)
            {
                CheckFunctionFurniture(piece.pieceBindData.cfgId);

                if (mAutoCreateCfgID <= 0)
                    CheckFurniturePos();
            }
        }

        /// <summary>
        /// Removes only the first match; an id that is not in the list is ignored.
        /// </summary>
        private void RemoveInitialFurnitureInfo(long id)
        {
            for (int i = 0; i < InitialFurnitureIDs.Count; i++)
            {
                if (InitialFurnitureIDs[i] == id)
                {
                    InitialFurnitureIDs.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Runs only in the player's own home. While an auto-create is pending, a call continues
        /// only when cfgID equals the pending id; the default 0 and any other id return. After the
        /// gate, at most one furniture is created per call: the first map entry with count zero
        /// whose function is unlocked, and only if CreateByCfgID succeeds.
        /// </summary>
        private void CheckFunctionFurniture(int cfgID = 0)
        {
            var homeDataProvider = Scene.GetService<IHomeDataProvider>();
            if (homeDataProvider == null || !homeDataProvider.IsSelf())
                return;

            if (mAutoCreateCfgID > 0)
            {
                // A cfgID that is not function furniture returns here, and a different function
                // furniture returns just below. So the only way past the gate is instantiation of
                // the pending piece.
                if (!CFurnitureDecorate.Instance.FunctionFurnitureMap.Values.Contains(cfgID))
                    return;
                if (cfgID == mAutoCreateCfgID)
                {
                    mAutoCreateCfgID = 0;
                }
                else
                {
                    return;
                }
            }

            // Example: a map of {F1→100, F2→200}, both unlocked with zero count. The first call
            // creates 100 and sets the pending id to 100. When a piece with cfg 100 is
            // instantiated, the pending id clears and the scan creates 200, provided the meta no
            // longer reports 100 with a zero count.
            var meta = G.Player.GetMeta<FurnitureMeta>();
            foreach (var item in CFurnitureDecorate.Instance.FunctionFurnitureMap)
            {
                var count = meta.GetFurnitureCount(item.Value);
                var function = (FunctionType)item.Key;
                if (count <= 0 && UI.UIHelper.IsUnlock(function, false))
                {
                    if (BuildManager.CreateByCfgID(item.Value, 0))
                    {
                        mAutoCreateCfgID = item.Value;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// In the own home, at most one position request is sent per call: for the first
        /// CheckPosIds entry still at a negative x that PieceManager can give a default pose. The
        /// remaining entries are handled on later calls from info-change and instantiation events.
        /// Every id is expected to resolve through GetFurniture, since its result is used without a
        /// null check.
        /// </summary>
        private void CheckFurniturePos()
        {
            var homeDataProvider = Scene.GetService<IHomeDataProvider>();
            if (homeDataProvider == null)
                return;

            if (!homeDataProvider.IsSelf())
            {
                CheckOtherPlayerFurniturePos();
                return;
            }

            if (CheckPosIds.Count <= 0)
                return;

            foreach (var item in CheckPosIds)
            {
                var furniture = GetFurniture(item);
                if (furniture.position.x < 0)
                {
                    if (BuildManager.I.GetManager<PieceManager>().GetDefaultPosAndRotation(furniture.cfgID, out var pos, out var rotation))
                    {
                        G.Player.GetMeta<FurnitureMeta>().OnChangeFurniturePosReq(furniture.ID, pos, rotation);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// In another player's home, positions are applied locally to the units and no request is
        /// sent. Every entry that can be placed is placed in one pass, measured from mOtherViewPos.
        /// The loop walks a ToArray copy because removing from the list during enumeration would
        /// end a foreach over the list itself. Entries whose unit does not exist yet stay for a
        /// later call.
        /// </summary>
        private void CheckOtherPlayerFurniturePos()
        {
            var homeDataProvider = Scene.GetService<IHomeDataProvider>();
            if (homeDataProvider == null || homeDataProvider.IsSelf())
                return;

            if (CheckPosIds.Count <= 0)
                return;

            foreach (var item in CheckPosIds.ToArray())
            {
                var furniture = GetFurniture(item);
                if (furniture.position.x < 0)
                {
                    if (BuildManager.I.GetManager<PieceManager>().GetDefaultPosAndRotation(furniture.cfgID, out var pos, out var rotation, mOtherViewPos))
                    {
                        var unitComp = GetSystem<UnitSystem>().GetUnit(item);
                        if (unitComp != null)
                        {
                            unitComp.GetComponent<FurnitureComp>().SetPositionRotation(pos, Quaternion.Euler(rotation));
                            CheckPosIds.Remove(item);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Customers are keyed by talent config id, which is also the unit id. mCustomerIds groups
    /// those ids by tavern event in ascending order. mTodayShowNpcIDs never holds more than two
    /// ids: UpdateTodayShow adds at most two, and CreateCustoms adds only while the count is below
    /// two.
    /// </summary>
    public class HeroTalentTrailSystem : SceneSystem
    {
        private const string HERO_TALENT_TRAIL_NPC_SHOW_TIME1 = "HeroTalentTrailNpcShowTime1";
        /// <summary>
        /// Each m-field caches a per-role preference value; zero means it has not been loaded.
        /// </summary>
        private long mHeroTalentTrailNpcShowTime1;

        private const string HERO_TALENT_TRAIL_NPC_SHOW_TIME2 = "HeroTalentTrailNpcShowTime2";
        private long mHeroTalentTrailNpcShowTime2;

        private const string HERO_TALENT_TRAIL_NPC_SHOW1 = "HeroTalentTrailNpcShow1";
        private long mHeroTalentTrailNpcShow1;

        private const string HERO_TALENT_TRAIL_NPC_SHOW2 = "HeroTalentTrailNpcShow2";
        private long mHeroTalentTrailNpcShow2;

        /// <summary>
        /// Combined as prefix_id, this key stores the time an NPC was removed, one entry per talent
        /// id.
        /// </summary>
        private const string HERO_TALENT_TRAIL_NPC_NO_SHOW_PREFIX = "HeroTalentTrailNpcNoShow";

        private Dictionary<long, CustomerData> mCustomerDatas = new Dictionary<long, CustomerData>();
        private Dictionary<int, List<int>> mCustomerIds = new Dictionary<int, List<int>>();
        private List<long> mTodayShowNpcIDs = new List<long>();

        /// <summary>
        /// The customers are rebuilt with immediately set to true, so they start in Dwell status
        /// rather than Queue.
        /// </summary>
        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            GetSystem<EventSystem>().RegisterEvent<int>(GameEvent.TEventType.CreateHeroTalentTrailNpc, OnCreateHeroTalentTrailNpc, this);
            GetSystem<EventSystem>().RegisterEvent<int>(GameEvent.TEventType.RemoveHeroTalentTrailNpc, OnRemoveHeroTalentTrailNpc, this);
            GetSystem<EventSystem>().RegisterEvent<int>(GameEvent.TEventType.TodayNoShowHeroTalentTrailNpc, OnTodayNoShowHeroTalentTrailNpc, this);
            GetSystem<EventSystem>().RegisterEvent(GameEvent.TEventType.DayUpdate, OnDayUpdate, this);

            UpdateTodayShow();
            RefreshAllCustomers(true);
            CreateCustoms();
        }

        /// <summary>
        /// A slot counts for today only when GameTime.InSameDay accepts its stored time; otherwise
        /// the slot is left out and CreateCustoms may pick a new id for it.
        /// </summary>
        private void UpdateTodayShow()
        {
            mTodayShowNpcIDs.Clear();
            if (GameTime.InSameDay(HeroTalentTrailNpcShowTime1))
            {
                mTodayShowNpcIDs.Add(HeroTalentTrailNpcShow1);
            }
            if (GameTime.InSameDay(HeroTalentTrailNpcShowTime2))
            {
                mTodayShowNpcIDs.Add(HeroTalentTrailNpcShow2);
            }
        }

        private void OnDayUpdate()
        {
            UpdateTodayShow();
            RefreshAllCustomers(true);
            CreateCustoms();
        }

        /// <summary>
        /// Ids that already have customer data are ignored. The new customer starts in Queue status
        /// and is added to its event group, which is re-sorted to stay ascending.
        /// </summary>
        private void OnCreateHeroTalentTrailNpc(int npcID)
        {
            if (mCustomerDatas.ContainsKey(npcID)) return;

            var customerData = GenerateCustomerData(npcID, false);
            if (customerData == null)
                return;

            mCustomerDatas.Add(npcID, customerData);

            // 添加对应的事件id
            var eventID = CHeroTalent.I(npcID).TavernEvent;
            if (eventID == 0)
                return;

            if (!mCustomerIds.TryGetValue(eventID, out var eventIDs))
            {
                eventIDs = new List<int>();
                mCustomerIds[eventID] = eventIDs;
            }
            eventIDs.Add(npcID);
            eventIDs.Sort();

            CreateCustoms();
        }

        /// <summary>
        /// The stored removal time makes the first loop of CreateCustoms skip this NPC if it is one
        /// of today's slot ids.
        /// </summary>
        private void OnRemoveHeroTalentTrailNpc(int npcID)
        {
            // 记录今日移除
            SetTodayNoShowNpcTime(npcID);

            DestroyCustomer(npcID);

            CreateCustoms();
        }
        /// <summary>
        /// Every talent of the hero gets a removal time and is destroyed, so no talent of that hero
        /// is shown again from today's slots.
        /// </summary>
        private void OnTodayNoShowHeroTalentTrailNpc(int heroCfgID)
        {
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg != null)
            {
                foreach (var talentCfgID in heroCfg.HeroTalent)
                {
                    SetTodayNoShowNpcTime(talentCfgID);

                    DestroyCustomer(talentCfgID);
                }
            }

        }

        public override void OnDestroy()
        {
            GetSystem<EventSystem>().UnregisterEvent(this);

            base.OnDestroy();
        }

        /// <summary>
        /// Both tables are cleared and rebuilt from HeroMeta. Duplicate ids are skipped, and
        /// talents without a tavern event produce no data. Both callers pass true, so rebuilt
        /// customers start in Dwell status.
        /// </summary>
        private void RefreshAllCustomers(bool immediately = false)
        {
            var ids = G.Player.GetMeta<HeroMeta>().HeroTalentTrailIDs;

            mCustomerDatas.Clear();
            mCustomerIds.Clear();

            foreach (var talentCfgID in ids)
            {
                var npcID = talentCfgID;
                if (!mCustomerDatas.ContainsKey(talentCfgID))
                {
                    var customerData = GenerateCustomerData(talentCfgID, immediately);
                    if (customerData != null)
                    {
                        mCustomerDatas.Add(npcID, customerData);

                        // 添加对应的事件id
                        var eventID = CHeroTalent.I(talentCfgID).TavernEvent;
                        if (eventID != 0)
                        {
                            if (!mCustomerIds.TryGetValue(eventID, out var eventIDs))
                            {
                                eventIDs = new();
                                mCustomerIds[eventID] = eventIDs; ;
                            }
                            eventIDs.Add(npcID);
                            eventIDs.Sort();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the talent config is missing or has no tavern event, so such talents
        /// never become customers.
        /// </summary>
        private CustomerData GenerateCustomerData(int talentCfgID, bool immediately)
        {
            var heroTalentCfg = CHeroTalent.I(talentCfgID);
            if (heroTalentCfg == null || heroTalentCfg.TavernEvent == 0)
                return null;

            var customerData = new CustomerData
            {
                ID = talentCfgID,
                specialEventCfgID = heroTalentCfg.TavernEvent,//特殊事件配置表id
                type = CustomerType.Dialogue,
                createSource = CustomerCreateSource.NormalProduceLine,
                status = immediately ? CustomerStatus.Dwell : CustomerStatus.Queue
            };

            return customerData;
        }

        /// <summary>
        /// The unit is deleted even when no data exists. The event-group entry can be cleaned up
        /// only when data was found, because its group key comes from that data.
        /// </summary>
        private void DestroyCustomer(int unitID)
        {
            if (unitID <= 0)
            {
                return;
            }

            GetSystem<UnitSystem>().DeleteUnit(unitID);
            if (!mCustomerDatas.Remove(unitID, out var oldCustomerData))
            {
                return;
            }

            // The data is removed by talent ID, while the event list is looked up by
            // oldCustomerData.specialEventCfgID, the TavernEvent key used when the lists
            // were filled.
            var eventID = oldCustomerData.specialEventCfgID;
            if (mCustomerIds.TryGetValue(eventID, out var eventIDs))
            {
                eventIDs.Remove(unitID);
            }
        }

        /// <summary>
        /// Phase one respawns today's slot NPCs unless they were removed today, have no data, are
        /// marked removed or already have a unit. Phase two fills the free slots. Example: event
        /// group 5 with EventNumMax 1 and talents [301,302], no units and no slots. 301 becomes
        /// slot 1 with the current time saved, is spawned, and eventMax drops to 0; at 302 the loop
        /// breaks.
        /// </summary>
        private void CreateCustoms()
        {
            // 优先显示今日召唤的NPC
            foreach (var nowShowID in mTodayShowNpcIDs)
            {
                if (!GameTime.InSameDay(GetTodayNoShowNpcTime(nowShowID)))
                {
                    var customerData = mCustomerDatas.GetValueOrDefault(nowShowID);
                    if (customerData != null && !customerData.isRemoved && GetSystem<UnitSystem>().GetUnit(nowShowID) == null)
                    {
                        CreateCustomer(customerData);
                    }
                }
            }

            if (mTodayShowNpcIDs.Count >= 2)
                return;

            // The time is read once, so both slots written in one call share the same timestamp.
            var eventRefreshTime = GameTime.Time;
            foreach (var kvp in mCustomerIds)
            {
                var eventRefreshCfg = CSpecialEventRefresh.I(kvp.Key);
                // A missing event-refresh config means there is no cap for this group.
                var eventMax = eventRefreshCfg?.EventNumMax ?? int.MaxValue;
                foreach (var customId in kvp.Value)
                {
                    var customerData = mCustomerDatas.GetValueOrDefault(customId);
                    if (customerData == null || customerData.isRemoved) continue;
                    if (GetSystem<UnitSystem>().GetUnit(customId) != null)
                    {
                        eventMax--;
                    }

                    if (eventMax <= 0)
                    {
                        break;
                    }

                    if (mTodayShowNpcIDs.Count >= 2)
                    {
                        break;
                    }

                    // A candidate is skipped when any current slot belongs to the same hero, so no
                    // hero appears twice among today's NPCs.
                    var sameHeroShown = mTodayShowNpcIDs.Any(id => { return HeroUtils.CheckTalentIsSameHero((int)id, customId); });
                    if (!sameHeroShown)
                    {
                        mTodayShowNpcIDs.Add(customId);
                        if (mTodayShowNpcIDs.Count == 1)
                        {
                            HeroTalentTrailNpcShowTime1 = eventRefreshTime;
                            HeroTalentTrailNpcShow1 = customId;
                        }
                        else if (mTodayShowNpcIDs.Count == 2)
                        {
                            HeroTalentTrailNpcShowTime2 = eventRefreshTime;
                            HeroTalentTrailNpcShow2 = customId;
                        }

                        CreateCustomer(customerData);
                        eventMax--;
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is spawned without a special-event refresh config, since it supplies the display
        /// model. The unit id equals the talent id, which lets GetUnit and DeleteUnit in this
        /// system find it by talent id.
        /// </summary>
        private void CreateCustomer(CustomerData customerData)
        {
            var eventCfg = CSpecialEventRefresh.I(customerData.specialEventCfgID);
            if (eventCfg == null) return;

            using var _ = GameCommon.Pool.ListPool<UnitComp>.Get(out List<UnitComp> comps);

            comps.Add(new DisplayComp
            {
                DisplayKey = eventCfg.DKModel,
            });
            comps.Add(new MovementComp());
            comps.Add(new AIComp
            {
                AIAssetDisplayKey = UnitConst.AI_DISPALY_KEY,
                IsFaker = true
            });
            comps.Add(new ShopVisitorComp(customerData));
            comps.Add(new HeroTalentTrailComp { CustomerData = customerData });
            var unit = GetSystem<UnitSystem>().CreateUnit((int)UnitType.Customer, comps, new UnitData() { ID = customerData.ID });
            if (unit != null)
            {
                // The display name is the prefix followed by the unit id.
                unit.GetComponent<DisplayComp>().Name = UnitConst.PREFIX_CUSTOM_UNIT + unit.ID;
            }
        }

        /// <summary>
        /// Values are stored per role under the key prefix_id, as the current game time.
        /// </summary>
        private void SetTodayNoShowNpcTime(long npcID)
        {
            GamePlayerPrefs.SetLongByRole($"{HERO_TALENT_TRAIL_NPC_NO_SHOW_PREFIX}_{npcID}", GameTime.Time);
        }

        private long GetTodayNoShowNpcTime(long npcID)
        {
            return GamePlayerPrefs.GetLongByRole($"{HERO_TALENT_TRAIL_NPC_NO_SHOW_PREFIX}_{npcID}", 0);
        }

        /// <summary>
        /// Loaded lazily from per-role preferences whenever the cached value is zero, so a stored
        /// zero is read again on every access. The setter writes through only when the value
        /// changes. The other three slot properties follow the same pattern.
        /// </summary>
        private long HeroTalentTrailNpcShowTime1
        {
            get
            {
                if (mHeroTalentTrailNpcShowTime1 == 0)
                {
                    mHeroTalentTrailNpcShowTime1 = GamePlayerPrefs.GetLongByRole(HERO_TALENT_TRAIL_NPC_SHOW_TIME1, 0);
                }

                return mHeroTalentTrailNpcShowTime1;
            }
            set
            {
                if (mHeroTalentTrailNpcShowTime1 == value)
                    return;

                mHeroTalentTrailNpcShowTime1 = value;

                GamePlayerPrefs.SetLongByRole(HERO_TALENT_TRAIL_NPC_SHOW_TIME1, mHeroTalentTrailNpcShowTime1);
            }
        }

        /// <summary>
        /// Timestamp of slot two, written by CreateCustoms when a second NPC is chosen.
        /// </summary>
        private long HeroTalentTrailNpcShowTime2
        {
            get
            {
                if (mHeroTalentTrailNpcShowTime2 == 0)
                {
                    mHeroTalentTrailNpcShowTime2 = GamePlayerPrefs.GetLongByRole(HERO_TALENT_TRAIL_NPC_SHOW_TIME2, 0);
                }

                return mHeroTalentTrailNpcShowTime2;
            }
            set
            {
                if (mHeroTalentTrailNpcShowTime2 == value)
                    return;

                mHeroTalentTrailNpcShowTime2 = value;

                GamePlayerPrefs.SetLongByRole(HERO_TALENT_TRAIL_NPC_SHOW_TIME2, mHeroTalentTrailNpcShowTime2);
            }
        }

        /// <summary>
        /// Talent id shown in slot one; UpdateTodayShow reads it only while the slot-one time is in
        /// the same day.
        /// </summary>
        private long HeroTalentTrailNpcShow1
        {
            get
            {
                if (mHeroTalentTrailNpcShow1 == 0)
                {
                    mHeroTalentTrailNpcShow1 = GamePlayerPrefs.GetLongByRole(HERO_TALENT_TRAIL_NPC_SHOW1, 0);
                }

                return mHeroTalentTrailNpcShow1;
            }
            set
            {
                if (mHeroTalentTrailNpcShow1 == value)
                    return;

                mHeroTalentTrailNpcShow1 = value;

                GamePlayerPrefs.SetLongByRole(HERO_TALENT_TRAIL_NPC_SHOW1, mHeroTalentTrailNpcShow1);
            }
        }

        /// <summary>
        /// Talent id shown in slot two, paired with HeroTalentTrailNpcShowTime2.
        /// </summary>
        private long HeroTalentTrailNpcShow2
        {
            get
            {
                if (mHeroTalentTrailNpcShow2 == 0)
                {
                    mHeroTalentTrailNpcShow2 = GamePlayerPrefs.GetLongByRole(HERO_TALENT_TRAIL_NPC_SHOW2, 0);
                }

                return mHeroTalentTrailNpcShow2;
            }
            set
            {
                if (mHeroTalentTrailNpcShow2 == value)
                    return;

                mHeroTalentTrailNpcShow2 = value;

                GamePlayerPrefs.SetLongByRole(HERO_TALENT_TRAIL_NPC_SHOW2, mHeroTalentTrailNpcShow2);
            }
        }
    }
}
