/*
 * Simulates shop customers locally over a cached player's visit data. Init first fills in missing
 * visit defaults. It then seeds customers, sized by shown dining tables and visitable furniture,
 * tops up waiting buyers, and starts a repeating timer whose CreateVisitor ticks keep producing
 * buyers, browsers or strollers. Customers live only in the in-memory CustomerDatas map, and the
 * Request methods change that map and report through EventMgr events. ServeTimers hold pending
 * serve delays per customer, and Clear must run to cancel every timer before the instance is
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Const;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Random;
using GameEvent;
using Render.AI;
using GARBEZO;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// Every IShopTradeMgr request is resolved immediately in memory against CustomerDatas and
    /// answered with ErrCodeSuccess.
    /// </summary>
    public class VisitPlayerShopTradeMgr : IShopTradeMgr
    {
        private readonly PlayerCacheInfoNew PlayerCacheInfoNew;
        private readonly IEventMgr EventMgr;

        /// <summary>
        /// Has two roles: it is the ID of the next created customer, and it is the position in the
        /// CustomerToRefreshProbability cycle. Init bumps it after each successful creation, and
        /// CreateVisitor bumps it before every roll, so each new customer gets a fresh ID.
        /// </summary>
        private int mCreateCount;

        /// <summary>
        /// Handle of the repeating CreateVisitor timer; 0 means none is running, and Clear relies
        /// on that.
        /// </summary>
        private long mProduceTimer;
        
        /// <summary>
        /// Static, so every instance shares it. It is built only once, on the first Init that sees
        /// a non-empty VisitCustomerItem list, and later Init calls reuse it as is.
        /// </summary>
        private static List<int> sVisitFurnitureItemCfgIDs;

        /// <summary>
        /// Live customers keyed by ID. Removed customers get isRemoved set before they leave the
        /// map, and the removed object is passed in OnShopRemoveCustomer.
        /// </summary>
        private readonly Dictionary<long, CustomerData> CustomerDatas = new Dictionary<long, CustomerData>();

        /// <summary>
        /// Pending serve-delay timer handles keyed by customer ID; ServeCustomer drops its own
        /// entry, and Clear cancels whatever remains.
        /// </summary>
        private readonly Dictionary<long, long> ServeTimers = new Dictionary<long, long>();

        public VisitPlayerShopTradeMgr(PlayerCacheInfoNew playerCacheInfoNew, IEventMgr eventMgr)
        {
            PlayerCacheInfoNew = playerCacheInfoNew;
            EventMgr = eventMgr;
        }

        public void Init()
        {
            // Must run first: the seat, furniture and blueprint lookups below read VisitInfo and
            // would find nothing in an empty cache.
            FixVisitData();
            
            var buyerLimitCount = GetBuyerLimitCount();

            var customerItemIDs = CConstCfg.Instance.VisitCustomerItem;
            if (customerItemIDs != null && customerItemIDs.Count > 0)
            {
                if (sVisitFurnitureItemCfgIDs == null)
                {
                    sVisitFurnitureItemCfgIDs = new List<int>();

                    foreach (var id in customerItemIDs)
                    {
                        // Keeps only item configs whose blueprint type is in
                        // VisitFurnitureBuyItemType; these are the items a furniture-visiting
                        // customer is seeded with.
                        if (MatchItemType(id, CConstCfg.Instance.VisitFurnitureBuyItemType))
                        {
                            sVisitFurnitureItemCfgIDs.Add(id);
                        }
                    }
                }

                // Each shown dining table gives 4 seats; each shown visitable furniture piece adds
                // its MaxVisitors.
                var diningCustomerCount = GetDiningSeatCount();
                var visitFurnitureCustomerCount = GetVisitFurnitureCount();

                // 最多创建一个好评赠送顾客
                if (diningCustomerCount > 0 && CreateVisitGiftCustomer(customerItemIDs[RandomUtils.Range(0, customerItemIDs.Count)]))
                {
                    // The gift customer takes one dining seat, so the seat count and the loop
                    // bound below shrink by one. It is only tried when a seat exists, and it must
                    // pass the checks in CreateVisitGiftCustomer.
                    diningCustomerCount--;
                    mCreateCount++;
                }

                var leftDiningCount = diningCustomerCount;
                // Furniture customers are possible only if at least one item config matched the
                // furniture buy type; otherwise every seeded customer is a diner.
                var leftVisitFurnitureCount = sVisitFurnitureItemCfgIDs.Count > 0 ? visitFurnitureCustomerCount : 0;

                // Uses the already reduced diningCustomerCount. Example: limit 5, 8 seats after
                // the gift and 3 furniture slots give min(5, 11) = 5 attempts.
                for (var i = 0; i < Math.Min(buyerLimitCount, diningCustomerCount + visitFurnitureCustomerCount); i++)
                {
                    // A furniture customer is picked when slots remain and Next(0,3) returns 0,
                    // and it is forced once dining seats run out. If both pools are empty, the
                    // loop stops early.
                    var createVisitFurnitureCustomer = leftVisitFurnitureCount > 0 && RandomUtils.Next(0, 3) == 0;
                    createVisitFurnitureCustomer = createVisitFurnitureCustomer || leftDiningCount == 0;
                    if (createVisitFurnitureCustomer && leftVisitFurnitureCount <= 0) break;

                    var itemCfgID = createVisitFurnitureCustomer
                        ? sVisitFurnitureItemCfgIDs[RandomUtils.Range(0, sVisitFurnitureItemCfgIDs.Count)]
                        : customerItemIDs[RandomUtils.Range(0, customerItemIDs.Count)];

                    // Seeded customers start Served with buy data set. A failed CreateBuyer uses
                    // up the pass without touching either pool or mCreateCount.
                    var customerData = CreateBuyer(itemCfgID, CustomerStatus.Served);
                    if (customerData != null)
                    {
                        mCreateCount++;

                        if (createVisitFurnitureCustomer)
                        {
                            // Only furniture-pool customers get visit data here; diners get none,
                            // since CreateBuyer adds it only for GoToShop status.
                            var visitableTimes = RandomUtils.Range(1, CConstCfg.Instance.VisitFurnitureNum + 1);
                            customerData.visitFurnitureData = new CustomerVisitFurnitureData
                            {
                                visitableTimes = visitableTimes,
                                visitedTimes = 0
                            };

                            leftVisitFurnitureCount--;
                        }
                        else
                        {
                            leftDiningCount--;
                        }
                    }
                }
            }
            
            // Runs even when VisitCustomerItem is empty. It adds at most 4 waiting buyers, each
            // for a random unlocked blueprint item. Example: limit 3 with 1 seeded customer adds
            // 2.
            if (CustomerDatas.Count < buyerLimitCount)
            {
                var topUpCount = Math.Min(buyerLimitCount - CustomerDatas.Count, 4);
                for (var i = 0; i < topUpCount; i++)
                {
                    if (CreateBuyer(null, CustomerStatus.WaitToServe) != null)
                    {
                        mCreateCount++;
                    }
                }
            }

            var interval = CConstCfg.Instance.CustomerToRefreshInterval;
            // First fires after one interval, then every interval; the handle is kept so Clear can
            // cancel it.
            mProduceTimer = G.Timer.AddRepeatForeverTimer(interval, interval, (_) =>
            {
                CreateVisitor();
            });
        }

        public void Clear()
        {
            // The guard means a second Clear, or a Clear before Init, never deletes handle 0.
            if (mProduceTimer != 0)
            {
                G.Timer.DelTimer(mProduceTimer);
                mProduceTimer = 0;
            }

            // Cancels pending serves before the map is cleared, so no late ServeCustomer callback
            // fires OnShopServeCustomer afterwards.
            foreach (var pair in ServeTimers)
            {
                G.Timer.DelTimer(pair.Value);
            }
            
            ServeTimers.Clear();
            CustomerDatas.Clear();
        }

        public void UpdateCustomerStatus()
        {
        }

        public bool TryGetCustomerData(long customerID, out CustomerData data)
        {
            return CustomerDatas.TryGetValue(customerID, out data);
        }

        public IEnumerable<long> GetCustomerIDs()
        {
            // Returns the live key collection, not a copy; removing customers while a caller
            // enumerates it makes that enumeration throw.
            return CustomerDatas.Keys;
        }

        public ErrorCode RequestVisitFurniture(long customerID, int furnitureCfgID)
        {
            // Counts the visit only for customers that have visit data; unknown IDs and customers
            // without it still get the success event.
            if (CustomerDatas.TryGetValue(customerID, out var customerData) && customerData.visitFurnitureData != null)
            {
                customerData.visitFurnitureData.visitedTimes++;
            }
            
            EventMgr.FireEvent(TEventType.OnShopCustomerVisitFurniture, customerID, furnitureCfgID, 0, ErrCodeCommon.ErrCodeSuccess);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode RequestDeleteCustomer(long customerID)
        {
            // Unknown IDs are ignored, still return success, and fire no event.
            if (CustomerDatas.TryGetValue(customerID, out var customerData))
            {
                // isRemoved is set before the event, so handlers receiving the object see it as
                // removed.
                customerData.isRemoved = true;
                CustomerDatas.Remove(customerID);
                EventMgr.FireEvent(TEventType.OnShopRemoveCustomer, customerData);
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode RequestRefuseCustomer(long customerID)
        {
            if (CustomerDatas.TryGetValue(customerID, out var customerData))
            {
                customerData.status = CustomerStatus.Refused;
                customerData.isRemoved = true;
                CustomerDatas.Remove(customerID);
                EventMgr.FireEvent(TEventType.OnShopRemoveCustomer, customerData);
            }

            // Unlike a delete, the refuse event fires on every call, whether or not the ID was
            // known.
            EventMgr.FireEvent(TEventType.OnShopRefuseCustomer, customerID, ErrCodeCommon.ErrCodeSuccess);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode RequestCheckCustomerBuyData(long customerID)
        {
            // Wraps the single ID in a pooled list so both entry points share one path; the list
            // goes back to the pool when the method exits.
            using var _ = ListPool<long>.Get(out var list);
            list.Add(customerID);
            return RequestCheckCustomersBuyData(list);
        }

        public ErrorCode RequestCheckCustomersBuyData(IEnumerable<long> customerIDs)
        {
            // Collects only the IDs that actually got a serve timer, for one batched event.
            using var _ = ListPool<long>.Get(out var list);
            
            foreach (var customerID in customerIDs)
            {
                // Only buyers with buy data that are not yet Served qualify; browsers and seeded
                // Served customers are skipped silently.
                if (CustomerDatas.TryGetValue(customerID, out var customerData) && customerData.type == CustomerType.Buyer && customerData.buyData != null && customerData.status != CustomerStatus.Served)
                {
                    // 在访问商店时，进入已服务状态
                    var serveTime = RandomUtils.Range(3000, 5000);
                    // After a random delay between 3000 and 5000 timer units, ServeCustomer runs;
                    // the handle is stored under the customer ID so Clear can cancel it.
                    var timer = G.Timer.AddTimer(serveTime, (dt) =>
                    {
                        ServeCustomer(customerID);
                    });

                    ServeTimers.Add(customerID, timer);
                    list.Add(customerID);
                }
            }

            if (list.Count > 0)
            {
                // Fires only when at least one customer qualified; the pooled list is released
                // when this method exits, so handlers see it only during the call.
                EventMgr.FireEvent(TEventType.ShopCheckCustomerBuyData, (IReadOnlyCollection<long>)list, ErrCodeCommon.ErrCodeSuccess);
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        private void FixVisitData()
        {
            // Each default below is filled only when its collection is empty, so existing cached
            // entries are kept; the additions are written into PlayerCacheInfoNew itself.
            if (PlayerCacheInfoNew.VisitInfo.furnitures.Count == 0)
            {
                foreach (var cfg in CFurnitureDefault.Instance.Configs.Values)
                {
                    // Default furniture gets a fresh generated ID, config Position[0] as x and
                    // Position[1] as z on the floor, and a Y-axis rotation. It starts shown.
                    var furniture = new Furniture
                    {
                        ID = Singleton<IdGenerater>.Instance.GenerateId(),
                        cfgID = cfg.ID,
                        position = new Vec3Int{V3 = new Vector3(cfg.Position[0], 0.0f, cfg.Position[1])},
                        rotation = new Rotation{Euler = new Vector3(0.0f, cfg.Rotation, 0.0f)},
                        show = true
                    };

                    PlayerCacheInfoNew.VisitInfo.furnitures.Add(furniture.ID, furniture);
                }
            }

            if (PlayerCacheInfoNew.VisitInfo.furnitureSkins.Count == 0)
            {
                // Default skins are copied from the new-player skin table, one entry per key.
                foreach (var pair in FurnitureConst.NewPlayerDefaultUnLockSkinId)
                {
                    var furnitureSkin = new FurnitureSkin
                    {
                        mostSkinID = pair.Value
                    };
                    
                    PlayerCacheInfoNew.VisitInfo.furnitureSkins.Add(pair.Key, furnitureSkin);
                }
            }

            if (PlayerCacheInfoNew.VisitInfo.rooms.Count == 0)
            {
                // Adds a single room entry, which GetRoomExpansionsCfg then counts as one room.
                PlayerCacheInfoNew.VisitInfo.rooms.Add(2);
            }

            if (PlayerCacheInfoNew.VisitInfo.unlockedBlueprints.Count == 0)
            {
                // Blueprints come from the auto-unlock buildings; buildings with a missing config
                // or an empty BlueprintUnlock add nothing. CreateBuyer depends on this list when
                // it is given no item.
                foreach (var buildingCfgID in CBuilding.Instance.AutoUnlockBuildings)
                {
                    var cfg = CBuilding.I(buildingCfgID);
                    if (cfg != null && cfg.BlueprintUnlock is { Count: > 0 })
                    {
                        foreach (var blueprintID in cfg.BlueprintUnlock)
                        {
                            PlayerCacheInfoNew.VisitInfo.unlockedBlueprints.Add(blueprintID);
                        }
                    }
                }
            }
        }

        private int GetDiningSeatCount()
        {
            // Loaded from a display-key asset; without it no seats are counted and Init seeds no
            // diners.
            var config = GARBEZO.ResourceMgr.LoadScriptableObject<DiningConfig>(GARBEZO.DisplayKeyExtension.ToDisplayKeyAssetPath("DK_DiningConfig"));
            if (config == null) return 0;

            // Example: 3 shown dining tables give 12 seats.
            int tableCount = 0;
            
            foreach (var furniture in PlayerCacheInfoNew.VisitInfo.furnitures.Values)
            {
                // Only shown furniture whose config ID is a dining table counts; hidden tables
                // give no seats.
                if (furniture.show && config.DiningTableCfgIDs.Contains(furniture.cfgID))
                {
                    tableCount++;
                }
            }

            // 每个桌子4个座位
            return tableCount * 4;
        }
        
        private int GetVisitFurnitureCount()
        {
            // Sums MaxVisitors over shown furniture whose decorate config type is listed in
            // VisitFurnitureType. Example: two such pieces with MaxVisitors 2 and 3 give 5.
            int count = 0;
            
            foreach (var furniture in PlayerCacheInfoNew.VisitInfo.furnitures.Values)
            {
                if (furniture.show)
                {
                    var cfg = CFurnitureDecorate.I(furniture.cfgID);
                    if (cfg != null && CConstCfg.Instance.VisitFurnitureType.Contains(cfg.Type))
                    {
                        count += cfg.MaxVisitors;
                    }
                }
            }
            
            return count;
        }

        private void CreateVisitor()
        {
            // Read before mCreateCount is bumped, so each tick advances the probability cycle by
            // one, whether or not a visitor is created.
            var createProbability = GetCreateProbability();
            var canCreate = RandomUtils.NextFloat() <= createProbability;

            mCreateCount++;
            if (!canCreate)
            {
                return;
            }

            // 概率创建来店顾客
            var visitShopProbability = GetCustomerVisitShopProbability();
            // If this roll fails, the visitor goes straight to CreateStroller at the end.
            var visitShop = RandomUtils.NextFloat() <= visitShopProbability;
            if (visitShop)
            {
                var browserProbability = GetBrowserProbability();
                // The browser roll is 0 once enough browsers exist, so further visitors become
                // buyers or strollers.
                var browser = RandomUtils.NextFloat() <= browserProbability;
            
                // 概率：不逛街顾客
                if (browser)
                {
                    CreateBrowser();
                    return;
                }
                else
                {
                    // Browsers are not capped here; only buyers are. The cap compares the total
                    // customer count, browsers included, with the buyer limit. A full shop or a
                    // failed CreateBuyer falls through to a stroller.
                    var buyerLimitCount = GetBuyerLimitCount();
                    if (CustomerDatas.Count < buyerLimitCount)
                    {
                        if (CreateBuyer(null, CustomerStatus.GoToShop) != null)
                        {
                            return;
                        }
                    }
                }
            }

            // 无法服务路人
            {
                // Strollers are not stored in CustomerDatas; only the event carries a random
                // customer class config ID.
                CreateStroller();
            }
        }

        private float GetCreateProbability()
        {
            var probabilities = CConstCfg.Instance.CustomerToRefreshProbability;
            if (probabilities == null || probabilities.Count <= 0)
            {
                return 0.0f;
            }

            // Cycles through the configured list by creation count. Example: [0.5, 0.8, 1.0] with
            // mCreateCount 4 gives index 1, probability 0.8. A missing or empty list returns 0.
            var probabilityIndex = mCreateCount % probabilities.Count;
            return probabilities[probabilityIndex];
        }

        private float GetCustomerVisitShopProbability()
        {
            return CConstCfg.Instance.CustomerVisitShopProbability;
        }
        
        private float GetBrowserProbability()
        {
            // Counts the browsers now in the map; below CustomerNotShoppingNum the configured
            // probability applies, and at or above it no more browsers are made.
            var num = 0;
            foreach (var pair in CustomerDatas)
            {
                if (pair.Value.type == CustomerType.Browser)
                {
                    num++;
                }
            }

            if (num < CConstCfg.Instance.CustomerNotShoppingNum)
            {
                return CConstCfg.Instance.CustomerNotShoppingProbability;
            }
            
            return 0.0f;
        }

        private void CreateBrowser()
        {
            var customerIDs = CCustomerClass.Instance.AllIDs;
            if (customerIDs == null || customerIDs.Count <= 0)
            {
                return;
            }

            // Browsers use the current mCreateCount as ID and a random customer class config. They
            // have no buy data and always get visit data.
            var customerData = new CustomerData
            {
                ID = mCreateCount,
                cfgID = customerIDs[RandomUtils.Range(0, customerIDs.Count)],
                createTime = GameTime.Time,
                type = CustomerType.Browser,
                status = CustomerStatus.GoToShop,
                createSource = CustomerCreateSource.NormalProduceLine
            };

            var visitableTimes = RandomUtils.Range(1, CConstCfg.Instance.VisitFurnitureNum + 1);
            customerData.visitFurnitureData = new CustomerVisitFurnitureData
            {
                visitableTimes = visitableTimes,
                visitedTimes = 0
            };
            
            CustomerDatas.Add(customerData.ID, customerData);
            EventMgr.FireEvent(TEventType.OnShopAddCustomer, customerData.ID);
        }

        private CustomerData CreateBuyer(int? itemCfgID, CustomerStatus status)
        {
            // Null means a random unlocked blueprint's linked item. If the player has none, or the
            // blueprint config is missing, an error is logged and no customer is created.
            if (itemCfgID == null)
            {
                var blueprintIDs = PlayerCacheInfoNew.VisitInfo.unlockedBlueprints;
                if (blueprintIDs == null || blueprintIDs.Count <= 0)
                {
                    D.I?.Error("player not have unlockedBlueprints ");
                    return null;
                }

                var blueprintID = blueprintIDs[RandomUtils.Range(0, blueprintIDs.Count)];
                var cfg = CBlueprints.I(blueprintID);
                if (cfg == null)
                {
                    D.I?.ErrorFormat("Blueprints is not exist cfgId {0}", blueprintID);
                    return null;
                }

                itemCfgID = cfg.ItemLink;
            }

            // The item ID carries both the item config ID and a random quality; GetCustomerCfgID
            // later reads the config ID back out of it.
            var quality = RandomUtils.Range(0, 5);
            var itemID = ItemUtils.NewItemID((int)itemCfgID, quality);
            // cfgID falls back to 0 when the item, its blueprint or the type mapping is missing.
            var customerData = new CustomerData
            {
                ID = mCreateCount,
                cfgID = GetCustomerCfgID(itemID),
                createTime = GameTime.Time,
                type = CustomerType.Buyer,
                status = status,
                buyData = new CustomerBuyData
                {
                    itemID = itemID,
                    itemNum = 1,
                    opState = TradeCostOpState.None
                },
                createSource = CustomerCreateSource.NormalProduceLine
            };

            // Only GoToShop buyers roll for furniture visits at creation, with no item-type
            // filter; Served and WaitToServe buyers start without visit data.
            if (status == CustomerStatus.GoToShop)
            {
                RandomVisitFurnitureTimes(customerData, null);
            }
            
            // Dictionary.Add throws on a repeated ID, so callers' mCreateCount bookkeeping must
            // keep IDs fresh.
            CustomerDatas.Add(customerData.ID, customerData);
            EventMgr.FireEvent(TEventType.OnShopAddCustomer, customerData.ID);

            return customerData;
        }

        private void CreateStroller()
        {
            var customerIDs = CCustomerClass.Instance.AllIDs;
            if (customerIDs == null || customerIDs.Count <= 0)
            {
                return;
            }
            
            var customerID = customerIDs[RandomUtils.Range(0, customerIDs.Count)];
            EventMgr.FireEvent(TEventType.OnCreateHomeStroller, customerID);
        }

        private int GetBuyerLimitCount()
        {
            // Players above level 10 default to 1, others to 2, and the room expansion's
            // VisitorMax can only raise it. Example: level 12 with VisitorMax 3 gives 3; with no
            // expansion config it gives 1.
            var defaultLimit = PlayerCacheInfoNew.BasicInfo.playerLevel > 10 ? 1 : 2;
            var expansionsCfg = GetRoomExpansionsCfg();
            if (expansionsCfg == null)
            {
                return defaultLimit;
            }

            return Math.Max(defaultLimit, expansionsCfg.VisitorMax);
        }

        private CExpansionsCfg GetRoomExpansionsCfg() 
        {
            // The expansion level is room count plus extra expansions minus one, so one room with
            // no extras gives level 0; a level missing from the lookup is passed on as -1.
            var count = PlayerCacheInfoNew.VisitInfo.rooms.Count + PlayerCacheInfoNew.VisitInfo.additionalExpandCount - 1;
            return CExpansions.I(CExpansions.Instance.LvToIDLookup.GetValueOrDefault(count, -1));
        }

        private int GetCustomerCfgID(long itemID)
        {
            var itemCfg = GameCommon.Cfg.CItem.I(GameCommon.ItemUtils.GetItemCfgID(itemID));
            if (itemCfg == null)
            {
                return 0;
            }
            
            var cfg = CBlueprints.I(itemCfg.Blueprint);
            if (cfg == null)
            {
                return 0;
            }

            // Picks a random customer class among those mapped to the blueprint's type, and 0 when
            // none are mapped.
            if (CCustomerClass.Instance.ItemTypeAndIDMapping.TryGetValue(cfg.Type, out var value) && value.Vals.Count > 0)
            {
                return value.Vals[RandomUtils.Next(0, value.Vals.Count)];
            }

            return 0;
        }
        
        private bool RandomVisitFurnitureTimes(CustomerData data, IReadOnlyList<int> matchItemTypes)
        {
            // Existing visit data is kept and counts as success, so a customer is never re-rolled.
            if (data.visitFurnitureData != null) return true;
            
            // With a type filter, the customer's item must map to one of the listed blueprint
            // types.
            if (matchItemTypes != null && !MatchItemType(GameCommon.ItemUtils.GetItemCfgID(data.buyData.itemID), matchItemTypes))
            {
                return false;
            }

            // VisitFurnitureProbability is on a 0–10000 scale, and a draw above it fails. Example:
            // a value of 2500 passes about a quarter of draws.
            if (RandomUtils.Range(0, 10000) > CConstCfg.Instance.VisitFurnitureProbability)
            {
                return false;
            }
            
            var visitableTimes = RandomUtils.Range(1, CConstCfg.Instance.VisitFurnitureNum + 1);
            data.visitFurnitureData = new CustomerVisitFurnitureData
            {
                visitableTimes = visitableTimes,
                visitedTimes = 0
            };
            return true;
        }

        private bool MatchItemType(int itemCfgID, IReadOnlyList<int> matchItemTypes)
        {
            // Returns false whenever the item or its blueprint config is missing; otherwise it
            // checks the blueprint type.
            var itemCfg = GameCommon.Cfg.CItem.I(itemCfgID);
            if (itemCfg == null)
            {
                return false;
            }
            
            var cfg = CBlueprints.I(itemCfg.Blueprint);
            if (cfg == null)
            {
                return false;
            }

            return matchItemTypes.Contains(cfg.Type);
        }

        private void ServeCustomer(long id)
        {
            if (CustomerDatas.TryGetValue(id, out var customerData))
            {
                // The customer becomes Served and then stays only if it already had visit data or
                // wins a furniture-visit roll for a matching item type; otherwise it is removed at
                // once.
                customerData.status = CustomerStatus.Served;

                // 购物后概率触发可浏览商品
                if (!RandomVisitFurnitureTimes(customerData, CConstCfg.Instance.VisitFurnitureBuyItemType))
                {
                    customerData.isRemoved = true;
                    CustomerDatas.Remove(id);
                    EventMgr.FireEvent(TEventType.OnShopRemoveCustomer, customerData);
                }
            }

            // Runs even if the customer was deleted meanwhile, so the timer entry is always
            // dropped and the serve event always fires.
            ServeTimers.Remove(id);
            EventMgr.FireEvent(TEventType.OnShopServeCustomer, id, ErrCodeCommon.ErrCodeSuccess);
        }

        private bool CreateVisitGiftCustomer(int itemCfgID)
        {
            // 确保功能可用
            if (!UI.UIHelper.IsUnlock(FunctionType.Like, false))
            {
                // Requires the Like function to be unlocked and the thumbs-up meta to allow a gift
                // for this cached player's ID.
                return false;
            }

            var thumbsUpMeta = G.Player.GetMeta<ThumbsUpMeta>();
            if (!thumbsUpMeta.CanReceiveVisitGift(PlayerCacheInfoNew.playerID))
            {
                return false;
            }
            
            var optionalIDs = CLike.Instance.IDs;
            // A random like config replaces the customer's class config ID below, and the customer
            // is created already Served.
            var cfg = CLike.I(optionalIDs[RandomUtils.Range(0, optionalIDs.Count)]);
            var customerData = CreateBuyer(itemCfgID, CustomerStatus.Served);
            if (customerData != null)
            {
                customerData.createSource = CustomerCreateSource.VisitThumbsUp;
                customerData.cfgID = cfg.ID;
                // CreateBuyer already fired OnShopAddCustomer; this fires it a second time after
                // createSource and cfgID have changed.
                EventMgr.FireEvent(TEventType.OnShopAddCustomer, customerData.ID);
                return true;
            }

            return false;
        }
    }
}
