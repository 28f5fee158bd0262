/*
 * Collects fixed ids from the marquee and mail tables, plus a few rule tip id lists, as named
 * constants so other code can refer to table rows by name. Const values are copied into calling
 * code when it is compiled, so a changed value reaches only code rebuilt against it. The static
 * readonly members are read at run time instead.
 */
using System.Collections.Generic;

namespace GameCommon.Const
{
    public static class TableConst
    {
        // 跑马灯表
        public const int MARQUEE_STOP_SERVER_ID = 100101;                          //关服公告
        public const int MARQUEE_UPGRADE_UNION_SHIP_FINISHED_ID = 200108;           //联盟战舰升级完成
        public const int MARQUEE_WONDER_BATTLE_ID = 300101;                         //奇迹巨兽被攻击提醒
        public const int MARQUEE_BE_SCOUT_ID = 300102;                              //部队被侦察提醒
        public const int MARQUEE_BE_ATTACK_ID = 300103;                             //部队被攻击提醒
        public const int MARQUEE_EXPLORE_FINISH_ID = 300109;                        //探险完成提醒
        public const int MARQUEE_START_UNION_TRAP_ID = 300113;                      //放置联盟陷阱成功提醒
        public const int MARQUEE_BE_INVITED_RALLY_ID = 300112;                      //被联盟战招募跑马灯
        public const int MARQUEE_BUILDING_FINISH_ID = 300104;                       //建造完成提醒
        public const int MARQUEE_TECH_FINISH_ID = 300105;                           //研究完成提醒
        public const int MARQUEE_RECRUIT_FINISH_ID = 300106;                        //招募完成提醒
        public const int MARQUEE_HOSPITAL_WARNING_ID = 300107;                      //伤兵营容量预警
        public const int MARQUEE_ORDER_FINISH_ID = 300108;                          //指令完成提醒
        public const int MARQUEE_FISHING_FINISH_ID = 300110;                        //钓鱼完成提醒
        public const int MARQUEE_UNION_TECH_DONATE_COUNT_ID = 300111;               //联盟科技捐赠次数变化跑马灯
        public const int MARQUEE_IMPEACH_UNION_LEADER_ID = 300115;                  //联盟弹劾盟主成功提醒
        public const int MARQUEE_LUCKY_WHEEL_ID = 400001;                           //幸运转盘
        public const int MARQUEE_ACTIVITY_CRAFTING_ID = 400002;                     //打造活动完成跑马灯
        public const int MARQUEE_ACTIVITY_VOYAGE_ID = 400004;                       //航海活动完成跑马灯
        public const int MARQUEE_ACTIVITY_TAVERN_ADVENTURE_ITEM_ID = 400005;        //酒馆探险道具活动完成跑马灯
        public const int MARQUEE_ACTIVITY_TAVERN_ADVENTURE_ID = 400006;            //酒馆探险活动完成跑马灯
        public const int MARQUEE_UNION_SHIP_BE_SCOUT_ID = 200109;                   //联盟战舰被侦察
        public const int MARQUEE_UNION_SET_DONATE_ITEM = 200105;                    //设置战顶捐赠道具
        public const int MARQUEE_RECYCLE_UNION_SHIP_FINISHED_ID = 200107;           //联盟战舰回收完成
        public const int MARQUEE_START_OPEN_UNION_PIRATE_ID = 300116;               //开启联盟BOSS战启动跑马灯
        public const int MARQUEE_INVADE_ATTACK_ID = 100303;                         //领地中的虫族基地被进攻时
        public const int MARQUEE_PLAYER_CHANGE_SERVER_NAME = 500001;                //玩家更改服名
        public const int MARQUEE_KVK_SEASON_WONDER_START = 100204;                  //KVK赛季 - 巨兽战待出战
        public const int MARQUEE_KVK_SEASON_WONDER_END = 100205;                    //KVK赛季 - 巨兽战结算
        public const int MARQUEE_KVK_SEASON_UNION_ACCESS = 101004;                  //KVK赛季 - 被邀请加入联盟
        public const int MARQUEE_KVK_SEASON_UNION_ACCESS_GOTO = 200112;             //KVK赛季 - 跳转援助设置页签
        public const int MARQUEE_PAY_GHOST_SHIP_JOIN_RALLY = 400009;                // 氮素充能加入鬼船集结

        // 邮件表
        public const int MAIL_ID_PERSONAL = 1000001;                                //个人邮件
        /// <summary>
        /// Mail ids in this class, down to the gift ids at the end, are all distinct, so any of
        /// them can serve as a switch case or dictionary key.
        /// </summary>
        public const int MAIL_ID_SENT = 1000002;                                    //已发邮件
        public const int MAIL_ID_BIND_ACCOUNT = 4000000;                            //绑定账号 多语言表ID
        public const int MAIL_ID_VIP_EXPIRED = 1008001;                             // vip过期
        public const int MAIL_ID_DATE_ACTIVITY_END = 4004801;                       // 约会活动结束
        public const int MAIL_SCOUT_MAIL_TEMPLATE_ID = 2000012;                     // 侦察敌方城市邮件模板id
        public const int MAIL_SCOUT_WONDER_MAIL_TEMPLATE_ID = 2000020;              // 侦察巨兽邮件模板id
        public const int MAIL_SCOUT_UNION_SHIP_MAIL_TEMPLATE_ID = 2000021;          // 侦察联盟战舰邮件模板id
        public const int MAIL_BE_SCOUT_MAIL_TEMPLATE_ID = 2000013;                     //被侦察邮件id

        public const int MAIL_ARENA_REPORT_ID = 9999999;                            //竞技场模拟战报
        public const int MAIL_ARENA_REPORT_ATTACK_DRAW_ID = 2005006;                //进击攻方平局
        public const int MAIL_ARENA_REPORT_DEFEND_DRAW_ID = 2005007;                //进击守方平局
        public const int MAIL_CITY_DESTROY = 1000016;                               //摧毁敌方城市邮件
        public const int MAIL_SPECIAL_CITY_DESTROY = 1001025;                       //摧毁繁荣敌方城市邮件
        public const int MAIL_PROTECT_STAGE_END = 1000014;                          //撤销保护时邮件
        public const int MAIL_BUY_GIFT = 3000000;                                   //购买羁绊礼包邮件
        public const int MAIL_UNION_PIRATE_ASSISTANCE = 1002014;                    //联盟驻防城市援助成功的援助反馈
        public const int MAIL_SKIN_EXPIRE_ID = 1000027;                             // 皮肤到期
        public const int HOSPITAL_FULL_MAIL_TEMPLATE_ID = 1000017;                  //伤兵营满邮件ID
        public const int PVP_DEFEATED_AWARD_MAIL_TEMPLATE_ID = 1001015;             // 对战战败奖励补偿邮件
        public const int SHIP_EQUIP_EXERCISE_REIMBURSE_MAIL_TEMPLATE_ID = 1000030;  // 装备叛乱部队事件返还进度邮件
        public const int MAIL_ROUTE_REPORT_ID = 8888888;                            //线下PVP主航模拟战报
        public const int MAIL_ROUTE_REPORT_DRAW_ID = 2005005;                       //主航P平局
        public const int MAIL_TITLE_EXPIRE_ID = 1000033;                            // 称号到期
        public const int MAIL_LORD_PLAYER_SKIN_MAIL_TEMPLATE_ID = 1000031;          // 玩家皇冠领主邮件
        public const int MAIL_LORD_PLAYER_REWARD_MAIL_TEMPLATE_ID = 1000032;        // 玩家皇冠领主奖励邮件
        public const int MAIL_LORD_UNION_REWARD_MAIL_TEMPLATE_ID = 1000034;         // 联盟领主奖励邮件
        public const int MAIL_WONDER_LORD_PLAYER_REWARD_ID = 1000038;               // 击杀巨兽奖励
        public const int MAIL_HERO_SKIN_EXPIRE_ID = 1000039;                        // 英雄皮肤到期
        public const int MAIL_BE_LIKE_EXTRA_REWARD_ID = 101110;                     // 收藏家达成点赞奖励邮件   
        public const int MAIL_EXPD_CROWD_KILLED = 2006213;                          //击杀了一支乌合之众的反馈

        /// <summary>
        /// The attacker side uses 2006000–2006002 (win, lose, draw) and the escort side
        /// 2006010–2006012, where draw has the highest value but is listed first.
        /// </summary>
        public const int MAIL_TRANSPORT_PLUNDER_REPORT_ATTACK_WIN_MAIL_ID = 2006000;        //（进攻方）洗劫成功
        public const int MAIL_TRANSPORT_PLUNDER_REPORT_ATTACK_LOSE_MAIL_ID = 2006001;       //（进攻方）洗劫失败
        public const int MAIL_TRANSPORT_PLUNDER_REPORT_ATTACK_DRAW_MAIL_ID = 2006002;       //（进攻方）平局
        public const int MAIL_TRANSPORT_PLUNDER_REPORT_DEFEND_DRAW_MAIL_ID = 2006012;       //（押运方）平局
        public const int MAIL_TRANSPORT_PLUNDER_REPORT_DEFEND_WIN_MAIL_ID = 2006010;        //（押运方）防御成功
        public const int MAIL_TRANSPORT_PLUNDER_REPORT_DEFEND_LOSE_MAIL_ID = 2006011;       //（押运方）防御失败
        public const int MAIL_TRANSPORT_ESCORT_REPORT_MAIL_ID = 9999996;                    //押运报告
        /// <summary>
        /// Repeats the three attacker ids as literals rather than through the constants above, so
        /// changing one of those constants means changing this list too. readonly fixes only the
        /// list reference; any caller can still add or remove items, and every reader sees that.
        /// </summary>
        public static readonly List<int> TransportPlunderAttackMailIds   = new List<int>() { 2006000, 2006001, 2006002 }; //洗劫进攻的邮件ID列表
        public static readonly List<int> UnionShipRuleTips               = new List<int>() { 5007, 5008, 5009 };     //联盟战舰 - 规则条目TIP
        /// <summary>
        /// static readonly rather than const, so it can't be a case label or attribute argument,
        /// and it is a single id where its neighbours are lists.
        /// </summary>
        public static readonly int ExpdRuleTips                 = 40000;//探险规则TIP
        /// <summary>
        /// Each list holds the rule tip ids for one topic, in the order written.
        /// </summary>
        public static readonly List<int> ExpdTpRuleTips         = new List<int>() { 16015 };     //传送阵 - 规则条目TIP
        public static readonly List<int> ExpdMonsterTips        = new List<int>() { 30003 };     //探险 - 野怪 - 规则条目TIP
        public static readonly List<int> ExpdTransportTips      = new List<int>() { 30005, 30006, 30007 };     //探险 - 押运 - 规则条目TIP
        public static readonly List<int> ExpdUnionBaseTips      = new List<int>() { 30015 };     //探险 - 联盟基地 - 规则条目TIP
        public static readonly List<int> ExpdUnionTerritoryTips = new List<int>() { 30008, 30009, 30010, 30011 };     //探险 - 联盟领土 - 规则条目TIP

        public const int KVK_WONDER_OCCUPY_FINISH_MAIL = 1003006;      //KVK赛季 - 巨兽战 - 邮件 - 占领玩家城市
        public const int KVK_WONDER_FINISH_MAIL = 1003007;             //KVK赛季 - 巨兽战 - 邮件 - 爆占领
        public const int DONATE_GIFT_MAIL = 9999995;                          //好友赠礼道具
        public const int BE_DONATE_GIFT_MAIL = 9999994;              // 赠送好友道具被拒
    }
}
