/*
 * Classifies shops by the ShowType of their CShopCfg entry. Each check returns false when the shop
 * ID has no config.
 */
using System.Linq;
using GameCommon.Cfg;
using GameCommon.Const;

namespace Utils
{
    public class ShopUtils
    {
        public static bool IsLimitShop(int shopId)
        {
            var cfg = CShopCfg.I(shopId);
            if (cfg == null) return false;
            // Limited shops are those whose ShowType appears in ShopConst.ShopLimitShowType; the
            // next method checks the separate no-end list.
            return ShopConst.ShopLimitShowType.Contains(cfg.ShowType);
        }

        public static bool IsLimitAndNoEndShop(int shopId)
        {
            var cfg = CShopCfg.I(shopId);
            if (cfg == null) return false;
            return ShopConst.ShopLimitShowNoEndType.Contains(cfg.ShowType);
        }

        public static bool IsArenaShop(int shopId)
        {
            var cfg = CShopCfg.I(shopId);
            return cfg != null && (cfg.ShowType == (int)ShopType.PvpStore);
        }

        public static bool IsNomalShowShop(int shopId)
        {
            var cfg = CShopCfg.I(shopId);
            return cfg != null && (cfg.ShowType == (int)ShopType.NomalStore);
        }
    }
}
