/*
 * Tracks the player's inner currency and total payment, and routes each purchase either to the
 * internal gift request or to the payment SDK. It reports delivered purchases to the SDK manager
 * and to Firebase Analytics. Inner currency and total pay are written only by server notifications
 * or by SetInnerCurrency, and each write fires a global event. Delivery records that came with the
 * saved data are replayed through TracePurchase once after init and then cleared. Later deliveries
 * are traced as their notifications arrive.
 */
namespace Logic
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using alteria;
    using DataModel;
    using Firebase.Analytics;
    using GameCommon;
    using GameCommon.Cfg;
    using GameEvent;
    using GARBEZO;
    using UI;
    using Utils;

    [Name("pay")]
    public sealed class PayMeta : PlayerMetaBase<PayData>
    {
        public long TotalPayMoney { get { return Data.newTotalPayMoney; } }

        /// <summary>
        /// Divides by 100 and rounds to two decimal places, so 12345 becomes 123.45.
        /// </summary>
        public double RealTotalPayMoney { get { return Math.Round(TotalPayMoney / (double)100, 2); } }

        public long InnerCurrency { get { return Data.innerCurrency; } }

        /// <summary>
        /// Uses the same scaling as RealTotalPayMoney, formatted with the current culture by string
        /// interpolation.
        /// </summary>
        public string ShowInnerCurrency { get { return $"{Math.Round(Data.innerCurrency / 100.0, 2)}"; } }

        public override void OnPostInit()
        {
            base.OnPostInit();
            try
            {
	            if (Data.deliveryProductRecords?.Count > 0)
	            {
		            foreach (var data in Data.deliveryProductRecords)
		            {
			            TracePurchase(data);
		            }
		            // Clearing stops the same records from being traced again. If anything throws
		            // before this line, the list is kept.
		            Data.deliveryProductRecords.Clear();
	            }
                
            }
            catch (Exception ex)
            {
                D.I?.ErrorFormat("PayMeta.OnPostInit: {0}", ex.ToString());
            }
        }

        public bool CheckInnerCurrencyEnough(long innerCurrency)
        {
            return Data.innerCurrency >= innerCurrency;
        }

        public void SetInnerCurrency(long innerCurrency)
        {
            Data.innerCurrency = innerCurrency;
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnInnerCurrencyChange);
        }
        
        public void SdkBuyProduct(string priceId, alteria.BuyType buyType,
            long id, int cfgId, BuyGiftExtraInfo extraInfo, Action<GameCommon.ErrorCode, string> onItemBought = null)
        {
            var price = CPackPrice.I(priceId);
            // When the inner currency covers the price's Dollar value, the purchase goes to
            // SdkBuyProductImp instead of the payment SDK.
            if (CheckInnerCurrencyEnough(price.Dollar))
            {
                D.I?.Info($"SdkBuyProduct {priceId}, {buyType}, {cfgId}, {id}, extraInfo = {extraInfo}, innerCurrency = {Data.innerCurrency}");
                SdkBuyProductImp(priceId, buyType, id, cfgId, extraInfo, onItemBought);
                return;
            }

            string productId = M.GetProductId(priceId);
            D.I?.Info($"SdkBuyProduct {priceId}, {buyType}, {cfgId}, {productId}, {id}, extraInfo = {extraInfo}");
            // Otherwise the price id is mapped to a store product id and bought through the SDK.
            // The SDK callback logs the result and then forwards the error code and message.
            Singleton<GARBEZO.TgsHelper>.Instance.BuyProduct(productId, new GARBEZO.BuyProductExtension((int)buyType, cfgId, priceId, id, extraInfo),
                (GameCommon.ErrorCode errCode, string message) =>
                {
                    D.I?.Info($"BuyProduct {productId} errCode = {errCode}");
                    onItemBought?.Invoke(errCode, message);
                });
        }

        void SdkBuyProductImp(string priceId, alteria.BuyType buyType, long id, int cfgId, BuyGiftExtraInfo extraInfo, Action<GameCommon.ErrorCode, string> onItemBought = null)
        {
            // A gift request is sent only for the default buy type. In every case the callback is
            // then told of success at once, before any server reply.
            if (buyType == default(alteria.BuyType))
            {
                SendGameMsg(new BuyGiftReq{ giftType = buyType, giftID = id, giftCfgID = cfgId, extarInfo = extraInfo});
            }

            onItemBought?.Invoke(ErrCodeCommon.ErrCodeSuccess, "");
        }
        
        [MsgHandler(MsgScopeType.Self)]
        private void OnNotifyDeliveryReq(DeliveryProductNtf ntf)
        {
            TracePurchase(ntf);
        }
        
        [MsgHandler(MsgScopeType.Self)]
        private void OnInnerCurrencyChangeNtf(InnerCurrencyChangeNtf ntf)
        {
            SetInnerCurrency(ntf.innerCurrency);
        }
        
        [MsgHandler(MsgScopeType.Self)]
        private void OnTotalPayMoneyChangeNtf(TotalPayMoneyChangeNtf ntf)
        {
            Data.newTotalPayMoney = ntf.newTotalPayMoney;
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnTotalPayMoneyChange);
        }

        private void TracePurchase(DeliveryProductNtf ntf)
        {
	        try
	        {
		        // The SDK manager is told first, with the order id as custom data, so it still
		        // receives the purchase even when the amount fails to parse below.
		        var cusData = new Dictionary<string, object>() { { "orderID", ntf.orderID } };
		        Singleton<GARBEZO.SdkManager>.Instance.TracePurchase(ntf.currency, ntf.amount, cusData);

		        var eventName = FirebaseAnalytics.EventPurchase;
		        var parameters = new List<Parameter>();
		        // The amount is parsed with the invariant culture and with thousands separators
		        // allowed, so "1,299.5" gives 1299.5. An amount that cannot be parsed skips only
		        // the Firebase event.
		        if (!float.TryParse(ntf.amount, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var value)) return;

		        value = (float) Math.Round(value, 2);
		        parameters.Add(new Parameter(FirebaseAnalytics.ParameterValue, value));
		        parameters.Add(new Parameter(FirebaseAnalytics.ParameterTransactionID, ntf.orderID));
		        var currency = ntf.currency.ToUpper();
		        parameters.Add(new Parameter(FirebaseAnalytics.ParameterCurrency, currency));
		        parameters.Add(new Parameter(FirebaseAnalytics.ParameterAffiliation, ntf.payChannel));
		        
		        FirebaseAnalytics.LogEvent(eventName, parameters.ToArray());
	        }
	        catch (Exception ex)
	        {
		        D.I?.ErrorFormat("TracePurchase: {0}", ex.ToString());
	        }
        }
    }
}
