/*
 * Holds a single scene-data string key for shop trades.
 */
namespace GameCommon.Const
{
    static public class SceneDataConst
    {  
        public const string SHOP_TRADE_FAKE_FLAG = "shopTradeFakeFlag";//用作商店出售物品数量模拟
    }
}
