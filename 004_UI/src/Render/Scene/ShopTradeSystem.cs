/*
 * Drives the shop's customer units from the records held by the scene's IShopTradeMgr. Once the
 * scene loads, it waits until the initial furniture is placed and a few more frames have passed.
 * It then subscribes to customer add, stroller and removal events and builds a unit for each
 * existing customer. Each customer unit gets display, movement, prop-mount, visitor and AI
 * components chosen by customer type. Removal only flags the matching unit's data. Strollers are
 * config-only units limited by a time interval. All Customer-type units are deleted when the
 * system is destroyed.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Pool;
using Logic;
using GARBEZO;

namespace Render.Scene
{
    /// <summary>
    /// 路边摊交易系统。
    /// </summary>
    public class ShopTradeSystem : SceneSystem
    {
        #region Public Getter

        /// <summary>
        /// Looked up from the scene on every access; CreateCustomers returns early when it is null.
        /// </summary>
        public IShopTradeMgr ShopTradeMgr => Scene.GetService<IShopTradeMgr>();

        #endregion

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            // Fire-and-forget start; the scene's token ends the waiting if the scene goes away
            // first.
            StartupAsync(Scene.GetCancellationToken()).Forget();
        }

        public override void OnDestroy()
        {
            // Deletes every Customer-type unit, including strollers and the customer StallSystem
            // creates with the same type.
            GetSystem<UnitSystem>().DeleteUnitsByType((int)UnitType.Customer);
            GetSystem<EventSystem>().UnregisterEvent(this);
            base.OnDestroy();
        }

        /// <summary>
        /// 获取新手引导的顾客
        /// </summary>
        public Unit GetGuideCustomer(int guideID)
        {
            // Returns the first customer whose data carries the guide ID, skipping units without
            // ShopVisitorComp such as strollers; null if none match.
            var units = GetSystem<UnitSystem>().GetUnitsByType((int)UnitType.Customer);
            foreach (var u in units)
            {
                var shopVisitorComp = u.GetComponent<ShopVisitorComp>();
                if (shopVisitorComp == null) continue;
                if (shopVisitorComp.CustomerData.guideID == guideID)
                {
                    return u;
                }
            }
            return null;
        }

        private async UniTaskVoid StartupAsync(CancellationToken token)
        {
            // 等待家园系统创建完所有初始家具
            while (true)
            {
                // Checked on every pass, so the loop exits once the scene's token is cancelled.
                if (token.IsCancellationRequested) return; // ShopTradeSystem被销毁

                var furnitureSystem = GetSystem<FurnitureSystem>();
                if (furnitureSystem.IsAllInitialFurniturePlaced) break;

                await UniTask.NextFrame(token);
            }

            // 等待UnitRoot对象创建完毕
            await UniTask.DelayFrame(3, PlayerLoopTiming.LastPostLateUpdate, token);

            // 再注册事件
            GetSystem<EventSystem>().RegisterEvent<long>(GameEvent.TEventType.OnShopAddCustomer, OnAddCustomer, this);
            // Handlers start only after both waits, so events raised earlier are not handled here;
            // customers that already exist are built by CreateCustomers instead.
            GetSystem<EventSystem>().RegisterEvent<int>(GameEvent.TEventType.OnCreateHomeStroller, OnCreateStroller, this);
            GetSystem<EventSystem>().RegisterEvent<CustomerData>(GameEvent.TEventType.OnShopRemoveCustomer, DeleteCustomer, this);

            // 创建假顾客
            mIsFake = Scene.GetData("shopTradeFakeFlag", false);
            
            // Runs after mIsFake is read, so fake mode applies to these first units.
            CreateCustomers();
        }

        private void CreateCustomers()
        {
            var mgr = ShopTradeMgr;
            if (mgr == null) return;

            // Called before any status is read, so the checks below use its result.
            mgr.UpdateCustomerStatus();

            using var _list1 = ListPool<long>.Get(out var deleteIDs);
            using var _list2 = ListPool<long>.Get(out var checkBuyDataCustomerIDs);

            foreach (var id in mgr.GetCustomerIDs())
            {
                if (!mgr.TryGetCustomerData(id, out var data)) continue;
                
                // In fake mode every customer is shown and acts at once. Otherwise Served
                // customers are queued for deletion and the rest are shown. WaitToServe customers
                // skip their own buy-data check and are sent in one batch request instead.
                if (mIsFake || data.status != CustomerStatus.Served)
                {
                    var checkBuyData = data.status == CustomerStatus.WaitToServe;
                    CreateCustomer(id, mIsFake, !checkBuyData);

                    if (checkBuyData)
                    {
                        checkBuyDataCustomerIDs.Add(id); // 检查一下BuyData（检查完CustomerData）
                    }
                }
                else
                {
                    deleteIDs.Add(id); // 发送删除的请求
                }
            }

            // The batch goes out even when empty, and deletion requests follow only after all
            // units are built.
            ShopTradeMgr.RequestCheckCustomersBuyData(checkBuyDataCustomerIDs);
            
            foreach (var id in deleteIDs)
            {
                mgr.RequestDeleteCustomer(id);
            }
        }

        private void OnAddCustomer(long id)
        {
            // Customers added live never act immediately and always check their buy data.
            CreateCustomer(id, false, true);
        }

        private void CreateCustomer(long id, bool actImmediately, bool checkBuyData)
        {
            if (!ShopTradeMgr.TryGetCustomerData(id, out var data)) return;
            var isFromThumbsUp = data.createSource == CustomerCreateSource.VisitThumbsUp;

            var refreshCfg = CSpecialEventRefresh.I(data.specialEventCfgID);
            // Thumbs-up visitors take their model from CLike whatever their type. Sellers use the
            // special-event model only when its Type is 3, otherwise the sell event's model. An
            // unhandled type throws.
            var model = isFromThumbsUp ? CLike.I(data.cfgID)?.DKModel : data.type switch
            {
                CustomerType.Browser => CCustomerClass.I(data.cfgID)?.Model,
                CustomerType.Buyer => CCustomerClass.I(data.cfgID)?.Model,
                CustomerType.Seller => refreshCfg is { Type: 3 } ? refreshCfg.DKModel : CSellEvent.I(data.sellData.sellEventCfgID)?.DKModel,
                CustomerType.Dialogue => CSpecialEventRefresh.I(data.specialEventCfgID)?.DKModel,
                _ => throw new System.ArgumentOutOfRangeException()
            };
            // Missing config or an empty model is logged, and no unit is created.
            if (string.IsNullOrEmpty(model))
            {
                D.I?.ErrorFormat("创建顾客获取Model DisplayKey失败: type={0} customerClassCfgID={1} specialEventRefreshCfgID={2} sellEventCfgID={3}",
                    data.type, data.cfgID, data.specialEventCfgID, data.sellData?.sellEventCfgID ?? 0);
                return;
            }

            using var _ = ListPool<UnitComp>.Get(out var comps);
            comps.Add(new DisplayComp { DisplayKey = model });
            comps.Add(new MovementComp());
            comps.Add(new PropMountComponent());
            comps.Add(new ShopVisitorComp(data) { IsActImmediately = actImmediately, CheckBuyData = checkBuyData });

            var displayKey = data.type switch
            {
                CustomerType.Buyer => "DK_ShopBuyerAI",
                CustomerType.Browser => "DK_ShopBrowserAI",
                CustomerType.Seller => "DK_ShopSellerAI",
                CustomerType.Dialogue => "DK_DialogueChoiceAI",
                _ => throw new System.ArgumentOutOfRangeException()
            };
            // IsFaker follows the scene flag, even for customers added live.
            comps.Add(new AIComp { AIAssetDisplayKey = displayKey, IsFaker = mIsFake });
            
            if (data.guideID != 0) comps.Add(new GuideCustomComp { GuideCustomDataID = id });
            if (isFromThumbsUp) comps.Add(new VisitThumbsUpComp());
            
            GetSystem<UnitSystem>().CreateUnit((int)UnitType.Customer, comps);
        }

        private void OnCreateStroller(int cfgID)
        {
            var cfg = CCustomerClass.I(cfgID);
            if (cfg == null) return;
            // With an interval of 30, a last creation at 100 and a current time of 120, the gap of
            // 20 is too short and the event is dropped. Only a created stroller resets the clock.
            if (GameTime.LocalTime - mLastCreateStrollerTime < CConstCfg.Instance.CustomerToRefreshInterval) return;

            mLastCreateStrollerTime = GameTime.LocalTime;
            using var _ = ListPool<UnitComp>.Get(out var comps);
            comps.Add(new DisplayComp { DisplayKey = cfg.Model });
            comps.Add(new MovementComp());
            comps.Add(new AIComp { AIAssetDisplayKey = "DK_StrollerAI" });
            GetSystem<UnitSystem>().CreateUnit((int)UnitType.Customer, comps);
        }

        private void DeleteCustomer(CustomerData customerData)
        {
            var units = GetSystem<UnitSystem>().GetUnitsByType((int)UnitType.Customer);
            foreach (var u in units)
            {
                var shopVisitorComp = u.GetComponent<ShopVisitorComp>();
                if (shopVisitorComp == null) continue;
                
                // Matched by reference, so only the exact CustomerData instance a unit holds
                // counts. The unit itself is not deleted; only its data is flagged.
                if (ReferenceEquals(shopVisitorComp.CustomerData, customerData))
                {
                    shopVisitorComp.CustomerData.isRemoved = true; // 标记删除
                    return;
                }
            }

            // Reached when no customer unit holds that instance.
            D.I?.ErrorFormat("Failed to delete customer: {0}-{1}", customerData.ID, customerData.type);
        }

        #region Private Values

        private bool mIsFake;
        /// <summary>
        /// Starts at 0, so the first stroller is throttled only while LocalTime is below the
        /// interval.
        /// </summary>
        private long mLastCreateStrollerTime;

        #endregion
    }
}
