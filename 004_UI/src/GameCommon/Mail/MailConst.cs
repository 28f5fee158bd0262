/*
 * Holds the integer codes the mail UI works with: mailbox types, mail flag bits, UI layout types,
 * battle-rate tags and attachment states. It also holds lookup tables built from those codes:
 * boxes with parameterised titles, box-to-red-point mappings and counts, shareable report layouts,
 * and the supported and notifying box sets. Everything is static. The tables are filled in their
 * initializers and are read by id.
 */
using System.Collections.Generic;
using Red;

namespace GameCommon.Mail
{ 
    public static class MailConst
    {
        public const int MAIL_BOX_TYPE_COLLECT = 1; // MailBoxType.COLLECT
        public const int MAIL_BOX_TYPE_PERSONAL = 2; // MailBoxType.PERSONAL
        public const int MAIL_BOX_TYPE_SENT = 3; // MailBoxType.SENT
        public const int MAIL_BOX_TYPE_SYSTEM = 4; // MailBoxType.SYSTEM
        public const int MAIL_BOX_TYPE_REPORT = 5; // MailBoxType.REPORT
        public const int MAIL_BOX_TYPE_UNION = 6; // MailBoxType.UNION
        public const int MAIL_BOX_TYPE_WAR = 7; // MailBoxType.WAR
        public const int MAIL_BOX_TYPE_ARENA_REPORT = 8; // MailBoxType.ARENA_REPORT
        public const int MAIL_BOX_TYPE_SHIP = 9; // MailBoxType.SHIP
        public const int MAIL_BOX_TYPE_SYSTEM_NOTICE = 10; // MailBoxType.SYSTEM_NOTICE
        public const int MAIL_BOX_TYPE_ROUTE = 11; // MailBoxType.ROUTE
        public const int MAIL_BOX_TYPE_TRANSPORT_PLUNDER_REPORT = 12; // MailBoxType.TRANSPORT_PLUNDER_REPORT
        public const int MAIL_BOX_TYPE_TRANSPORT_ESCORT_REPORT = 13; // MailBoxType.TRANSPORT_ESCORT_REPORT
        public const int MAIL_BOX_TYPE_GVG_REPORT = 14; // MailBoxType.GVG_REPORT
        
        
        /// <summary>
        /// The flag values are powers of two, so they combine bitwise. READ_AND_GET is 9 = READ (1)
        /// | GET_ATTACHMENT (8).
        /// </summary>
        public const int MAIL_FLAGS_READ = 1; // MailFlags.READ
        public const int MAIL_FLAGS_STAR = 2; // MailFlags.STAR
        public const int MAIL_FLAGS_SHARED = 4; // MailFlags.SHARED
        public const int MAIL_FLAGS_GET_ATTACHMENT = 8; // MailFlags.GET_ATTACHMENT
        public const int MAIL_FLAGS_READ_AND_GET = 9; // MailFlags.READ_AND_GET

        public const int MAIL_UITYPE_MAP_PVP = 1; // MailUITypes.MAP_PVP
        public const int MAIL_UITYPE_MAP_PVE_BOSS = 2; // MailUITypes.MAP_PVE_BOSS
        public const int MAIL_UITYPE_MAP_EXPLORE = 3; // MailUITypes.MAP_EXPLORE
        public const int MAIL_UITYPE_MAP_BATTLE_PVP = 4; // MailUITypes.MAP_BATTLE_PVP
        public const int MAIL_UITYPE_RANK = 5; // MailUITypes.RANK
        public const int MAIL_UITYPE_TEXT = 6; // MailUITypes.TEXT
        public const int MAIL_UITYPE_SCOUT = 7; // MailUITypes.SCOUT
        public const int MAIL_UITYPE_SCOUT_WONDER = 8; // MailUITypes.SCOUT_WONDER
        public const int MAIL_UITYPE_SCOUT_UNION_SHIP = 9; // MailUITypes.SCOUT_UNION_SHIP
        public const int MAIL_UITYPE_SHIP_BATTLE = 10; // MailUITypes.SHIP_BATTLE
        public const int MAIL_UITYPE_ATTACK_WIN = 11; // MailUITypes.ATTACK_WIN
        public const int MAIL_UITYPE_DEFENSE_FAIL = 12; // MailUITypes.DEFENSE_FAIL
        public const int MAIL_UITYPE_PIRATE_SHIP_BATTLE = 13; // MailUITypes.PIRATE_SHIP_BATTLE
        public const int MAIL_UITYPE_GVG_ROUND = 14; // MailUITypes.GVG_ROUND
        public const int MAIL_UITYPE_GVG_FINAL = 15; // MailUITypes.GVG_FINAL
        public const int MAIL_UITYPE_KVK_WATCHTOWER_ATTACK = 16; // MailUITypes.KVK_WATCHTOWER_ATTACK
        public const int MAIL_UITYPE_KVK_WATCHTOWER_DEFENSE = 17; // MailUITypes.KVK_WATCHTOWER_DEFENSE

        public const int MAIL_UITYPE_EXPEDITION_PLAYER_ATTACK = 18; // MailUITypes.EXPEDITION_PLAYER_ATTACK

        /// <summary>
        /// These two rate types are the only keys of BattleTagRateType2Name.
        /// </summary>
        public const int BATTLE_TAG_RATE_TYPE_INJURE = 1; // BattleReportRateType.BRRT_INJURE_RATE
        public const int BATTLE_TAG_RATE_TYPE_DEATH = 2; // BattleReportRateType.BRRT_DEATH_RATE

        /// <summary>
        /// Attachment states are plain codes, not bit flags. The values 1, 2 and 9 are compared
        /// with ==.
        /// </summary>
        public const int HAS_ATTACHMENT_NOT = 1;
        public const int HAS_ATTACHMENT_YES = 2;
        
        public const int HAS_ATTACHMENT_UNSETTING = 9; // 自行判断附件
        
        public const int MAX_READ_MAIL_COUNT = 80;   // 同一玩家所在的服务器，最多只能存80封已读邮件

        /// <summary>
        /// Only HAS_ATTACHMENT_YES (2) gives true. NOT (1), UNSETTING (9) and any other value all
        /// give false, so callers handle UNSETTING themselves.
        /// </summary>
        public static bool HasAttachment(int flag)
        {
            return flag == HAS_ATTACHMENT_YES;
        }

        /// <summary>
        /// 特殊的情况下- 标题是有参数变化的- 参数服务端填---在客户端按参数重新刷新【标题】
        /// </summary>
        public static string TitleArgsSegment {get { return "@"; } }
        /// <summary>
        /// Returns "&amp;", the partner marker to TitleArgsSegment's "@". As a getter-only property
        /// it always yields the same literal.
        /// </summary>
        public static string TitleArgsPrefix {get { return "&"; } }

        
        
        /// <summary>
        /// Report (5) and War (7) are the boxes whose titles carry server-filled arguments and are
        /// rebuilt on the client.
        /// </summary>
        public static readonly HashSet<int> SpecialTitleBoxIds = new HashSet<int>
        {
            MailConst.MAIL_BOX_TYPE_REPORT,
            MailConst.MAIL_BOX_TYPE_WAR
        };
        
        /// <summary>
        /// Maps seven box types to red-point types. COLLECT, ARENA_REPORT, SYSTEM_NOTICE, ROUTE,
        /// the two transport boxes and GVG_REPORT have no entry, so indexing with them throws
        /// KeyNotFoundException, while TryGetValue just returns false.
        /// </summary>
        public static readonly Dictionary<int, RedPointType> MailBoxType2RedPointType = new()
        {
            { MAIL_BOX_TYPE_PERSONAL, RedPointType.MailPersonal },
            { MAIL_BOX_TYPE_SENT, RedPointType.MailSent },
            { MAIL_BOX_TYPE_REPORT, RedPointType.MailReport },
            { MAIL_BOX_TYPE_UNION, RedPointType.MailUnion },
            { MAIL_BOX_TYPE_SYSTEM, RedPointType.MailSystem },
            { MAIL_BOX_TYPE_WAR, RedPointType.MailWar },
            { MAIL_BOX_TYPE_SHIP, RedPointType.MailShip },
        };
        
        /// <summary>
        /// Asks RedPointEventConfig for the count of six box types. Every other type yields 0
        /// without throwing, including SHIP, even though SHIP has a red-point type in the table
        /// above.
        /// </summary>
        public static int GetMailBoxTypeRedNum(int boxType)
        {
            return boxType switch
            {
                MAIL_BOX_TYPE_REPORT => RedPointEventConfig.RedPointMailReport(),
                MAIL_BOX_TYPE_UNION => RedPointEventConfig.RedPointMailUnion(),
                MAIL_BOX_TYPE_SYSTEM => RedPointEventConfig.RedPointMailSystem(),
                MAIL_BOX_TYPE_WAR => RedPointEventConfig.RedPointMailWar(),
                MAIL_BOX_TYPE_PERSONAL => RedPointEventConfig.RedPointMailPersonal(),
                MAIL_BOX_TYPE_SENT => RedPointEventConfig.RedPointMailSent(),
                _ => 0,
            };
        }

        /// <summary>
        /// Seven layouts can be shared. TEXT, RANK, explore, ship battle, GVG and KVK layouts are
        /// left out.
        /// </summary>
        public static readonly HashSet<int> CanShareMailUIType = new HashSet<int>
        {
            MAIL_UITYPE_MAP_PVP,
            MAIL_UITYPE_MAP_PVE_BOSS,
            MAIL_UITYPE_SCOUT,
            MAIL_UITYPE_SCOUT_WONDER,
            MAIL_UITYPE_ATTACK_WIN,
            MAIL_UITYPE_DEFENSE_FAIL,
            MAIL_UITYPE_EXPEDITION_PLAYER_ATTACK
        }; // 战报可分享的邮件类型

        /// <summary>
        /// Maps rate type 1 to "Text_InjuryRate" and 2 to "Text_DeathRate". Any other rate type has
        /// no key.
        /// </summary>
        public static readonly Dictionary<int, string> BattleTagRateType2Name = new Dictionary<int, string>
        {
            { BATTLE_TAG_RATE_TYPE_INJURE, "Text_InjuryRate" },
            { BATTLE_TAG_RATE_TYPE_DEATH, "Text_DeathRate" }
        };
        
        // mail box support
        public static IReadOnlyList<int> SUPPORT_BOX_TYPES = new List<int>()
        {
          6,
            4,
            2,
            3
        };

        /// <summary>
        /// The literals 7, 5, 9 equal WAR, REPORT and SHIP. The list above uses 6, 4, 2, 3, which
        /// are UNION, SYSTEM, PERSONAL and SENT. Both lists keep that order.
        /// </summary>
        public static IReadOnlyList<int> SUPPORT_LEDGER_BOX_TYPES = new List<int>()
        {
            7,  // 战争
            5,  // 战报
            9  // 舰船
        };

        /// <summary>
        /// Contains 13 of the 14 box types, every one except COLLECT (1). Membership is a hash
        /// lookup.
        /// </summary>
        public static HashSet<int> SUPPORT_BOX_TYPE_SET = new()
        {
            MailConst.MAIL_BOX_TYPE_UNION, // 联盟
            MailConst.MAIL_BOX_TYPE_SYSTEM, // 系统
            MailConst.MAIL_BOX_TYPE_WAR, // 战争
            MailConst.MAIL_BOX_TYPE_REPORT, // 战报
            MailConst.MAIL_BOX_TYPE_ARENA_REPORT , // 竞技场 8
            MailConst.MAIL_BOX_TYPE_SHIP,
            MailConst.MAIL_BOX_TYPE_SYSTEM_NOTICE,
            MailConst.MAIL_BOX_TYPE_PERSONAL, //  2
            MailConst.MAIL_BOX_TYPE_SENT,     // 3
            MailConst.MAIL_BOX_TYPE_ROUTE,   // 11
            MailConst.MAIL_BOX_TYPE_TRANSPORT_ESCORT_REPORT, // 13
            MailConst.MAIL_BOX_TYPE_TRANSPORT_PLUNDER_REPORT, // 12
            MailConst.MAIL_BOX_TYPE_GVG_REPORT, // 14
        };
        /// <summary>
        /// ROUTE (11) and GVG_REPORT (14) are also members of SUPPORT_BOX_TYPE_SET.
        /// </summary>
        public static HashSet<int> NOTIFY_BOX_TYPE_SET = new()
        {
             MailConst.MAIL_BOX_TYPE_ROUTE, // 线路邮件
             MailConst.MAIL_BOX_TYPE_GVG_REPORT, // Gvg战报
        };
        
    }
}
