/*
 * Keeps the client-side view of the player's home: owned furniture, rooms and expansion, floor and
 * furniture skins, hero display slots and the stat affixes these grant. Each player action follows
 * one path: a public Req method runs a local Try or Check validation, sends a request to the game
 * server if it passes, and returns success only to mean that the request was sent. The matching
 * MsgHandler ack or notify method is the only place that changes `Data`, and it then fires
 * `EventMgr` events so the UI can refresh. A separate set of unlocked furniture config IDs is
 * rebuilt by `UnlockFurniture` from config, player level and building state, both when the meta is
 * initialised and whenever a building or player-level event arrives. Cost, capacity and
 * display-hero checks read the same `Data` collections that the acks update, so their answers only
 * change after a server reply.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Const;
using GameCommon.Numeric;
using NumericType = GameCommon.Numeric.NumericType;
using UnityEngine;
using GameEvent;
using UI;
using GARBEZO.Localization;
using GameCommon.Cfg;
using Red;

namespace Logic
{
    /// <summary>
    /// Sealed meta registered under the name "furniture". It stores its state in a
    /// `DataModel.FurnitureData` and serves that state to home views through `IHomeDataProvider`.
    /// </summary>
    [Name("furniture")]
    public sealed class FurnitureMeta : PlayerMetaBase<DataModel.FurnitureData>, IHomeDataProvider
    {
        // 获取所有家具
        public System.Collections.Generic.IEnumerable<alteria.Furniture> GetAllFurniture()
        {
            // Hands out the live value collection of the furniture dictionary rather than a copy,
            // so callers see later acks and must not enumerate it while an ack is changing it.
            return Data.furnitures.Values;
        }

        /// <summary>
        /// Returns the stored floor-skin rectangles as they are, without filtering or sorting.
        /// </summary>
        public System.Collections.Generic.IEnumerable<alteria.FloorSkinData> GetFloorSkinDatas()
        {
            return Data.floorSkinIDs;
        }

        /// <summary>
        /// Looks for a floor-skin entry whose rectangle is exactly x 0, y 0, width 12, height 12
        /// and returns its skin config ID.
        /// </summary>
        public int GetFloorDefaultSkinID()
        {
            foreach (var floor in Data.floorSkinIDs)
            {
                if (floor.x == 0 && floor.y == 0 && floor.width == 12 && floor.height == 12)
                {
                    return floor.cfgID;
                }
            }

            // When no rectangle matches exactly, the value stored under key 1 in the new-player
            // default skin table is used, or 0 if that key is absent.
            return FurnitureConst.NewPlayerDefaultUnLockSkinId.GetValueOrDefault(1);
        }

        /// <summary>
        /// Finds the highest `Lv` among the unlocked decorate skins listed on this furniture
        /// config. `oldSkinId` receives the skin that reached that level. For example, skins A (Lv
        /// 1) and B (Lv 3) both unlocked give 3 with B. If none are unlocked, or the config is
        /// missing, the result is 0 with `oldSkinId` 0.
        /// </summary>
        public int GetProduceLVByFurnitureCfgID(int cfgId, out int oldSkinId)
        {
            var decorateCfg = CFurnitureDecorate.I(cfgId);
            oldSkinId = 0;
            if (decorateCfg == null)
            {
                return 0;
            }
            
            var unLockLevel = 0;
            foreach (var skinId in decorateCfg.FurnitureSkin)
            {
                if(!Data.unlockDecorateIDs.Contains(skinId))
                {
                    continue;
                }
                var skinCfg = CFurnitureDecorateSkin.I(skinId);
                // The comparison is strictly greater, so when two unlocked skins share a level the
                // one listed first in `FurnitureSkin` is kept.
                if (skinCfg != null && skinCfg.Lv > unLockLevel)
                {
                    unLockLevel = skinCfg.Lv;
                    oldSkinId = skinId;
                }
            }
            return unLockLevel;
        }

        /// <summary>
        /// This provider always describes the local player's own home.
        /// </summary>
        public bool IsSelf()
        {
            return true;
        }

        /// <summary>
        /// Gives the hero config ID shown on a furniture instance, or 0 when the instance has no
        /// hero slot entry.
        /// </summary>
        public int GetDisplayHeroCfgID(long furnitureID) => Data.furnitureIndexToHeroCfgId.GetValueOrDefault(furnitureID, 0);

        /// <summary>
        /// This provider has no cached player info to return, so the result is always null.
        /// </summary>
        public PlayerBasicCacheInfo GetPlayerBasicCacheInfo()
        {
            return null;
        }

        public System.Collections.Generic.IEnumerable<alteria.Furniture> GetTypedFurniture(int cfgType)
        {
            // The query is lazy and runs again each time it is enumerated, so it follows later
            // changes. Furniture whose config cannot be found is left out rather than matched.
            return Data.furnitures.Values
                .Select(furniture => new { furniture, cfg = CFurnitureDecorate.I(furniture.cfgID) })
                .Where(a => a.cfg != null && a.cfg.Type == cfgType)
                .Select(a => a.furniture);
        }

        // 获取指定家具
        public alteria.Furniture GetFurniture(long id)
        {
            return Data.GetFurniture(id);
        }
        
        /// <summary>
        /// Returns the first instance with this config ID in dictionary enumeration order, or null
        /// when none is owned. Owning several copies does not pick any one of them in particular.
        /// </summary>
        public alteria.Furniture GetFurniture(int cfgId)
        {
            return Data.furnitures.Where(furniture => furniture.Value.cfgID == cfgId).Select(furniture => furniture.Value).FirstOrDefault();
        }
        
        public alteria.Furniture GetFurnitureCounter()
        {
            // Looks up an instance by config ID 11101001 through the int overload, so it returns
            // null when no such furniture is owned.
            return GetFurniture(11101001);
        }

        // 获取家具数量
        public int GetFurnitureCount(int cfgId)
        {
            return Data.furnitures.Values.Count(furniture => furniture.cfgID == cfgId);
        }
        
        /// <summary>
        /// Counts copies of one config that are either all placed (`show` true) or all stored,
        /// depending on the argument.
        /// </summary>
        public int GetFurnitureCount(int cfgId, bool show)
        {
            return Data.furnitures.Values.Where(furniture => furniture.cfgID == cfgId && furniture.show == show).Count();
        }

        /// <summary>
        /// Counts copies of a config but skips any whose `source` equals 1, as decided by
        /// `NotOccupyLimitType`. This count drives both the creation cost step and the placement
        /// limit.
        /// </summary>
        public int GetFurnitureOccupyCount(int cfgId)
        {
            return Data.furnitures.Values.Where(furniture => furniture.cfgID == cfgId && !NotOccupyLimitType(furniture.source)).Count();
        }
        
        public int GetFurnitureOccupyCount(int cfgId, bool show)
        {
            return Data.furnitures.Values.Where(furniture => furniture.cfgID == cfgId && furniture.show == show && !NotOccupyLimitType(furniture.source)).Count();
        }

        public bool NotOccupyLimitType(int source)
        {
            return source == 1;
        }

        /// <summary>
        /// Returns the first instance matching both config ID and `show` state in enumeration
        /// order, or null. It does not compare any level field.
        /// </summary>
        public alteria.Furniture GetFurnitureWithHighLevel(int cfgId, bool show)
        {
            alteria.Furniture furniture = null;
            foreach (var value in Data.furnitures.Values)
            {
                if (value.cfgID == cfgId && value.show == show)
                {
                    furniture = value;
                    break;
                }
            }
            return furniture;
        }

        // 当前可增加数量需要的花费费
        // 自动创建家具购买
        public void GetCurCreateCost(int cfgId, out int itemID, out long itemVal)
        {
            // The cost step is chosen from how many counted copies already exist, whether placed
            // or stored. With two counted copies, index 2 of the config's price list is used.
            int haveCount = GetFurnitureOccupyCount(cfgId);
            GetFurnitureCreateCost(cfgId, haveCount, out itemID, out itemVal);
        }
        
        /// <summary>
        /// Returns the live sorted list of unlocked config IDs for a type, or null when
        /// `UnlockFurniture` has never seen that type. The list is read-only to callers but changes
        /// on later unlocks.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> GetUnlockedFurnitureIDs(int type)
        {
            mUnlockedFurniture.TryGetValue(type, out List<int> lst);
            return lst;
        }

        /// <summary>
        /// A config counts as unlocked only if it exists and its ID appears in the list kept under
        /// its own `Type`.
        /// </summary>
        public bool IsUnlockFurniture(int cfgID)
        {
            var cfg = CFurnitureDecorate.I(cfgID);
            if (cfg == null)
                return false;
            return mUnlockedFurniture.TryGetValue(cfg.Type, out List<int> lst) && lst.Contains(cfgID);
        }

        public int GetNewUnlockedFurnitureCount()
        {
            return mNewUnlockFurniture.Count;
        }

        /// <summary>
        /// Maps each newly unlocked config ID to its config and counts those of the given type.
        /// </summary>
        public int GetNewUnlockedFurnitureCount(int type)
        {
            return mNewUnlockFurniture.Select(CFurnitureDecorate.I).Count(cfg => cfg.Type == type);
        }

        public bool IsNewUnlockedFurniture(int furnitureCfgID) => mNewUnlockFurniture.Contains(furnitureCfgID);

        /// <summary>
        /// Removes every pending new-unlock entry whose config type is in `types`. The index only
        /// advances when nothing was removed, because `RemoveAt` shifts the next item into the
        /// current slot. A red-point refresh is fired only if at least one entry was removed. A
        /// null list does nothing.
        /// </summary>
        public void ClearNewUnlockedFurniture(List<int> types)
        {
            if (types == null)
                return;
            bool isRefresh = false;
            for (int i = 0; i < mNewUnlockFurniture.Count;)
            {
                var cfg = CFurnitureDecorate.I(mNewUnlockFurniture[i]);
                if (types.Contains(cfg.Type))
                {
                    isRefresh = true;
                    mNewUnlockFurniture.RemoveAt(i);
                }
                else
                    i++;
            }
            if (isRefresh)
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Furniture);
        }
        
        /// <summary>
        /// Scans the material buildings for the first one whose `ItemID` equals the resource, then
        /// maps that building ID to a furniture config ID. Returns 0 when no building matches or
        /// the building has no furniture mapping.
        /// </summary>
        public static int GetFurnitureCfgIDByResourceID(int resourceID)
        {
            int materialBuildingID = 0;
            foreach (int skinId in CBuilding.Instance.MaterialBuildings)
            {
                var cfg = CBuilding.I(skinId);
                
                if (cfg.ItemID == resourceID)
                {
                    materialBuildingID = skinId;
                    break;
                }
            }

            // If no building matched, `materialBuildingID` is still 0, so the lookup is for key 0.
            if (CFurnitureDecorate.Instance.MaterialBuilding2FurnitureIDs.TryGetValue(materialBuildingID, out var furnitureIdNew))
            {
                materialBuildingID = furnitureIdNew;
                return materialBuildingID;
            }

            return 0;
        }

        /// <summary>
        /// Picks the creation price from the config's price list, indexed by how many copies are
        /// already held and capped at the last entry. With prices [100, 200, 400], 0 held costs 100
        /// and 5 held costs 400. A config with `CurrencyID` 0 or less is free and reports item 0
        /// with value 0.
        /// </summary>
        public static void GetFurnitureCreateCost(int cfgID, int haveCount, out int itemID, out long itemVal)
        {
            var cfg = CFurnitureDecorate.I(cfgID);
            if (cfg.CurrencyID > 0)
            {
                int index = UnityEngine.Mathf.Min(haveCount, (cfg.CurrencyValue.Count - 1));
                itemVal = cfg.CurrencyValue[index];
                itemID = cfg.CurrencyID;
            }
            else
            {
                itemVal = 0;
                itemID = 0;
            }
        }

        /// <summary>
        /// The unlock lists are built before the event subscriptions, so later building and level
        /// events only add to an already filled set and can mark entries as new.
        /// </summary>
        public override void OnPostInit()
        {
            base.OnPostInit();

            UnlockFurniture();

            EventMgr.I.RegisterEvent<int>(TEventType.BuildingUnlocked, OnBuildingUnlockOrUpgraded, this);
            EventMgr.I.RegisterEvent<int, BuildingConst.BuildingUpgradeType>(TEventType.BuildingUpgradeFinished, OnBuildingUpgradeFinished, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
        }

        /// <summary>
        /// Removes every event subscription registered with this meta as owner before the base
        /// teardown runs.
        /// </summary>
        public override void OnDestroy()
        {
            EventMgr.I.UnregisterEvent(this);
            base.OnDestroy();
        }

        public  bool HasFurniture(int cfgID)
        {
            return Data.HasFurniture(cfgID);
        }
        
        /// <summary>
        /// Adds up stat affixes from four sources into one dictionary keyed by affix type. The
        /// sources are the current expansion level's config, every unlocked decorate skin with a
        /// non-zero `PropType` and `PropNum`, every unlocked furniture skin's affix list, and the
        /// owned furniture. Equal keys are summed across all sources. The result is rebuilt on each
        /// call.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, int> GetFurnitureAllAffixData()
        {
            Dictionary<int, int> propAffixValues = new Dictionary<int, int>();
            {
                //基础词条
                CExpansionsCfg expansionsCfg = CExpansions.I(this.GetCurrentOpenExpansionCfgID());
                if (expansionsCfg != null)
                {
                    foreach (var pair in expansionsCfg.AffixInfos)
                    {
                        // `GetValueOrDefault` starts a key missing from the dictionary at 0, so
                        // the first contribution becomes the stored value.
                        propAffixValues[pair.Key] = propAffixValues.GetValueOrDefault(pair.Key) + pair.Value;
                    }
                }
            }

            //皮肤词条
            foreach (var skinId in Data.unlockDecorateIDs)
            {
                var decorateCfg = CFurnitureDecorateSkin.I(skinId);
                if (decorateCfg != null && decorateCfg.PropType != 0 && decorateCfg.PropNum != 0)
                {
                    propAffixValues[decorateCfg.PropType] = propAffixValues.GetValueOrDefault(decorateCfg.PropType) + decorateCfg.PropNum;
                }
            }

            foreach (var skinId in Data.unLockSkinIDs)
            {
                var skinCfg = CFurnitureSkin.I(skinId);
                var cfgs = skinCfg?.AffixInfos;
                if (cfgs != null && cfgs.Count > 0)
                {
                    foreach (var pair in  skinCfg.AffixInfos)
                    {
                        propAffixValues[pair.Key] = propAffixValues.GetValueOrDefault(pair.Key) + pair.Value;
                    }
                }
            }

            // Tracks which furniture configs have already added their base affixes during this
            // call.
            HashSet<int> countedAffixCfgIDs = new HashSet<int>();
            // Base affixes count once per config, while power affixes count once per placed copy.
            // For example, two placed copies of a config with base {5: 10} and power {6: 3} add 10
            // to key 5 and 6 to key 6. A stored copy adds no power affixes.
            foreach (var pair in Data.furnitures)
            {
                alteria.Furniture furniture = pair.Value;
                var furnitureCfDecorateCfg = CFurnitureDecorate.I(furniture.cfgID);
                if (furnitureCfDecorateCfg != null)
                {
                    // Each furniture config's affixes are counted once, however many copies
                    // are owned.
                    if (furnitureCfDecorateCfg.AffixInfos.Count > 0 &&
                        countedAffixCfgIDs.Add(furniture.cfgID))
                    {
                        foreach (var pair2 in furnitureCfDecorateCfg.AffixInfos)
                        {
                            propAffixValues[pair2.Key] = propAffixValues.GetValueOrDefault(pair2.Key) + pair2.Value;
                        }
                    }

                    if (furniture.show && furnitureCfDecorateCfg.PowerAffixInfos.Count > 0)
                    {
                        foreach (var pair2 in furnitureCfDecorateCfg.PowerAffixInfos)
                        {
                            propAffixValues[pair2.Key] = propAffixValues.GetValueOrDefault(pair2.Key) + pair2.Value;
                        }
                    }
                }
            }

            return propAffixValues;
        }

        /// <summary>
        /// Validates locally before sending. A success result only means the request was sent; the
        /// new furniture appears when `OnCreateFurnitureAck` arrives.
        /// </summary>
        public ErrorCode CreateFurnitureReq(int cfgId, int skinId, Vector3 pos, Vector3 euler)
        {
            ErrorCode result = TryCreateFurniture(cfgId);
            if (!result)
            {
                return result;
            }
            alteria.CreateFurnitureReq req = new alteria.CreateFurnitureReq()
            {
                cfgID = cfgId,
                skinID = skinId,
                position = new Vec3Int { V3 = pos },
                rotation = new  Rotation { Euler = euler },
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// The checks run in this order: config exists, its type supports creation, room capacity
        /// for type 2, the placement limit, then the resource cost. The first failure is returned.
        /// </summary>
        ErrorCode TryCreateFurniture(int cfgID)
        {
            var cfg = CFurnitureDecorate.I(cfgID);
            if (cfg == null)
            {
                return ErrCode.ErrCodeFurnitureCfgNotFound;
            }

            if (!FurnitureConst.SupportCreateTypes.Contains(cfg.Type))
            {
                return ErrCode.ErrCodeFurnitureNotSupportCreate;
            }

            // Capacity is considered full only when the occupied amount equals the capacity
            // exactly.
            if (cfg.Type == 2 && GetOccupyCapacity() == GetCapacity())
            {
                return ErrCode.ErrCodeNoHaveRoomCapacity;
            }

            // A negative `NumMax` disables the limit. Otherwise only placed copies that are not
            // excluded by `source` count, so with `NumMax` 3 a fourth placed copy is refused.
            if (cfg.NumMax >= 0 && GetFurnitureOccupyCount(cfgID, true) >= cfg.NumMax)
            {
                return ErrCode.ErrCodePlacementLimit;
            }
            
            GetCurCreateCost(cfgID, out int itemID, out long itemVal);
            if (itemID > 0)
            {
                ErrorCode nRet = this.GetMeta<ResMeta>().IsResEnough(itemID, itemVal);
                if (!nRet)
                {
                    return nRet;
                }
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.GameWorld)]
        void OnCreateFurnitureAck(alteria.CreateFurnitureAck ack)
        {
            // On success the server's copy of the furniture and the new occupied capacity replace
            // local state before any event is fired, so listeners read updated data.
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                Data.UpdateInfo(ack.furniture);
                Data.SetOccupyCapacity(ack.occupyCapacity);
                
                var cfg = CFurnitureDecorate.I(ack.furniture.cfgID);
                // Type 11 furniture is created without the purchase tip; every other type shows a
                // localized tip with the config name.
                if (cfg.Type != 11)
                {
                    UIHelper.PopTips(LocalizationMgr.Format("Text_furniture_Buy_Success", LocalizationMgr.Get(cfg.Name)));
                }
                EventMgr.I.FireEvent(TEventType.OnFurniturePlace, ack.furniture.ID);
            }
            else
            {
                EventMgr.I.FireEvent(TEventType.OnFurniturePlaceFail);
            }
        }
        
        /// <summary>
        /// Sends the move with no local checks, and the position only changes locally when the ack
        /// succeeds.
        /// </summary>
        public ErrorCode OnChangeFurniturePosReq(long ID, Vector3 pos, Vector3 euler)
        {
            alteria.ChangeFurniturePosReq req = new alteria.ChangeFurniturePosReq
            {
                ID = ID,
                position = new Vec3Int { V3 = pos },
                rotation = new  Rotation { Euler = euler },
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// A failed move changes nothing and fires no event.
        /// </summary>
        [MsgHandler(MsgScopeType.GameWorld)]
        void OnChangeFurniturePosAck(alteria.ChangeFurniturePosAck ack)
        {
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                Data.UpdatePositionRotation(ack.ID, ack.position, ack.rotation);
                EventMgr.I.FireEvent(TEventType.OnFurnitureInfoChange, ack.ID);
            }
        }

        /// <summary>
        /// Only existing furniture that is currently placed can be stored. A stored instance gets
        /// the `ErrCodeFurnitureInDeposit` error instead.
        /// </summary>
        public ErrorCode PutFurnitureToCellarReq(long id)
        {
            if (!Data.IsExits(id))
            {
                return ErrCode.ErrCodeFurnitureNotFound;
            }

            if (!Data.IsDisplay(id))
            {
                return ErrCode.ErrCodeFurnitureInDeposit;
            }
            alteria.PutFurnitureToCellarReq req = new alteria.PutFurnitureToCellarReq
            {
                ID = id,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.GameWorld)]
        void OnPutFurnitureToCellarAck(alteria.PutFurnitureToCellarAck ack)
        {
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                // The instance is marked as not in the room, and the server's occupied capacity
                // replaces the local value.
                Data.SetInRoom(ack.ID, false);
                Data.SetOccupyCapacity(ack.occupyCapacity);

                EventMgr.I.FireEvent(TEventType.OnFurnitureDisplayChange, ack.ID);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Menu);
            }
        }

        /// <summary>
        /// Placement is validated by `TryPutFurnitureToRoom`, including whether the chosen decorate
        /// skin fits this furniture, before the request is sent.
        /// </summary>
        public ErrorCode PutFurnitureToRoomReq(long id, Vector3 pos, Vector3 euler, int skinId)
        {
            ErrorCode result = TryPutFurnitureToRoom(id, skinId);
            if (!result)
            {
                return result;
            }
            var req = new alteria.PutFurnitureToRoomReq
            {
                ID = id,
                position = new Vec3Int { V3 = pos },
                rotation = new  Rotation { Euler = euler },
                skinID = skinId
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Only a stored instance can be placed. For type 2 furniture the room must not be exactly
        /// at capacity. The last check, on the skin, passes for skin 0.
        /// </summary>
        public ErrorCode TryPutFurnitureToRoom(long id, int skinId)
        {
            if (!Data.IsExits(id))
            {
                return ErrCode.ErrCodeFurnitureNotFound;
            }

            if (Data.IsDisplay(id))
            {
                return ErrCode.ErrCodeFurnitureInRoom;
            }

            Furniture furniture = Data.GetFurniture(id);
            var cfg = CFurnitureDecorate.I(furniture.cfgID);
            if (cfg == null)
            {
                return ErrCode.ErrCodeFurnitureCfgNotFound;
            }

            if (cfg.Type == 2 && GetOccupyCapacity() == GetCapacity())
            {
                return ErrCode.ErrCodeNoHaveRoomCapacity;
            }

            return CheckSkinCanUse(furniture.cfgID, skinId);
        }

        [MsgHandler(MsgScopeType.GameWorld)]
        void OnPutFurnitureToRoomAck(alteria.PutFurnitureToRoomAck ack)
        {
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                Data.UpdateInfo(ack.furniture);
                Data.SetOccupyCapacity(ack.occupyCapacity);

                EventMgr.I.FireEvent(TEventType.OnFurnitureDisplayChange, ack.furniture.ID);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Menu);
            }
        }
        
        /// <summary>
        /// Each notified furniture is stored, announced with an add event and shown in its own
        /// reward popup, so a notify with three items opens three popups.
        /// </summary>
        [MsgHandler(MsgScopeType.GameWorld)]
        void OnFurnitureNtf(alteria.FurnitureNtf ntf)
        {
            foreach (var f in ntf.furnitures)
            {
                Data.UpdateInfo(f);
                EventMgr.I.FireEvent(TEventType.OnFurnitureAdd, f.ID);
                
                UIGetSkin.Open(0, f.ID, UIGetSkinData.SkinType.Furniture);
            }
        }

        /// <summary>
        /// `rewardCount` from the check is not used here; only the error code decides whether the
        /// request is sent.
        /// </summary>
        public ErrorCode ReceiveFurnitureProductionReq(long id)
        {
            ErrorCode result = TryReceiveFurnitureProduction(id, out int rewardCount);
            if (!result)
            {
                return result;
            }

            var req = new alteria.ReceiveFurnitureProductionReq
            {
                ID = id
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Collecting output requires a placed instance whose config has both a positive `RewardID`
        /// and a positive `RewardTime`, and whose `RewardCount` is above 0. The count is returned
        /// through `rewardCount`.
        /// </summary>
        ErrorCode TryReceiveFurnitureProduction(long id, out int rewardCount)
        {
            rewardCount = 0;
            if (!Data.IsExits(id))
            {
                return ErrCode.ErrCodeFurnitureNotFound;
            }
            if (!Data.IsDisplay(id))
            {
                return ErrCode.ErrCodeFurnitureInDeposit;
            }

            var furniture = Data.GetFurniture(id);
            var cfg = CFurnitureDecorate.I(furniture.cfgID);
            if (cfg == null)
            {
                return ErrCode.ErrCodeFurnitureCfgNotFound;
            }

            if (cfg.RewardID <= 0 || cfg.RewardTime <= 0)
            {
                return ErrCode.ErrCodeFurnitureNotOutputFurniture;
            }

            rewardCount = furniture.RewardCount;
            if (rewardCount <= 0)
            {
                return ErrCode.ErrCodeFurnitureNoOutput;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.GameWorld)]
        void OnReceiveFurnitureProductionAck(alteria.ReceiveFurnitureProductionAck ack)
        {
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                // The server's updated instance replaces the local one, carrying the new
                // production state after the reward is collected.
                Data.UpdateInfo(ack.furniture);
                EventMgr.I.FireEvent(TEventType.OnFurnitureInfoChange, ack.furniture.ID);
            }
        }

        /// <summary>
        /// Only upgrades of the `Level` kind can unlock furniture; other upgrade types are ignored.
        /// </summary>
        void OnBuildingUpgradeFinished(int buildCfgID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            if (upgradeType == BuildingConst.BuildingUpgradeType.Level)
            {
                UnlockFurniture();
            }
        }

        void OnBuildingUnlockOrUpgraded(int buildCfgID)
        {
            UnlockFurniture();
        }

        private void OnPlayerLevelChanged(int oldLv, int newLv)
        {
            UnlockFurniture();
        }

        /// <summary>
        /// Walks every config type and its IDs, adding each ID not yet listed when the player level
        /// reaches `UnlockLevel` and, if the config names a building, that building is unlocked and
        /// at least at `BuildingLv`. On the first pass the map is empty, so unlocks are recorded
        /// without being marked new; later passes also push them to the new-unlock list.
        /// </summary>
        void UnlockFurniture()
        {
            bool isFirstUnlock = mUnlockedFurniture.Count == 0;
            bool isHaveChanged = false;
            var buildMeta = this.GetMeta<BuildingMeta>();
            int playerLv = this.GetMeta<BasicMeta>().Level;
            foreach (var typeIDPair in CFurnitureDecorate.Instance.TypedIDs)
            {
                // A type gets an empty list the first time it is seen, even when none of its IDs
                // unlock. After the first call the map is therefore no longer empty and
                // `isFirstUnlock` stays false.
                if (!mUnlockedFurniture.TryGetValue(typeIDPair.Key, out List<int> lstIDs))
                {
                    lstIDs = new List<int>();
                    mUnlockedFurniture.Add(typeIDPair.Key, lstIDs);
                }

                foreach (var cfgID in typeIDPair.Value.Vals)
                {
                    if (!lstIDs.Contains(cfgID))
                    {
                        var cfg = CFurnitureDecorate.I(cfgID);
                        if (cfg.UnlockLevel <= playerLv)
                        {
                            bool isUnlocked = true;
                            if (cfg.Building > 0)
                            {
                                isUnlocked = buildMeta.IsBuildingUnlocked(cfg.Building) && buildMeta.GetBuildingLevel(cfg.Building) >= cfg.BuildingLv;
                            }
                            if (isUnlocked)
                            {
                                lstIDs.Add(cfgID);
                                isHaveChanged = true;
                                if (!isFirstUnlock)
                                {
                                    mNewUnlockFurniture.Add(cfgID);
                                }
                            }
                        }
                    }
                }
            }

            // The red point refresh and re-sort only happen when something was added. Every list
            // is sorted again because new IDs are appended at the end.
            if (isHaveChanged)
            {
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Furniture);
                foreach (var sorting in mUnlockedFurniture)
                {
                    sorting.Value.Sort(CompareFurnitureDecorate);
                }
            }
        }
                
        /// <summary>
        /// Orders configs by unlock level, then currency ID, then the first price when both have
        /// one, and finally by config ID. For example, two configs at level 5 with the same
        /// currency and first prices 300 and 200 sort the 200 one first.
        /// </summary>
        public static int CompareFurnitureDecorate(int cfgID1, int cfgID2)
        {
            var cfg1 = CFurnitureDecorate.I(cfgID1);
            var cfg2 = CFurnitureDecorate.I(cfgID2);
            if (cfg1.UnlockLevel != cfg2.UnlockLevel)
            {
                return cfg1.UnlockLevel.CompareTo(cfg2.UnlockLevel);
            }
            if (cfg1.CurrencyID != cfg2.CurrencyID)
            {
                return cfg1.CurrencyID.CompareTo(cfg2.CurrencyID);
            }
            if (cfg1.CurrencyValue != null && cfg2.CurrencyValue != null && cfg1.CurrencyValue.Count > 0 && cfg2.CurrencyValue.Count > 0)
            {
                return cfg1.CurrencyValue[0].CompareTo(cfg2.CurrencyValue[0]);
            }

            return cfg1.ID.CompareTo(cfg2.ID);
        }

        #region 展示英雄

        /// <summary>
        /// Exposes the live furniture-to-hero dictionary itself; changes made through it change
        /// `Data` directly.
        /// </summary>
        public System.Collections.Generic.Dictionary<long, int> FurnitureIndexToHeroCfgId
        {
            get
            {
                return Data.furnitureIndexToHeroCfgId;
            }
        }

        /// <summary>
        /// Scans the dictionary values, so the cost grows with the number of display slots.
        /// </summary>
        public bool IsAnyFurnitureDisplayHero(int heroCfgID) => Data.furnitureIndexToHeroCfgId.ContainsValue(heroCfgID);

        /// <summary>
        /// Sends only after the local check passes; the slot is cleared when the ack returns.
        /// </summary>
        public ErrorCode OnCancelFurnitureHeroDisplayReq(long furnitureId)
        {
            ErrorCode ret = CheckCancelFurnitureHeroDisplay(furnitureId);
            if(ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }

            SendGameMsg(new alteria.CancelFurnitureHeroDisplayReq
            {
                furnitureId = furnitureId,
            });

            return ErrCodeCommon.ErrCodeSuccess;
        }
        [MsgHandler(MsgScopeType.GameWorld)]
        void OnCancelFurnitureHeroDisplayAck(alteria.CancelFurnitureHeroDisplayAck ack)
        {
            if((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The cancel event is fired only if the slot is still known locally, and it carries
            // the hero that was removed.
            if (Data.furnitureIndexToHeroCfgId.ContainsKey(ack.furnitureId))
            {
                int displayHeroID = Data.furnitureIndexToHeroCfgId[ack.furnitureId];
                Data.furnitureIndexToHeroCfgId.Remove(ack.furnitureId);
                EventMgr.I.FireEvent(TEventType.OnCancelFurnitureHeroDisplay, ack.furnitureId, displayHeroID);
            }
        }

        /// <summary>
        /// The furniture must exist, must not have the config ID equal to `BarHeroShowDefault`, and
        /// must currently show a hero.
        /// </summary>
        ErrorCode CheckCancelFurnitureHeroDisplay(long furnitureId)
        {
            var furniture = Data.GetFurniture(furnitureId);
            if(furniture == null)
            {
                return ErrCode.ErrCodeFurnitureNotFound;
            }

            if (furniture.cfgID == CConstCfg.Instance.BarHeroShowDefault)
            {
                return ErrCode.ErrCodeFurnitureSpecialCannotCancelDisplay;
            }

            if (!Data.furnitureIndexToHeroCfgId.ContainsKey(furnitureId))
            {
                return ErrCode.ErrCodeFurnitureNotHeroDisplay;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode OnChangeFurnitureDisplayHeroReq(long furnitureId,int heroCfgId)
        {
            ErrorCode ret = CheckChangeFurnitureDisplayHeroReq(furnitureId, heroCfgId);
            if(ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }

            SendGameMsg(new alteria.ChangeFurnitureDisplayHeroReq
            {
                furnitureId = furnitureId,
                showHeroId = heroCfgId,
            });

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// On success a hero is first taken off any other furniture showing it, then assigned to
        /// the target, so each hero appears on at most one slot in the local map.
        /// </summary>
        [MsgHandler(MsgScopeType.GameWorld)]
        void OnChangeFurnitureDisplayHeroAck(alteria.ChangeFurnitureDisplayHeroAck ack)
        {
            if((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            //先把之前英雄槽里的移除
            long oldFurnitureId = Data.furnitureIndexToHeroCfgId.Where(kv => kv.Value == ack.showHeroId).Select(kv => kv.Key).FirstOrDefault();
            // `FirstOrDefault` gives 0 when no furniture shows the hero, so a furniture ID of 0 is
            // treated as no previous slot. If the target itself already held the hero, it is
            // removed and then set again, firing both events.
            if (oldFurnitureId != 0)
            {
                Data.furnitureIndexToHeroCfgId.Remove(oldFurnitureId);
                EventMgr.I.FireEvent(TEventType.OnCancelFurnitureHeroDisplay, oldFurnitureId, ack.showHeroId);
            }

            Data.furnitureIndexToHeroCfgId[ack.furnitureId] = ack.showHeroId;
            EventMgr.I.FireEvent(TEventType.OnAddFurnitureHeroDisplay, ack.furnitureId,ack.showHeroId);
        }

        /// <summary>
        /// The target must exist and be placed, and the requested hero must differ from the current
        /// one; an empty slot counts as hero 0. Otherwise the hero must be owned with `favorLevel`
        /// at least `FurnitureHeroShowFavorLevel`.
        /// </summary>
        public ErrorCode CheckChangeFurnitureDisplayHeroReq(long furnitureId, int heroCfgId)
        {
            var furniture = Data.GetFurniture(furnitureId);
            if(furniture == null)
            {
                return ErrCode.ErrCodeFurnitureNotFound;
            }

            if (!furniture.show)
            {
                return ErrCode.ErrCodeFurnitureInDeposit;
            }

            if(Data.furnitureIndexToHeroCfgId.GetValueOrDefault(furnitureId,0) == heroCfgId)
            {
                return ErrCode.ErrCodeFurnitureHeroDisplaySame;
            }

            //新手酒馆英雄槽只能换成约翰
            if(furniture.cfgID == 11101001 && heroCfgId == CConstCfg.Instance.BarHeroShowDefault)
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }

            var heroMeta = this.GetMeta<HeroMeta>();
            var heroData = heroMeta.GetHeroWithCfgID(heroCfgId);
            if (heroData == null)
            {
                return ErrCode.ErrCodeHeroNotExist;
            }
            if(heroData.favorLevel < CConstCfg.Instance.FurnitureHeroShowFavorLevel)
            {
                return ErrCode.ErrCodeHeroFavorLevelNotEnough;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        #endregion

        #region 房间

        /// <summary>
        /// Sends the start request only after `TryExpansionRoom` passes; the room is recorded when
        /// the ack arrives.
        /// </summary>
        public ErrorCode StartExpansionRoomReq(int roomID, bool useGem)
        {
            ErrorCode result = TryExpansionRoom(roomID, useGem);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }

            SendGameMsg(new alteria.StartExpansionRoomReq()
            {
                roomID = roomID,
                useGem = useGem
            });

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// The room ID must be in the room list and must not already have a record; a record means
        /// either finished or still running. Only one room may be expanding at a time. The next
        /// expansion config is then charged either in resource 1002 or checked against the
        /// player-level gate, depending on `useGem`.
        /// </summary>
        ErrorCode TryExpansionRoom(int roomID, bool useGem)
        {
            ErrorCode ret = CheckCanExpansionRoom(roomID);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }

            var room = Data.GetRoom(roomID);
            if(room != null)
            {
                // A stored start time of 0 or less marks a finished room; any positive value means
                // it is still expanding.
                if(room.startExpansionTime <= 0)
                {
                    return ErrCode.ErrCodeRoomAlreayExpansionComplete;
                }

                return ErrCode.ErrCodeRoomExpansionInProgress;
            }
            //只能同时扩展一间
            if(Data.GetInExpansionCount() >= 1)
            {
                return ErrCode.ErrCodeNoRoomExpansionQueue;
            }

            var cfg = CExpansions.I(GetNextRoomCfgID());
            if (useGem)
            {
                ret = this.GetMeta<ResMeta>().IsResEnough(1002, cfg.Gems);
                if (!ret)
                    return ret;
            }
            else
            {
                ret = GetMeta<BasicMeta>().CheckLevelLimit(cfg.PlayerLevel);
                if (ret != ErrCodeCommon.ErrCodeSuccess)
                {
                    return ret;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.GameWorld)]
        void OnStartExpansionRoomAck(alteria.StartExpansionRoomAck ack)
        {
            if((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // A successful start creates the room record if needed and then runs the finishing
            // step right away, which clears its timers and fires the finished events.
            if (Data.GetRoom(ack.roomID) == null)
                Data.CreateRoom(ack.roomID);
            OnFinishExpansionRoom(ack.roomID);
        }

        /// <summary>
        /// Clears the room's timers so that `startExpansionTime` 0 makes `GetRoomCount` treat it as
        /// open, then fires the finished and expand red-point events.
        /// </summary>
        void OnFinishExpansionRoom(int roomID)
        {
            var room = Data.GetRoom(roomID);
            if (room == null)
            {
                room = Data.CreateRoom(roomID);
                return;
            }
            else
            {
                room.startExpansionTime = 0;
                room.extensionKeepTime = 0;
            }

            EventMgr.I.FireEvent(TEventType.OnRoomExpansionFinished, roomID);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Expand);
        }

        /// <summary>
        /// Additional expansions follow the same pattern as room expansion, but have no room ID and
        /// are counted only by `additionalCount`.
        /// </summary>
        public ErrorCode ExpansionAdditionalRoomReq(bool useGem)
        {
            ErrorCode result = TryExpansionAdditionalRoomReq(useGem);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }

            SendGameMsg(new alteria.ExpansionAdditionalRoomReq()
            {
                useGem = useGem
            });

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Additional expansions are allowed only after every room in the room list is open and a
        /// config exists for the next expansion level. A missing config means the upper limit is
        /// reached.
        /// </summary>
        ErrorCode TryExpansionAdditionalRoomReq(bool useGem)
        {
            if (GetRoomCount() < FurnitureConst.RoomIDList.Count)
            {
                return ErrCode.ErrCodeExpansionFail;
            }

            var cfg = CExpansions.I(GetNextRoomCfgID());
            if (cfg == null)
            {
                return ErrCode.ErrCodeExpansionUpperLimit;
            }
            
            if (useGem)
            {
                ErrorCode ret = this.GetMeta<ResMeta>().IsResEnough(1002, cfg.Gems);
                if (ret != ErrCodeCommon.ErrCodeSuccess)
                    return ret;
            }
            else
            {
                ErrorCode ret = GetMeta<BasicMeta>().CheckLevelLimit(cfg.PlayerLevel);
                if (ret != ErrCodeCommon.ErrCodeSuccess)
                {
                    return ret;
                }
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.GameWorld)]
        void OnExpansionAdditionalRoomAck(alteria.ExpansionAdditionalRoomAck ack)
        {
            if((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The server's count replaces the local one, which moves `GetExpandLevel` and the next
            // config ID forward.
            Data.SetAdditionalCount(ack.additionalCount);
            EventMgr.I.FireEvent(TEventType.OnAdditionalExpansionFinished);
        }

        public ErrorCode FinishExpansionRoomReq(int roomID)
        {
            ErrorCode result = TryFinishExpansionRoom(roomID);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }

            SendGameMsg(new alteria.FinishExpansionRoomReq()
            {
                roomID = roomID
            });

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// The room must be in the list, must have been started and not yet finished, and game time
        /// must have reached start plus duration. For example, start 1000 with duration 600 is
        /// still in progress at time 1500 and may finish from 1600.
        /// </summary>
        ErrorCode TryFinishExpansionRoom(int roomID)
        {
            ErrorCode ret = CheckCanExpansionRoom(roomID);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }

            var room = Data.GetRoom(roomID);
            if (room == null)
            {
                return ErrCode.ErrCodeRoomExpansionHasNotStarted;
            }

            if(room.startExpansionTime == 0)
            {
                return ErrCode.ErrCodeRoomAlreayExpansionComplete;
            }

            if (GameTime.Time < room.startExpansionTime + room.extensionKeepTime)
            {
                return ErrCode.ErrCodeRoomExpansionInProgress;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.GameWorld)]
        void OnFinishExpansionRoomAck(alteria.FinishExpansionRoomAck ack)
        {
            if((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            OnFinishExpansionRoom(ack.roomID);
        }

        public ErrorCode PayExpansionRoomReq(int roomID)
        {
            ErrorCode result = TryPayExpansionRoom(roomID);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }

            SendGameMsg(new alteria.PayExpansionRoomReq()
            {
                roomID = roomID
            });

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Gem speed-up needs a room that is still expanding with time left. The time left is start
        /// plus duration minus the current game time; at 0 or below the room counts as already
        /// complete.
        /// </summary>
        ErrorCode TryPayExpansionRoom(int roomID)
        {
            ErrorCode ret = CheckCanExpansionRoom(roomID);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }

            var room = Data.GetRoom(roomID);
            if (room == null)
            {
                return ErrCode.ErrCodeRoomExpansionHasNotStarted;
            }

            if (room.startExpansionTime == 0)
            {
                return ErrCode.ErrCodeRoomAlreayExpansionComplete;
            }

            var leftTime = room.startExpansionTime + room.extensionKeepTime - GameTime.Time;
            if(leftTime <= 0)
            {
                return ErrCode.ErrCodeRoomAlreayExpansionComplete;
            }

            // The gem price comes from the remaining time and the two quick-upgrade constants, and
            // is checked against resource 1002.
            var gemCount = Utils.M.CalGemSpeedup(leftTime, CConstCfg.Instance.ExpandQuickUpgradeTime, CConstCfg.Instance.ExpandQuickUpgradeGems);
            ret = GetMeta<ResMeta>().IsResEnough(1002, gemCount);
            return ret;
        }

        [MsgHandler(MsgScopeType.GameWorld)]
        void OnPayExpansionRoomAck(alteria.PayExpansionRoomAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // A paid speed-up finishes the room in the same way as a normal finish ack.
            OnFinishExpansionRoom(ack.roomID);
        }

        public IEnumerable<Room> GetRoomValues()
        {
            return Data.rooms.Values;
        }

        public int GetInExpansionCount()
        {
            return Data.GetInExpansionCount();
        }

        /// <summary>
        /// Matches on each room's own `ID` field with a linear scan instead of using the dictionary
        /// key.
        /// </summary>
        public Room GetRoom(int roomID)
        {
            foreach (var kv in Data.rooms)
            {
                if (kv.Value.ID == roomID)
                    return kv.Value;
            }
            return null;
        }

        /// <summary>
        /// 家具可摆放容量
        /// </summary>
        public int GetCapacity()
        {
            return Data.capacity;
        }

        /// <summary>
        /// 已摆放家具占用容量
        /// </summary>
        public int GetOccupyCapacity()
        {
            return Data.occupyCapacity;
        }

        /// <summary>
        /// 已经开启的房间数量
        /// </summary>
        public int GetRoomCount()
        {
            // Rooms count as open once their start time is 0 or less, which is how finished
            // expansions are stored; rooms still expanding are not counted.
            return Data.rooms.Values.Where(room => room.startExpansionTime <= 0).Count();
        }
        
        /// <summary>
        /// 扩建数量n (0 - n)
        /// 等级的起始是 0
        /// </summary>
        public int GetExpansionRoomCount()
        {
            // With only the first room open this gives 0, so it counts the expansions made beyond
            // that room.
            return GetRoomCount() - 1;
        }

        /// <summary>
        /// 额外扩（解锁）
        /// </summary>
        /// <param name="roomUnLockCount"> 从 1 - n </param>
        public static int GetRoomCfgIDByUnLockCount(int roomUnLockCount)
        {
            // Maps an unlock count to a config ID by offsetting from 10000. Count 1 gives 10000
            // and count 3 gives 10002.
            return 10000 + roomUnLockCount - 1; 
        }
        
        // 0 - n
        public int GetNextRoomCfgID()
        {
            // Looks up the config for one level above the current one, and gives -1 when the table
            // has no entry for it.
            var nextExLv = GetExpandLevel() + 1;
            return CExpansions.Instance.LvToIDLookup.GetValueOrDefault(nextExLv, -1);
        }
        
        /// <summary>
        /// 包含额外扩建
        /// 所以的扩建等级的起点从 0开始
        /// </summary>
        public int GetExpandLevel()
        {
            // Open rooms plus additional expansions, minus one. Three open rooms and two
            // additional expansions give level 4, so the next config is the one mapped to level 5.
            return GetRoomCount() + Data.additionalCount - 1;
        }

        // 计算当前开启的扩建等级，用来拿Cfg Id
        public int GetCurrentOpenExpansionCfgID()
        {
            // This config ID feeds the base expansion affixes in `GetFurnitureAllAffixData`; -1
            // means the level has no config and no affixes are added.
            int exLv = GetExpandLevel(); 
            return CExpansions.Instance.LvToIDLookup.GetValueOrDefault(exLv, -1);
        }

        /// <summary>
        /// 额外扩建是否已经开始了
        /// </summary>
        public bool IsReachAdditionalRoom()
        {
            // True once no config exists for the next expansion level, which `GetNextRoomCfgID`
            // reports as -1.
            return CExpansions.I(GetNextRoomCfgID()) == null;
        }
        
        /// <summary>
        /// 正常扩建是否结束
        /// </summary>
        public bool IsReachMaxRoom()
        {
            return GetRoomCount() >= FurnitureConst.RoomIDList.Count;
        }

        /// <summary>
        /// A room ID is valid only if it appears in `FurnitureConst.RoomIDList`.
        /// </summary>
        ErrorCode CheckCanExpansionRoom(int roomID)
        {
            if (FurnitureConst.RoomIDList.Contains(roomID))
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }
            else
            {
                return ErrCode.ErrCodeRoomNotFound;
            }
        }

        /// <summary>
        /// A room with no record counts as locked; otherwise it is unlocked once its start time is
        /// 0 or less.
        /// </summary>
        bool IsUnLock(int roomID)
        {
            var room = GetRoom(roomID);
            if (room == null)
            {
                return false;
            }
            return room.startExpansionTime <= 0;
        }

        /// <summary>
        /// Finds the room in the 2D layout grid, then checks the cells above, below, left and right
        /// that lie inside the grid. If the room ID is not in the grid, the position stays at row
        /// 0, column 0 and that cell's neighbours are checked.
        /// </summary>
        public bool AnyUnLockedRoomNearby(int roomID)
        {
            int rows = FurnitureConst.RoomSortIDArray.GetLength(0);       //行
            int cols = FurnitureConst.RoomSortIDArray.GetLength(1);       //列
            int targetRow = 0;
            int targetCol = 0;
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (FurnitureConst.RoomSortIDArray[i, j] == roomID)
                    {
                        targetRow = i;
                        targetCol = j;
                    }
                }
            }
            if (targetRow - 1 >= 0)
            {
                if (IsUnLock(FurnitureConst.RoomSortIDArray[targetRow - 1, targetCol]))
                    return true;
            }
            if (targetRow + 1 < rows)
            {
                if (IsUnLock(FurnitureConst.RoomSortIDArray[targetRow + 1, targetCol]))
                    return true;
            }
            if (targetCol - 1 >= 0)
            {
                if (IsUnLock(FurnitureConst.RoomSortIDArray[targetRow, targetCol - 1]))
                    return true;
            }
            if (targetCol + 1 < cols)
            {
                if (IsUnLock(FurnitureConst.RoomSortIDArray[targetRow, targetCol + 1]))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Called by the numeric system when the tavern space value changes; the new value, cast to
        /// int, becomes the placement capacity.
        /// </summary>
        [NumericWatcher(NumericType.TavernSpace)]
        void OnTavernSpaceChanged(long numericType, long oldValue, long newValue)
        {
            Data.SetCapacity((int)newValue);
        }
        #endregion
        
        #region 购买皮肤
        public ErrorCode UnlockFurnitureSkinReq(int skinCfgID)
        {
            ErrorCode result = TryUnlockFurnitureSkin(skinCfgID);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }
            SendGameMsg(new alteria.UnlockFurnitureSkinReq()
            {
                skinID = skinCfgID
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// The skin config must exist and must not already be unlocked, including the default
        /// skins. The player level must meet the skin's `Level`, and the skin's currency cost must
        /// be affordable.
        /// </summary>
        ErrorCode TryUnlockFurnitureSkin(int skinCfgID)
        {
            CFurnitureSkinCfg furnitureSkinCfg = CFurnitureSkin.I(skinCfgID);
            if (furnitureSkinCfg == null)
            {
                return ErrCode.ErrCodeFurnitureSkinNotFound;
            }

            if (IsSkinUnLock(skinCfgID))
            {
                return ErrCode.ErrCodeFurnitureAlreadyUnlock;
            }

            ErrorCode nRet = GetMeta<BasicMeta>().CheckLevelLimit(furnitureSkinCfg.Level);
            if (nRet != ErrCodeCommon.ErrCodeSuccess)
            {
                return nRet;
            }

            nRet = this.GetMeta<ResMeta>().IsResEnough(furnitureSkinCfg.CurrencyID, furnitureSkinCfg.CurrencyValue);
            return nRet;
        }

        [MsgHandler(MsgScopeType.GameWorld)]
        void OnUnlockFurnitureSkinAck(alteria.UnlockFurnitureSkinAck ack)
        {
            if((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // A bought skin is added to the unlocked set before the event, so listeners see it as
            // unlocked.
            Data.AddUnLockSkin(ack.skinID);
            EventMgr.I.FireEvent(TEventType.OnFurnitureSkinUnlock, ack.skinID);
        }
        [MsgHandler(MsgScopeType.GameWorld)]
        void OnUnlockFurnitureSkinNtf(alteria.UnlockFurnitureSkinNtf ack)
        {
            // Each skin in the notify is stored and opens its own popup; a single batch event with
            // the whole list is fired after the loop.
            foreach (var skinID in ack.skinIDs)
            {
                Data.AddUnLockSkin(skinID);
                UIGetSkin.Open(0, skinID, UIGetSkinData.SkinType.FurnitureSkin);
            }
            EventMgr.I.FireEvent(TEventType.OnFurnitureSkinsUnlock, ack.skinIDs);
        }
        //改变皮肤
        public ErrorCode ChangeFurnitureSkinReq(int changeType, int skinCfgID)
        {
            ErrorCode result = TryChangeFurnitureSkin(skinCfgID);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }
            alteria.ChangeFurnitureSkinReq req = new alteria.ChangeFurnitureSkinReq();
            req.changeType = changeType;
            req.skinID = skinCfgID;
            req.all = true;
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        //改变皮肤
        public ErrorCode ChangeFurnitureSkinReq(int changeType, int skinCfgID, List<long> ids)
        {
            if (IsSkinUnLock(skinCfgID) == false)
            {
                return ErrCode.ErrCodeFurnitureSkinNotUnlock;
            }

            alteria.ChangeFurnitureSkinReq req = new alteria.ChangeFurnitureSkinReq();
            req.changeType = changeType;
            req.skinID = skinCfgID;
            req.all = false;
            req.IDs.AddRange(ids);
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        ErrorCode TryChangeFurnitureSkin(int skinCfgID)
        {
            CFurnitureSkinCfg furnitureSkinCfg = CFurnitureSkin.I(skinCfgID);
            if (furnitureSkinCfg == null)
            {
                return ErrCode.ErrCodeFurnitureSkinNotFound;
            }
            if (IsSkinUnLock(skinCfgID) == false)
            {
                return ErrCode.ErrCodeFurnitureSkinNotUnlock;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        [MsgHandler(MsgScopeType.GameWorld)]
        void OnChangeFurnitureSkinAck(alteria.ChangeFurnitureSkinAck ack)
        {
            if((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The ack repeats the request's scope: `all` updates every target of the change type,
            // otherwise only the returned IDs change.
            if (ack.all)
            {
                Data.SetAllSkinID(ack.changeType, ack.skinID);
            }
            else
            {
                Data.SetSkinID(ack.changeType, ack.skinID, ack.IDs);
            }
            
            UIHelper.PopTips("Text_furniture_Skin_Success");
            EventMgr.I.FireEvent(TEventType.OnFurnitureSkinChange,ack.changeType, ack.skinID);
        }

        /// <summary>
        /// Checks the skin through the same rules as a furniture-skin change, then builds the new
        /// floor rectangle. It also sends the IDs of existing floor entries that `FurnitureUtils`
        /// reports must be removed for the new rectangle.
        /// </summary>
        public ErrorCode ModifyFloorSkinReq(int skinCfgID, int x, int y, int w, int h)
        {
            ErrorCode result = TryChangeFurnitureSkin(skinCfgID);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }
            
            FloorSkinData floorSkinData = new FloorSkinData()
            {
                cfgID = ((int)skinCfgID),
                x = x,
                y = y,
                width = w,
                height = h
            };

            List<int> removeList = FurnitureUtils.CalculateNeedRemoveSkinDataIDs(Data.floorSkinIDs, floorSkinData);
            alteria.ModifyFloorSkinReq req = new alteria.ModifyFloorSkinReq()
            {
                cfgID = ((int)skinCfgID),
                x = x,
                y = y,
                width = w,
                height = h
            };
            if (removeList != null && removeList.Count > 0)
            {
                req.removeIDs.AddRange(removeList);
            }
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.GameWorld)]
        void OnModifyFloorSkinAck(alteria.ModifyFloorSkinAck ack)
        {
            if((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            // The removed entries go first and then the new entry is added, so the local floor
            // list matches the server's result.
            Data.RemoveFloorSkinData(ack.removeIDs);
            Data.AddFloorSkinData(ack.floorSkinData, false);
            
            UIHelper.PopTips("Text_furniture_Skin_Success");
            EventMgr.I.FireEvent(TEventType.OnFloorSkinUpdate, ack.floorSkinData);
        }
        
        public List<FloorSkinData> FloorSkinData
        {
            get
            {
                return Data.floorSkinIDs;
            }
        }

        /// <summary>
        /// Skins in the new-player default table are treated as unlocked even if `Data` has no
        /// record of them.
        /// </summary>
        public bool IsSkinUnLock(int skinID)
        {
            return FurnitureConst.NewPlayerDefaultUnLockSkinId.Any(skinPair => skinPair.Value == skinID) ||
                   Data.IsSkinUnLock(skinID);
        }
        
        /// <summary>
        /// An `Id` of -1 is the default argument. When `Data` returns 0 for the type, the type's
        /// new-player default skin is used, or 0 if the type has no default.
        /// </summary>
        public int GetSkinID(int type, long Id = -1)
        {
            int skinId = Data.GetSkinID(type, Id);
            if (skinId == 0)
            {
                FurnitureConst.NewPlayerDefaultUnLockSkinId.TryGetValue(type, out skinId);
            }
            return skinId;
        }
        #endregion

        #region 家具外观
        
        /// <summary>
        /// A request to apply the skin already in use returns success without sending anything. Any
        /// other failed check is returned and nothing is sent.
        /// </summary>
        public ErrorCode ReqChangeFurnitureDecorateSkin(int cfgId, int skinId, long furnitureId = 0)
        {
            ErrorCode result = CheckCanChangeFurnitureDecorateSkin(cfgId, skinId, furnitureId);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                if (result == ErrCode.ErrCodeFurnitureSkinIsSame)
                {
                    return ErrCodeCommon.ErrCodeSuccess;
                }
                return result;
            }

            var req = new alteria.ChangeFurnitureDecorateSkinReq
            {
                furnitureCfgID = cfgId,
                newSkinID = skinId,
                furnitureID = furnitureId
            };

            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// After the check passes, get-type 1 sends a purchase request to this meta's server
        /// handler, while get-type 3 buys shop item `Value[0]` once and returns the shop's result.
        /// Other types were already rejected by the check.
        /// </summary>
        public ErrorCode ReqBuyFurnitureDecorateSkin(int skinId)
        {
            ErrorCode result = CheckCanBuyFurnitureDecorateSkin(skinId);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }

            var cfg = CFurnitureDecorateSkin.I(skinId);
            switch (cfg.GetType)
            {
                case 1:
                    SendGameMsg(new alteria.BuyFurnitureDecorateSkinReq() { skinID = skinId });
                    break;
                case 3:
                    return this.GetMeta<ShopMeta>().BuyItem(cfg.Value[0], 1);
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// With furniture ID 0 this gives the config-wide skin. Otherwise it gives the instance's
        /// own skin, and falls back to the config-wide skin only when the instance is not found.
        /// Both paths give 0 when nothing is stored.
        /// </summary>
        public int GetDecorateSkinId(int furnitureCfgId, long furnitureId)
        {
            if (furnitureId == 0)
            {
                return Data.furnitureIndexDecorateId.GetValueOrDefault(furnitureCfgId);
            }
            else
            {
                return Data.GetFurniture(furnitureId)?.skinID 
                       ?? Data.furnitureIndexDecorateId.GetValueOrDefault(furnitureCfgId);
            }
        }

        public bool IsDecorateSkinUnLock(int skinID)
        {
            return Data.unlockDecorateIDs.Contains(skinID);
        }
        public bool IsTaskCompleted(int taskID)
        {
            return this.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(taskID);
        }

        public int GetFurnitureDecorateSkinId(int furnitureCfgId)
        {
            return Data.furnitureIndexDecorateId.GetValueOrDefault(furnitureCfgId, 0);
        }

        /// <summary>
        /// A skin may need a finished task first. Get-type 1 then needs `Value[1]` of item
        /// `Value[0]` in storage, and get-type 3 needs the shop's buy limit for one unit of
        /// `Value[0]`.
        /// </summary>
        ErrorCode CheckCanBuyFurnitureDecorateSkin(int skinId)
        {
            var cfg = CFurnitureDecorateSkin.I(skinId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeFurnitureSkinNotFound;
            }
            if (cfg.UnlockTask > 0 && !IsTaskCompleted(cfg.UnlockTask))
                return ErrCode.ErrCodeTaskNotFinished;

            switch (cfg.GetType)
            {
                case 1:
                    return this.GetMeta<StorageMeta>().CheckItemEnough(cfg.Value[0], cfg.Value[1]);
                case 3:
                    return this.GetMeta<ShopMeta>().CheckBuyItemLimit(cfg.Value[0], 1);
                default:
                    return ErrCode.ErrCodeFurnitureSkinGetTypeNotSupported;
            }
        }
        
        /// <summary>
        /// Skin 0 always passes. Any other skin must already be unlocked, and the skin-to-furniture
        /// map must name exactly this config.
        /// </summary>
        ErrorCode CheckSkinCanUse(int cfgId, int skinId)
        {
            if (skinId == 0)
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }

            if (!Data.unlockDecorateIDs.Contains(skinId))
            {
                return ErrCode.ErrCodeFurnitureSkinNotFound;
            }
            
            if(CFurnitureDecorate.Instance.SkinId2FurnitureCfgIds.GetValueOrDefault(skinId) != cfgId)
            {
                return ErrCode.ErrCodeFurnitureSkin2FurnitureCfgIsNotExisted;
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// With an instance ID, the instance must exist and must not already use the skin. With ID
        /// 0, a change is allowed unless the config-wide skin already equals `skinId` and every
        /// placed copy of the config already uses it.
        /// </summary>
        ErrorCode CheckCanChangeFurnitureDecorateSkin(int cfgId, int skinId, long furnitureId)
        {
            var checkSkin = CheckSkinCanUse(cfgId, skinId);
            if (checkSkin != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkSkin;
            }

            //传了家具ID + 皮肤Id 都是有的
            if (furnitureId != 0)
            {
                var furniture = Data.GetFurniture(furnitureId);
                if (furniture == null)
                {
                    return ErrCode.ErrCodeSkinFurnitureIsNotExisted;
                }
                
                if(furniture.skinID == skinId)
                {
                    return ErrCode.ErrCodeFurnitureSkinIsSame;
                }
            }
            //传了家具ID + 皮肤Id 都没有有的
            else
            {
                int cfgIdForCheck = CFurnitureDecorate.Instance.SkinId2FurnitureCfgIds.GetValueOrDefault(skinId);
                if (!Data.furnitureIndexDecorateId.ContainsKey(cfgIdForCheck) || Data.furnitureIndexDecorateId[cfgIdForCheck] != skinId)
                {
                    return ErrCodeCommon.ErrCodeSuccess;
                }
                
                foreach (var f in Data.furnitures.Values)
                {
                    if (f.cfgID == cfgId &&  f.show && f.skinID != skinId)
                    {
                        return ErrCodeCommon.ErrCodeSuccess;
                    }
                }
                return ErrCode.ErrCodeFurnitureSkinIsSame;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// The config's produce level is read before the new skin is added. If it were added first,
        /// the level would already include the new skin, and the comparison in
        /// `CheckFurnitureProduceLv` would never see an increase.
        /// </summary>
        [MsgHandler(MsgScopeType.GameWorld)]
        void OnUnlockFurnitureDecorateSkinNtf(alteria.UnlockFurnitureDecorateSkinNtf ntf)
        {
            int furnitureCfgId = CFurnitureDecorate.Instance.SkinId2FurnitureCfgIds.GetValueOrDefault(ntf.skinID);
            
            int lv = GetProduceLVByFurnitureCfgID(furnitureCfgId, out int oldSkinId);
            Data.unlockDecorateIDs.Add(ntf.skinID);
            //产品更新皮肤
            if (CheckFurnitureProduceLv(ntf.skinID, lv))
            {
                WndMgr.Show<UIFurnitureLvUp>(new UIFurnitureLvUpData()
                {
                    furnitureCfgID = furnitureCfgId,
                    oldSkinId = oldSkinId,
                    newSkinId = ntf.skinID,
                });

                EventMgr.I.FireEvent(TEventType.RefreshFurnitureDecorateSkin, ntf.skinID);
            }
            else
            {
                UIGetSkin.Open(0, ntf.skinID, UIGetSkinData.SkinType.FurnitureModelSkin);
                EventMgr.I.FireEvent(TEventType.RefreshFurnitureDecorateSkin, ntf.skinID);
            }
        }
        
        /// <summary>
        /// 如果是产品家具皮肤，是更换家具皮肤
        /// </summary>
        /// <returns> true 更换了皮肤 false 不是产品家具皮肤，或者解锁等级没有越高</returns> 
        bool CheckFurnitureProduceLv(int skinId, int oldLv)
        {
            int furnitureCfgId = CFurnitureDecorate.Instance.SkinId2FurnitureCfgIds.GetValueOrDefault(skinId, 0);
            int lv = CFurnitureDecorateSkin.I(skinId)?.Lv ?? 0;
            // A missing skin config counts as level 0, so it never beats a previous level.
            if (lv <= oldLv)
                return false;
            
            Data.furnitureIndexDecorateId[furnitureCfgId] = skinId;
            foreach (long key in Data.furnitures.Keys)
            {
                alteria.Furniture furniture = Data.GetFurniture(key);
                if (furniture.cfgID == furnitureCfgId)
                {
                    furniture.skinID = skinId;
                    furniture.produceData.produceLv = lv;
                    furniture.produceData.receiveTs = 0;
                    EventMgr.I.FireEvent(TEventType.OnFurniturePrefabSkinChange, furniture.ID);
                }
            }

            return true;
        }

        [MsgHandler(MsgScopeType.GameWorld)]
        void OnChangeFurnitureDecorateSkinAck(alteria.ChangeFurnitureDecorateSkinAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The config ID is taken from the returned skin, so the final change event carries it
            // for both the single-instance and the config-wide case.
            int furnitureCfgId = CFurnitureDecorate.Instance.SkinId2FurnitureCfgIds.GetValueOrDefault(ack.skinID);
            long furnitureId = ack.furnitureID;
            // Furniture ID 0 means a config-wide change: the default skin is stored when the
            // config is known, and only placed copies still using another skin are switched and
            // announced. A non-zero ID switches just that instance, if it is still present.
            if (ack.furnitureID == 0)
            {
                int skinId = ack.skinID;
                furnitureCfgId = CFurnitureDecorate.Instance.SkinId2FurnitureCfgIds.GetValueOrDefault(skinId);
                if (furnitureCfgId > 0)
                {
                    Data.furnitureIndexDecorateId[furnitureCfgId] = skinId;
                }
                foreach (var f in Data.furnitures.Values)
                {
                    if (f.cfgID == furnitureCfgId && f.show && f.skinID != skinId)
                    {
                        f.skinID = ack.skinID;
                        EventMgr.I.FireEvent(TEventType.OnFurniturePrefabSkinChange, f.ID);
                    }
                }
            }
            else
            {
                var furniture = Data.GetFurniture(furnitureId);
                if (furniture != null)
                {
                    furniture.skinID= ack.skinID;
                    EventMgr.I.FireEvent(TEventType.OnFurniturePrefabSkinChange, furnitureId);
                }
            }
            EventMgr.I.FireEvent(TEventType.OnChangeFurnitureDecorateSkin, furnitureCfgId, ack.skinID);
        }

        /// <summary>
        /// A purchase ack changes no local state here.
        /// </summary>
        [MsgHandler(MsgScopeType.GameWorld)]
        void OnBuyFurnitureDecorateSkinAck(alteria.BuyFurnitureDecorateSkinAck ack)
        {
        }
        
        /// <summary>
        /// Maps config type to the sorted list of furniture config IDs unlocked so far. It is
        /// filled and re-sorted only by `UnlockFurniture` and starts empty, which is how the first
        /// pass is detected.
        /// </summary>
        Dictionary<int, List<int>> mUnlockedFurniture = new Dictionary<int, List<int>>();
        /// <summary>
        /// Config IDs unlocked after the first pass that the player has not yet cleared by type;
        /// these drive the furniture red point.
        /// </summary>
        List<int> mNewUnlockFurniture = new List<int>();
        #endregion
    }
}
