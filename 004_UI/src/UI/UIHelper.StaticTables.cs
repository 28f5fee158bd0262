/*
 * Holds the static lookup tables and starting-empty caches that the UIHelper partial class shares,
 * plus one gift filter. The tables map quality, type or stage values to localization keys, display
 * keys, thresholds and millisecond spans, and are built once at type initialization. The
 * world-trend tables are read by the unlock-list methods in the wonder part of the class.
 * UsableGifts is a lazy iterator: it checks the player's gift state for each pack config id and
 * applies extra hero-ownership and server rules to daily packs tied to a hero piece item.
 */
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Text.RegularExpressions;
using Cinemachine;
using Cysharp.Text;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using HedgehogTeam.EasyTouch;
using MoreMountains.Feedbacks;
using Newtonsoft.Json.Utilities;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using Random = UnityEngine.Random;
namespace UI
{
    public static partial class UIHelper
    {
        /// <summary>
        /// Public and mutable, so any caller can add or remove keys; it starts with the single key
        /// arenaInfo, and adding a key already present leaves the set unchanged.
        /// </summary>
        public static HashSet<string> sSpecialCacheKeys = new HashSet<string>(){
            "arenaInfo", //演武
        };

        #region 

        /// <summary>
        /// Starts empty and is not readonly, so both its entries and the dictionary reference can
        /// change at run time.
        /// </summary>
        private static Dictionary<int, Color> sHeroQualityColors = new Dictionary<int, Color>();

        /// <summary>
        /// Both skill-text dictionaries start empty and map an int key to a text string.
        /// </summary>
        private static Dictionary<int, string> sHeroSkillDesc = new Dictionary<int, string>();
        private static Dictionary<int, string> sHeroSkillUpDesc = new Dictionary<int, string>();


        /// <summary>
        /// Plain holder of named colors; every field is a Unity Color struct that keeps its default
        /// value until something assigns it.
        /// </summary>
        public class GameColor
        {
            public Color white;

            public Color black;

            public Color red;

            public Color green;

            public Color blue;

            public Color yellow;

            public Color purple;

            public Color golden;

            public Color mailGreen;

            public Color mailRed;

            public Color darkWhite;

            public Color darkBlack;

            public Color darkGreen;

            public Color darkBlue;

            public Color darkPurple;

            public Color darkGolden;

            public Color darkRed;

            public Color tipGreen;

            public Color tipBlue;

            public Color tipPurple;

            public Color tipOrange;

            public Color tipGray;
        }
        #endregion
        
        /// <summary>
        /// Each member is a key into sTipsTexts, which has an entry for both values.
        /// </summary>
        public enum TipsItemType
        {
            HighQuality,
            Locked,
        }

        /// <summary>
        /// A pair of localization keys, one for the dialog title and one for the body text.
        /// </summary>
        public class TipsText
        {
            public string Title;
            public string Tips;
        }

        /// <summary>
        /// One unit tier for large numbers: the lowest value it covers, the localization key of its
        /// unit word and the number to divide by.
        /// </summary>
        private class MonetaryConfig
        {
            public long min;
            public string wordKey;
            public long divisor;
        }

        private static readonly Dictionary<TipsItemType, TipsText> sTipsTexts = new ()
        {
            {
                TipsItemType.HighQuality,
                new TipsText
                {
                    Title = "Text_Title_Cost_High_Item",
                    Tips = "Text_Tips_Cost_High_Item",
                }
            },
            {
                TipsItemType.Locked,
                new TipsText
                {
                    Title = "Text_Title_Cost_Unlock_Item",
                    Tips = "Text_Tips_Cost_Unlock_Item",
                }
            },
        };
        /// <summary>
        /// Materials start empty; the sibling table maps each of the five listed qualities to an
        /// outline material display key, and the key strings are matched exactly as written.
        /// </summary>
        static Dictionary<alteria.ItemQualityType, Material> sQualityMaterials = new Dictionary<alteria.ItemQualityType, Material>();
        static Dictionary<alteria.ItemQualityType, string> sQualityMaterialsDk = new Dictionary<alteria.ItemQualityType, string>()
        {
            { alteria.ItemQualityType.White, "DK_Outline2DWhite" },
            { alteria.ItemQualityType.Green, "DK_Outline2DGreen" },
            { alteria.ItemQualityType.Blue, "DK_Outline2DBlue" },
            { alteria.ItemQualityType.Purple, "DK_Outline2DPupple" },
            { alteria.ItemQualityType.Orange, "DK_Outline2DOrgane" },
        };

        /// <summary>
        /// White has no entry here, so TryGetValue for White finds nothing and the indexer would
        /// throw KeyNotFoundException.
        /// </summary>
        static Dictionary<alteria.ItemQualityType, string> sQualityEffectDk = new Dictionary<alteria.ItemQualityType, string>()
        {
            { alteria.ItemQualityType.Green, "DK_Fx_UIGoods_quality_green" },
            { alteria.ItemQualityType.Blue, "DK_Fx_UIGoods_quality_blue" },
            { alteria.ItemQualityType.Purple, "DK_Fx_UIGoods_quality_purple" },
            { alteria.ItemQualityType.Orange, "DK_Fx_UIGoods_quality_orange" },
        };

        /// <summary>
        /// Percent tags kept as strings, in descending order.
        /// </summary>
        static List<string> PowerUpPercentTags = new List<string>(){ "95", "80", "50", "20",};

        static HashSet<long> IgnoreShowPlusAttrs = new HashSet<long>(){ 2056L, 2053L };


        /// <summary>
        /// These three dictionaries start empty and are keyed by an int config id.
        /// </summary>
        static Dictionary<int, string> sGiftOriginPrices = new Dictionary<int, string>();

        static Dictionary<int, long> sGrowthFoundGemCount = new Dictionary<int, long>();

        static Dictionary<int, string> sGroupPrices = new Dictionary<int, string>();

        /// <summary>
        /// Readonly fixes only the reference; the four entries cover skin quality values 0 to 3.
        /// </summary>
        static readonly Dictionary<int, string> sSkinQualityEffectDk = new Dictionary<int, string>()
        {
            { 0, "DK_Bg_Skin_Quality_Normal" },
            { 1, "DK_Bg_Skin_Quality_rare" },
            { 2, "DK_Bg_Skin_Quality_epic" },
            { 3, "DK_Bg_Skin_Quality_legendary" },
        };

        /// <summary>
        /// Rows are ordered by ascending min. In every row but the second, divisor equals min; the
        /// second starts at 10,000 but divides by 1,000, so 25,000 divided by its divisor gives 25
        /// with unit word 1, while 9,999 sits in the first row with divisor 1 and no unit word.
        /// </summary>
        static readonly MonetaryConfig[] MonetaryConfigList = new[]
        {
            new MonetaryConfig { min = 0L,          wordKey = string.Empty,           divisor = 1L },
            new MonetaryConfig { min = 10000L,      wordKey = "Text_numerical_unit_1",   divisor = 1000L },
            new MonetaryConfig { min = 1000000L,    wordKey = "Text_numerical_unit_2",      divisor = 1000000L },
            new MonetaryConfig { min = 1000000000L, wordKey = "Text_numerical_unit_3",   divisor = 1000000000L },
            new MonetaryConfig { min = 1000000000000L, wordKey = "Text_numerical_unit_4",      divisor = 1000000000000L },
        };

        private static int CHS_START = 0x4E00;
        private static int CHS_END = 0x9FBB;

        /// <summary>
        /// Relative display widths per character: five narrow characters weigh 0.425 and the 26
        /// uppercase Latin letters 1.3; any other character has no entry.
        /// </summary>
        private static readonly Dictionary<char, float> PresetedDisplayLen = new Dictionary<char, float>()
        {
            {'t',     0.425f }, { 'i', 0.425f }, { 'l', 0.425f }, { 'j', 0.425f }, { '1', 0.425f }, {
                'A',
                1.3f
            },
            { 'B', 1.3f }, { 'C', 1.3f }, { 'D', 1.3f }, { 'E', 1.3f }, { 'F', 1.3f }, { 'G', 1.3f }, {
                'H',
                1.3f
            },
            { 'I', 1.3f }, { 'J', 1.3f }, { 'K', 1.3f }, { 'L', 1.3f }, { 'M', 1.3f }, { 'N', 1.3f }, {
                'O',
                1.3f
            },
            { 'P', 1.3f }, { 'Q', 1.3f }, { 'R', 1.3f }, { 'S', 1.3f }, { 'T', 1.3f }, { 'U', 1.3f }, {
                'V',
                1.3f
            },
            { 'W', 1.3f }, { 'X', 1.3f }, { 'Y', 1.3f }, { 'Z', 1.3f },
        };
        
        /// <summary>
        /// Captures x and y as up to four digits each around a comma, unanchored. For "12345,6" no
        /// match starts at the 1, because a comma must follow at most four digits, so the match is
        /// "2345,6" with x = 2345 and y = 6; since both groups may be empty, a lone "," also
        /// matches.
        /// </summary>
        private static readonly Regex m_inputTagRegex = new Regex(@"(?<x>[0-9]{0,4}),(?<y>[0-9]{0,4})");

        /// <summary>
        /// Six keys from seconds to years; the array is public, so its elements can be overwritten.
        /// </summary>
        public static string[] TimeAgoDesc = new[]
        {
            "Text_union_member_offline_second",
            "Text_union_member_offline_minute",
            "Text_union_member_offline_hour",
            "Text_union_member_offline_day",
            "Text_union_member_offline_month",
            "Text_union_member_offline_year",
        };

        /// <summary>
        /// Millisecond lengths of a second, minute, hour, day, 30-day month and 365-day year,
        /// closed by long.MaxValue, so every non-negative span is below some entry. The L suffix
        /// matters: 30 days is 2,592,000,000 ms, above int.MaxValue, and an int constant expression
        /// that overflows is rejected at compile time. There are seven spans against six text keys.
        /// </summary>
        private static List<long> TimeShortTextPerTs = new List<long>
        {
            1000,
            60 * 1000,
            60 * 60 * 1000,
            24 * 60 * 60 * 1000,
            30 * 24 * 60 * 60 * 1000L,
            365 * 24 * 60 * 60 * 1000L,
            long.MaxValue,
        };

        /// <summary>
        /// Same six keys in the same order as TimeAgoDesc; key i names the unit whose length is
        /// span i.
        /// </summary>
        private static List<string> TimeShortTextDk = new List<string>
        {
            "Text_union_member_offline_second",
            "Text_union_member_offline_minute",
            "Text_union_member_offline_hour",
            "Text_union_member_offline_day",
            "Text_union_member_offline_month",
            "Text_union_member_offline_year",
        };

        /// <summary>
        /// Zero-filled arrays; readonly fixes only the references, so their elements stay writable.
        /// </summary>
        static readonly long[] Times = new long[4];
        static readonly long[] LongTimes = new long[6];

        /// <summary>
        /// Both number-to-string dictionaries start empty.
        /// </summary>
        private static readonly Dictionary<long, string> NumberStringD2Cache = new Dictionary<long, string>();
        private static readonly Dictionary<long, string> NumberStringCache = new Dictionary<long, string>();

        /// <summary>
        /// The Unix epoch, built without a DateTimeKind, so its Kind is Unspecified; the field is
        /// not readonly.
        /// </summary>
        private static DateTime sUtcTimeStart = new DateTime(1970, 1, 1);

        static readonly Dictionary<int, string> sUnitType2Titles = new Dictionary<int, string>()
        {
            { (int)alteria.UnitType.UnitGather, "Text_Offline_Rewards_Gather" },
            { (int)alteria.UnitType.UnitRally, "Text_Offline_Rewards_Rally" },
        };

        /// <summary>
        /// Each tuple is (title key, icon display key, introduction key, level); keys run 1 to 6
        /// and each level equals its key. A key not listed makes the indexer throw.
        /// </summary>
        static Dictionary<int, (string, string, string, int)> sWorldTrendRallyMonsterInfos = new Dictionary<int, (string, string, string, int)>()
        {
            { 1, ( "Text_WT_Function_Title_1", "DK_icon_wt_function_rally_1", "Text_WT_Function_Introduce_1", 1) },
            { 2, ( "Text_WT_Function_Title_2", "DK_icon_wt_function_rally_2", "Text_WT_Function_Introduce_2", 2) },
            { 3, ( "Text_WT_Function_Title_3", "DK_icon_wt_function_rally_3", "Text_WT_Function_Introduce_3", 3) },
            { 4, ( "Text_WT_Function_Title_4", "DK_icon_wt_function_rally_4", "Text_WT_Function_Introduce_4", 4) },
            { 5, ( "Text_WT_Function_Title_5", "DK_icon_wt_function_rally_5", "Text_WT_Function_Introduce_5", 5) },
            { 6, ( "Text_WT_Function_Title_6", "DK_icon_wt_function_rally_6", "Text_WT_Function_Introduce_6", 6) },
        };

        /// <summary>
        /// Keys 1 to 3 map to titles 7 to 9.
        /// </summary>
        static Dictionary<int, (string, string, string, int)> sWorldTrendWonderInfos = new Dictionary<int, (string, string, string, int)>()
        {
            { 1, ( "Text_WT_Function_Title_7", "DK_icon_wt_function_wpnder_1", "Text_WT_Function_Introduce_7", 1) },
            { 2, ( "Text_WT_Function_Title_8", "DK_icon_wt_function_wpnder_2", "Text_WT_Function_Introduce_8", 2) },
            { 3, ( "Text_WT_Function_Title_9", "DK_icon_wt_function_wpnder_3", "Text_WT_Function_Introduce_9", 3) },
        };  

        /// <summary>
        /// Sparse keys 101 and 103; both rows carry level 0.
        /// </summary>
        static Dictionary<int, (string, string, string, int)> sWorldTrendSeaInfos = new Dictionary<int, (string, string, string, int)>()
        {
            { 101, ( "Text_WT_Function_Title_10", "DK_icon_wt_function_sea_1", "Text_WT_Function_Introduce_10", 0) },
            { 103, ( "Text_WT_Function_Title_11", "DK_icon_wt_function_sea_2", "Text_WT_Function_Introduce_11", 0) }
        };

        /// <summary>
        /// Deferred iterator: nothing runs, not even the gift meta lookup, until the caller starts
        /// enumerating, and a null or empty id list yields nothing. The item id matters only for
        /// daily packs.
        /// </summary>
        internal static IEnumerable<int> UsableGifts(long itemID, IReadOnlyList<int> giftPackCfgIDs)
        {
            if (giftPackCfgIDs != null && giftPackCfgIDs.Count > 0)
            {
                var giftMeta = Logic.G.Player.GetMeta<Logic.GiftMeta>();
                foreach (int giftPackCfgId in giftPackCfgIDs)
                {
                    // A pack that cannot be shown is dropped before any buy check.
                    if (!giftMeta.CheckCanShowGift(giftPackCfgId))
                    {
                        continue;
                    }

                    // When the player has a gift record for this config id, the buy check uses the
                    // record's own ID; otherwise it falls back to the config id itself.
                    var giftInfo = giftMeta.GetGiftInfoByCfgId(giftPackCfgId);
                    if (giftInfo != null)
                    {
                        if (!giftMeta.CheckCanBuyGift(giftInfo.ID))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (!giftMeta.CheckCanBuyGift(giftPackCfgId))
                        {
                            continue;
                        }
                    }

                    var packCfg = CPack.I(giftPackCfgId);
                    // Daily packs linked to a hero piece with a daily-pack hero config get extra
                    // rules; any other pack, or a daily pack whose item is not a hero piece,
                    // reaches the plain yield at the end.
                    if (packCfg.PackType == (int)alteria.PackType.DailyPack)
                    {
                        // The item id is reduced to its config id, which Piece2Hero maps from a
                        // hero piece to its hero.
                        int itemCfgId = ItemUtils.GetItemCfgID(itemID);
                        if (CHero.Instance.Piece2Hero.TryGetValue(itemCfgId, out int heroCfgId))
                        {
                            var config = CDailyPackHero.I(heroCfgId);
                            if (config != null)
                            {
                                // Have false means the pack shows whether or not the hero is
                                // owned; Have true requires ownership.
                                bool dependOnHeroStateConditionMet = !config.Have || Logic.G.Player.GetMeta<Logic.HeroMeta>().IsHaveHero(heroCfgId);
                                // An empty server list allows every server; otherwise the player's
                                // server must be listed.
                                bool serverConditionMet = config.ServerList.Count == 0 || config.ServerList.Contains(Logic.G.Player.GetMeta<Logic.BasicMeta>().ServerID);
                                if (dependOnHeroStateConditionMet && serverConditionMet)
                                {
                                    yield return giftPackCfgId;
                                }
                                // Skips the final yield so a daily pack is returned once when both
                                // rules pass and dropped when either fails; for example Have true
                                // with the hero not owned drops it.
                                continue;
                            }
                        }
                    }
                    yield return giftPackCfgId;
                }
            }
        }
    }
}
