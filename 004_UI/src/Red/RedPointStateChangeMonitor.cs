/*
 * Maps game events to red point types and asks RedPointManager to refresh them. Init subscribes to
 * resource, storage, union, day, ship equip count and explicit refresh events. AddRedPointMonitor
 * then fills six lookup tables. They say which red point types depend on an item ID, an item
 * config type, a union change, a day change, the ship equip count or another red point type. Each
 * handler looks up its own table and refreshes only the matching types. DeInit unsubscribes and
 * clears the two item tables.
 */
using System.Collections.Generic;
using System.Linq;
using Announce;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Sirenix.Utilities;
using UnityEngine;
using Utils;

namespace Red
{
    public class RedPointStateChangeMonitor
    {
        /// <summary>
        /// Handlers are subscribed before AddRedPointMonitor fills the tables; while a table is
        /// empty, its handler's count or lookup check makes it refresh nothing.
        /// </summary>
        public void Init()
        {
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<bool>(TEventType.OnJoinUnion, OnJoinUnion, this);
            EventMgr.I.RegisterEvent(TEventType.OnExitUnion, OnExitUnion, this);
            EventMgr.I.RegisterEvent(TEventType.DayUpdate, OnDayUpdate, this);
            EventMgr.I.RegisterEvent(TEventType.ShipEquipNumChanged, OnShipEquipNumChanged, this);
            EventMgr.I.RegisterEvent<RedPointType>(TEventType.RefreshRedPoint, OnRefreshRedPoint, this);
            G.Player.GetMeta<GiftMeta>().UpdateReadTime();

            AnnounceMgr.Instance.ReqPullAnnouncements();
            AddRedPointMonitor();
        }

        /// <summary>
        /// Refreshes every type grouped with the given one by AddRedPointTypeTriggerMonitor, which
        /// includes the type itself; for example, a RefreshRedPoint event for ShipEquipItem
        /// refreshes ShipEquipItem and ShipEquipItemView. Types never grouped are ignored.
        /// </summary>
        private void OnRefreshRedPoint(RedPointType redPointType)
        {
            if (RedPointTrigger.TryGetValue((int)redPointType, out var hashSet))
            {
                foreach (var redPoint in hashSet)
                {
                    RedPointManager.Instance.Refresh(redPoint);
                }            
            }
        }

        private void OnShipEquipNumChanged()
        {
            if (ShipEquipNumChange.Count <= 0) return;
            
            foreach (var redPointType in ShipEquipNumChange)
            {
                RedPointManager.Instance.Refresh(redPointType);
            }
        }

        private void OnDayUpdate()
        {
            if (DayUpdateRedPointTypes.Count <= 0) return;
            
            foreach (var redPointType in DayUpdateRedPointTypes)
            {
                RedPointManager.Instance.Refresh(redPointType);
            }
        }

        /// <summary>
        /// Joining and leaving a union both refresh the same UnionTypeRedPointType set, filled by
        /// AddUnionStateChangeMonitor.
        /// </summary>
        private void OnJoinUnion(bool isInvite)
        {
            if (UnionTypeRedPointType.Count <= 0) return;
            
            foreach (var redPointType in UnionTypeRedPointType)
            {
                RedPointManager.Instance.Refresh(redPointType);
            }
        }

        private void OnExitUnion()
        {
            if (UnionTypeRedPointType.Count <= 0) return;

            foreach (var redPointType in UnionTypeRedPointType)
            {
                RedPointManager.Instance.Refresh(redPointType);
            }
        }

        /// <summary>
        /// Matches the item in two independent ways, so one change can refresh types from both
        /// tables: first by its exact ID, then by the Type of its item config. Only the item ID is
        /// read here.
        /// </summary>
        private void OnResChanged(int itemID, long num, string reason)
        {
            if (ItemIDRedPointType.Count > 0)
            {
                // The int ID widens to the long key used by ItemIDRedPointType.
                if (ItemIDRedPointType.TryGetValue(itemID, out var set))
                {
                    RedPointManager.Instance.Refresh(set);
                }
            }

            if (ItemTypeRedPointType.Count > 0)
            {
                // The config lookup runs only when at least one item type is registered; the ID
                // goes through GetItemCfgID before being passed to CItem.I.
                var itemCfg = CItem.I(GameCommon.ItemUtils.GetItemCfgID(itemID));
                if (ItemTypeRedPointType.TryGetValue(itemCfg.Type, out var set))
                {
                    RedPointManager.Instance.Refresh(set);
                }
            }
        }

        /// <summary>
        /// Replays each changed ID through OnResChanged; the zero count and empty reason are
        /// placeholders, since OnResChanged reads only the ID.
        /// </summary>
        private void OnStorageChanged(HashSet<int> itemIDs)
        {
            foreach (var itemID in itemIDs)
            {
                OnResChanged(itemID, 0, "");
            }
        }

        /// <summary>
        /// Unsubscribes every event registered with this instance as owner. Only the two item maps
        /// are cleared; the union, day, ship equip and trigger collections keep their contents, and
        /// a later Init adds the same types again, which the hash sets absorb.
        /// </summary>
        public void DeInit()
        {
            EventMgr.I.UnregisterEvent(this);
            
            ItemIDRedPointType.Clear();
            ItemTypeRedPointType.Clear();
        }
        
        /// <summary>
        /// Creates the set for an ID on first use and merges into it afterwards, so calls for the
        /// same ID accumulate: 1001 is registered twice in AddRedPointMonitor and ends up mapped to
        /// Building, HeroUpgrade, Character and HeroUpgradeCharacter.
        /// </summary>
        public void AddItemID(long itemID, params RedPointType[] redPointType)
        {
            if (!ItemIDRedPointType.TryGetValue(itemID, out var set))
            {
                set = new HashSet<RedPointType>();
                ItemIDRedPointType[itemID] = set;
            }
            set.AddRange(redPointType);
        }

        /// <summary>
        /// Applies the single-ID logic to each ID in the collection; the int IDs are widened to the
        /// map's long keys.
        /// </summary>
        public void AddItemID(IEnumerable<int> itemIDs, params RedPointType[] redPointType)
        {
            foreach (var itemID in itemIDs)
            {
                if (!ItemIDRedPointType.TryGetValue(itemID, out var set))
                {
                    set = new HashSet<RedPointType>();
                    ItemIDRedPointType[itemID] = set;
                }
                set.AddRange(redPointType);
            }
        }

        /// <summary>
        /// Keys by item config Type, which OnResChanged compares with the changed item's config;
        /// repeated calls for one type merge their sets.
        /// </summary>
        public void AddItemType(int itemType, params RedPointType[] redPointTypes)
        {
            if (!ItemTypeRedPointType.TryGetValue(itemType, out var set))
            {
                set = new HashSet<RedPointType>();
                ItemTypeRedPointType[itemType] = set;
            }
            set.AddRange(redPointTypes);
        }

        public void AddUnionStateChangeMonitor(params RedPointType[] redPointTypes)
        {
            UnionTypeRedPointType.AddRange(redPointTypes);
        }

        public void AddShipEquipNumMonitor(params RedPointType[] redPointTypes)
        {
            ShipEquipNumChange.AddRange(redPointTypes);
        }

        public void AddDayUpdateMonitor(params RedPointType[] redPointTypes)
        {
            DayUpdateRedPointTypes.AddRange(redPointTypes);
        }

        /// <summary>
        /// Groups the given types so that a RefreshRedPoint event for any one of them refreshes all
        /// of them: each member, cast to int, gets the whole argument list added to its set. Calls
        /// sharing a member merge, so after the ShipEquipItem/ShipEquipItemView call and the
        /// Ship/ShipEquipItemView call, the ShipEquipItemView key holds ShipEquipItem,
        /// ShipEquipItemView and Ship.
        /// </summary>
        public void AddRedPointTypeTriggerMonitor(params RedPointType[] redPointTypes)
        {
            foreach (var redPointType in redPointTypes)
            {
                if (!RedPointTrigger.TryGetValue((int)redPointType, out var hashSet))
                {
                    hashSet = new HashSet<RedPointType>();
                    RedPointTrigger[(int)redPointType] = hashSet;
                }
                hashSet.AddRange(redPointTypes);
            }
        }
        
        /// <summary>
        /// Builds the fixed dependency tables from constants and config singletons; it calls
        /// First() on two config dictionaries, so those configs must be loaded and non-empty before
        /// Init runs.
        /// </summary>
        private void AddRedPointMonitor()
        {
            // The ship upgrade item is read from the first entry of the ship level config.
            int sId = CShipLevel.Instance.Configs.First().Value.Item;
            AddItemID(CConstCfg.Instance.SoldierEquipExchangeItem, RedPointType.SoldierEquip);

            AddItemID(sId, RedPointType.ShipUpgrade, RedPointType.Ship);
            AddItemID(1001, RedPointType.Building);

            AddItemID(CHero.Instance.HeroPiecesIDs, RedPointType.HeroFusion, RedPointType.HeroStar);
            AddItemID(1011, RedPointType.FishingWeaponUpgrade);
            AddItemID(CConstCfg.Instance.IdleHeroGoalItem, RedPointType.FishingHeroReward);
            AddItemID(1025, RedPointType.SoldierEnhance);

            AddItemID(1020, RedPointType.MemoryUpgrade);
            AddItemID(1021, RedPointType.MemoryUpgrade);

            AddItemID(1002, RedPointType.Activity);
            AddItemID(CActvExchange.Instance.AllNeedItemIDs, RedPointType.Activity);
            AddItemID(CConstCfg.Instance.ActvHeroChampionRoadItem, RedPointType.Activity);
            // AllCraftItemIDs is registered here and again below, so each craft item refreshes
            // both Activity and ActivityCrafting.
            AddItemID(CActvCrafting.Instance.AllCraftItemIDs, RedPointType.Activity);

            AddItemID(CActvDonateItem.Instance.AllDonateItemIDs, RedPointType.ActivityDonateNeedDay);
            AddItemID(CActvCrafting.Instance.AllCraftItemIDs, RedPointType.ActivityCrafting);


            AddItemID(1001, RedPointType.HeroUpgrade, RedPointType.Character, RedPointType.HeroUpgradeCharacter);
            AddItemID(1008, RedPointType.HeroUpgrade, RedPointType.Character, RedPointType.HeroUpgradeCharacter);
            AddItemID(CHeroBreak.Instance.BreakItemIDs, RedPointType.HeroUpgrade, RedPointType.Character, RedPointType.HeroUpgradeCharacter);

            AddItemID(CDrawCards.Instance.AllTicketItemIDs, RedPointType.HeroGacha);
            AddItemID(CHeroSkill.Instance.UpgradeItemIDs, RedPointType.HeroUpgradeSkillCharacter, RedPointType.HeroSkill);

            AddItemID(CHeroEquipLevel.Instance.AllUpMaterialIds, RedPointType.HeroEquip, RedPointType.HeroEquipUpgrade, RedPointType.HeroEquipPart);

            AddItemID(CShipSkill.Instance.UpItemIDs, RedPointType.ShipSkillUpgrade);
            var partsStarUpCfg = CShipPartsStarUp.I(2);
            // Watches the cost item keys of these two specific star-up and assembly level configs
            // for ShipStarLevelUpgrade.
            AddItemID(partsStarUpCfg.CostItems.Keys, RedPointType.ShipStarLevelUpgrade);
            var shipAssemblyLevelCfg = CShipPartsLevelUp.I(ShipUtils.GetShipAssemblyLevelCfgId(1, 1));
            AddItemID(shipAssemblyLevelCfg.CostItems.Keys, RedPointType.ShipStarLevelUpgrade);
            
            AddItemID(CGvGLuckyWheel.Instance.AllTicketItemIDs, RedPointType.Activity);
            AddItemID(CHeroEquipEnchantmentUpgrade.Instance.Configs.First().Value.CostItems.Keys, RedPointType.HeroEquipEnchant);
            
            // Any item whose config Type equals 17 refreshes these five ship types, on top of any
            // match by item ID.
            AddItemType(17, RedPointType.Ship, RedPointType.ShipPart, RedPointType.ShipWarehouseTab, RedPointType.ShipEquipItem, RedPointType.ShipEquipItemTab);

            AddUnionStateChangeMonitor(RedPointType.Pirate, RedPointType.PirateReward, RedPointType.PirateOpen);
            AddDayUpdateMonitor(RedPointType.PirateReward);
            AddShipEquipNumMonitor(RedPointType.ShipPart, RedPointType.Ship, RedPointType.ShipWarehouseTab, RedPointType.ShipEquip);
            AddRedPointTypeTriggerMonitor(RedPointType.HeroEquip, RedPointType.HeroEquipPart, RedPointType.HeroEquipUpgrade);
            AddRedPointTypeTriggerMonitor(RedPointType.ShipEquipItem, RedPointType.ShipEquipItemView);
            AddRedPointTypeTriggerMonitor(RedPointType.Ship, RedPointType.ShipEquipItemView);
            AddRedPointTypeTriggerMonitor(RedPointType.ShipStarTask, RedPointType.ShipCollect, RedPointType.ShipEquipTask);
        }
        /// <summary>
        /// Item ID to the types it affects; long keys let both AddItemID overloads share one map.
        /// </summary>
        private readonly Dictionary<long, HashSet<RedPointType>> ItemIDRedPointType = new();
        /// <summary>
        /// Item config Type to the types it affects.
        /// </summary>
        private readonly Dictionary<int, HashSet<RedPointType>> ItemTypeRedPointType = new();
        /// <summary>
        /// Types refreshed both on joining and on leaving a union.
        /// </summary>
        private readonly HashSet<RedPointType> UnionTypeRedPointType = new();
        /// <summary>
        /// Types refreshed on every DayUpdate event.
        /// </summary>
        private readonly HashSet<RedPointType> DayUpdateRedPointTypes = new();
        /// <summary>
        /// Types refreshed whenever the ship equip count changes.
        /// </summary>
        private readonly HashSet<RedPointType> ShipEquipNumChange = new();
        /// <summary>
        /// Red point type, cast to int, to the group refreshed by a RefreshRedPoint event for that
        /// type.
        /// </summary>
        private readonly Dictionary<int, HashSet<RedPointType>> RedPointTrigger = new();
    }
}
