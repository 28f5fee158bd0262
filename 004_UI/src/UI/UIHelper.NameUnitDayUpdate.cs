/*
 * Formats colored player names and alliance tags for the map, validates alliance names, converts
 * alliance flag data, builds alliance-help texts, plays contribution fly effects and resolves unit
 * configs, icons, names and shown positions. Name coloring depends on how the target relates to
 * the player held in G.Player: self, same union, union leader, another server or anyone else.
 * Every formatter ends in FormatNickPlayerName, which joins server name, bracketed nick and player
 * name. OnDayUpdate runs a fixed chain of daily checks, each of which may push popups for gifts,
 * activities, card pools, impeachment, offline troop rewards and invasion warnings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Unit;
using Logic;
using GARBEZOExtension;
using GARBEZO.Localization;
using System.Text;
using alteria;
using DG.Tweening;
using Extend;
using Framework;
using GameCommon.Const;
using Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utils;
using Application = UnityEngine.Application;
using Debug = GARBEZO.D;
using Logger = GARBEZO.D;
using Object = UnityEngine.Object;
using GARBEZO;

namespace UI
{
    public static partial class UIHelper
    {
        //拼接昵称玩家昵称
        public static string FormatNickPlayerNameWithMap(string nickName, long unionID,
            string playerName, long playerID, int serverID)
        {
            // Self is decided by comparing against G.PlayerID, and cross-server by
            // Utils.M.IsSameServer, so a target from the same server group counts as local.
            var isSelf = G.PlayerID == playerID;
            bool isOtherServer = !Utils.M.IsSameServer(serverID, G.ServerID);
            // Only cross-server targets get a server-name prefix; the empty string for local
            // targets makes FormatNickPlayerName add nothing.
            var prefixServerName = isOtherServer ? GetServerName(serverID) : string.Empty;
            // A unionID of zero or below means the target has no union, so the nick is replaced by
            // an empty string and no bracketed tag is drawn. Self wins over cross-server, which
            // wins over the plain MAP_WHITE color.
            if (unionID <= 0)
            {
                var colorString = MAP_WHITE;
                if (isSelf)
                {
                    colorString = MAP_GREEN;
                }
                else if (isOtherServer)
                {
                    colorString = "FF0000FF";
                }

                return FormatNickPlayerName(string.Empty, colorString, playerName, colorString, prefixServerName);
            }

            // From here on the coloring compares the target against the UnionMeta of G.Player, not
            // against anything passed in.
            var meta = G.Player.GetMeta<UnionMeta>();
            //有联盟
            if (meta.HaveUnion)
            {
                if (isSelf)
                {
                    return FormatNickPlayerName(nickName, MAP_GREEN, playerName, MAP_GREEN, prefixServerName);
                }

                bool isSameAlliacne = unionID == meta.UnionID;
                // Within the viewer's own union, the union leader (UnionLeaderID equal to the
                // target) gets MAP_PURPLE and every other member MAP_BLUE.
                bool haveLeaderRight = meta.UnionLeaderID == playerID;
                if (isSameAlliacne)
                {
                    var allianceColorString = haveLeaderRight ? MAP_PURPLE : MAP_BLUE;
                    return FormatNickPlayerName(nickName, allianceColorString, playerName, allianceColorString,
                        prefixServerName);
                }
                else
                {
                    // For a target in a different union, cross-server takes the literal color
                    // string also used for union-less cross-server targets; same-server targets
                    // stay MAP_WHITE.
                    if (isOtherServer)
                    {
                        return FormatNickPlayerName(nickName, "FF0000FF", playerName,
                            "FF0000FF", prefixServerName);
                    }

                    //正常敌人颜色   
                    return FormatNickPlayerName(nickName, MAP_WHITE, playerName, MAP_WHITE, prefixServerName);
                }
            }

            //没有联盟
            var nameColor = isOtherServer ? "FF0000FF" : MAP_WHITE;
            // Reached when the target has a union but the viewer's UnionMeta reports none, so only
            // the server decides the color.
            return FormatNickPlayerName(nickName, nameColor, playerName, nameColor, prefixServerName);
        }

        /// <summary>
        /// 获取玩家与当前目标关系
        /// </summary>
        /// <param name="playerID"></param>
        /// <param name="unionID"></param>
        /// <returns></returns>
        public static RelationshipState GetRelationshipState(long playerID, long unionID)
        {
            // Without a player every target is treated as Enemy, which keeps callers from
            // dereferencing a missing meta.
            if (G.Player == null)
            {
                return RelationshipState.Enemy;
            }

            // Self is checked before any union test, so the player is Self even without a union.
            if (playerID == G.PlayerID)
            {
                return RelationshipState.Self;
            }

            var meta = G.Player.GetMeta<UnionMeta>();
            // With no union of its own the viewer sees every other player as Enemy; there is no
            // neutral state.
            if (!meta.HaveUnion)
            {
                return RelationshipState.Enemy;
            }

            // Ally needs an exact union ID match. For example, with the viewer in union 42, a
            // target in 42 is Ally and a target in 0 or 43 is Enemy.
            if (meta.UnionID != unionID)
            {
                return RelationshipState.Enemy;
            }

            return RelationshipState.Ally;
        }

        /// <summary>
        /// 根据玩家与目标的关系返回字符串
        /// </summary>
        /// <param name="nickName"></param>
        /// <param name="playerName"></param>
        /// <param name="state"></param>
        /// <param name="serverName"></param>
        /// <returns></returns>
        public static string FormatNickPlayerNameWithRelationship(string nickName,
            string playerName, RelationshipState state, string serverName = "")
        {
            // Unlike FormatNickPlayerNameWithMap, this maps relationships to only three colors and
            // never uses a cross-server color or leader purple; Enemy and any other state share
            // MAP_WHITE.
            switch (state)
            {
                case RelationshipState.Self:
                    return FormatNickPlayerName(nickName, MAP_GREEN, playerName, MAP_GREEN, serverName);
                case RelationshipState.Ally:
                    return FormatNickPlayerName(nickName, MAP_BLUE, playerName, MAP_BLUE, serverName);
                default:
                    return FormatNickPlayerName(nickName, MAP_WHITE, playerName, MAP_WHITE, serverName);;
            }
        }

        /// <summary>
        /// The result is serverName, then "[nick]", then playerName, each wrapped by AddColor; the
        /// server name borrows nickColor. For example nick "ABC", name "Bob" and no server give
        /// AddColor("[ABC]", nickColor) followed by AddColor("Bob", nameColor).
        /// </summary>
        public static string FormatNickPlayerName(string nickName, string nickColor, string playerName, string nameColor = "FFFFFFFF", string serverName = "")
        {
            serverName = string.IsNullOrEmpty(serverName) ? string.Empty : AddColor(serverName, nickColor);
            nickName = string.IsNullOrEmpty(nickName) ? string.Empty : AddColor($"[{nickName}]", nickColor);
            // An empty or null player name is replaced by the localized "Rank_text_1" text, so a
            // name part is always present.
            playerName = string.IsNullOrEmpty(playerName) ? LocalizationMgr.Get("Rank_text_1") : playerName;
            playerName = AddColor(playerName, nameColor);
            // The pooled builder comes from GARBEZO.StringBuilderCache with capacity 256; ToString
            // runs inside the using block, so the returned string is built before the builder is
            // disposed.
            using (GARBEZO.StringBuilderCache.Acquire(out var sb, 256))
            {
                sb.Append(serverName).Append(nickName).Append(playerName);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Returns addChar when it may still be appended and "" when it would push the total past
        /// maxLimit.
        /// </summary>
        public static string InputLimit(string str, string addChar, int maxLimit)
        {
            // Lengths are byte counts under Encoding.Default, not character counts, so one
            // character may count as several bytes depending on that encoding.
            int length = string.IsNullOrEmpty(str) ? 0 : Encoding.Default.GetByteCount(str);
            int addLength = string.IsNullOrEmpty(addChar) ? 0 : Encoding.Default.GetByteCount(addChar);
            int orgLen = length + addLength;
            // The limit is inclusive: with str at 4 bytes, addChar at 1 byte and maxLimit 5, the
            // sum 5 is allowed and addChar is returned; at 6 the result is "".
            return orgLen > maxLimit ? "" : addChar;
        }

        public static async UniTask<(ErrorCode, string)> CheckAllianceNick(string text)
        {
            var tips = string.Empty;
            // The bounds 3 and 4 here must match the numbers passed to the length tip below, or
            // the message would state different limits than the check applies.
            var retCode = await CheckTextLegal(text, 3, 4, AllianceNameRegular);
            // Too short and too long share one tip showing both bounds; ErrCodeAllianceNameSymbol
            // gets its own tip, and any other failure is turned into text through MessageMgrEx's
            // error-code key. On success tips stays empty.
            if (retCode == ErrCode.ErrCodeTextTooShort || retCode == ErrCode.ErrCodeTextTooLong)
            {
                tips = LocalizationMgr.Format("Text_union_length_limit_less_greater_short_tip", 3, 4);
            }
            else if (retCode == ErrCode.ErrCodeAllianceNameSymbol)
            {
                tips = LocalizationMgr.Get("Text_union_illegal_word_short_tip");
            }
            else if (retCode != ErrCodeCommon.ErrCodeSuccess)
            {
                tips = LocalizationMgr.Get(MessageMgrEx.GetErrorCodeLocalization((int)retCode));
            }

            return (retCode, tips);
        }

        public static async UniTask<(ErrorCode, string)> CheckAllianceName(string text)
        {
            var tips = string.Empty;
            // Same checks as CheckAllianceNick but with a 3 to 15 length range, again repeated in
            // the tip arguments.
            var retCode = await CheckTextLegal(text, 3, 15, AllianceNameRegular);
            if (retCode == ErrCode.ErrCodeTextTooShort || retCode == ErrCode.ErrCodeTextTooLong)
            {
                tips = LocalizationMgr.Format("Text_union_length_limit_less_greater_short_tip", 3, 15);
            }
            else if (retCode == ErrCode.ErrCodeAllianceNameSymbol)
            {
                tips = LocalizationMgr.Get("Text_union_illegal_word_short_tip");
            }
            else if (retCode != ErrCodeCommon.ErrCodeSuccess)
            {
                tips = LocalizationMgr.Get(MessageMgrEx.GetErrorCodeLocalization((int)retCode));
            }

            return (retCode, tips);
        }

        /// <summary>
        /// 显示联盟详情
        /// </summary>
        /// <param name="unionID"></param>
        /// <param name="serverID"></param>
        public static void ShowUnionInfo(long unionID, int? serverID = null, bool isHideJoin = false, UnionInfo info = null)
        {
            // A null serverID falls back to G.ServerID; info may be null and is passed through to
            // the window as is.
            var data = new UIAllianceInformationData
            {
                UnionID = unionID,
                serverID = serverID ?? G.ServerID,
                IsHideJoin = isHideJoin,
                UnionInfo = info,
            };
            WndMgr.Show<UIAllianceInformation>(data);
        }

        /// <summary>
        /// 显示联盟帮助界面
        /// </summary>
        public static void ShowUnionHelp()
        {
            // Without a union only a tip is shown and neither the help-list request nor the window
            // is started.
            var meta = G.Player.GetMeta<UnionMeta>();
            if (!meta.HaveUnion)
            {
                PopTips("Text_union_not_joined_union");
                return;
            }
            
            // The help list is requested before the window opens; the window is shown without
            // waiting for any reply.
            meta.ReqPullUnionHelpList();
            WndMgr.Show<UIAllianceHelp>();
        }

        /// <summary>
        /// 用table的军团旗帜信息转为 int 类型
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static int Table2UnionFlag(UnionFlagInfo info)
        {
            // The four flag fields are cast to uint and handed to Bit4UInt in the order Shading,
            // Background, Pattern, PatternColor; UnionFlag2Table unpacks with UInt4Bit in the same
            // order.
            GARBEZO.Common.Bit4UInt((uint) info.Shading, (uint) info.Background, (uint) info.Pattern, (uint) info.PatternColor, out var uv);
            // The uint result is cast to int, which in the default unchecked context keeps the
            // bits, so a set top bit gives a negative flag value.
            return (int) uv;
        }

        /// <summary>
        /// 把 int 类型的军团旗帜信息转为 table
        /// </summary>
        /// <param name="unionFlag"></param>
        public static UnionFlagInfo UnionFlag2Table(int unionFlag)
        {
            // The int flag is cast back to uint first so a negative value keeps its bit pattern
            // before UInt4Bit splits it into the four fields.
            GARBEZO.Common.UInt4Bit((uint) unionFlag, out var shading, out var background, out var pattern, out var patternColor);
            return new UnionFlagInfo
            {
                Shading = (int) shading,
                Background = (int) background,
                Pattern = (int) pattern,
                PatternColor = (int) patternColor
            };
        }

        /// <summary>
        /// 获取联盟帮助的目标文本
        /// 如：TA快速升级了『10级市政厅』   TA完成了治疗
        /// </summary>
        /// <returns></returns>
        public static string GetUnionHelpName(UnionHelpType type, int cfgID)
        {
            // Building and BuildingStar share the building config name; Research uses TechUtils;
            // any other type returns an empty string. A missing building config gives an empty key
            // to LocalizationMgr.Get.
            string name = string.Empty;
            switch (type)
            {
                case UnionHelpType.Building:
                case UnionHelpType.BuildingStar:{
                        name = CBuilding.I(cfgID)?.Name ?? string.Empty;
                        name = LocalizationMgr.Get(name);
                        break;
                    }
                case UnionHelpType.Research:{
                        name = TechUtils.GetResearchName(cfgID);
                        name = LocalizationMgr.Get(name);
                        break;
                    }
                default:
                    break;
            }

            return name;
        }

        /// <summary>
        /// 获取联盟帮助的类型文本
        /// 如：『10级市政厅』   升级
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static string GetUnionHelpDesc(UnionHelpInfo info)
        {
            // info.toLevel is read differently per type: a level for Building and Research, a
            // number shown with thousands separators for ActivityRevive, and a value unpacked by
            // BuildingConst.ParseStarInfo, of which Item1 is shown, for BuildingStar. SoldierCure
            // uses a fixed text, and unknown types yield an empty string.
            switch (info.type)
            {
                case UnionHelpType.Building:{
                    var name = GetUnionHelpName(info.type, info.cfgID);
                    return LocalizationMgr.Format("Text_Guild_help_desc", info.toLevel, name);
                }
                //治疗
                case UnionHelpType.SoldierCure:
                {
                    return LocalizationMgr.Get("Text_Guild_help_desc_1");
                }
                //科技
                case UnionHelpType.Research:
                {
                    return LocalizationMgr.Format("Text_guild_help_tech_desc",info.toLevel, GetUnionHelpName(info.type, info.cfgID));
                }
                //自动复活
                case UnionHelpType.ActivityRevive:
                {
                    return LocalizationMgr.Format("Text_Actv_Revive_Assistant_desc", ThreeDigitsCommaSeparated(info.toLevel));
                }
                //建筑升星
                case UnionHelpType.BuildingStar:
                {
                    return LocalizationMgr.Format("Text_Building_Star_Up_Help", 
                        GetUnionHelpName(info.type, info.cfgID), 
                        BuildingConst.ParseStarInfo(info.toLevel).Item1);
                }
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 获取目标提示：TA快速升级了『10级市政厅』   
        /// </summary>
        /// <param name="ntf"></param>
        /// <returns></returns>
        public static string GetUnionHelpTip(UnionHelpBeSupportedNtf ntf)
        {
            // Mirrors GetUnionHelpDesc, with the supported player's name as the first format
            // argument of every known type.
            switch (ntf.type)
            {
                case UnionHelpType.Building:
                {
                    var name = GetUnionHelpName(ntf.type, ntf.cfgID);
                    return LocalizationMgr.Format("Text_Guild_help_tip_1", ntf.supportedPlayerName, ntf.toLevel, name);
                }
                //治疗
                case UnionHelpType.SoldierCure:
                {
                    return LocalizationMgr.Format("Text_Guild_help_tip_2", ntf.supportedPlayerName);
                }
                //科技
                case UnionHelpType.Research:
                {
                    return LocalizationMgr.Format("Text_Guild_help_tip_3", ntf.supportedPlayerName, ntf.toLevel, GetUnionHelpName(ntf.type, ntf.cfgID));
                }
                case UnionHelpType.ActivityRevive:
                {
                    return LocalizationMgr.Format("Text_Guild_help_tip_4", ntf.supportedPlayerName);
                }
                case UnionHelpType.BuildingStar:
                {
                    return LocalizationMgr.Format("Text_Building_Star_Up_Help_Desc", 
                        ntf.supportedPlayerName, 
                        GetUnionHelpName(ntf.type, ntf.cfgID),
                        BuildingConst.ParseStarInfo(ntf.toLevel).Item1);

                }
                default:
                    var unknownTip = $"Unknown UnionHelpType: {ntf.type}";
                    Debug.I?.Error(unknownTip);
                    return unknownTip;
            }
        }

        /// <summary>
        /// 飞联盟贡献值（根据减少的分钟数）
        /// </summary>
        /// <param name="min">分钟数</param>
        /// <param name="startPos">起始位置</param>
        public static void FlyUnionSliverBySpeedUp(long min, Vector3? startPos = null)
        {
            // The amount is minutes times ContributionPerSpeedupMinute in long arithmetic; for
            // example 30 minutes at 2 per minute flies 60.
            var num = min * CConstCfg.Instance.ContributionPerSpeedupMinute;
            FlyUnionSliver(num, startPos);
        }

        /// <summary>
        /// 飞联盟贡献值
        /// </summary>
        /// <param name="num">数量</param>
        /// <param name="startPos">起始位置</param>
        public static void FlyUnionSliver(long num, Vector3? startPos = null)
        {
            // The start position is wrapped only when supplied; otherwise null is passed and
            // UIResourceFly decides where the effect starts.
            UIResourceFly.FlyPositionData? startPosFlyData = null;
            if (startPos.HasValue)
            {
                startPosFlyData = new UIResourceFly.FlyPositionData()
                {
                    pos = startPos.Value
                };
            }

            // The effect always flies as ResourceType.UnionCoin, whatever the caller's amount
            // stands for.
            UIResourceFly.Fly((int)ResourceType.UnionCoin, num, startPosFlyData, null);
        }

        // 获取土匪数据
        public static CUnionPirateCfg GetUnionPirateCfg(int level)
        {
            // Levels wrap by MaxLevel: with MaxLevel 20, level 21 reads config 1 and level 20
            // reads config 0. A MaxLevel of 0 throws DivideByZeroException.
            var max = CUnionPirate.Instance.MaxLevel;
            return CUnionPirate.I(level % max);
        }

        public static bool CheckCanShowUnionSkillEntrance()
        {
            // While G.ExpdScene is set the entrance is shown without any union check; otherwise it
            // follows the skill-button rule.
            if (G.ExpdScene != null)
            {
                return true;
            }
            return CheckCanShowUseUnionSkillBtn();
        }

        public static bool CheckCanShowUseUnionSkillBtn()
        {
            var player = G.Player;
            //目前是在军团内且在Kvk
            if (!player.GetMeta<UnionMeta>().HaveUnion)
            {
                return false;
            }
            if (player.GetMeta<SceneMeta>().InKvkWonderAndThrone())
            {
                return true;
            }
            
            return false;
        }

        public static IUnitConfigBase GetUnitCfg(int unitType, int typeID)
        {
            // GatheringCircle configs live in GatheringCircleConfig, so they are looked up there;
            // every other unit type goes through UnitUtils.GetUnitCfg.
            if (unitType == (int)UnitType.GatheringCircle)
            {
                return GatheringCircleConfig.I(typeID);
            }
            return UnitUtils.GetUnitCfg(unitType, typeID);
        }

        public static T GetUnitCfg<T>(int unitType, int typeId) where T : class
        {
            var cfg = GetUnitCfg(unitType, typeId);
            // The "as" cast turns a config of the wrong type into null instead of throwing, so
            // callers must check for null.
            return cfg as T;
        }

        public static string GetExpdMonsterName(string name, bool isCrowd)
        {
            // isCrowd only selects the localization key; the same name is passed to both formats.
            if (isCrowd)
            {
                return LocalizationMgr.Format("Text_KVKEchoMonsterGroup_Name", name);
            }

            return LocalizationMgr.Format("Text_KVKEchoMonster_Name", name);
        }

        public static string GetUnitHeadIcon(int unitType, int typeId, int skinId = 0)
        {
            // City uses the skin's head when skinId is positive and otherwise falls through to the
            // unit config; Chat gets no icon, AncientCall a fixed sprite name, and every other
            // type the config's DKHead or an empty string.
            switch (unitType)
            {
                case (int)UnitType.City:
                    if (skinId > 0)
                        return CSkin.I(skinId).DKHead;
                    break;
                case (int) UnitType.Chat:
                    return string.Empty;
                case (int)UnitType.AncientCall:
                    return "DK_img_research_monsteravatar";
                default:
                    break;
            }
            var cfg = GetUnitCfg(unitType, typeId);
            return cfg?.DKHead ?? string.Empty;
        }

        public static string GetUnitDkPrefab(TargetInfoData targetInfoData)
        {
            return GetUnitDkPrefab(targetInfoData.unitType, targetInfoData.typeID, targetInfoData.skinId);
        }

        public static string GetUnitDkPrefab(int unitType, int typeId, int skinId = 0)
        {
            // Only City with a positive skinId takes the skin prefab; unlike GetUnitHeadIcon there
            // are no Chat or AncientCall special cases.
            if (unitType == (int)UnitType.City && skinId > 0)
                return CSkin.I(skinId).DKPrefab;
            var cfg = GetUnitCfg(unitType, typeId);
            return cfg?.DKPrefab ?? string.Empty;
        }

        public static string GetUnitName(int unitType, int typeId)
        {
            var cfg = GetUnitCfg(unitType, typeId);
            return cfg?.Name ?? string.Empty;
        }

        // 统一获取怪物名称
        public static string GetUnitMonsterName(int unitType, int typeId)
        {
            // Units whose config is not CUnitConfigMonsterCfg yield an empty string, so this only
            // names monster-type units.
            var cfg = GetUnitCfg<CUnitConfigMonsterCfg>(unitType, typeId);
            if (cfg != null)
                return LocalizationMgr.Format("Text_Mail_Battle_Report_War_Name",
                    cfg.Level,
                    LocalizationMgr.Get(cfg.Name));
            return "";
        }

        public static async UniTask<string> GetMapMarkDefaultName(UnitShortSummary unitSummary, int mapMarkCfgId, CancellationToken token = default)
        {
            // An unknown mark config gives an empty name, and MarkType 2 returns the mark's own
            // name without looking at the unit.
            var mapMarkCfg = CMapMark.I(mapMarkCfgId);
            if (mapMarkCfg == null)
            {
                return string.Empty;
            }

            if (mapMarkCfg.MarkType == 2)
            {
                return mapMarkCfg.MarkName;
            }

            switch (unitSummary.unitType)
            {
                case (int)UnitType.Ocean:
                    // The Ocean case returns this localization key string itself; the caller
                    // receives the key, not translated text.
                    return "Text_Map_Unit_Name_Ocean";
                case (int)UnitType.City:
                {
                    // City names need the owner's cached profile, fetched asynchronously with the
                    // given token, which only this branch uses; a null profile gives an empty
                    // name.
                    var playerInfo = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(unitSummary.ownerID, null, false, token);
                    return playerInfo == null ? string.Empty : GetUnionWithPlayerName(playerInfo.unionNickName, playerInfo.playerName);
                }
                case (int)UnitType.ExploreJob:
                case (int)UnitType.GatheringCircle:
                case (int)UnitType.KvkThrone:
                case (int)UnitType.MapMark:
                case (int)UnitType.BigMonsterPile:{
                    // These types show the raw Name field from the unit config, with no level or
                    // localization applied here.
                    var cfg = GetUnitCfg<IUnitConfigBase>(unitSummary.unitType, unitSummary.typeID);
                    return cfg.Name;
                }
                case (int)UnitType.Wonder:{
                    var cfg = GetUnitCfg<IUnitConfigBase>(unitSummary.unitType, unitSummary.typeID);
                    // Wonders show level plus localized name; a config that is not
                    // CUnitConfigWonderCfg gives an empty string.
                    return cfg is CUnitConfigWonderCfg wonderCfg ? LocalizationMgr.Format("Text_Map_Unit_Name", wonderCfg.Lv, LocalizationMgr.Get(wonderCfg.Name)) : string.Empty;
                }

                // 小怪线索
                case (int)UnitType.MonsterStronghold:
                {
                    // Monster strongholds read CUnitConfigMonster directly by typeID instead of
                    // going through GetUnitCfg.
                    var monsterCfg = CUnitConfigMonster.I(unitSummary.typeID);
                    return monsterCfg == null ? string.Empty : LocalizationMgr.Format("Text_Map_Unit_Name", monsterCfg.Level, LocalizationMgr.Get(monsterCfg.Name));
                }

                // 情报
                case (int)UnitType.Scout:
                    return IntelligenceUtils.GetTaskName(unitSummary.typeID);
                default:
                    return string.Empty;
            }
        }

        public static string GetUnitShowPosition(long sceneID, Vector3  position)
        {
            // Expedition tile labels are used only when the position is in the current expedition
            // scene and a season config ID is set; a missing config or tile gives "", not
            // coordinates.
            ExpdMeta expdMeta = G.Player.GetMeta<ExpdMeta>();
            if (expdMeta.ExpdSceneID == sceneID && expdMeta.ExpdSeasonCfgID > 0)
            {
                var expConfig = expdMeta.GetExpdConfig();
                return expConfig?.GetTile(position)?.ShowPos ?? "";
            }

            return FormatCoord(position);
        }

        /// <summary>
        /// Here the caller says whether the position is in an expedition scene; the scene ID is not
        /// compared.
        /// </summary>
        public static string GetUnitShowPosition(Vector3 position, bool isExpdScene)
        {
            if (isExpdScene)
            {
                var expdMeta = G.Player.GetMeta<ExpdMeta>();
                // With no expedition activity this returns "" rather than falling back to
                // FormatCoord.
                if (expdMeta.ExpdActivityID > 0)
                {
                    var expConfig = expdMeta.GetExpdConfig();
                    if (expConfig == null)
                    {
                        // A missing expedition config is reported through SdkManager.LogException,
                        // and an empty label is returned instead of throwing.
                        Singleton<SdkManager>.Instance.LogException(
                            new Exception($"Not found expd config with {expdMeta.ExpdSeasonCfgID}"));
                        return "";
                    }

                    return expConfig.GetTile(position)?.ShowPos ?? "";
                }

                return "";
            }
            return FormatCoord(position);
        }

        /// <summary>
        /// 日更新处理
        /// </summary>
        public static void OnDayUpdate()
        {
            // This single null check guards the whole chain; ShowOfflineTroopReward and
            // ShowActvInvasionWarning do not check G.Player themselves.
            if (G.Player == null)
            {
                return;
            }
            // The calls run in this fixed order, so activity popups are pushed before gift,
            // draw-card, impeach, offline-reward and invasion-warning windows.
            OnActivityDayUpdate();
            OnGiftDayUpdate();
            OnDrawCardDayUpdate();
            OnImpeachDayUpdate();
            ShowOfflineTroopReward();
            ShowActvInvasionWarning();
        }
        
        /// <summary>
        /// 周更新处理
        /// </summary>
        public static void OnWeekUpdate()
        {

        }

        /// <summary>
        /// 月更新处理
        /// </summary>
        public static void OnMonthUpdate()
        {

        }

        /// <summary>
        /// 日礼包更新处理
        /// </summary>
        public static void OnGiftDayUpdate()
        {
            if (G.Player == null)
                return;
            // sortDict maps each collected gift ID to its config Priority and is the only key used
            // by both sorts below.
            var sortDict = new Dictionary<long, int>();
            var showList = new List<GiftInfo>();
            var headShowList = new List<GiftInfo>(); // 处理头像礼包弹窗，优先头像礼包
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            var functionUnlockMeta = G.Player.GetMeta<FunctionUnlockMeta>();
            var now = GameTime.Time;
            // With recharge locked nothing is collected, both lists stay empty and no popup is
            // pushed.
            if (functionUnlockMeta.IsUnlock(FunctionType.Recharge))
            {
                foreach (var giftInfo in giftMeta.EnumerateGiftInfos(0))
                {
                    var packCfg = giftMeta.GetGiftCfg(giftInfo.ID);
                    // Only gifts whose config PopUp list contains 1 take part in the daily popup.
                    if (packCfg != null && packCfg.PopUp.Contains(1))
                    {
                        sortDict[giftInfo.ID] = packCfg.Priority;
                        if (packCfg.PackType == (int)alteria.PackType.SoldierSpeedUpPackage || packCfg.PackType == (int)alteria.PackType.GrowPackage)
                        {
                            // Soldier speed-up and growth packs go to the head list only when they
                            // are not in MainPackSpecial, have a positive HeadShowTime and a
                            // preview that ends after now; otherwise they join the normal list.
                            if (!CConstCfg.Instance.MainPackSpecial.Contains(giftInfo.cfgID) && packCfg.HeadShowTime > 0
                                                                                            && giftInfo.previewEndTime > now)
                            {
                                headShowList.Add(giftInfo);
                                continue;
                            }
                        }
                        showList.Add(giftInfo);
                    }
                }
            }

            // Of all head-icon gifts only the highest-priority one is added to the normal list;
            // the rest are not shown today.
            if (headShowList.Count > 0)
            {
                headShowList.Sort((a, b) => sortDict[b.ID].CompareTo(sortDict[a.ID]));
                var gift = headShowList[0];
                showList.Add(gift);
            }

            // Comparing b to a sorts by descending Priority: priorities 5, 9 and 2 are pushed as
            // 9, 5, 2.
            showList.Sort((a, b) => sortDict[b.ID].CompareTo(sortDict[a.ID]));
      
            // 依次创建礼包，新创建的弹窗在前
            foreach (var gift in showList)
            {
                PushPopupPackCommon(gift);
            }
        }

        private static void OnDrawCardDayUpdate()
        {
            if (G.Player == null)
                return;
            // Players below DrawCardsShowUnlockLv get no card-pool popups at all.
            if (G.Player.GetMeta<BasicMeta>().Level < CConstCfg.Instance.DrawCardsShowUnlockLv)
            {
                return;
            }

            var gachaMeta = G.Player.GetMeta<GachaMeta>();
            var cardPoolTypes = gachaMeta.GetOpenCardPoolTypes();
            foreach (var poolType in cardPoolTypes)
            {
                var cfg = gachaMeta.GetCurrentGachaCfg(poolType);
                // The role-scoped preference key is "UP_DRAWCARD_" plus the config ID, for example
                // "UP_DRAWCARD_301"; a true value skips that pool. Nothing in this method writes
                // the key.
                if (GamePlayerPrefs.GetBoolByRole(string.Format("{0}_{1}", "UP_DRAWCARD", cfg.ID), false))
                {
                    continue;
                }

                // Pools with no CDrawCardsShow entry for their ShowID are skipped instead of
                // pushing an empty window.
                if (CDrawCardsShow.I(cfg.ShowID) == null)
                {
                    continue;
                }
                WndMgr.Push<UIHeroUpShow>(new UIHeroUpShowData()
                {
                    drawCardID = cfg.ID,
                });
            }
        }

        private static void OnActivityDayUpdate()
        {
            if (G.Player == null)
                return;
            var functionUnlockMeta = G.Player.GetMeta<FunctionUnlockMeta>();
            if (!functionUnlockMeta.IsUnlock(FunctionType.Activity))
            {
                return;
            }
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            // dict keeps one activity per RealGroupID along with the Priority of its config.
            var dict = new Dictionary<int, (ActivityItem, int)>();
            foreach (var info in activityMeta.EnumerateActivityInfos())
            {
                var cfg = activityMeta.GetActivityCfg(info.activityId);
                // An activity reaches the popup only if its config enables DailyPopup, it may show
                // a red point and a UI type is found.
                if (cfg == null || cfg.DailyPopup == false)
                {
                    continue;
                }
                if (!activityMeta.CheckCanShowRedPoint(info.activityId))
                {
                    continue;
                }
                var uiType = activityMeta.GetActivityUIType(info.activityId);
                if (uiType == null)
                {
                    continue;
                }
                // 登录类
                if (uiType == typeof(UIActvSevenLogin) || uiType == typeof(UIActvResignLogin))
                {
                    var uiData = new UIActivityData()
                    {
                        ActivityId = info.activityId,
                        ActivityUIType = uiType,
                        Priority = cfg.Priority,
                        CfgId = cfg.ID,
                        ShowCloseBtn = true,
                    };
                    uiData.SetUIActivityState(info.startTime, info.endTime);
                    WndMgr.Push(uiType, uiData);
                    continue;
                }

                var groupId = info.RealGroupID;
                // A later activity replaces the stored one only with a strictly smaller Priority
                // value: priorities 3 then 1 in group 7 keep the 1, and a tie keeps the first one
                // seen.
                if (!dict.TryGetValue(groupId, out var tuple) || tuple.Item2 > cfg.Priority)
                {
                    dict[groupId] = (info, cfg.Priority);
                }
            }
            if (dict.Count == 0)
            {
                return;
            }
            // The config and UI type are looked up again for each winner to build the data that
            // the sort needs.
            var list = new List<UIActivityData>(dict.Count);
            foreach (var t in dict.Values)
            {
                var info = t.Item1;
                var cfg = activityMeta.GetActivityCfg(info.activityId);
                var uiType = activityMeta.GetActivityUIType(info.activityId);
                UIActivityData uiData = new UIActivityData()
                {
                    ActivityId = info.activityId,
                    ActivityUIType = uiType,
                    Priority = cfg.Priority,
                    CfgId = cfg.ID,
                    ShowCloseBtn = true,
                };
                uiData.SetUIActivityState(info.startTime, info.endTime);
                list.Add(uiData);
            }

            // Sort runs without a comparer, so order comes from UIActivityData's own comparison.
            list.Sort();
            // 依次创建活动，新创建的弹窗在前
            foreach (var uiData in list)
            {
                // Each winner opens the main activity panel with data from GetUIActvMainPanelData;
                // the UIActivityData built above only fixes the order and supplies the ID.
                WndMgr.Push<UIActvMainPanel>(GetUIActvMainPanelData(uiData.ActivityId));
            }
        }

        private static void OnImpeachDayUpdate()
        {
            if (G.Player == null)
            {
                return;
            }
            // Impeachment popups need the union function unlocked and an impeachment in progress.
            if (!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.Union))
            {
                return;
            }
            var meta = G.Player.GetMeta<UnionMeta>();
            if (!meta.IsImpeaching)
            {
                return;
            }
            // The window is shown when voteInfos has any entry for this player, whatever its
            // value, or when IsOwnLeader is true.
            if (meta.ImpeachInfo.voteInfos.TryGetValue(G.PlayerID, out _) || meta.IsOwnLeader)
            {
                WndMgr.Push<UIAllianceImpeach>(new UIData());
            }
        }
        
        public static void ShowOfflineTroopReward()
        {
            // Rewards from all entries are merged into one popup, grouped by unit type and summed
            // per reward key.
            var meta = G.Player.GetMeta<TroopMeta>();
            if (meta.OfflineTroopRewards.Count > 0)
            {
                bool haveReward = false;
                var uiReward = new UIOfflineRewardsData();
                foreach (var iter in meta.OfflineTroopRewards)
                {
                    var type = iter.Key;
                    // Only unit types with a title in sUnitType2Titles are shown; others are left
                    // out of the popup.
                    if (sUnitType2Titles.ContainsKey(type))
                    {
                        haveReward = true;
                        uiReward.Titles[type] = sUnitType2Titles[type];
                        if (!uiReward.OfflineRewards.TryGetValue(type, out var dict))
                        {
                            dict = new Dictionary<int, long>();
                            uiReward.OfflineRewards[type] = dict;
                        }
                        foreach (var iter2 in iter.Value.rewards)
                        {
                            // A missing key counts as 0, so amounts add up: 100 already stored
                            // plus 50 gives 150.
                            long count = dict.GetValueOrDefault(iter2.Key);
                            dict[iter2.Key] = count + iter2.Value;
                        }
                    }
                }

                if (haveReward)
                {
                    WndMgr.Push<UIOfflineRewards>(uiReward);
                }
                // The stored rewards are cleared whenever there were any, even when no type had a
                // title and no window was pushed.
                meta.ClearOfflineTroopRewards();
            }
        }

        private static void ShowActvInvasionWarning()
        {
            // A positive activity ID means an invasion is going on; zero or less pushes nothing.
            long id = G.Player.GetMeta<ActivityMeta>().GetInvadingActivityId();
            if (id > 0)
            {
                WndMgr.Push<UIActvInvasionWarning>(new UIActvInvasionWarningData{ activityId = id });
            }
        }
    }
}
