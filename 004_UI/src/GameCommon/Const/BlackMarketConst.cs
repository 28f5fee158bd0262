/*
 * Maps black-market part types to slot indices, default icons and text keys, and builds the
 * SpineMixSkinConfig.Scheme that lists one skin part per part type. The int-keyed and
 * BmItemInfo-keyed GenScheme versions recast their keys to BmItemType and pass the resulting
 * dictionary to the BmItemType-keyed overload. That overload walks the BmItemType values and emits
 * a part string for each. GetDefaultIcon uses GetIndex to pick an entry from
 * CConstCfg.Instance.BlackMarketIconDefault.
 */
using alteria;
using GameCommon.Cfg;
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using Utils.Spine;

namespace GameCommon.Const
{
    public static class BlackMarketConst
    {
        public const int BLACK_MARKET_BOX_ID = 14000;                               // 黑市自选箱子ID
        public const int SHOP_BLACK_MARKET_BOX_ID = 1000028;                        // 商店黑市属性箱ID
        public const float BLACK_MARKET_AUTO_IDENTIFY_FIRST_OPEN = 0.5f;            // 黑市自动鉴定器第一次打开
        public const float BLACK_MARKET_AUTO_IDENTIFY_TIME = 0.75f;                 // 黑市自动鉴定器选择时间
        public const float BLACK_MARKET_AUTO_IDENTIFY_OPERATE = 0.75f;              // 黑市自动鉴定器鉴定时间
        public const float BLACK_MARKET_AUTO_IDENTIFY_RECEIVE_TIME = 3;             // 黑市自动鉴定器奖励领取时间

        /// <summary>
        /// Headwear through Ring map to slots 0 to 4. Any other value, including a number not
        /// defined in the enum, falls back to 0 and so shares Headwear's slot instead of failing.
        /// </summary>
        public static int GetIndex(BmItemType itemType)
        {
            switch (itemType)
            {
                case BmItemType.Headwear:
                    return 0;
                case BmItemType.Earring:
                    return 1;
                case BmItemType.Necklace:
                    return 2;
                case BmItemType.Face:
                    return 3;
                case BmItemType.Ring:
                    return 4;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The cast does not check that the number is a defined BmItemType; an undefined number
        /// reaches the default branch and gives 0.
        /// </summary>
        public static int GetIndex(int itemType)
        {
            return GetIndex((BmItemType)itemType);
        }

        /// <summary>
        /// 生成部件穿戴情况
        /// </summary>
        /// <param name="itemDict">key: 部件类型  value: 部件道具ID（0表示没有）</param>
        /// <returns>部件穿戴情况</returns>
        public static SpineMixSkinConfig.Scheme GenScheme(Dictionary<int, int> itemDict)
        {
            // A null input gives an empty dictionary, which the overload turns into a scheme where
            // every part is in its empty form.
            var newDict = new Dictionary<BmItemType, int>();
            if (itemDict != null)
            {
                foreach (var kv in itemDict)
                {
                    // Keys are cast without validation. A key that matches no BmItemType is kept
                    // but never read, because the overload only looks up the values that
                    // Enum.GetValues returns.
                    var bmType = (BmItemType)kv.Key;
                    newDict[bmType] = kv.Value;
                }
            }
            return GenScheme(newDict);
        }

        /// <summary>
        /// 生成部件穿戴情况
        /// </summary>
        /// <param name="itemDict">key: 部件类型  value: 部件道具ID（0表示没有）</param>
        /// <returns>部件穿戴情况</returns>
        public static SpineMixSkinConfig.Scheme GenScheme(Dictionary<BmItemType, int> itemDict)
        {
            var parts = new List<string>();
            // Enum.GetValues returns values in numeric order, so the parts follow the enum's
            // numeric order and not the order of the dictionary.
            foreach (BmItemType bmType in Enum.GetValues(typeof(BmItemType)))
            {
                if (itemDict != null && itemDict.TryGetValue(bmType, out var itemId))
                {
                    // When the lookup gives null, control falls through to the empty-part string
                    // below instead of continuing.
                    var cfg = CBlackMarketItem.I(itemId);
                    if (cfg != null)
                    {
                        // The part string is the config's Type followed directly by its Series,
                        // e.g. 3 and 12 give "312".
                        parts.Add(string.Format("{0}{1}", cfg.Type, cfg.Series));
                        continue;
                    }
                }

                // Absent keys and unconfigured IDs get the type's number followed by 0, e.g. a
                // type numbered 2 gives "20".
                parts.Add(string.Format("{0}{1}", (int)bmType, 0));
            }

            // baseSkinName is fixed at "default"; only parts varies between schemes.
            return new SpineMixSkinConfig.Scheme()
            {
                baseSkinName = "default",
                parts = parts.ToArray()
            };
        }

        public static SpineMixSkinConfig.Scheme GenSchemeByBmItemInfos(IReadOnlyDictionary<int, BmItemInfo> bmItemInfos)
        {
            var itemDict = new Dictionary<BmItemType, int>();
            if (bmItemInfos != null)
            {
                foreach (var kv in bmItemInfos)
                {
                    var bmType = (BmItemType)kv.Key;
                    // Only the id of each BmItemInfo is carried into the scheme.
                    itemDict[bmType] = kv.Value.id;
                }
            }
            return GenScheme(itemDict);
        }


        /// <summary>
        /// 获取部件类型对应的icon  部件类型id 从1开始 ; GameConst 表中数组从0开始
        /// </summary>
        /// <param name="itemType">部件类型</param>
        /// <returns></returns>
        public static string GetDefaultIcon(BmItemType itemType)
        {
            string path = string.Empty;
            var index = GetIndex(itemType);
            // The Count check stops an index beyond the configured list from throwing. With three
            // configured icons, Ring (index 4) gets string.Empty.
            if (CConstCfg.Instance.BlackMarketIconDefault.Count > index)
            {
                path = CConstCfg.Instance.BlackMarketIconDefault[index];
            }
            return path;
        }
        
        public static string GetDefaultIcon(int itemType)
        {
            return GetDefaultIcon((BmItemType)itemType);
        }

        /// <summary>
        /// Suit types 1 to 4 map to fixed text keys; anything else returns string.Empty.
        /// </summary>
        public static string GetRankConditionFormat(int suitType)
        {
            switch (suitType)
            {
                case 1:
                    return "Text_BlackMarket_RankCondition_Golden";
                case 2:
                    return "Text_BlackMarket_RankCondition_Black";
                case 3:
                    return "Text_BlackMarket_RankCondition_Green";
                case 4:
                    return "Text_BlackMarket_RankCondition_White";
            }
            return string.Empty;
        }

        /// <summary>
        /// Puts the localized icon markup built from cfg.DKIcon in front of the localized series
        /// name. An unconfigured suit type returns string.Empty.
        /// </summary>
        public static string GetSuitNameWithIcon(int suitType)
        {
            var cfg = CBlackMarketSeriesWelfare.I(suitType);
            if (cfg != null)
            {
                var desc = LocalizationMgr.Get(cfg.Name);
                return LocalizationMgr.Format("Text_BlackMarket_RankCondition_Icon", cfg.DKIcon) + desc;
            }
            return string.Empty;
        }

        /// <summary>
        /// Star and Suit1 to Suit4 map to keys ending in 1 to 5; any other DecisionType gives
        /// string.Empty.
        /// </summary>
        public static string GetDecisionTypeDesc(DecisionType decisionType)
        {
            switch (decisionType)
            {
                case DecisionType.Star:
                    return "Text_BlackMarketAutoIdentifyDecision_1";
                case DecisionType.Suit1:
                    return "Text_BlackMarketAutoIdentifyDecision_2";
                case DecisionType.Suit2:
                    return "Text_BlackMarketAutoIdentifyDecision_3";
                case DecisionType.Suit3:
                    return "Text_BlackMarketAutoIdentifyDecision_4";
                case DecisionType.Suit4:
                    return "Text_BlackMarketAutoIdentifyDecision_5";
            }
            return string.Empty;
        }
    }
}
