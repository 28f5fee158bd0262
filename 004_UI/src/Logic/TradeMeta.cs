/*
 * Runs the client side of a shop's customers: it keeps the player's customer records, checks each
 * player action on a customer locally before sending a request message, and applies server acks
 * and notifications back to those records while firing game events. A repeating timer rolls, on
 * each tick, whether a visitor appears, whether it enters the shop and whether it only browses. It
 * sends the random indexes it used to the server, which creates the customer, or it raises a local
 * stroller event instead. The special-event capacity and the daily transaction count are shared
 * state, read by the creation rolls and changed by init, day change and server messages. Several
 * requests mark the customer first (chat state, cost op state, removed flag), so a repeat request
 * is rejected before the reply comes back.
 */
using alteria;
using GameCommon;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using UnityEngine;

namespace Logic
{
    [Name("trade")]
    public sealed class TradeMeta : PlayerMetaBase<DataModel.TradeDatas>, IShopTradeMgr
    {
        /// <summary>
        /// Remaining room for special-event customers. It is set at init, zeroed each day,
        /// overwritten by RandomCustomerAck and UpdateShopSpecialEventDataNtf, and raised by one
        /// for each removed special-event customer. While it is above 0, CreateVisitor skips the
        /// buyer cap.
        /// </summary>
        private int mSpecialEventEffectiveCapacity = 0;
        /// <summary>
        /// Handle of the repeating visitor timer. 0 means no timer is running, and both Start and
        /// Stop rely on that value.
        /// </summary>
        private long mTimer = 0;

        public override void OnPostInit()
        {
            base.OnPostInit();
            // The capacity is not stored in Data, so it is rebuilt here from the stored event
            // entries and the current customers.
            mSpecialEventEffectiveCapacity = GameCommon.Trade.TradeUtils.GetSpecialEventEffectiveCapacity(Data.specialEventData.eventEntries, Data.EnumerateCustomers());
            // Starts the timer only when auto-creation is enabled and no timer exists yet.
            StartCreateVisitorTimer();
        }

        public override void OnDestroy()
        {
            // Drops the repeating timer first; otherwise CreateVisitor would keep firing on a
            // destroyed meta.
            StopCreateVisitorTimer();
            base.OnDestroy();
        }

        public override void OnDayUpdate(long now)
        {
            base.OnDayUpdate(now);

            // Capacity stays at 0 until the server sends a new value. Resetting transactedNumToday
            // turns the expansion gain in both probability methods back on, because that gain
            // applies while the count is at or below ActiveTransaction.
            mSpecialEventEffectiveCapacity = 0;
            Data.transactedNumToday = 0;
        }

        /// <summary>
        /// Returns the live key view of the dictionary, so callers must not add or remove customers
        /// while they enumerate it.
        /// </summary>
        public IEnumerable<long> GetCustomerIDs()
        {
            return Data.customerDatas.Keys;
        }

        /// <summary>
        /// Promotes to WaitToServe every customer whose walk-in time has passed, because
        /// CheckServeCustomer runs here with setStatus left true.
        /// </summary>
        public void UpdateCustomerStatus()
        {
            using var _a = GameCommon.Pool.ListPool<long>.Get(out var keyList);

            Data.GetCustomerIDs(keyList);           // 这里不能用 Keys 键值对的长度会变
            foreach (long id in keyList)
            {
                // The id comes from the snapshot just taken, so the lookup result is not checked.
                Data.TryGetCustomerData(id, out var data);
                CheckServeCustomer(data);
            }
        }

        public bool TryGetCustomerData(long customerID, out CustomerData data)
        {
            return Data.TryGetCustomerData(customerID, out data);
        }

        /// <summary>
        /// Returns the first match in dictionary enumeration order, or null when no customer
        /// carries this guideID.
        /// </summary>
        public CustomerData GetGuideCustomer(int guideID)
        {
            foreach ((var id, var customerData) in Data.customerDatas)
            {
                if (customerData.guideID == guideID)
                    return customerData;
            }

            return null;
        }

        public long DealEnergy => GetMeta<NumericMeta>().NumericData.EnergyObtain;

        public long ShopSellPriceRatio => GetMeta<NumericMeta>().NumericData.ShopSellPriceRatio;

        public long GoldFromSales => Data.goldFromSales;

        /// <summary>
        /// Success only means the request was sent; the real outcome arrives in OnServeCustomerAck.
        /// Buyers must already hold the ordered item. Sellers need the price, and for normal sell
        /// events also storage room.
        /// </summary>
        public ErrorCode RequestServeCustomer(long customerID)
        {
            if (!Data.customerDatas.TryGetValue(customerID, out var customerData))
                return ErrCode.ErrCodeTradeCustomerNotFound;

            // Besides checking, this may move the customer's status to WaitToServe as a side
            // effect.
            if (!CheckServeCustomer(customerData))
                return ErrCode.ErrCodeTradeCustomerStatusNotMatched;

            var req = new ServeCustomerReq();

            switch (customerData.type)
            {
                case CustomerType.Buyer:
                    // A missing buyData is reported as an order exception instead of a null
                    // dereference.
                    if (customerData.buyData is not { } buyData)
                        return ErrCode.ErrCodeTradeOrderException;

                    // 本地提前检查背包
                    ErrorCode result = GetMeta<StorageMeta>().CheckItemEnoughByID(buyData.itemID, buyData.itemNum,
                        true, true, new ItemObtainIgnoreData() { jumpType = FunctionJumpType.JumpHome });
                    // ErrorCode is tested with !, so a failed check returns its own code to the
                    // caller unchanged.
                    if (!result)
                        return result;
                    break;
                case CustomerType.Seller:
                    if (customerData.sellData is not { } sellData)
                        return ErrCode.ErrCodeTradeOrderException;

                    // 检查货币
                    var specialEventRefreshCfg = GameCommon.Cfg.CSpecialEventRefresh.I(customerData.specialEventCfgID);
                    // Customers whose refresh config has Type 3 are priced from CHeroSellEvent at
                    // the seller's level. Every other seller, including one whose refresh config
                    // is null, falls to the CSellEvent branch.
                    if (specialEventRefreshCfg != null && specialEventRefreshCfg.Type == 3)
                    {
                        var heroSellCfg = GameCommon.Cfg.CHeroSellEvent.I(sellData.sellEventCfgID);
                        if (heroSellCfg == null)
                            return ErrCode.ErrCodeTradeSellEventCfgNotFound;

                        var storageMeta = GetMeta<StorageMeta>();
                        // This branch checks only the price, not storage room. Its result is
                        // tested after the branch, together with the result of the else branch.
                        result = storageMeta.CheckItemEnough(heroSellCfg.PriceItem, heroSellCfg.GetSellEventCfgPriceNum(sellData.level), null , true, new ItemObtainIgnoreData() { jumpType = FunctionJumpType.JumpHome });
                    }
                    else
                    {
                        var sellEventCfg = GameCommon.Cfg.CSellEvent.I(sellData.sellEventCfgID);
                        if (sellEventCfg == null)
                            return ErrCode.ErrCodeTradeSellEventCfgNotFound;

                        long totalPrice;
                        var storageMeta = GetMeta<StorageMeta>();

                        int itemPrice = storageMeta.GetItemPrice(sellData.itemCfgID, sellData.itemQuality);
                        // Unit price times count times the event's PriceValue. The (long) cast
                        // drops any fractional part of the product.
                        totalPrice = (long)(itemPrice * sellData.itemNum * sellEventCfg.PriceValue);
                        // Asks for totalPrice of item 1001. With the JumpHome ignore data, a
                        // shortfall returns an error here before any room check runs.
                        result = storageMeta.CheckItemEnough(1001, totalPrice,null, true, new ItemObtainIgnoreData { jumpType = FunctionJumpType.JumpHome });
                        if (!result)
                            return result;

                        // Checks that storage can take sellData.itemNum of the item at its
                        // quality, since the player receives these items.
                        result = storageMeta.CheckStorageContainEnough(sellData.itemCfgID, sellData.itemNum, false,
                            new AddItemDetailInfo() { itemQuality = sellData.itemQuality });
                    }

                    if (!result)
                        return result;
                    break;
                default:
                    // Browser and any other type cannot be served.
                    return ErrCode.ErrCodeTradeOperationTypeException;
            }

            req.customerID = customerID;
            // customerID is filled in only after every check has passed, and only then is the
            // request sent.
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Refusing is free unless refuseChangeEnergy is negative. In that case the absolute value
        /// of resource 1003 is required: −5 needs 5, while 0 or a positive value skips the check.
        /// </summary>
        public ErrorCode RequestRefuseCustomer(long customerID)
        {
            if (!Data.customerDatas.TryGetValue(customerID, out var customerData))
                return ErrCode.ErrCodeTradeCustomerNotFound;

            if (!CheckServeCustomer(customerData))
                return ErrCode.ErrCodeTradeCustomerStatusNotMatched;

            if (customerData.refuseChangeEnergy < 0)
            {
                ErrorCode result = GetMeta<ResMeta>().IsResEnough(1003,
                    System.Math.Abs(customerData.refuseChangeEnergy), true, new ItemObtainIgnoreData() { jumpType = FunctionJumpType.JumpHome });
                if (!result)
                    return result;
            }

            var req = new RefuseCustomerReq();
            req.customerID = customerID;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Offers another item to a buyer. The player must hold the order's itemNum of the
        /// suggested item, not the ordered one, plus the suggestion's energy cost.
        /// </summary>
        public ErrorCode RequestSuggestCustomer(long customerID, long itemID)
        {
            if (!Data.customerDatas.TryGetValue(customerID, out var customerData))
                return ErrCode.ErrCodeTradeCustomerNotFound;

            if (!CheckServeCustomer(customerData))
                return ErrCode.ErrCodeTradeCustomerStatusNotMatched;

            if (customerData.type != CustomerType.Buyer)
                return ErrCode.ErrCodeTradeOperationTypeException;

            var buyData = customerData.buyData;
            if (buyData == null)
                return ErrCode.ErrCodeTradeOrderException;

            // 检查物品背包中是否存在
            var ignoreData = new ItemObtainIgnoreData() { jumpType = FunctionJumpType.JumpHome };
            ErrorCode error = GetMeta<StorageMeta>().CheckItemEnoughByID(itemID, buyData.itemNum, true, true, ignoreData);
            if (!error)
                return error;

            // The bool result is ignored. If the suggested item has no config, the energy stays 0
            // and the check below asks for 0.
            TryGetSuggestEnergy(customerData, itemID, out var expendEnergy);

            // The suggest energy is negative (a cost), so its absolute value is what must be
            // available.
            error = GetMeta<ResMeta>().IsResEnough(1003,
                System.Math.Abs(expendEnergy), true, ignoreData);
            if (!error)
                return error;

            var req = new SuggestCustomerReq();
            req.customerID = customerID;
            req.itemID = itemID;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// The outcome is rolled here from the player's seed and a fresh pool index. The index goes
        /// in the request with the state, so the same draw can be repeated from seed and index.
        /// </summary>
        public ErrorCode RequestChatWithCustomer(long customerID)
        {
            if (!Data.customerDatas.TryGetValue(customerID, out var customerData))
                return ErrCode.ErrCodeTradeCustomerNotFound;

            if (!CheckServeCustomer(customerData))
                return ErrCode.ErrCodeTradeCustomerStatusNotMatched;

            if (customerData.chatState != CustomerChatState.None)
                return ErrCode.ErrCodeTradeChattedWitCustomer;

            int seed = GetMeta<BasicMeta>().RandomSeed;

            int index = GameCommon.Random.RandomPoolUtils.GetRandomIndex();
            double random = GameCommon.Random.RandomPoolUtils.GetRandomFloatByIndex(seed, index);

            // Example: with a success probability of 0.3, a draw of 0.25 gives Succeed and a draw
            // of 0.31 gives Failed. A draw equal to the probability also succeeds.
            var chatState = random <= GameCommon.Cfg.CConstCfg.Instance.SellGossipSuccessProbability
                ? CustomerChatState.Succeed : CustomerChatState.Failed;

            // The chat state is set locally before the reply arrives; this is what stops a second
            // chat request, because chatState is no longer None.
            customerData.chatState = chatState;
            var req = new ChatWithCustomerReq();
            req.customerID = customerID;
            req.state = chatState;
            req.randomIndex = index;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Only buyers whose cost op is still None qualify. No energy is checked, since a discount
        /// yields energy (see TryGetDiscountEnergy).
        /// </summary>
        public ErrorCode RequestCostDiscount(long customerID)
        {
            if (!Data.customerDatas.TryGetValue(customerID, out var customerData))
                return ErrCode.ErrCodeTradeCustomerNotFound;

            if (!CheckServeCustomer(customerData))
                return ErrCode.ErrCodeTradeCustomerStatusNotMatched;


            if (customerData.type == CustomerType.Buyer)
            {
                var buyData = customerData.buyData;
                if (buyData == null)
                    return ErrCode.ErrCodeTradeOrderException;

                if (buyData.opState != alteria.TradeCostOpState.None)
                    return ErrCode.ErrCodeTradeCostIsOperated;
            }
            else
                return ErrCode.ErrCodeTradeOperationTypeException;

            // buyData was proven non-null above. Setting opState before the reply makes a second
            // Discount or Surcharge return ErrCodeTradeCostIsOperated.
            customerData.buyData.opState = TradeCostOpState.Discount;
            
            var req = new TradeCostOpReq()
            {
                customerID = customerID, op = TradeCostOpState.Discount,
            };
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Same gating as RequestCostDiscount, but a surcharge costs energy, so resource 1003 is
        /// checked first. opState is set only after that check passes.
        /// </summary>
        public ErrorCode RequestCostSurcharge(long customerID)
        {
            if (!Data.customerDatas.TryGetValue(customerID, out var customerData))
                return ErrCode.ErrCodeTradeCustomerNotFound;

            if (!CheckServeCustomer(customerData))
                return ErrCode.ErrCodeTradeCustomerStatusNotMatched;

            if (customerData.type == CustomerType.Buyer)
            {
                var buyData = customerData.buyData;
                if (buyData == null)
                    return ErrCode.ErrCodeTradeOrderException;

                if (buyData.opState != alteria.TradeCostOpState.None)
                    return ErrCode.ErrCodeTradeCostIsOperated;

                // The out value is negative or 0, hence Math.Abs. If the item config is missing it
                // stays 0 and the check asks for 0.
                TryGetSurchargeEnergy(customerData, out long changeEnergy);

                ErrorCode result = GetMeta<ResMeta>().IsResEnough(1003, System.Math.Abs(changeEnergy), true,
                    new ItemObtainIgnoreData() { jumpType = FunctionJumpType.JumpHome });
                if (!result)
                    return result;
            }
            else
                return ErrCode.ErrCodeTradeOperationTypeException;

            customerData.buyData.opState = TradeCostOpState.Surcharge;

            var req = new TradeCostOpReq()
            {
                customerID = customerID, op = TradeCostOpState.Surcharge,
            };
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Unlike the other requests this skips CheckServeCustomer and does not check
        /// furnitureCfgID. Example: visitableTimes 2 with visitedTimes 2 is rejected, and so is a
        /// customer without visit data.
        /// </summary>
        public ErrorCode RequestVisitFurniture(long customerID, int furnitureCfgID)
        {
            if (!Data.customerDatas.TryGetValue(customerID, out var customerData))
                return ErrCode.ErrCodeTradeCustomerNotFound;

            if (customerData.visitFurnitureData == null || 
                customerData.visitFurnitureData.visitedTimes >= customerData.visitFurnitureData.visitableTimes)
                return ErrCode.ErrCodeTradeVisitFurnitureTimesNotEnough;

            var req = new CustomerVisitFurnitureReq();
            req.customerID = customerID;
            req.furnitureCfgID = furnitureCfgID;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Browsers can be deleted in any status; every other type only once Served. isRemoved is
        /// set before sending, so a duplicate request fails here. OnDeleteCustomerAck clears the
        /// flag on failure, and on success the record leaves through DeleteCustomerNtf.
        /// </summary>
        public ErrorCode RequestDeleteCustomer(long customerID)
        {
            if (!Data.customerDatas.TryGetValue(customerID, out var customerData))
                return ErrCode.ErrCodeTradeCustomerNotFound;

            if (customerData.isRemoved)
                return ErrCode.ErrCodeTradeCustomerStatusNotMatched;

            if (customerData.type != CustomerType.Browser && customerData.status != CustomerStatus.Served)
                return ErrCode.ErrCodeTradeCustomerStatusNotMatched;

            customerData.isRemoved = true;

            var req = new DeleteCustomerReq();
            req.customerID = customerID;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Wraps one id in a pooled list. The list goes back to the pool when this method returns,
        /// after the synchronous call has used it.
        /// </summary>
        public ErrorCode RequestCheckCustomerBuyData(long customerID)
        {
            using var _a = GameCommon.Pool.ListPool<long>.Get(out var customerIDs);
            customerIDs.Add(customerID);
            return RequestCheckCustomersBuyData(customerIDs);
        }

        /// <summary>
        /// Builds at most one request, lazily. Unknown ids, non-buyers, buyers without buyData and
        /// served buyers are skipped. When none qualify nothing is sent, yet success is still
        /// returned. A repeated id is added twice.
        /// </summary>
        public ErrorCode RequestCheckCustomersBuyData(IEnumerable<long> customerIDs)
        {
            CheckCustomerBuyDataReq req = null;
            foreach (long id in customerIDs)
            {
                if (!Data.customerDatas.TryGetValue(id, out var customerData))
                    continue;

                if (customerData.type != CustomerType.Buyer || customerData.buyData == null)
                    continue;

                if (customerData.status == CustomerStatus.Served)
                    continue;

                req ??= new CheckCustomerBuyDataReq();
                req.customerIDs.Add(id);
            }

            if (req != null)
                SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Only checks that the customer has dialogue data; choiceOption is sent without checking.
        /// </summary>
        public ErrorCode RequestFinishDialogue(long customerID, int choiceOption)
        {
            if (!Data.customerDatas.TryGetValue(customerID, out var customerData))
                return ErrCode.ErrCodeTradeCustomerNotFound;

            if (customerData.dialogueData == null)
                return ErrCode.ErrCodeTradeCustomerTypeNotMatched;

            var req = new CustomerFinishDialogueReq();
            req.customerID = customerID;
            req.choiceOption = choiceOption;
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// A status below WaitToServe becomes servable once VisitorMoveTime has passed since
        /// createTime. For example, createTime 1000 and VisitorMoveTime 5 become servable at time
        /// 1005. WaitToServe itself is always servable, and any status above it never is. With
        /// setStatus false nothing changes.
        /// </summary>
        private bool CheckServeCustomer(CustomerData customerData, bool setStatus = true)
        {
            if (customerData.status < CustomerStatus.WaitToServe)
            {
                if (GameCommon.GameTime.Time >= customerData.createTime + GameCommon.Cfg.CConstCfg.Instance.VisitorMoveTime)
                {
                    if (setStatus)
                        customerData.status = CustomerStatus.WaitToServe;

                    return true;
                }
            }
            else if (customerData.status == CustomerStatus.WaitToServe)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Read-only probe: it passes setStatus false, so it reports a ready customer without
        /// promoting anyone.
        /// </summary>
        public bool IsHaveCustomerWaitToServe()
        {
            using var _a = GameCommon.Pool.ListPool<long>.Get(out var keyList);
            Data.GetCustomerIDs(keyList);
            foreach (var id in keyList)
            {
                if (Data.TryGetCustomerData(id, out var data) && CheckServeCustomer(data, setStatus: false))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A negative energy means a cost. Non-buyers get 0 and true; false is returned only when
        /// the suggested item has no config.
        /// </summary>
        public bool TryGetSuggestEnergy(CustomerData customerData, long suggestItemID, out long energy)
        {
            energy = 0;

            if (customerData.type == CustomerType.Buyer)
            {
                var suggestItemCfg = GameCommon.Cfg.CItem.I(ItemUtils.GetItemCfgID(suggestItemID));
                if (suggestItemCfg == null)
                    return false;

                energy = -GetMeta<NumericMeta>().GetEnergyUseIntroduce(suggestItemCfg.SuggestEnergy);
            }

            return true;
        }

        /// <summary>
        /// Always succeeds and returns the stored value unchanged, which is negative when refusing
        /// costs energy.
        /// </summary>
        public bool TryGetRefuseEnergy(CustomerData customerData, out long energy)
        {
            energy = customerData.refuseChangeEnergy;

            return true;
        }

        /// <summary>
        /// Unlike suggest and surcharge, this value is not negated, because a discount grants
        /// energy. False means the buyer has no buyData or no item config.
        /// </summary>
        public bool TryGetDiscountEnergy(CustomerData customerData, out long energy)
        {
            energy = 0;

            if (customerData.type == CustomerType.Buyer)
            {
                var buyData = customerData.buyData;
                if (buyData == null)
                    return false;

                var itemCfg = GameCommon.Cfg.CItem.I(ItemUtils.GetItemCfgID(buyData.itemID));
                if (itemCfg == null)
                    return false;

                energy = GetMeta<NumericMeta>().GetEnergyObtainDiscount(itemCfg.DiscountEnergy);
            }

            return true;
        }

        /// <summary>
        /// Returns the surcharge cost as a negative number. A non-buyer gets 0 and true, while a
        /// missing buyData or item config gives false.
        /// </summary>
        public bool TryGetSurchargeEnergy(CustomerData customerData, out long energy)
        {
            energy = 0;

            if (customerData.type == CustomerType.Buyer)
            {
                var buyData = customerData.buyData;
                if (buyData == null)
                    return false;

                var itemCfg = GameCommon.Cfg.CItem.I(ItemUtils.GetItemCfgID(buyData.itemID));
                if (itemCfg == null)
                    return false;

                energy = -GetMeta<NumericMeta>().GetEnergyUseIncreasePrice(itemCfg.SurchargeEnergy);
            }

            return true;
        }

        /// <summary>
        /// A lazy iterator: nothing runs until it is enumerated. The pooled dictionary is released
        /// when enumeration ends or the enumerator is disposed. It yields unlocked product items
        /// other than the ordered one whose blueprint type is in the customer class's ItemType
        /// list.
        /// </summary>
        public IEnumerable<long> EnumerateSuggestItemIDs(long customerID)
        {
            if (!Data.TryGetCustomerData(customerID, out var customerData))
                yield break;

            var classCfg = GameCommon.Cfg.CCustomerClass.I(customerData.cfgID);
            if (classCfg == null)
                yield break;

            if (customerData.type != CustomerType.Buyer)
                yield break;

            var buyData = customerData.buyData;
            if (buyData == null)
                yield break;

            var storageMeta = GetMeta<StorageMeta>();
            using var _a = GameCommon.Pool.DictionaryPool<long, int>.Get(out var items);
            storageMeta.GetUnlockedItemFromProduct(items, out var _); //不用判断背包上限
            foreach ((var itemID, var _) in items)
            {
                if (itemID == buyData.itemID)
                    continue;

                var itemCfg = GameCommon.Cfg.CItem.I(ItemUtils.GetItemCfgID(itemID));
                if (itemCfg == null)
                    continue;

                var blueprintCfg = GameCommon.Cfg.CBlueprints.I(itemCfg.Blueprint);
                if (blueprintCfg == null || !classCfg.ItemType.Contains(blueprintCfg.Type))
                    continue;

                yield return itemID;
            }
        }

        /// <summary>
        /// The mTimer guard stops a second timer from starting. The configured interval is passed
        /// as both timing arguments.
        /// </summary>
        private void StartCreateVisitorTimer()
        {
            if (mTimer != 0)
                return;

            if (!Data.enableAutoCreateCustomer)
                return;

            int interval = GameCommon.Cfg.CConstCfg.Instance.CustomerToRefreshInterval;
            mTimer = Timer.AddRepeatForeverTimer(interval, interval, CreateVisitor);
        }

        /// <summary>
        /// Resets the handle to 0 so that a later StartCreateVisitorTimer can create a new timer.
        /// </summary>
        private void StopCreateVisitorTimer()
        {
            if (mTimer != 0)
            {
                Timer.DelTimer(mTimer);
                mTimer = 0;
            }
        }

        /// <summary>
        /// Runs on every timer tick as a chain of up to three seeded draws: whether a visitor
        /// appears, whether it enters the shop or strolls, and whether it only browses. createCount
        /// rises on every tick, even when nothing is created, because it picks the probability
        /// entry and is sent to the server.
        /// </summary>
        private void CreateVisitor(float dt)
        {
            ++Data.createCount;

            float probability = GetCreateCustomerProbability();
            if (probability <= 0)
                return;

            int seed = GetMeta<BasicMeta>().RandomSeed;

            int index = GameCommon.Random.RandomPoolUtils.GetRandomIndex();
            double random = GameCommon.Random.RandomPoolUtils.GetRandomFloatByIndex(seed, index);
            // A failed first draw creates nothing at all, not even a stroller.
            if (random > probability)
                return;

            float visitShopProbability = GetCustomerVisitShopProbability();
            if (visitShopProbability <= 0)
            {
                CreateStroller();
                return;
            }

            int visitIndex = GameCommon.Random.RandomPoolUtils.GetRandomIndex();
            double visitRandom = GameCommon.Random.RandomPoolUtils.GetRandomFloatByIndex(seed, visitIndex);
            if (visitRandom > visitShopProbability)
            {
                CreateStroller();
                return;
            }

            float browserProbability = GetBrowserProbability();
            int browserIndex = GameCommon.Random.RandomPoolUtils.GetRandomIndex();
            double browserRandom = GameCommon.Random.RandomPoolUtils.GetRandomFloatByIndex(seed, browserIndex);
            // A browser needs both a positive probability and a draw at or below it; a probability
            // of 0 always yields a non-browser.
            bool isBrowser = browserProbability > 0 && browserRandom <= browserProbability;

            using var _c = GameCommon.Pool.DictionaryPool<long, int>.Get(out var items);
            GetMeta<StorageMeta>().GetUnlockedItemFromProduct(items, out var size);
            int buyerLimitCount = GetBuyerLimitCount(size);
            int count = Data.GetTypedCustomerCount(CustomerType.Buyer, CustomerCreateSource.NormalProduceLine);
            // The buyer cap applies only to a non-browser while no special-event capacity remains.
            // It counts only buyers created from NormalProduceLine.
            if (!isBrowser && mSpecialEventEffectiveCapacity <= 0 && count >= buyerLimitCount)
            {
                CreateStroller();
                return;
            }

            // The customer itself is created by the server and comes back in OnRandomCustomerAck.
            // The three indexes let the server repeat the same draws.
            var req = new RandomCustomerReq();
            req.createCount = Data.createCount;
            req.createRandomIndex = index;
            req.asCustomerRandomIndex = visitIndex;
            req.asBrowserRandomIndex = browserIndex;
            SendGameMsg(req);
        }

        /// <summary>
        /// The probability table is walked cyclically by createCount. For example, with [0.2, 0.5,
        /// 0.8] and createCount 4, the index is 1, giving 0.5. While transactedNumToday is at or
        /// below the expansion's ActiveTransaction, the value is multiplied by
        /// CustomerProbabilityGain; otherwise the multiplier is 1.
        /// </summary>
        private float GetCreateCustomerProbability()
        {
            var customerTolIntroduce = GameCommon.Cfg.CConstCfg.Instance.CustomerToRefreshProbability;
            if (customerTolIntroduce == null || customerTolIntroduce.Count <= 0)
            {
                // An empty or missing table returns 0, which makes CreateVisitor stop before any
                // draw.
                D.I?.Error("ConstCfg CustomerToRefreshProbability is empty");
                return 0;
            }

            int seedIndex = Data.createCount % customerTolIntroduce.Count;
            float probability = customerTolIntroduce[seedIndex];

            var expCfg = GameCommon.Cfg.CExpansions.I(GetMeta<FurnitureMeta>().GetCurrentOpenExpansionCfgID());
            float gain = (expCfg != null && Data.transactedNumToday <= expCfg.ActiveTransaction)
                ? GameCommon.Cfg.CConstCfg.Instance.CustomerProbabilityGain : 1;

            return probability * gain;
        }

        /// <summary>
        /// The gain value here replaces the base probability instead of multiplying it. It is used
        /// while today's transactions are at or below ActiveTransaction; the base value is used
        /// with no expansion config or after that count is passed.
        /// </summary>
        private float GetCustomerVisitShopProbability()
        {
            var expCfg = GameCommon.Cfg.CExpansions.I(GetMeta<FurnitureMeta>().GetCurrentOpenExpansionCfgID());
            if (expCfg == null || Data.transactedNumToday > expCfg.ActiveTransaction)
                return GameCommon.Cfg.CConstCfg.Instance.CustomerVisitShopProbability;

            return GameCommon.Cfg.CConstCfg.Instance.CustomerVisitShopGain;
        }

        /// <summary>
        /// Returns 0 while the not-shopping function is locked, or when the number of current
        /// browsers is at or above CustomerNotShoppingNum.
        /// </summary>
        private float GetBrowserProbability()
        {
            // 是否功能解锁
            if (!GetMeta<FunctionUnlockMeta>().IsUnlock(GameCommon.Const.FunctionType.ShopCustomerNotShopping, tips:false))
                return 0;

            int count = 0;
            foreach ((var id, var customerData) in Data.customerDatas)
            {
                if (customerData.type != CustomerType.Browser)
                    continue;

                ++count;
            }

            if (count < GameCommon.Cfg.CConstCfg.Instance.CustomerNotShoppingNum)
                return GameCommon.Cfg.CConstCfg.Instance.CustomerNotShoppingProbability;

            return 0;
        }

        /// <summary>
        /// Raises a purely local stroller event. It uses RandomUtils instead of the seeded pool, so
        /// nothing is sent to the server.
        /// </summary>
        private void CreateStroller()
        {
            // Strollers are created only after game state 102 has been entered; otherwise the roll
            // is dropped.
            if(!GameApp.I.GetModule<GameStateModule>().IsEnteredState(102))
                return;

            var ids = GameCommon.Cfg.CCustomerClass.Instance.AllIDs;
            if (ids == null || ids.Count <= 0)
                return;

            int index = GameCommon.Random.RandomUtils.Range(0, ids.Count);
            int strollerID = ids[index];
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnCreateHomeStroller, strollerID);
        }

        /// <summary>
        /// The base is 2 at level 10 or below and 1 above level 10. The cap scales with sellable
        /// items against ItemForVMax. Example: with VisitorMax 4, ItemForVMax 10 and base 2, 3
        /// items give ceil(1.2) = 2, 6 items give ceil(2.4) = 3, and 10 or more give 4.
        /// </summary>
        private int GetBuyerLimitCount(int sellableItemNum)
        {
            int baseCount = GetMeta<BasicMeta>().Level > 10 ? 1 : 2;
            if (sellableItemNum == 0)
                return baseCount;

            var expCfg = GameCommon.Cfg.CExpansions.I(GetMeta<FurnitureMeta>().GetCurrentOpenExpansionCfgID());
            if (expCfg == null)
                return baseCount;

            if (sellableItemNum >= expCfg.ItemForVMax)
                return expCfg.VisitorMax;

            return System.Math.Clamp(
                Mathf.CeilToInt((float)sellableItemNum / expCfg.ItemForVMax * expCfg.VisitorMax), baseCount, expCfg.VisitorMax);
        }

        #region 协议
        /// <summary>
        /// Only a successful buyer sale adds saleGold and counts toward transactedNumToday, which
        /// in turn drives the probability gains. The event fires for every ack, failures included.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnServeCustomerAck(ServeCustomerAck ack)
        {
            if (ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                // 销售总额
                if (ack.customerType == CustomerType.Buyer)
                {
                    Data.goldFromSales += ack.saleGold;
                    ++Data.transactedNumToday;
                }
            }

            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnShopServeCustomer, ack.customerID, (ErrorCode)ack.errCode);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnRefuseCustomerAck(RefuseCustomerAck ack)
        {
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnShopRefuseCustomer, ack.customerID, (ErrorCode)ack.errCode);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnChatWithCustomerAck(ChatWithCustomerAck ack)
        {
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnShopCustomerChatted, ack.customerID, (ErrorCode)ack.errCode);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnSuggestCustomerAck(SuggestCustomerAck ack)
        {
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnShopCustomerSuggested, ack.customerID, (ErrorCode)ack.errCode);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnTradeCostOpAck(TradeCostOpAck ack)
        {
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnShopTradeCostOperated, ack.customerID, (ErrorCode)ack.errCode);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnAddCustomerNtf(AddCustomerNtf ntf)
        {
            // Each added customer gets its own OnShopAddCustomer event, fired after it is stored.
            foreach (var customerData in ntf.customerDatas)
            {
                Data.AddCustomerData(customerData.ID, customerData);

                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnShopAddCustomer, customerData.ID);
            }
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnDeleteCustomerNtf(DeleteCustomerNtf ntf)
        {
            // Each record gets the server's final status, and its dialogue is cleared before
            // removal, so the removal event carries the final state.
            foreach ((long customerID, CustomerStatus status) in ntf.customers)
            {
                // 设为正确的最终状态
                if (Data.TryGetCustomerData(customerID, out var oldData))
                {
                    oldData.status = status;
                    if (oldData.dialogueData != null)
                        oldData.dialogueData.dialogueCfgID = 0;

                    // 如果移除的顾客是特殊事件时触发的顾客，则特殊事件的剩余容量加1
                    if (oldData.createSource == alteria.CustomerCreateSource.SpecialEvent)
                        ++mSpecialEventEffectiveCapacity;
                }

                // The event carries oldData, and it fires only when a record was actually removed.
                if (Data.RemoveCustomerData(customerID))
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnShopRemoveCustomer, oldData);
            }
        }

        /// <summary>
        /// Only fields whose bit is set in flag are copied. A notification for an unknown customer
        /// is ignored.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateCustomerDataNtf(UpdateCustomerDataNtf ntf)
        {
            if (!Data.TryGetCustomerData(ntf.customerID, out var customerData))
                return;

            if ((ntf.flag & CustomerDataUpdateFlag.Status) != 0)
                customerData.status = ntf.status;

            if ((ntf.flag & CustomerDataUpdateFlag.ChatState) != 0)
                customerData.chatState = ntf.chatState;

            if ((ntf.flag & CustomerDataUpdateFlag.BuyData) != 0)
                customerData.buyData = ntf.buyData;

            if ((ntf.flag & CustomerDataUpdateFlag.VisitFurnitureData) != 0)
                customerData.visitFurnitureData = ntf.visitFurnitureData;

            if ((ntf.flag & CustomerDataUpdateFlag.DialogueData) != 0)
                customerData.dialogueData = ntf.dialogueData;

            if ((ntf.flag & CustomerDataUpdateFlag.RefuseChangeEnergy) != 0)
                customerData.refuseChangeEnergy = ntf.refuseChangeEnergy;
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnCustomerVisitFurnitureAck(CustomerVisitFurnitureAck ack)
        {
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnShopCustomerVisitFurniture, ack.customerID, ack.furnitureCfgID, ack.addEnergy, (ErrorCode)ack.errCode);
        }

        /// <summary>
        /// On failure, the removed flag set by RequestDeleteCustomer is cleared so that deletion
        /// can be tried again. Success needs no work here.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnDeleteCustomerAck(DeleteCustomerAck ack)
        {
            ErrorCode errCode = (ErrorCode)ack.errCode;
            if (!errCode)
            {
                if (Data.TryGetCustomerData(ack.customerID, out var customerData))
                    customerData.isRemoved = false;
            }
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnCreateStrollerNtf(CreateStrollerNtf ntf)
        {
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnCreateHomeStroller, ntf.cfgID);
        }

        /// <summary>
        /// Replaces buyData only for known ids. The event still lists every key in the ack,
        /// including ids not found locally.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnCheckCustomerBuyDataAck(CheckCustomerBuyDataAck ack)
        {
            foreach ((long id, var data) in ack.datas)
            {
                if (!Data.TryGetCustomerData(id, out var customerData))
                    continue;

                customerData.buyData = data;
            }

            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.ShopCheckCustomerBuyData, (IReadOnlyCollection<long>)ack.datas.Keys, (ErrorCode)ack.errCode);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnCustomerFinishDialogueAck(CustomerFinishDialogueAck ack)
        {
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.ShopCustomerFinishDialogue, ack.customerID, (ErrorCode)ack.errCode, ack.choiceOption);
        }

        /// <summary>
        /// Nothing happens on failure, not even an event. On success the capacity is overwritten,
        /// and a customer is added only when one was returned.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnRandomCustomerAck(RandomCustomerAck ack)
        {
            if (ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                mSpecialEventEffectiveCapacity = ack.effectiveCapacity;

                var customerData = ack.customerData;
                if (customerData != null)
                {
                    Data.AddCustomerData(customerData.ID, customerData);

                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnShopAddCustomer, customerData.ID);
                }
            }
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateShopSpecialEventDataNtf(UpdateShopSpecialEventDataNtf ntf)
        {
            mSpecialEventEffectiveCapacity = ntf.effectiveCapacity;
        }

        /// <summary>
        /// Stop then Start gives a fresh timer when enabled. When disabled, Start returns early and
        /// no timer remains. An unchanged value returns first, so the running timer is not reset.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateShopEnableAutoCreateCustomerNtf(UpdateShopEnableAutoCreateCustomerNtf ntf)
        {
            if (Data.enableAutoCreateCustomer == ntf.enable)
                return;

            Data.enableAutoCreateCustomer = ntf.enable;

            StopCreateVisitorTimer();
            StartCreateVisitorTimer();
        }

        #endregion
    }
}
