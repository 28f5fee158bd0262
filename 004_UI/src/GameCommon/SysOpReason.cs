/*
 * Defines the string tags that name the reason for an item, resource or soldier change, as public
 * constants on one static class, plus small static helpers for working with them. GetNewReason
 * appends a sub id to a base tag using the "|" separator. CheckHasReasonSubId tests for that
 * separator, and SplitReason turns the joined form back into base tag and sub id, so a caller
 * checks before it splits. isGmReason compares only whole tags, so a joined reason has to be split
 * before it is tested. Nothing is stored at run time: every member is either a compile-time
 * constant or a function of its arguments alone.
 */
namespace GameCommon
{
    /// <summary>
    /// Each const value is copied into every assembly that reads it when that assembly is compiled.
    /// If a value here changes, those assemblies keep comparing against the old string until they
    /// are rebuilt.
    /// </summary>
    public static class SysOpReason
    {
        /// <summary>
        /// Only the string value matters in a comparison; the field name can be renamed freely.
        /// String == is ordinal and case-sensitive, so spelling, casing and underscores in a value
        /// must stay exactly as written. Otherwise it stops being equal to strings built from the
        /// old value.
        /// </summary>
        public const string ItemOPBluePrints = "blue_prints"; // 图纸限时技能
        /// <summary>
        /// This is one of the three values isGmReason accepts, and the test is exact equality.
        /// GetNewReason(ItemOPGMAddItem, 7) gives "gm_add_item|7", which isGmReason rejects until
        /// SplitReason has removed the "|7".
        /// </summary>
        public const string ItemOPGMAddItem = "gm_add_item"; // gm添加道具
        /// <summary>
        /// This value shares only the "gm_" prefix with ItemOPGMAddItem. isGmReason does no prefix
        /// matching, so a further "gm_" value is not counted as GM unless it is added to that
        /// method's list.
        /// </summary>
        public const string ItemOPGMReduceItem = "gm_reduce_item"; // gm扣除道具
        public const string ItemOPEndowReward = "endow_reward"; // 赠送礼品获得
        public const string ItemOPBuyGift = "buy_gift"; // 购买礼包
        public const string ItemOPBeDonateGift = "donate_gift"; // 赠送礼包
        /// <summary>
        /// DAILY_GIFT further down has the same description but a different value, "daily".
        /// Equality treats them as two separate reasons, so code that handles one does not handle
        /// the other.
        /// </summary>
        public const string ReceiveDailyGiftReward = "receive_daily_gift_reward"; // 领取每日礼包奖励
        public const string RecommendGiftTriggerPush = "trigger_push"; // 推荐礼包触发礼物购买
        public const string RecommendGiftBITriggerPush = "bi_push"; // 推荐礼包BI触发购买
        public const string GiftWeeklyCard = "received_weekly_card"; // 领取周卡
        public const string GiftGrowthFound = "received_growth_fund"; // 领取成长基金
        public const string GiftFreeGrowthFound = "received_free_growth_fund"; // 领取成长基金免费
        public const string ItemOPRecharge = "recharge"; // 充值
        public const string ItemOPDeleteItem = "del_item"; // 删除道具
        /// <summary>
        /// "use_item" is the leading text of ITEM_OP_USE_HERO_REGAIN ("use_item_hero_regain") and
        /// ITEM_GET_BY_USE_ITEM_CFG_ID ("use_item_cfg_id"). Whole-string equality keeps all three
        /// apart; a StartsWith or Contains test on this value would also match the other two.
        /// </summary>
        public const string ItemOPUseItem = "use_item"; // 道具使用
        public const string ItemOPFastBuy = "fast_buy"; // 快速商店购买
        public const string ItemOPQualityUp = "quality_up"; // 品质提升
        public const string ItemOPExpire = "item_expire";  // 物品时效性过期删除

        /// <summary>
        /// These five values share the "explore_" prefix and differ only in the gold/gem and
        /// slot/quest parts. Each must be matched as a whole string to tell the unlock kinds apart.
        /// </summary>
        public const string ITEM_OP_EXPLORE_GOLD_UNLOCK_SLOT = "explore_gold_unlock_slot"; // 探索占卜师免费解锁队列
        public const string ITEM_OP_EXPLORE_GEM_UNLOCK_SLOT = "explore_gem_unlock_slot"; // 探索用钻石解锁队列
        public const string ITEM_OP_EXPLORE_GOLD_UNLOCK_QUEST = "explore_gold_unlock_quest"; // 探索占卜师免费解锁委托
        public const string ITEM_OP_EXPLORE_GEM_UNLOCK_QUEST = "explore_gem_unlock_quest"; // 探索用钻石解锁委托
        public const string ITEM_OP_EXPLORE_QUEST_REWARD = "explore_quest_reward"; // 探索完成委托领取奖励

        public const string ITEM_OP_GUIDE_TASK_CHAPTER_REWARD = "guide_task_chapter_reward"; // 新手任务章节奖励领取

        public const string ITEM_OP_TRADE_ACCEPT = "trade_accept"; // 贸易接受
        public const string ITEM_OP_TRADE_Hero_Exchange_ACCEPT = "trade_hero_exchange_accept"; // 贸易英雄置换接受
        public const string ITEM_OP_TRADE_REFUSE = "trade_refuse"; // 贸易拒绝
        public const string ITEM_OP_TRADE_SUGGEST = "trade_suggest"; // 贸易谈判
        public const string ITEM_OP_TRADE_CHAT_SUCCESS = "trade_chat _success"; // 闲聊成功
        public const string ITEM_OP_TRADE_CHAT_FAIL = "trade_chat_fail"; // 闲聊失败
        public const string ITEM_OP_TRADE_DISCOUNT = "trade_discount"; // 贸易折扣
        public const string ITEM_OP_TRADE_SURCHARGE = "trade_surcharge"; // 贸易加价
        public const string ITEM_OP_TRADE_VISIT_FURNITURE = "trade_visit_furniture"; // 贸易拜访家具
        public const string PLAYER_BUY_FURNITURE_DECORATE_SKIN = "player_buy_furniture_decorate_skin"; // 购买家具皮肤
        public const string ITEM_OP_TRADE_SPECIAL_EVENT_FINISH_DIALOGUE = "trade_special_event_finish_dialogue"; // 触发特殊事件后完成对话
        public const string ITEM_OP_TRADE_SPECIAL_EVENT_CHOICE = "trade_special_event_choice"; // 触发特殊事件做出选择

        public const string ITEM_OP_PLAYER_LEVEL_UP = "player_level_up"; // 玩家等级提升
        public const string ITEM_OP_HERO_LEVEL_UP = "hero_level_up"; // 英雄等级提升
        public const string ITEM_OP_HERO_STAR_UP = "hero_star_up"; // 英雄星级提升
        public const string ITEM_OP_HERO_BREAK = "hero_break"; // 英雄突破
        public const string ITEM_OP_HERO_EXCHANGE_PIECE = "hero_exchange_piece"; // 英雄分解碎片
        
        public const string ITEM_OP_GACHA_DRAW = "gacha_draw"; // 抽取英雄
        public const string ITEM_OP_GACHA_REWARD = "gacha_reward"; // 抽取英雄消耗
        public const string ITEM_OP_GACHA_EXCHANGE = "gacha_exchange"; // 抽取英雄兑换英雄碎片

        public const string ITEM_OP_ACTIVITY_REWARD = "activity_reward"; // 运营活动结算
        public const string ITEM_OP_ACTIVITY_GUILD_REWARD = "activity_guild_reward"; // 联盟任务结算

        public const string ITEM_OP_ACTIVITY_RESIGN = "activity_resign"; // 活动补签
        
        public const string ITEM_OP_ACTIVITY_DAILY_FREE_REWARD = "activity_daily_free_reward"; // 日常活动免费奖励
        
        public const string ITEM_OP_ACTIVITY_INVADE_DEFEND_REWARD = "activity_invade_defend_reward"; // 侵略防守结算
        
        public const string ITEM_OP_ACTIVITY_BATTLE_PASS_REWARD = "activity_battle_pass_reward"; // 通行证结算
        public const string ITEM_OP_ACTIVITY_BATTLE_PASS_KVK_REWARD = "activity_battle_pass_kvk_reward"; // 通行证KVK结算
        
        public const string ITEM_OP_ACTIVITY_HERO_UP = "activity_hero_up"; // 成长
        public const string ITEM_OP_ACTIVITY_BATTLE_PASS_SCORE_REWARD = "activity_battle_pass_score_reward"; // 通行证积分结算
        public const string ITEM_OP_ACTIVITY_BATTLE_PASS_SCORE_ADD_LEVEL = "activity_battle_pass_score_add_level"; // 直接升级
        public const string ITEM_OP_ACTIVITY_SHIP_EQUIP_EXERCISE_EXCHANGE = "activity_ship_equip_exercise_exchange"; // 用兑换卡兑换
        public const string ITEM_OP_ACTIVITY_SHIP_EQUIP_EXERCISE_REIMBURSE = "activity_ship_equip_exercise_reimburse"; // 用卡牌回收兑换
        public const string ITEM_OP_ACTIVITY_LUCKY_WHEEL = "lucky_wheel"; // 幸运转盘消耗
        public const string ITEM_OP_ACTIVITY_LUCKY_WHEEL_REWARD = "lucky_wheel_reward"; // 幸运转盘奖励
        public const string ITEM_OP_ACTIVITY_CRAFTING = "activity_crafting"; // 消耗产出制作
        public const string ITEM_OP_ACTIVITY_CRAFTING_REWARD = "activity_crafting_reward"; // 消耗产出制作免费奖励
        public const string ITEM_OP_ACTIVITY_VOYAGE_REWARD = "activity_voyage_reward"; // 领取航海奖励
        public const string ITEM_OP_ACTIVITY_EXCHANGE = "activity_exchange"; // 运营活动兑换
        public const string ITEM_OP_ACTIVITY_EXCHANGE_SPECIALOFFER = "activity_exchange_specialoffer"; // 运营活动兑换特惠礼包
        public const string ITEM_OP_ACTIVITY_VOYAGE = "activity_voyage"; // 运营活动消耗
        public const string ITEM_OP_ACTIVITY_DONATE = "activity_donate"; // 捐献资源
        /// <summary>
        /// The value is ITEM_OP_ACTIVITY_DONATE's value plus "_back". The same holds for the other
        /// *_BACK constants, each paired with the constant above it and down to
        /// ITEM_OP_ACTIVITY_WISHING_BACK. Nothing here derives one value from the other, so
        /// changing a base value leaves its partner's value unchanged.
        /// </summary>
        public const string ITEM_OP_ACTIVITY_DONATE_BACK = "activity_donate_back"; // 撤销捐献资源
        public const string ITEM_OP_ACTIVITY_DONATE_GIFT_HELP = "activity_donate_gift_help"; // 帮忙购买微利礼包
        public const string ITEM_OP_ACTIVITY_DONATE_GIFT_HELP_BACK = "activity_donate_gift_help_back"; // 撤销帮忙购买微利礼包
        
        public const string ITEM_OP_ACTIVITY_HERO_SECRET_POINT_REWARD = "activity_hero_secret_point_reward"; // 英雄秘闻积分奖励(石头)
        public const string ITEM_OP_ACTIVITY_HERO_SECRET_FINAL_REWARD = "activity_hero_secret_final_reward"; // 英雄秘闻最终奖励(财宝)
        public const string ITEM_OP_ACTIVITY_HERO_SECRET_ADD_QUESTION = "activity_hero_secret_add_question"; // 额外所需问题
        public const string ITEM_OP_ACTIVITY_HERO_SECRET_ADD_QUESTION_BACK = "activity_hero_secret_add_question_back"; // 额外所需问题返还
        public const string ITEM_OP_ACTIVITY_TRANSPORT_REFRESH_SHIP = "activity_transport_refresh_ship"; // 押镖换船
        public const string ITEM_OP_ACTIVITY_TRANSPORT_REFRESH_PLUNDER_SHIP = "activity_transport_refresh_plunder_ship"; // 押镖换劫船
        public const string ITEM_OP_ACTIVITY_TRANSPORT_REFRESH_PLUNDER_SHIP_BACK = "activity_transport_refresh_plunder_ship_back"; // 押镖换船返还
        /// <summary>
        /// From here through ITEM_OP_ACTIVITY_BOUNTY_UNION_REWARD, each value itself begins with
        /// "item_op_", unlike neighbours such as "activity_transport_refresh_ship". Equality needs
        /// the full prefixed string, not the shorter form the field name suggests.
        /// </summary>
        public const string ITEM_OP_ACTIVITY_TRANSPORT_ESCORT_REWARD = "item_op_activity_transport_escort_reward"; // 押镖商队结算
        public const string ITEM_OP_ACTIVITY_TRANSPORT_PLUNDER_REWARD = "item_op_activity_transport_plunder_reward"; // 劫镖商队结算
        public const string ITEM_OP_ACTIVITY_TRANSPORT_REVENGE_REWARD = "item_op_activity_transport_revenge_reward"; // 报复商队结算
        public const string ITEM_OP_ACTIVITY_TAVERN_ADVENTURE_REFRESH = "item_op_item_op_activity_tavern_adventure_refresh"; // 刷新酒馆奇遇
        public const string ITEM_OP_ACTIVITY_TAVERN_ADVENTURE_OPEN_GLASS = "item_op_item_op_activity_tavern_adventure_open_glass"; // 打开单张玻璃板
        public const string ITEM_OP_ACTIVITY_TAVERN_ADVENTURE_OPEN_GLASS_BACK = "item_op_item_op_activity_tavern_adventure_open_glass_back"; // 返还单张玻璃板
        public const string ITEM_OP_ACTIVITY_TAVERN_ADVENTURE_OPEN_ALL_GLASS = "item_op_item_op_activity_tavern_adventure_open_all_glass"; // 打开所有玻璃板
        public const string ITEM_OP_ACTIVITY_TAVERN_ADVENTURE_OPEN_ALL_GLASS_BACK = "item_op_item_op_activity_tavern_adventure_open_all_glass_back"; // 返还所有玻璃板
        public const string ITEM_OP_ACTIVITY_BOUNTY_REFRESH_PLAYER_TASK = "item_op_activity_bounty_refresh_player_task"; // 个人悬赏刷新
        public const string ITEM_OP_ACTIVITY_BOUNTY_REFRESH_PLAYER_TASK_BACK = "item_op_activity_bounty_refresh_player_task_back"; // 个人悬赏刷新失败返还
        public const string ITEM_OP_ACTIVITY_BOUNTY_REFRESH_UNION_TASK = "item_op_activity_bounty_refresh_union_task"; // 联对悬赏刷新
        public const string ITEM_OP_ACTIVITY_BOUNTY_REFRESH_UNION_TASK_BACK = "item_op_activity_bounty_refresh_union_task_back"; // 联对悬赏刷新失败返还
        public const string ITEM_OP_ACTIVITY_BOUNTY_UNION_REWARD = "item_op_activity_bounty_union_reward"; // 悬赏联盟结算
        public const string ITEM_OP_ACTIVITY_HERO_UP_ROUTE_CURE_HERO = "activity_hero_up_route_cure_hero"; // 修复英雄
        public const string ITEM_OP_ACTIVITY_HERO_UP_ROUTE_LEVEL_GIFT = "activity_hero_up_route_level_gift"; // 等级能力礼包
        public const string ITEM_OP_ACTIVITY_HERO_UP_ROUTE_LOSE_GIFT = "activity_hero_up_route_lose_gift"; // 沉没成本礼包
        public const string ITEM_OP_ACTIVITY_UNDERPANTS_FINAL_REWARD = "activity_underpants_final_reward";
        
        public const string ITEM_OP_OPEN_CHEST = "open_chest"; // 开宝箱
        
        /// <summary>
        /// The value is capitalised, unlike most in this class. Case-sensitive == means
        /// "actv_buy_revive_potion" is not equal to it.
        /// </summary>
        public const string ITEM_OP_ACTV_BUY_REVIVE_POTION = "Actv_Buy_Revive_Potion";

        ///上一世界他类争霸（王权、联盟战）
        public const string KVK_WORLD_REWARD = "kvk_world_reward";

        ///征服之海
        public const string SEA_OF_KING_REWARD = "sea_of_king_world_reward";

        ///城邦任务宝箱
        public const string ITEM_OP_DAILY_TASK_BOX_REWARD = "daily_task_box_reward";

        ///使用道具：英雄精力重置和恢复
        public const string ITEM_OP_USE_HERO_REGAIN = "use_item_hero_regain";
        public const string TROOP_EXPLORE_CARRY = "troop_explore_carry";//探索采集
        public const string BUILDING_UPGRADE_REWARD = "building_upgrade_reward";  // 朗提后建筑每日升级奖励
        public const string BUILDING_UPGRADE_STAR_REWARD = "building_upgrade_star_reward"; // 建筑升星奖励

        public const string PORT_BUILDING_COMPENSATION = "port_building_compensation"; // 港口改策补偿
        public const string HERO_GIFT_GIVE = "hero_gift_give"; // 赠送好感度礼物
        public const string MAIL_GLOBAL_COMPENSATION = "mail_global_compensation"; // 补偿邮件
        public const string MAIL_ATTACHMENT = "mail_attachment"; // 附件邮件
        public const string MAIL_WELCOME = "mail_welcome"; // 创角邮件
        public const string MAIL_REGISTER = "mail_register"; // 注册邮件
        public const string MAIL_UNION_RECOMMEND_FAIL = "mail_union_recommend_fail";//联合推荐失败

        public const string HERO_FUSION = "hero_fusion"; // 英雄换装切换造型

        public const string WONDER_REGISTER = "wonder_register"; // 奇观修建

        public const string UNION_CREATE = "union_create"; // 创建联盟
        /// <summary>
        /// The field names say CHANGE, but the four values begin with "union_update_": name,
        /// nickname, flag and nation_flag. Only the values take part in comparisons.
        /// </summary>
        public const string UNION_CHANGE_NAME = "union_update_name"; // 改名 联盟预留道具更新日志
        public const string UNION_CHANGE_NICKNAME = "union_update_nickname"; // 改昵称 联盟预留道具更新日志
        public const string UNION_CHANGE_FLAG = "union_update_flag"; // 改联旗 联盟预留道具更新日志
        public const string UNION_CHANGE_NATION_FLAG = "union_update_nation_flag"; // 改国旗 联盟预留道具更新日志
        public const string UNION_OPEN_RECRUIT = "union_open_recruit"; // 开启招募 联盟预留道具更新日志
        public const string UNION_INVITE_TELEPORT = "union_invite_teleport"; // 联盟召集传送 联盟预留道具更新日志
        public const string UNION_TRAP_DAMAGE_REWARD = "union_trap_damage_reward";//联盟城防奖励

        public const string PLAYER_CHANGE_NAME = "player_change_name"; // 玩家改名
        public const string PLAYER_CHANGE_NAME_FAIL = "player_change_name_fail"; // 玩家改名失败
        public const string PLAYER_UNLOCK_HEAD_FRAME_COMPENSATE = "player_unlock_head_frame_compensate"; // 玩家解锁头像框补偿
        public const string PLAYER_UNLOCK_SKIN_COMPENSATE = "player_unlock_skin_compensate"; // 玩家解锁皮肤补偿
        public const string PLAYER_UNLOCK_TITLE_COMPENSATE = "player_unlock_title_compensate"; // 玩家解锁称号补偿
        public const string PLAYER_UNLOCK_FURNITURE_SKIN_COMPENSATE = "player_unlock_furniture_skin_compensate"; // 玩家解锁家具皮肤补偿
        
        public const string SHOPITEM_BUY_ITEM = "shopitem_buy_item"; // 购买商品
        
        public const string ITEM_OP_TELEPORT_CITY_PRE_REDUCE_PROP = "item_op_teleport_city_pre_reduce_prop"; // 传送入城预扣道具
        public const string ITEM_OP_TELEPORT_CITY_FAIL_RETURN_PROP = "item_op_teleport_city_fail_return_prop"; // 传送入城失败返还道具
        public const string ITEM_OP_TELEPORT_SHIP_PRE_REDUCE_PROP = "item_op_teleport_ship_pre_reduce_prop"; // 船只传送预扣道具
        public const string ITEM_OP_TELEPORT_SHIP_FAIL_RETURN_PROP = "item_op_teleport_ship_fail_return_prop"; // 船只传送失败返还道具
        public const string ITEM_OP_TELEPORT_CITY_GEM = "item_op_teleport_city_gem"; // 钻石传送
        public const string ITEM_OP_ACTIVITY_UNCLAIMED_REWARD = "item_op_activity_unclaimed_reward"; // 活动领取未领取奖励弹窗
        public const string ITEM_OP_ACTIVITY_CLOSE_ITEM_RECYCLE = "item_op_activity_close_item_recycle"; // 关闭活动道具回收
        public const string ITEM_OP_ACTIVITY_CLOSE_ITEM_RECYCLE_REPLACE = "item_op_activity_close_item_recycle_replace"; // 替换活动道具回收
        public const string ITEM_OP_RECOVER_CITY_HP_GEM = "item_op_recover_city_hp_gem"; // 修复城防
        public const string ITEM_OP_INTELLIGENCE_TASK_REWARD = "item_op_intelligence_task_reward"; // 情报站任务奖励
        
        /// <summary>
        /// Unlike MAIL_WELCOME or MAIL_ATTACHMENT, this value has no "mail_" prefix, and neither
        /// does MAIL_OP_VIP_EXPIRED ("vip_expired"). Grouping mail reasons by that prefix in the
        /// value would leave both out.
        /// </summary>
        public const string MAIL_HOSPITAL_FULL = "hospital_full"; // 医院满了溢出的士兵邮件
        public const string ITEM_OP_INTELLIGENCE_GEM_BUY_STORE_NUM = "item_op_intelligence_gem_buy_store_num"; // 情报站购买储存次数
        public const string TROOP_SPEED_UP = "troop_speed_up"; // 加速行军
        /// <summary>
        /// The value is ItemOPSpeedUp's "speed_up" plus "_return". It differs from
        /// ItemOPSpeedUpFailedReturn ("speed_up_failed_return"), so the two return tags never
        /// compare equal.
        /// </summary>
        public const string ItemOPSpeedUpReturn = "speed_up_return";
        public const string ITEM_OP_CITY_USE_ITEM_FAIL_RETURN = "item_op_city_use_item_fail_return"; // 城内使用直接使用道具
        public const string ItemOPSpeedUp = "speed_up"; // 技能加速
        public const string ItemOPSpeedUpFailedReturn = "speed_up_failed_return"; // 加速失败的值扣除
        public const string PVP_DEFEATED_AWARD = "pvp_defeated_award"; // PVP失败结算
        public const string FURNITURE_PRODUCTION = "furniture_production"; // 家具材料产出
        public const string SOLDIER_START_RECRUIT_SOLDIER = "start_recruit_soldier"; // 医院开始招募
        public const string SOLDIER_FINISH_RECRUIT_SOLDIER = "finish_recruit_soldier"; // 医院结束招募
        public const string SOLDIER_CANCEL_RECRUIT_SOLDIER = "cancel_recruit_soldier"; // 医院取消招募
        public const string SOLDIER_START_CURE_SOLDIER = "start_cure_soldier"; // 治疗士兵开始
        public const string SOLDIER_FINISH_CURE_SOLDIER = "finish_cure_soldier"; // 治疗士兵完成
        public const string TROOP_DEPOT_ADD_SOLDIER = "troop_depot_add_soldier"; // 筹备地补兵
        public const string ITEM_OP_USE_ITEM_GAIN_SOLDIER = "item_op_use_item_gain_soldier"; // 方舟补兵道具
        public const string ON_TROOP_REMOVED_RETURN_SOLDIER = "on_troop_removed_return_soldier"; // 行军取消返还士兵
        public const string GEN_TROOP_INFO_DATA_USE_SOLDIER = "gen_troop_info_data_use_soldier"; // 使用士兵后返还士气值
        public const string CURE_SERIOUS_AND_DEATH_SOLDIER = "cure_serious_and_death_soldier"; // 治疗士兵中重伤和死亡变轻伤
        public const string ACTIVITY_REVIVE_SOLDIER = "activity_revive_soldier"; // 本服复活士兵活动复活退还
        public const string GET_FREE_RECOMMEND_GIFT_REWARD = "get_free_recommend_gift_reward";//领取免费推荐礼包
        public const string GET_GIFT_TASK_REWARD = "get_gift_task_reward";//领取礼包任务
        public const string SOLDIER_SPEED_UP_CURE_SOLDIER = "speed_up_cure_soldier"; // 加速治疗士兵
        public const string FURNITURE_CREATE_COST = "furniture_create_cost"; // 仓库家具制造扣除材料
        public const string FURNITURE_EXPANSION_ROOM = "furniture_expansion_room"; // 仓库家具扩容扣除材料
        public const string FURNITURE_SPEEDUP_EXPANSION_ROOM = "furniture_speedup_expansion_room"; // 加速仓库家具扩容扣除材料
        public const string FURNITURE_UNLOCK_FURNITURE_SKIN = "furniture_unlock_furniture_skin"; // 家具皮肤解锁扣除皮肤碎片
        public const string SCOUT = "scout";
        public const string PVP_LOSE = "pvp_lose";
        
        public const string UNION_HELP = "union_help"; // 玩家联盟帮助消耗
        public const string TROOP_RECALL = "troop_recall"; //玩家召回消耗
        public const string RANK_THUMBS_UP = "rank_thumbs_up"; // 排行榜点赞
        
        
        public const string FISHING_UPGRADE_WEAPON = "fishing_upgrade_weapon";//钓鱼升级武器
        public const string FISHING_COMPLETE_LEVEL = "fishing_complete_level";//钓鱼通关关卡
        public const string ACTIVITY_FISHING_COMPLETE_LEVEL = "activity_fishing_complete_level";//钓鱼活动通关首次或试练关卡奖励
        public const string ACTIVITY_FISHING_SERVICE_COMPLETE_LEVEL = "activity_fishing_service_complete_level";//钓鱼活动小目标奖励
        public const string FISHING_HANGUP_REWARD = "fishing_hangup_reward";//钓鱼挂机结算
        public const string FISHING_GOAL_REWARD = "fishing_goal_reward";//钓鱼通关关卡目标
        public const string FISHING_HERO_REWARD = "fishing_hero_reward";//钓鱼鱼池奖励
        public const string UNION_GIFT = "union_gift";//联盟礼物
        public const string UNION_GIFT_CHEST = "union_gift_chest";//联盟礼物
        public const string UNION_TECH_DONATE = "union_tech_donate";//发起联盟通用技术捐赠
        public const string HERO_SKILL_UP = "hero_skill_up";//主动与被动技能升级
        public const string HERO_SKILL_USE = "hero_skill_use";//活跃技能
        public const string HERO_HURT_BY_SKILL = "hero_hurt_by_skill";//扣血-活跃技能
        public const string HERO_HURT_BY_ACTIVITY = "hero_hurt_by_activity";//扣血-活动
        public const string HERO_HURT_BY_GM = "hero_hurt_by_gm";//扣血-GM
        public const string EXPLORE_SCOUT = "explore_scout";//探险科研
        public const string SKILL_RECOVER = "skill_recover";//恢复官
        public const string SKILL_TRADE_ADD_RES = "skill_trade_add_res";//军资资源
        public const string TECH_RESEARCH = "tech_research";//科技研究
        /// <summary>
        /// Its partner HERO_SKILL_USE_ITEM_STRONG_BACKUP has this value plus "_backup". That suffix
        /// differs from the "_back" used by the activity return pairs above, so a test on "_back"
        /// at the end of a value does not match it.
        /// </summary>
        public const string HERO_SKILL_USE_ITEM_STRONG = "hero_skill_use_item_strong";
        public const string HERO_SKILL_USE_ITEM_STRONG_BACKUP = "hero_skill_use_item_strong_backup";
        public const string TECH_CANCEL_RESEARCH = "tech_cancel_research";//科技取消研究
        public const string TECH_SPEED_UP_RESEARCH = "tech_speed_up_research";//科技加速研究
        /// <summary>
        /// The trailing "_Receive" is capitalised in both visited values. Because comparison is
        /// case-sensitive, the exact casing has to be kept.
        /// </summary>
        public const string VISITED_ENERGY_REWARD_RECEIVE = "visited_energy_reward_Receive";//拜访加精力
        public const string VISITED_BLUEPRINTS_GIFT_RECEIVE = "visited_blueprints_gift_Receive";//拜访礼包
        public const string VISITED_EXTRA_REWARD = "visited_extra_reward";//拜访额外奖励
        public const string BLACK_MARKET_IDENTIFY = "black_market_identify";
        public const string BLACK_MARKET_SELL = "black_market_sell";
        public const string BIND_ACCOUNT = "bind_account";//绑定账号
        public const string ITEM_OP_VIP_DAILY_SIGN = "vip_daily_sign";
        public const string ITEM_OP_VIP_DAILY_REWARD = "vip_daily_reward";
        public const string MAIL_OP_VIP_EXPIRED = "vip_expired";
        public const string ITEM_OP_WORLD_TREND_SELF_REWARD = "world_trend_self_reward";//世界大势－完成任务
        public const string ITEM_OP_WORLD_TREND_STAGE_REWARD = "world_trend_stage_reward";//世界大势－完成阶段
        public const string BLACK_MARKET_BUY_IDENTIFY_COUNT = "black_market_buy_identify_count";
        public const string STARFISH_BUY = "starfish_buy";
        public const string STARFISH_SELL = "starfish_sell";
        public const string STARFISH_ITEM_EXPIRE = "starfish_item_expire";
        public const string STARFISH_ITEM_REPLACE = "starfish_item_replace";
        public const string SHIP_UPGRADE_COST = "ship_upgrade_cost";//船只升级
        /// <summary>
        /// The capital P in "ship_Part_upgrade_cost" is part of the value. It is not equal to
        /// "ship_part_upgrade_cost", whereas SHIP_PART_REPAIR_COST is all lower case.
        /// </summary>
        public const string SHIP_PART_UPGRADE_COST = "ship_Part_upgrade_cost";//船只部件升级
        public const string SHIP_PART_REPAIR_COST = "ship_part_repair_cost";//船只部件消耗,修复道具
        public const string SHIP_CHANGE_NAME_COST = "ship_change_name_cost";//船只改名
        public const string SHIP_CHANGE_PART_SKIN_COST = "ship_change_part_skin_cost";//船只部件更换皮肤
        public const string SHIP_EQUIP_TASK_REWARD = "ship_equip_task_reward";//船装备团队任务奖励
        public const string SHIP_EQUIP_CHAPTER_TASK_REWARD = "ship_equip_chapter_task_reward";//船装备章节任务奖励
        public const string PLAYER_UNLOCK_SHIP_SKIN_COMPENSATE = "player_unlock_ship_skin_compensate";
        public const string UNION_TRAP_STRENGTHEN = "union_trap_strengthen";
        public const string UNION_CREATE_EXPD_TP = "union_create_expd_tp"; // 创建总指挥部传送门
        public const string UNION_RESET_EXPD_TP_CD = "union_reset_expd_tp_cd"; // 重置总指挥部传击门CD
        public const string HERO_FAVOR_LEVEL_REWARD =  "hero_favor_level_reward";//提升英雄好感奖励
        public const string HERO_STORY_REWARD = "hero_story_reward"; // 英雄剧情 
        public const string UNION_FIRST_JOIN = "union_first_join"; // 第一次加入有实力的联盟
        public const string BLACKMARKET_OPEN_REWARD ="blackmarket_open_reward"; // 红灯开启奖励
        public const string UNION_MAIL_WELCOME = "union_mail_welcome";//联盟无愧者欢迎邮件
        public const string UNION_MAIL_ACCEPT_JOIN = "union_mail_accept_join";//联盟无愧者邮件
        public const string UNION_MAIL_REJECT_JOIN = "union_mail_reject_join";//联盟无愧者邮件 
        /// <summary>
        /// Shares the value "igame" with IGAME_GIFT. Since constants compare by value, a test
        /// against either constant accepts both, and a reason string alone cannot tell them apart.
        /// </summary>
        public const string IGAME_MAIL = "igame";
        public const string ARENA_REWARD = "arena_reward";
        public const string ARENA_CHALLENGE = "arena_challenge";
        public const string ARENA_MATCH_REFRESH = "arena_match_refresh";//刷新对手
        
        public const string UNION_WAREHOUSE_DONATE = "union_warehouse_donate";//联盟关税仓库捐赠
        public const string DATE_MEMORY_DATE  = "date_memory_date";//约会记忆密会奖励
        public const string DATE_MEMORY_ADD_BY_ITEM_USE  = "date_memory_add_by_item_use";//使用道具增加记忆值
        public const string DATE_MEMORY_CLAIM_MEMORY  = "date_memory_claim_memory";//约会记忆记忆领取奖励
        public const string DATE_MEMORY_UPGRADE_LEVEL = "date_memory_upgrade_level";//升级约会记忆
        public const string DATE_MEMORY_UPGRADE_STAR = "date_memory_upgrade_star";//升星约会记忆
        public const string DATE_MEMORY_ACTIVITY_END = "date_memory_activity_end";//活动结束回退约会记忆
        
        public const string UNION_CREATE_SHIP = "union_create_ship";//造船造船点扣除
        public const string UNION_UPGRADE_SHIP = "union_upgrade_ship";//升級扣除加速和开工所需
        public const string UNION_UPGRADE_SHIP_SPEEDUP = "union_upgrade_ship_speedup";//加速扣除加速和开工所需
        public const string SOLDIER_ENHANCE = "soldier_enhance";
        /// <summary>
        /// SOLDIER_TRAINING and SOLDIER_UPGRADE are capitalised, while SOLDIER_ENHANCE just above
        /// is lower case. Each must be matched with its own casing.
        /// </summary>
        public const string SOLDIER_TRAINING = "Soldier_Training";
        public const string SOLDIER_UPGRADE = "Soldier_Upgrade";
        public const string UNION_SPEEDUP_SHIP_RECRUIT_SOLDIER = "union_speedup_ship_recruit_soldier";//舰船造兵加速通用
        public const string SHIP_SOLDIER_START_RECRUIT_SOLDIER = "start_recruit_ship_soldier"; // 工坊开始招募
        public const string SHIP_SOLDIER_CANCEL_RECRUIT_SOLDIER = "cancel_recruit_ship_soldier"; // 工坊取消招募
        public const string SHIP_START_REPAIR_UNION_SHIP = "start_repair_union_ship"; //船厂修繕
        public const string UNION_RECYCLE_SHIP_SPEEDUP = "union_recycle_ship_speedup";//船只修理加速通用
        public const string SHIP_SOLDIER_PAY_SAILOR_SALARY = "pay_ship_sailor_salary"; // 工坊发钱
        public const string UNION_SPEEDUP_TECH_RESEARCH = "union_speedup_tech_research";//联盟研究加速
        public const string UNION_SPEEDUP = "union_speedup";//联盟通用加速
        public const string INIT_RES = "init_res";//补偿
        public const string UNION_PIRATE_REWARD = "union_pirate_reward";// 海盗做任务奖励
        public const string UNION_PIRATE_TASK_REWARD = "union_pirate_task_reward";// 海盗任务奖励
        public const string COMPOSE_SHIP_EQUIP_MATERIAL = "compose_ship_equip_material";// 合成船装备材料
        public const string SHIP_EQUIP_UPGRADE = "ship_equip_upgrade";// 升级船装备
        public const string SHIP_EQUIP_COMPOSE = "ship_equip_compose";// 合成船装备
        public const string SHIP_EQUIP_DECOMPOSE = "ship_equip_decompose";// 分解船装备
        public const string SHIP_EQUIP_REPAIR = "ship_equip_repair";// 修理船装备
        public const string SHIP_PART_SPEED_UP = "ship_part_speed_up";// 船只配件加速
        public const string SHIP_ASSEMBLY_UPGRADE_LEVEL_UP = "ship_assembly_upgrade_level_up";// 船只组装升级消耗道具
        public const string SHIP_ASSEMBLY_UPGRADE_STAR_UP = "ship_assembly_upgrade_star_up";// 船只组装升星扣除道具.
        public const string RECEIVE_SHIP_ASSEMBLY_STAR_REWARD = "receive_ship_assembly_star_reward";// 领取船只组装升星任务奖励
        public const string SHIP_ASSEMBLY_SKILL_COMPOSED = "ship_assembly_skill_composed";// 船只组装技能合成新技能
        public const string SHIP_ASSEMBLY_SKILL_UPGRADE = "ship_assembly_skill_upgrade";// 船只组装技能升级消耗道具
        public const string REDUCE_SHIP_EQUIP_DURABILITY = "reduce_ship_equip_durability";// 减少船配件的耐久度
        public const string BLACKMARKET_TASK_REWARD = "blackmarket_task_reward";// 黑市任务奖励
        public const string BLACKMARKET_WEEK_TASK_REWARD = "blackmarket_week_task_reward";// 黑市周任务奖励
        public const string ACTIVITY_PUZZLE_TASK_FAST_FINISH = "activity_puzzle_task_fast_finish";// 拼色块活动快速完成
        public const string RECEIVE_SHIP_EQUIP_COLLECT_REWARD = "receive_ship_equip_collect_reward";// 装备收集个人任务奖励

        // Hero Equip 
        public const string HERO_EQUIP_DECOMPOSE = "hero_equip_decompose";//英雄装备分解
        public const string HERO_EQUIP_AUTO_DECOMPOSE = "hero_equip_auto_decompose";//英雄装备自动分解
        public const string HERO_EQUIP_UPGRADE = "hero_equip_upgrade";//英雄装备升级
        public const string HERO_EQUIP_ENCHANT_UPGRADE = "hero_equip_enchant_upgrade";//英雄装备附魔材料改变
        public const string HERO_EQUIP_PUT_ON = "hero_equip_put_on";//英雄装备装备到英雄身上
        public const string HERO_EQUIP_TAKE_OFF = "hero_equip_take_off";//英雄装备脱下
        
        public const string ROUTE_RAID_REWARD = "route_raid_reward"; //通行证－自动扫荡奖励
        public const string ROUTE_CHALLENGE = "route_challenge"; //通行证－个人挑战
        public const string ROUTE_FIRST_REWARD = "route_first_reward"; //通行证－单人挑战首杀奖励
        /// <summary>
        /// The value "activity_revive_buy_potion" differs from ITEM_OP_ACTV_BUY_REVIVE_POTION
        /// ("Actv_Buy_Revive_Potion"), so the two constants are separate reasons and equality never
        /// joins them.
        /// </summary>
        public const string ITEM_OP_ACTIVITY_REVIVE_BUY_POTION = "activity_revive_buy_potion"; // 活动-士兵复活大礼包购买药水
        public const string ITEM_OP_ACTIVITY_REVIVE_USE_POTION = "activity_revive_use_potion"; // 活动-士兵复活大礼包使用药水治疗
        public const string ITEM_OP_HERO_COMMON_LEVEL_UP = "hero_common_level_up"; // 英雄通用经验升级
        public const string ITEM_OP_RALLY_IMMEDIATE_GO = "rally_immediate_go";//集结-立即前往
        public const string ITEM_OP_SHIP_SKILL_EXCHANGE_PIECE = "ship_skill_exchange_piece";//基地-船长技能兑换技能碎片
        public const string ITEM_OP_STAR_ITEM_EXCHANGE_PIECE = "star_item_exchange_piece";//星道具兑换星碎片
        public const string ITEM_OP_ACTIVITY_WISHING = "activity_wishing";  // 消耗道具参与许愿
        public const string ITEM_OP_ACTIVITY_WISHING_BACK = "activity_wishing_back";  // 消耗道具失败返还

        public const string CHANGE_SERVER_NAME = "change_server_name";  // 账号改服，改名
        public const string THIEF_FRISK = "thief_frisk"; // 搜身
        public const string PLAYER_UNLOCK_HERO_SKIN_COMPENSATE = "player_unlock_hero_skin_compensate"; // 玩家解锁武将皮肤补偿
        
        /// <summary>
        /// Same value as IGAME_MAIL, so the two cannot be told apart once turned into a string.
        /// </summary>
        public const string IGAME_GIFT = "igame"; // 领取海滨轶闻礼包奖励
        public const string STALL_GIFT = "stall"; // 领取摊位收入奖励
        public const string ACTIVITY_GIFT = "activity"; // 领取活动礼包奖励
        public const string ARENA_GIFT = "arena"; // 领取擂台礼包奖励
        public const string PLAYER_PIRATE_INVASION = "player_pirate_invasion";   // 海盗入侵
        /// <summary>
        /// "BlackMarketRank", like "TimeCycle" and "freeSoldier" below, uses mixed casing rather
        /// than underscores. These values are matched exactly as written.
        /// </summary>
        public const string BLACKMARKETRANK_GIFT = "BlackMarketRank";
        /// <summary>
        /// Several of these values are single short words. Whole-string equality keeps "daily"
        /// distinct from "daily_task_box_reward" and "activity" distinct from every "activity_"
        /// value, although a prefix test would not.
        /// </summary>
        public const string DAILY_GIFT = "daily"; // 领取每日礼包奖励
        public const string FREESOLDIER_GIFT = "freeSoldier"; // 领取补兵
        public const string SOLDIER_GIFT = "soldier"; // 领取治疗兵
        /// <summary>
        /// "gm" is not among the values isGmReason accepts, so isGmReason(GM_GIFT) returns false.
        /// </summary>
        public const string GM_GIFT = "gm"; // gm
        public const string TIMECYCLE_GIFT = "TimeCycle"; // 领取时间周期
        public const string BASIC_GIFT = "basic"; // 领取基础礼包
        public const string WEEK_GIFT = "week"; // 领取周礼
        public const string TRIGGER_GIFT = "trigger"; // 触发领取奖励
        
        
        public const string REMOVE_GITF_SAME_GROUP = "same_group";//因同组的购买提前删除推荐礼包礼包

        public const string ITEM_OP_DONATE_UNION_ACCESS_INFLUENCE = "donate_union_access_influence"; // 联盟势力力量捐赠
        /// <summary>
        /// The value is ITEM_OP_DONATE_UNION_ACCESS_INFLUENCE's value plus "_overflow".
        /// ITEM_OP_DONATE_MAP_INFLUENCE_OVERFLOW relates to its base the same way.
        /// </summary>
        public const string ITEM_OP_DONATE_UNION_ACCESS_INFLUENCE_OVERFLOW = "donate_union_access_influence_overflow"; // 联盟势力力量捐赠溢出
        public const string ITEM_OP_DONATE_MAP_INFLUENCE = "donate_map_influence"; // 联盟势力制图捐赠
        public const string ITEM_OP_DONATE_MAP_INFLUENCE_OVERFLOW = "donate_map_influence_overflow"; // 联盟制图捐赠溢出
        public const string ITEM_OP_TELEPORT_EXPD_UNION_BASE = "teleport_expd_union_base"; // 传送入总指挥部
        public const string ITEM_OP_UNLOCK_EXP_TILE_MIST = "unlock_exp_tile_mist";//解锁指定区域的迷雾
        public const string ITEM_OP_ACTIVITY_PROGRESS_PACK_FINAL_REWARD = "activity_progress_pack_final_reward";//进度礼包最终奖励
        public const string ITEM_GET_BY_USE_ITEM_CFG_ID = "use_item_cfg_id";
        
        public const string HERO_EQUIP_SEASON_ENCHANTMENT_UPGRADE = "hero_equip_season_enchantment_upgrade";//英雄赛季附魔装备附魔
        public const string ITEM_OP_EXPD_CLAIM_DAILY_REWARD = "expd_claim_daily_reward";
        public const string ITEM_OP_ACTIVITY_DIAMOND_REBATE_RECEIVE = "activity_diamond_rebate_receive"; // 阶梯返利领取返利
        /// <summary>
        /// These four values are PascalCase, and "UpgradeBuilding" occurs inside
        /// "FinishUpgradeBuilding". == keeps them apart, but a Contains test for UPGRADE_BUILDING
        /// would also match FINISH_UPGRADE_BUILDING.
        /// </summary>
        public const string FINISH_UPGRADE_BUILDING = "FinishUpgradeBuilding";
        public const string UNLOCK_BUILDING = "UnlockBuilding";
        public const string UPGRADE_SOLDIER_EQUIP = "UpgradeSoldierEquip";
        public const string UPGRADE_BUILDING = "UpgradeBuilding";

        public const string MANUFACTURE_COST = "manufacture_cost"; // 过穷点资源转化：转化消耗道具
        public const string MANUFACTURE_BACK = "manufacture_back"; // 过穷点资源转化：转化失败返还道具
        public const string ROUTE_PACK = "route_pack"; // 英雄聚义：礼包购买
        
        public const string UNION_MERGE = "union_merge"; // 联盟和平合并，未加入联盟玩家资源返还

        
        /// <summary>
        /// None of the constant values in this class contain "|". So for a base tag taken from
        /// here, SplitReason's first part is exactly that tag. A value containing "|" would be cut
        /// at the separator by SplitReason.
        /// </summary>
        public const string REASON_SUB_ID_SEPARATOR = "|"; // 产出原因子id分隔符
        /// <summary>
        /// The parts are joined by string interpolation, which formats reasonSubId with its
        /// ToString. For example, GetNewReason(ITEM_OP_GACHA_DRAW, 42) gives "gacha_draw|42". A
        /// null reasonSubId formats as empty, giving "gacha_draw|", and a sub id whose text
        /// contains "|" is inserted unchanged.
        /// </summary>
        public static string GetNewReason(string reason, object reasonSubId) => $"{reason}{REASON_SUB_ID_SEPARATOR}{reasonSubId}";
        /// <summary>
        /// Only checks that the separator appears somewhere in the string. A true result does not
        /// guarantee a non-empty sub id: "gacha_draw|" passes. A null reason throws
        /// NullReferenceException, because Contains is called on it.
        /// </summary>
        public static bool CheckHasReasonSubId(string reason) => reason.Contains(REASON_SUB_ID_SEPARATOR);
        /// <summary>
        /// Precondition: reason must contain the separator, for example as confirmed by
        /// CheckHasReasonSubId. A bare tag splits into one element, so real[1] throws
        /// IndexOutOfRangeException. "gacha_draw|42" returns ("gacha_draw", "42"). "a|b|c" returns
        /// ("a", "b") and drops "c", so a sub id containing "|" does not survive the round trip.
        /// </summary>
        public static (string, string) SplitReason(string reason)
        {
            // Split without options keeps empty entries. So "gacha_draw|" gives ("gacha_draw", "")
            // and "|42" gives ("", "42"), rather than throwing.
            var real = reason.Split(REASON_SUB_ID_SEPARATOR);
            return (real[0], real[1]);
        }
        /// <summary>
        /// Exact, case-sensitive equality against ItemOPGMAddItem, ItemOPGMReduceItem and
        /// HERO_HURT_BY_GM only. A joined tag such as "gm_add_item|5" returns false until split. A
        /// null reason equals none of the three and returns false, because string == handles null
        /// without throwing.
        /// </summary>
        public static bool isGmReason(string reason) => reason == ItemOPGMAddItem || reason == ItemOPGMReduceItem || reason == HERO_HURT_BY_GM;
        
        /// <summary>
        /// These constants are declared after the helpers, but member order in a C# class has no
        /// effect. They behave exactly like the constants above, and SplitReason's result can be
        /// compared with them the same way.
        /// </summary>
        public const string ACTIVITY_HERO_SKILL_SELL_RECORD_REWARD = "activity_hero_skill_sell_record_reward";//记录赠送技能福利活动奖励
        public const string ACTIVITY_HERO_SKILL_SELL_REWARD = "activity_hero_skill_sell_reward";//珍藏英雄技能返购活动奖励
        public const string ITEM_OP_ACTIVITY_UNION_MERGE = "activity_union_merge"; // 部落争霸：联盟合并
        public const string ITEM_OP_ACTIVITY_WISHING_POOL_REWARD = "item_op_activity_wishing_pool_reward";//许愿池活动奖励
        public const string ITEM_OP_ACTIVITY_DWARF_SPECIAL_REWARD = "activity_dwarf_special_reward";//武将特训活动奖励
        public const string ITEM_OP_HERO_STICKER_POINT_REWARD = "hero_sticker_point_reward";//贴纸积分奖励
        public const string ITEM_OP_MICHELIN_DAILY_REWARD = "michelin_daily_reward";//米其林菜谱-每日奖励
        public const string ITEM_OP_HERO_STICKER_UNLOCK = "hero_sticker_unlock";//贴纸解锁
        public const string ITEM_OP_HERO_AUTO_PROMOTION = "hero_auto_promotion";//英雄自动升星
        public const string ITEM_OP_ACTIVITY_HERO_CHAMPION_ROAD_ITEM_COST = "item_op_activity_hero_champion_road_item_cost";//扣除道具获得展示概率提升
        public const string ITEM_OP_ACTIVITY_HERO_CHAMPION_ROAD_CHANCE = "item_op_activity_hero_champion_road_chance";//获得英雄展示概率提升
        //参观包 start
        public const string ITEM_OP_ACTIVITY_VISIT_PACK_RECEIVE_DAILY_REWARD = "item_op_activity_visit_pack_receive_daily_reward";//参观包-每日奖励
        public const string ITEM_OP_ACTIVITY_VISIT_PACK_EXCHANGE_COST = "item_op_activity_visit_pack_exchange_cost";//参观包-兑换礼物扣除不可兑换点
        public const string ITEM_OP_ACTIVITY_VISIT_PACK_EXCHANGE_GAIN = "item_op_activity_visit_pack_exchange_gain";//参观包-兑换礼物获得
        public const string ITEM_OP_ACTIVITY_VISIT_PACK_EXCHANGE_ERROR_RETURN = "item_op_activity_visit_pack_exchange_error_return";//参观包-兑换礼物失败返还
        public const string ITEM_OP_ACTIVITY_VISIT_PACK_ACTIVITY_END_REMOVE = "item_op_activity_visit_pack_activity_end_remove";//参观包-活动结束移除不可兑换点
        //参观包end
        public const string UNION_RES_KVK_SEASON_CLEAR = "union_res_kvk_season_clear";  // 季结算所有资源清0
        public const string UNION_MP_BOX_REWARD = "union_mp_box_reward";//作战室万幸奖励
        public const string ITEM_OP_ACTIVITY_WISHING_POOL_STAGE_REWARD = "item_op_activity_wishing_pool_stage_reward";//许愿池活动奖励关卡奖励
        public const string ITEM_OP_ACTIVITY_PIRATE_INVASION_PLUNDER_RETURN = "item_op_activity_pirate_invasion_plunder_return";//海盗大入侵-劫掠结算返还
        public const string ITEM_OP_ACTIVITY_PIRATE_INVASION_VICTORY_REWARD = "item_op_activity_pirate_invasion_victory_reward";//海盗大入侵-海盗击败后杀敌奖励
        public const string ITEM_OP_ACTIVITY_PIRATE_INVASION_DEFEAT_REWARD = "item_op_activity_pirate_invasion_defeat_reward";//海盗大入侵-海盗存活后补偿
        public const string ITEM_OP_ACTIVITY_GVG_LOTTERY = "item_op_activity_gvg_lottery";     // 联盟战幸运抽取
        public const string ITEM_OP_SOLDIER_LV_GIFT = "soldier_lv_gift";//兵种等级限时礼物
        public const string ITEM_OP_ACTIVITY_GVG_DAILY_FREE_REWARD = "item_op_activity_gvg_daily_free_reward"; //联盟战-联盟战日免费奖励
        public const string ITEM_OP_BUILDING_HERO_GIFT = "building_hero_gift";   // 新英雄城墙礼包
        public const string ITEM_OP_BUILDING_PACK_GIFT = "building_pack_gift";   // 新英雄城墙礼包子类
        public const string HERO_SKILL_TALENT_TRIAL = "hero_skill_talent_trial"; // 武将技能天赋试炼
        public const string PAY_SHIP_GIFT = "pay_ship_gift";    //船只赠送

        public const string ACTIVITY_HERO_VERIFY_CREATE_MONSTER = "activity_hero_verify_create_monster";//武将开创-生成怪物

        /// <summary>
        /// The value begins with "item_op_", as ITEM_OP_ACTIVITY_GVG_LOTTERY's does, while
        /// ITEM_OP_DONATE_MAP_INFLUENCE's does not. Comparisons must use the full value as written.
        /// </summary>
        public const string ITEM_OP_ACTIVITY_WONDER_SCORE_DONATE = "item_op_activity_wonder_score_donate";     // 奇观排名赠礼捐赠
    }
}
