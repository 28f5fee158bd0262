/*
 * Gathers the key strings for UI text (prefixed Text_) and icons (prefixed DK_), together with
 * lookup tables and small switch helpers that turn a numeric category into one of those keys.
 * Callers read a constant directly, index a dictionary or array by an enum or int, or call a
 * Get...DisplayKey method. Those methods return string.Empty for unmatched input instead of
 * throwing. The dictionaries cover fixed enum members only: mail boxes, alliance member actions,
 * alliance classes, hero piece qualities and fish qualities. Public const strings are copied into
 * each calling assembly at compile time, so a changed value reaches other assemblies only after
 * they are rebuilt.
 */
namespace ClientText
{
    using GameCommon.Const;
    using System.Collections.Generic;

    /// <summary>
    /// A static holder with no instance state. Its static readonly tables are filled once when the
    /// type is initialized. Because collection initializers call Add, a repeated key in any
    /// dictionary would throw at that point and make every later access to ClientTextConst fail.
    /// </summary>
    public static class ClientTextConst
    {
        // 限时主题活动中日常签到的天数标题 - 已签到天数为%1d天
        public const string KEY_ACTV_DAY = "Text_Actv_Login_Count_Title";

        // 限时主题活动中 X/Y
        public const string KEY_ACTV_PROGRESS = "Text_x/y";

        // 限时主题活动中 剩余时间d天h小时后刷新
        public const string KEY_ACTV_REMAINING_TIME = "Text_Actv_Remaining_Time";

        // 限时主题活动中 %s天解锁浪漫玩偶
        public const string KEY_ACTV_DAY_UNLOCK = "Text_Actv_Romance_Unlock_Tip";

        // 限时主题活动中 %d在当前玩家兑换到达%d次时将会被锁定
        public const string KEY_ACTV_EXCHANGE_REMINDER = "Text_Actv_Exchange_Reminder";

        // 约会晶片界面-排序选项
        public const string KEY_DATE_MEMORY_SORT_DEFAULT = "Text_Memory_Sort_Default";
        // 约会晶片界面-排序选项
        public const string KEY_DATE_MEMORY_SORT_QUALITY = "Text_Memory_Sort_Quality";
        // 约会晶片界面-排序选项
        public const string KEY_DATE_MEMORY_SORT_LEVEL = "Text_Memory_Sort_Level";

        /// <summary>
        /// Maps a date-memory sort option number to its key: 0 gives the default key, 1 the quality
        /// key and 2 the level key. Any other number, such as -1 or 3, gives string.Empty, so an
        /// empty result means the option has no label.
        /// </summary>
        public static string GetDateMemorySortDisplayKey(int dateMemorySortType)
        {
            switch (dateMemorySortType)
            {
                case 0:
                    return KEY_DATE_MEMORY_SORT_DEFAULT;
                case 1:
                    return KEY_DATE_MEMORY_SORT_QUALITY;
                case 2:
                    return KEY_DATE_MEMORY_SORT_LEVEL;
                default:
                    return string.Empty;
            }
        }

        // 放置玩法中任务解锁条件：地图%1d（***枪械解锁）
        public const string KEY_FISHING_UNLOCK_LEVEL = "Text_Idle_Weapon_Unlock";

        // 放置玩法中的新的记录刷新
        public const string KEY_FISHING_REFRESH_RECORD = "Text_Fish_Size_NewRecord";

        // 放置玩法中的 Dps
        public const string KEY_FISHING_DPS = "Text_Fish_Weapon_Dps";

        // 放置玩法中的 鱼尺寸
        public const string KEY_FISHING_MAX_SIZE = "Text_Fish_Size";

        // 放置玩法中的 查看奖励效率
        public const string KEY_FISHING_REWARD_SPEED = "Text_Idle_Income_Reward_Tips";

        // 皮肤标签
        public const string KEY_SKIN_TAB_1 = "Text_Dressup_tab_title_island";

        // 装扮头像框
        public const int KEY_SKIN_TAB_Index_2 = 99;

        // 玩家头像框
        public const string KEY_SKIN_TAB_2 = "Text_Dressup_tab_title_playertitle";

        /// <summary>
        /// Only skin types 1 and 99 have a tab title; for example, skinType 2 returns string.Empty.
        /// </summary>
        public static string GetSkinTabDisplayKey(int skinType)
        {
            switch (skinType)
            {
                case 1:
                    return KEY_SKIN_TAB_1;
                // The literal 99 equals KEY_SKIN_TAB_Index_2, but the switch does not reference
                // that constant, so the two values must be changed together to keep matching.
                case 99:
                    return KEY_SKIN_TAB_2;
                default:
                    return string.Empty;
            }
        }

        // 价格标题
        public const string KEY_VALUE = "Text_Value";

        // 金币Dk
        public const string DK_GOLD = "DK_icon_global_gold";

        //战力标题
        public const string KEY_REPUTATION = "";

        // 战力dk
        public const string DK_REPUTATION = "DK_icon_global_dragoninvasion_airshippower";

        // 巡游好感度标题
        public const string KEY_HERO_LIKE = "Text_Hero_Like_Degree";

        // 巡游好感度 dk
        public const string DK_HERO_LIKE = "DK_icon_global_health";

        // 回响项目角色升星 
        public const string KEY_HERO_UPGRADE_STAR_SUCCESS = "Text_Hero_Star_Upgrade_Succeed";

        public const string KEY_HERO_UPGRADE_STEP_SUCCESS = "Text_Hero_Star_Step_Upgrade_Succeed";

        public const string KEY_HERO_STAR_STEP = "Text_Hero_Star_Desc";

        public const string KEY_HERO_UPGRADE_STAR = "Text_Hero_Star_Upgrade_Desc";

        /// <summary>
        /// This title key pairs with KEY_HERO_SHARD_RECRUIT_DESC, and the redeem and enhance keys
        /// below follow the same Text_Title_/Text_Desc_ pairing.
        /// </summary>
        public const string KEY_HERO_SHARD_RECRUIT = "Text_Title_Shard_Recruit";

        public const string KEY_HERO_SHARD_RECRUIT_DESC = "Text_Desc_Shard_Recruit";


        public const string KEY_HERO_SHARD_REDEEM = "Text_Title_Shard_Redeem";

        public const string KEY_HERO_SHARD_REDEEM_DESC = "Text_Desc_Shard_Redeem";


        public const string KEY_HERO_ENHANCE = "Text_Title_Hero_Enhance";

        public const string KEY_HERO_ENHANCE_DESC = "Text_Desc_Hero_Enhance";

        // 角色招募碎片DK
        public const string DK_HERO_SHARD_RECRUIT = "DK_icon_item_drawcard";

        // 回响项目技能槽可开启
        public const string KEY_HERO_SKILL_SLOT_EMPTY = "Text_Skill_Slot_Able";

        // 回响项目技能槽未开启 
        public const string KEY_HERO_SKILL_SLOT_LOCK = "Text_Skill_Slot_Locked";

        /// <summary>
        /// This key shares the stem of KEY_HERO_SKILL_SLOT_EMPTY and adds a _Tips suffix, so the
        /// two are distinct keys.
        /// </summary>
        public const string KEY_HERO_SKILL_SLOT_VICE = "Text_Skill_Slot_Able_Tips";

        // 回响项目技能解锁
        public const string KEY_HERO_SKILL_UNLOCK = "Text_Skill_Unlock";

        // 回响项目技能槽解锁文字
        public const string KEY_HERO_SKILL_SLOT_UNLOCK = "Text_Skill_Slot_Unlock_Tips";

        // 技能预览升级
        public const string KEY_HERO_SKILL_UPGRADE_PREVIEW = "Text_Skill_LevelUp_Tips";
        
        // 技能预览升级成功
        public const string KEY_HERO_SKILL_UPGRADE_SUCCESS = "Text_Hero_levelup_Succes";

        // 技能使用成功的文字
        public const string KEY_HERO_SKILL_USED_TIPS = "Text_Skill_Used_Tips";

        public const string KEY_HERO_SKILL_COOLDOWN = "Text_Skill_CoolDown_Time";

        /// <summary>
        /// The power and count keys each have a _LAST variant below with its own key string.
        /// </summary>
        public const string TEXT_MAIL_TROOP_POWER = "Text_Mail_Troop_Power";

        public const string TEXT_MAIL_TROOP_NUM = "Text_Mail_Troop_Num";

        public const string TEXT_MAIL_TROOP_POWER_LAST = "Text_Mail_Troop_Power_Last";

        public const string TEXT_MAIL_TROOP_NUM_LAST = "Text_Mail_Troop_Num_Last";

        // 轻伤
        public const string TEXT_MAIL_TROOP_MINOR_INJURY = "Text_Mail_Troop_Minor_Injury";

        // 重伤
        public const string TEXT_MAIL_TROOP_SERIOUSLY_INJURED = "Text_Mail_Troop_Seriously_Injured";

        // 死亡
        public const string TEXT_MAIL_TROOP_DEATH = "Text_Mail_Troop_Death";

        // 战斗报告损失金币
        public const string TEXT_MAIL_TROOP_LOSE_GOLD = "Text_player_plundered_desc";

        // 战力Icon
        public const string DK_ICON_MAIL_POWER = "DK_icon_global_dragoninvasion_airshippower";

        // 邮箱
        // 进攻behavior
        public const string KEY_MAIL_ICON_ATTACK = "DK_icon_mail_attack";

        // 防御behavior
        public const string KEY_MAIL_ICON_DEFENSE = "DK_icon_mail_defense";

        // 探险behavior
        public const string KEY_MAIL_ICON_EXPLORE = "DK_icon_mail_explore";

        public const string KEY_MAIL_BATTLE_WAR_WIN = "Text_Mail_Battle_Report_War_Win";
        public const string KEY_MAIL_BATTLE_WAR_FAIL = "Text_Mail_Battle_Report_War_Fail";
        public const string KEY_MAIL_BATTLE_EXPLORE_WIN = "Text_Mail_Battle_Report_Explore_Win";
        public const string KEY_MAIL_BATTLE_ATTACK_SUCCESS = "Text_Mail_Battle_Report_Attack_Success";

        /// <summary>
        /// These seven tab keys are the values of MailBoxType2Key. KEY_MAIL_SHIP uses a Text_Guild_
        /// key instead of a Text_Mail_ one.
        /// </summary>
        public const string KEY_MAIL_PERSONAL = "Text_Mail_tab_3";
        public const string KEY_MAIL_SENT = "Text_Mail_tab_4";
        public const string KEY_MAIL_WAR = "Text_Mail_Btn_War";
        public const string KEY_MAIL_REPORT = "Text_Mail_Btn_Report";
        public const string KEY_MAIL_UNION = "Text_Mail_Btn_Union";
        public const string KEY_MAIL_SYSTEM = "Text_Mail_Btn_System";
        public const string KEY_MAIL_SHIP = "Text_Guild_Ship";

        /// <summary>
        /// Keyed by MailBoxIndex values cast to int, so lookups take a plain int and the compiler
        /// cannot check the box id. Seven boxes are listed; the indexer throws KeyNotFoundException
        /// for any other id, while TryGetValue returns false. REPORT maps to KEY_MAIL_REPORT, but
        /// BATTLE maps to KEY_MAIL_WAR; for example, MailBoxType2Key[(int)MailBoxIndex.BATTLE]
        /// gives "Text_Mail_Btn_War".
        /// </summary>
        public static readonly Dictionary<int, string> MailBoxType2Key = new Dictionary<int, string>()
        {
            {(int)MailBoxIndex.PERSONAL, KEY_MAIL_PERSONAL},    // 个人
            {(int)MailBoxIndex.SENT, KEY_MAIL_SENT},            // 已发送
            {(int)MailBoxIndex.REPORT, KEY_MAIL_REPORT},       // 战报
            {(int)MailBoxIndex.ALLIANCE, KEY_MAIL_UNION},       // 联盟
            {(int)MailBoxIndex.SYSTEM, KEY_MAIL_SYSTEM},        // 系统
            {(int)MailBoxIndex.BATTLE, KEY_MAIL_WAR},          // 战争
            {(int)MailBoxIndex.FLAGSHIP, KEY_MAIL_SHIP},        // 旗舰
        };

        /// <summary>
        /// These are the tip keys used by MailTipsKey. The BATTLE box uses KEY_MAIL_TIPS_WAR, and
        /// the ALLIANCE box uses KEY_MAIL_TIPS_UNION, whose key string ends in Alliance.
        /// </summary>
        public const string KEY_MAIL_TIPS_PERSONAL = "Text_Mail_Not_Information_Personal";
        public const string KEY_MAIL_TIPS_SENT = "Text_Mail_Not_Information_Send";
        public const string KEY_MAIL_TIPS_REPORT = "Text_Mail_Not_Information_Report";
        public const string KEY_MAIL_TIPS_WAR = "Text_Mail_Not_Information_War";
        public const string KEY_MAIL_TIPS_UNION = "Text_Mail_Not_Information_Alliance";
        public const string KEY_MAIL_TIPS_SYSTEM = "Text_Mail_Not_Information_System";
        public const string KEY_MAIL_TIPS_SHIP = "Text_Mail_Not_Information_Flagship"; 

        /// <summary>
        /// Covers the same seven MailBoxIndex values as MailBoxType2Key, so every box with a tab
        /// key also has a tip key. A new box needs an entry in both tables, or lookups in one of
        /// them will miss it.
        /// </summary>
        public static readonly Dictionary<int, string> MailTipsKey = new Dictionary<int, string>()
        {
            {(int)MailBoxIndex.PERSONAL, KEY_MAIL_TIPS_PERSONAL},    // 个人
            {(int)MailBoxIndex.SENT, KEY_MAIL_TIPS_SENT},            // 已发送
            {(int)MailBoxIndex.REPORT, KEY_MAIL_TIPS_REPORT},       // 战报
            {(int)MailBoxIndex.ALLIANCE, KEY_MAIL_TIPS_UNION},       // 联盟
            {(int)MailBoxIndex.SYSTEM, KEY_MAIL_TIPS_SYSTEM},        // 系统
            {(int)MailBoxIndex.BATTLE, KEY_MAIL_TIPS_WAR},          // 战争
            {(int)MailBoxIndex.FLAGSHIP, KEY_MAIL_TIPS_SHIP},             // 旗舰
        };

        // 道具商店刷新时间
        public const string KEY_SHOP_ITEM_REFRESH_TIME = "Text_Item_Shop_Refresh_Tips";

        // 商店购买限制
        public const string KEY_SHOP_PURCHASE_LIMIT = "Text_Item_Shop_Purchase_Limit";

        // 下次刷新时间
        public const string KEY_SHOP_NEXT_REFRESH = "Text_Item_Shop_Refresh_Tips";

        // 联盟界面
        
        public static readonly Dictionary<AllianceMemberOptType, string> MemberOptTypeDisplayKey = new Dictionary<AllianceMemberOptType, string>()
        {
            {AllianceMemberOptType.MEMBER_INFO, "Text_union_member_info"}, // 成员资料
            {AllianceMemberOptType.SEND_MESSAGE, "Text_union_member_send_message"}, // 发送邮件
            {AllianceMemberOptType.Down, "Text_union_member_Demotion"}, // 降职
            {AllianceMemberOptType.UP, "Text_union_member_upgrade"}, // 升职
            {AllianceMemberOptType.DISMISS, "Text_union_member_fire"}, // 开除
            {AllianceMemberOptType.TRANSFER, "Text_union_member_transfer_leader"}, // 转让盟主
            {AllianceMemberOptType.KICK, "Text_union_member_remove"}, // 踢出联盟
            {AllianceMemberOptType.Impeach, "Text_union_member_impeach"}, // 弹劾
            {AllianceMemberOptType.Visit, "Text_Map_Btn_6"}, // 前往Btn_6
        };

        public const string KEY_UNION_NEED_APPLY = "Text_union_need_apply";

        public const string KEY_UNION_APPLY_SUCCESS = "Text_Union_apply_success";

        public const string KEY_UNION_JOIN_SUCCESS = "Text_Union_join_success";

        /// <summary>
        /// Unlike its neighbours, this constant reuses a TXT_MailTemplate title key instead of a
        /// Text_union key.
        /// </summary>
        public const string KEY_UNION_CREATE_SUCCESS = "TXT_MailTemplate_Title_1002001";

        public const string KEY_UNION_UNABLE_JOIN = "Text_union_Unable_join";

        public const string KEY_UNION_ANYONE_CAN_JOIN = "Text_union_anyone_can_join";

        public const string KEY_UNION_APPLY_LEVEL_DESC = "Text_union_apply_level_desc";

        public const string KEY_UNION_LEADER = "Text_union_leader";

        public const string KEY_UNION_MEMBER = "Text_union_member_num";

        public const string KEY_UNION_INFO_NAME = "Text_union_info_name";

        public const string KEY_UNION_INFO_LEVEL = "Text_union_info_level";

        public const string KEY_UNION_POWER = "Text_union_power";

        public const string KEY_UNION_DEFAULT_DECLARATION = "Text_union_manifesto_desc";

        public const string KEY_UNION_CREATE_CAP = "Text_union_create_cap";

        public const string KEY_UNION_INFO_MODIFY = "Text_union_info_edit";

        public const string KEY_UNION_NICKNAME_TIP = "Text_union_input_Text_union_abbreviation";

        public const string KEY_UNION_NAME_TIP = "Text_union_input_Text_union_name";

        public const string KEY_UNION_NAME_CLICK_INPUT = "Text_union_click_to_input";

        /// <summary>
        /// Holds the same string as KEY_UNION_POWER. The two are separate constants, so changing
        /// one leaves the other unchanged.
        /// </summary>
        public const string KEY_UNION_POWER_COMMON = "Text_union_power";

        public const string KEY_UNION_ILLEGAL_SYMBOL = "Text_union_illegal_word_short_tip";

        public const string KEY_UNION_LENGTH_LIMIT = "Text_union_length_limit_less_greater_short_tip";

        /// <summary>
        /// Reuses Text_Player_Lv instead of a union-specific key.
        /// </summary>
        public const string KEY_UNION_LV = "Text_Player_Lv";

        public const string KEY_UNION_INVITE_SUCCESS = "Text_Union_invite_success";

        public const string KEY_UNION_INVITE_NO_TARGET = "Text_union_no_player_Selected";

        public const string KEY_UNION_REFRESH_SUCCESS = "Text_Union_refresh_success";

        public const string KEY_UNION_SEARCH_NOT_FOUND = "Text_Union_Search_Not_found";

        public const string KEY_UNION_SEARCH_NO_CONTENT = "Text_Union_Search_NoContent";

        public const string KEY_UNION_TRANSFER_LEADER_CONFIRM = "Text_union_are_you_sure_want_to_transfer_the_ally";

        public const string KEY_SYS_PROMOT_TITLE = "Text_System_Promot_title";

        public const string KEY_SYS_PROMOT_CONFIRM = "Text_Brn_Confirm";

        public const string KEY_SYS_PROMOT_CANCEL = "Text_Cancel";

        public const string KEY_UNION_TRANSFER_SUCCESS = "Text_Union_Transfer_success";

        public const string KEY_UNION_PLAYER_JOINED = "Text_Union_player_joined_1";

        public const string KEY_UNION_KICK_OUT_TIPS = "Text_Union_kick_out_tips";

        /// <summary>
        /// Not_found1 is a separate key from the Not_found used by KEY_UNION_SEARCH_NOT_FOUND.
        /// </summary>
        public const string KEY_UNION_SEARCH_NOT_FOUND1 = "Text_Union_Search_Not_found1";

        /// <summary>
        /// This key differs from KEY_UNION_SEARCH_NO_CONTENT only by an underscore (No_Content
        /// versus NoContent), so the two name different entries.
        /// </summary>
        public const string KEY_UNION_SEARCH_NO_CONTENT1 = "Text_Union_Search_No_Content";

        public const string KEY_UNION_RECRUIT_COOLING = "Text_Union_share_In_CD";

        public const string KEY_UNION_SHARE_SUCCESS = "Text_Union_Share_Success";

        public const string KEY_UNION_NOT_OPEN = "Text_Guid_not_open";

        public const string KEY_UNION_QUIT_CONFIRM = "Text_union_affirm_quit";

        public const string KEY_UNION_DISMISS_CONFIRM = "Text_union_affirm_dissolve";

        /// <summary>
        /// GetTechTabDisplayKey returns these three keys. The union tech tab keys further down
        /// repeat the first two strings.
        /// </summary>
        public const string KEY_TECH_TAB_DEVELOP = "Text_Guild_Tech_Tab_1";

        public const string KEY_TECH_TAB_BATTLE = "Text_Guild_Tech_Tab_2";

        public const string KEY_TECH_TAB_ECONOMY = "Text_Guild_Tech_Tab_3";


        /// <summary>
        /// Compares against TechCategory members cast to int, so each result follows that enum's
        /// numbers: DEVELOP gives the Tab_1 key, BATTLE gives Tab_2, ECONOMIC gives Tab_3, and any
        /// other id gives string.Empty. The case labels must stay distinct constants, so two of
        /// those members sharing a value would stop this method from compiling.
        /// </summary>
        public static string GetTechTabDisplayKey(int techCategoryID)
        {
            switch (techCategoryID)
            {
                case (int) TechCategory.DEVELOP:
                    return KEY_TECH_TAB_DEVELOP;
                case (int) TechCategory.BATTLE:
                    return KEY_TECH_TAB_BATTLE;
                case (int) TechCategory.ECONOMIC:
                    return KEY_TECH_TAB_ECONOMY;
                default:
                    return string.Empty;
            }
        }

        public const string KEY_UNION_TECH_TAB_DEVELOP = "Text_Guild_Tech_Tab_1";

        public const string KEY_UNION_TECH_TAB_BATTLE = "Text_Guild_Tech_Tab_2";

        /// <summary>
        /// The union tech tabs use Tab_4 in the third position instead of Tab_3.
        /// </summary>
        public const string KEY_UNION_TECH_TAB_SHIP = "Text_Guild_Tech_Tab_4";

        /// <summary>
        /// Uses the literal ids 1, 2 and 3 instead of TechCategory. Id 3 yields the Tab_4 key:
        /// GetUnionTechTabDisplayKey(3) returns "Text_Guild_Tech_Tab_4", while ids 1 and 2 give the
        /// same strings as the DEVELOP and BATTLE tabs. Id 0, id 4 and negative ids return
        /// string.Empty.
        /// </summary>
        public static string GetUnionTechTabDisplayKey(int techCategoryID)
        {
            switch (techCategoryID)
            {
                case 1:
                    return KEY_UNION_TECH_TAB_DEVELOP;
                case 2:
                    return KEY_UNION_TECH_TAB_BATTLE;
                case 3:
                    return KEY_UNION_TECH_TAB_SHIP;
                default:
                    return string.Empty;
            }
        }

        // 联盟界面

        public static readonly Dictionary<AllianceClassEnum, string> ClassIconDisplayKey =
            new Dictionary<AllianceClassEnum, string>()
            {
                { AllianceClassEnum.Class1,"DK_Icon_Alliance_Class1" },
                { AllianceClassEnum.Class2,"DK_Icon_Alliance_Class2" },
                { AllianceClassEnum.Class3,"DK_Icon_Alliance_Class3" },
                { AllianceClassEnum.Class4,"DK_Icon_Alliance_Class4" },
                { AllianceClassEnum.Class5,"DK_Icon_Alliance_Class5" },
            };

        /// <summary>
        /// An ordered table read by position, with 13 entries at indices 0 to 12; the blank lines
        /// only group entries and do not affect indexing. Each index is one less than the key's
        /// number, so index 3 gives Symbol04. An index outside 0 to Length-1 throws
        /// IndexOutOfRangeException, and inserting or reordering entries makes every later index
        /// name a different key.
        /// </summary>
        public static readonly string[] UnionFlagDisplayKey = new[]
        {
            "DK_Icon_AllianceSymbol_Symbol01", // 怪物头盔
            "DK_Icon_AllianceSymbol_Symbol02", // 权杖
            "DK_Icon_AllianceSymbol_Symbol03", // 收割机
            
            "DK_Icon_AllianceSymbol_Symbol04", // 牛头哞哞布丁
            "DK_Icon_AllianceSymbol_Symbol05", // 吓人猫咪
            
            "DK_Icon_AllianceSymbol_Symbol06", // 山谷谷客头盔
            "DK_Icon_AllianceSymbol_Symbol07", // 颅骨头像
            
            "DK_Icon_AllianceSymbol_Symbol08", // 消防斧
            "DK_Icon_AllianceSymbol_Symbol09", // 倒剑
            "DK_Icon_AllianceSymbol_Symbol10", // 喇叭
            
            "DK_Icon_AllianceSymbol_Symbol11", // 飞龙
            "DK_Icon_AllianceSymbol_Symbol12", // 铠甲
            "DK_Icon_AllianceSymbol_Symbol13", // 桥锚
        };

        /// <summary>
        /// An ordered table of 8 background keys at indices 0 to 7. The numbering skips Bg03 and
        /// Bg08, so past index 1 the index is no longer the key number minus one: index 2 gives
        /// Bg04, index 6 gives Bg09 and index 7 gives Bg10. An out-of-range index throws
        /// IndexOutOfRangeException, and inserting an entry shifts the meaning of every later
        /// index.
        /// </summary>
        public static readonly string[] UnionFlagBgDisplayKey = new[]
        {
            "DK_Icon_AllianceSymbol_Bg01", // 钢铁盾牌
            "DK_Icon_AllianceSymbol_Bg02", // 黑色盾牌
            "DK_Icon_AllianceSymbol_Bg04", // 森林誓言宝珠
            
            "DK_Icon_AllianceSymbol_Bg05", // 金色盾牌
            "DK_Icon_AllianceSymbol_Bg06", // 海底盾牌
            "DK_Icon_AllianceSymbol_Bg07", // 冰晶盾牌
            
            "DK_Icon_AllianceSymbol_Bg09", // 石盾
            "DK_Icon_AllianceSymbol_Bg10", // 金头盔
        };


        // 角色品质的常量
        public static readonly Dictionary<alteria.ItemQualityType, string> HeroUniversalPieceDKs =
            new Dictionary<alteria.ItemQualityType, string>()
            {
                { alteria.ItemQualityType.Blue, "DK_Icon_Yingxiaong_Suipianbai2" },
                { alteria.ItemQualityType.Purple, "DK_Icon_Yingxiaong_Suipianbai3" },
                { alteria.ItemQualityType.Orange, "DK_Icon_Yingxiaong_Suipianbai4" },
            };

        // 品质
        public static readonly Dictionary<FishQuality, string> QualityNames = new Dictionary<FishQuality, string>()
        {
            {FishQuality.Normal, "Text_Fish_Quality_Normal"},
            {FishQuality.Rare, "Text_Fish_Quality_Rare"},
            {FishQuality.Epic, "Text_Fish_Quality_Epic"},
            {FishQuality.Legendary, "Text_Fish_Quality_Legend"}
        };
        //品质图片
        public static readonly Dictionary<FishQuality, string> QualityIcons = new Dictionary<FishQuality, string>()
        {
            {FishQuality.Normal, "DK_img_idle_icon_putong"},
            {FishQuality.Rare, "DK_img_idle_icon_xiyou"},
            {FishQuality.Epic, "DK_img_idle_icon_shishi"},
            {FishQuality.Legendary, "DK_img_idle_icon_chuanshuo"}
        };

        //联盟科技 最高等级
        public const string KEY_UNION_TECH_MAX = "Text_Max";

        //联盟科技当前等级
        public const string KEY_UNION_TECH_LEVEL = "Text_building_attribute_info_1";

        //联盟科技当前等级、MAX等级
        public const string KEY_UNION_TECH_LEVEL_AND_MAX = "Text_Guild_Tech_level"; //"Lv.%1d/%2d"

        //联盟科技次数
        public const string KEY_UNION_TECH_COUNT = "Text_Count";

        /// <summary>
        /// 累计赠送次数，%d/%d
        /// </summary>
        public const string KEY_UNION_TECH_TIMES = "Text_Btn_Donate_Times_1";

        /// <summary>
        /// 满足前置条件且未设为研究等级  绿色
        /// </summary>
        public const string KEY_UNION_TECH_NEED_LEVEL_GREEN = "Text_Tech_Require_Level_Green";

        /// <summary>
        /// 不满足前置条件  红色
        /// </summary>
        public const string KEY_UNION_TECH_NEED_LEVEL_RED = "Text_Tech_Require_Level_Red";

        /// <summary>
        /// 剩余时间 10天23时59分57秒
        /// </summary>
        public const string KEY_UNION_TECH_RESEARCH_TIME = "Text_Tech_Research_Time";

        /// <summary>
        /// 无限制次数
        /// </summary>
        public const string KEY_UNION_TECH_INFINITY = "Text_infinity";

        /// <summary>
        /// 积分X
        /// </summary>
        public const string KEY_UNION_TECH_SCORE = "Text_Guild_Tech_Score_Count";

        /// <summary>
        /// 我的贡献X
        /// </summary>
        public const string KEY_UNION_TECH_MY_CONTRIBUTION = "Text_Guild_My_Contribution";

        /// <summary>
        /// 我的排名：X
        /// </summary>
        public const string KEY_UNION_TECH_MY_RANK = "Text_Guild_My_Rank";

        /// <summary>
        /// 无排行
        /// </summary>
        public const string KEY_UNION_TECH_NO_RANK = "Text_Unranked";

        /// <summary>
        /// 本次赠送获得回馈X积分。
        /// </summary>
        public const string KEY_UNION_TECH_RECOVER_TIPS = "Text_Btn_Donate_Recover_Tips";
    }
}
