// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.SDKPayV3, the payment SDK. There is no store here:
// initialization checks its arguments, the product list is empty (no products are configured), and every purchase
// answers unpaid (NOT_PAID) after checking the purchase's arguments.
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace TGS
{
    public static class SDKPayV3
    {
        static string sClientId;

        /// <summary>callback(code, message, data).</summary>
        public static void Init(string clientId, string provider, string characterId, Action<SDKPayV3ErrorCode, string, object> callback, PayConfig config)
        {
            var ok = !string.IsNullOrEmpty(clientId) && !string.IsNullOrEmpty(provider);
            sClientId = ok ? clientId : null;
            AnswerAsync(() => callback?.Invoke(ok ? SDKPayV3ErrorCode.SUCCESS : SDKPayV3ErrorCode.ARGUMENTS_ERROR,
                ok ? "ok" : "client id and provider are needed", null)).Forget();
        }

        /// <summary>callback(code, subCode, message, products): no products are configured here.</summary>
        public static void GetAllProductListV2(string provider, Action<SDKPayV3ErrorCode, int, string, List<object>> callback, string productGroup)
        {
            var ok = sClientId != null;
            AnswerAsync(() => callback?.Invoke(ok ? SDKPayV3ErrorCode.SUCCESS : SDKPayV3ErrorCode.ARGUMENTS_ERROR, 0,
                ok ? "ok" : "not initialized", ok ? new List<object>() : null)).Forget();
        }

        /// <summary>callback(code, subCode, message, data): never paid.</summary>
        public static void BuyItemV2(BuyItemInfo info, Action<SDKPayV3ErrorCode, int, string, object> callback, string productGroup)
        {
            var ok = sClientId != null && info != null && !string.IsNullOrEmpty(info.ProductID) && !string.IsNullOrEmpty(info.PayToken);
            AnswerAsync(() => callback?.Invoke(ok ? SDKPayV3ErrorCode.NOT_PAID : SDKPayV3ErrorCode.ARGUMENTS_ERROR, 0,
                ok ? "no store here: " + info.ProductID + " is not paid" : "not initialized, or no product or pay token", null)).Forget();
        }

        static async UniTaskVoid AnswerAsync(Action answer)
        {
            await UniTask.Yield();
            answer();
        }
    }
}
