/*
 * Groups the gift pack codes: popup kinds, pay levels, trigger delay kinds, pack types, fixed pack
 * ids, mall types, table UI types and recommend kinds. Sets name the pack types that pop up on
 * their own, trigger once a day, ignore the purchase count limit, or go with function types that
 * need a check. Two dictionaries turn a mall type or a table UI type into the UI class to open,
 * which ties these codes to the UI namespace.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;

namespace GameCommon.Const
{
    public static class GiftConst
    {
        #region 礼包弹出类型
        public const int GIFT_POPUP_TYPE_LOGIN = 1;  //登录弹窗
        public const int GIFT_POPUP_TYPE_FIRST = 2;  //首冲弹窗
        public const int GIFT_POPUP_TYPE_BUBBLE = 3;  //气泡
        #endregion

        #region 礼包付费等级
        /// <summary>
        /// Pay levels run from 0 to 4; level 0 has no R label.
        /// </summary>
        public const int PAY_R_LEVEL_0 = 0; 
        public const int PAY_R_LEVEL_1 = 1; // R1
        public const int PAY_R_LEVEL_2 = 2; // r2
        public const int PAY_R_LEVEL_3 = 3; // r3
        public const int PAY_R_LEVEL_4 = 4; // r4
        #endregion

        #region 礼包延迟类型

        public const int GIFT_TRIGGER_DELAY_TYPE_UTC = 1;  //每日几点
        public const int GIFT_TRIGGER_DELAY_TYPE_OFFSET = 2;  //几小时后

        #endregion
        
        #region 礼包包类型
        /// <summary>
        /// ARK uses 10000, well above the 0 to 25 range of the other pack types, so it never
        /// matches one of them.
        /// </summary>
        public const int PACK_TYPE_ARK = 10000; //指挥官Ⅲ类，显示的项目 不包括在这里面
        /// <summary>
        /// ALL is 0 and stands for every pack type; 12, 20 and 22 have no constant in this list.
        /// </summary>
        public const int PACK_TYPE_ALL = 0; //全部   
        public const int PACK_TYPE_RECOMMEND = 1; //推荐 
        public const int PACK_TYPE_VIP =2; //VIP
        public const int PACK_TYPE_COMMON =3; //商城常驻
        public const int PACK_TYPE_WEEKLY =4; //周购常驻
        public const int PACK_TYPE_DIAMOND =5; //钻石
        public const int PACK_TYPE_GROWTH =6; //成长基金
        public const int PACK_TYPE_DAILY =7; //每日礼包
        public const int PACK_TYPE_CURE =8; //治疗礼包
        public const int PACK_TYPE_SOLDIER = 9; //士兵码表
        public const int PACK_TYPE_DATE = 10; //指挥官
        public const int PACK_TYPE_CHAIN = 11; //连续购买
        public const int PACK_TYPE_BATTLE_PASS = 13; //BP
        public const int PACK_TYPE_ARENA = 14; //黑市
        public const int PACK_TYPE_ITEM_OBTAIN = 15; //资源汇总-资源获取
        public const int PACK_TYPE_ACTIVITY = 16; //官方活动
        public const int PACK_TYPE_WEEK_PREFERENCE = 17; //每周优选
        public const int PACK_TYPE_BATTLE_PASS_SCORE = 18; //BPS海王冰激凌用
        public const int PACK_TYPE_SELF_SELECT = 19; //自选礼包装
        public const int PACK_TYPE_PIGGY = 21; //存钱罐
        public const int PACK_TYPE_BATTLE_PASS_KVK = 23; //bp1.5
        public const int PACK_TYPE_HERO_SKILL_CD = 24; //英雄技能CD
        public const int PACK_TYPE_GVG = 25; //GVG礼包
        #endregion

        #region 礼包ID
        /// <summary>
        /// Fixed pack ids: the cards are in the 3000x range, the level fund is 40001, and two
        /// single packs are in the 19xxx range.
        /// </summary>
        public const int PACK_MONTH_CARD_ID = 30001; //尊享月卡
        public const int PACK_SPEED_WEEK_CARD_ID = 30002; //加速周卡
        public const int PACK_HERO_WEEK_CARD_ID = 30003; //英雄周卡
        public const int PACK_SHIP_WEEK_CARD_ID = 30004; //战船周卡
        public const int PACK_GROWTH_FUND_ID = 40001; //等级基金30级
        public const int PACK_AUTO_INTELLIGENCE_ID = 19001; // 自修战报礼包
        public const int PACK_AMINA_PROMOTE_ID = 19008;//阿米娜礼包

        #endregion

        #region 商城类型
        /// <summary>
        /// Mall types 1 to 8 are the keys of MallUIType, with one page class each.
        /// </summary>
        public const int MALL_TYPE_RECHARGE = 1; //钻石充值
        public const int MALL_TYPE_RECOMMEND = 2; //推荐礼包
        public const int MALL_TYPE_COMMON = 3; //常驻礼包
        public const int MALL_TYPE_WEEKLY = 4; //每周礼包
        public const int MALL_TYPE_GROWTH_FUND = 5; //成长基金
        public const int MALL_TYPE_DAILY = 6; //每日礼包
        public const int MALL_TYPE_CURE = 7; //治疗礼包
        public const int MALL_TYPE_WEEK_PREFERENCE = 8; //每周优选
        #endregion

        #region 表格礼包UI类型

        /// <summary>
        /// Table UI types 1 to 4 are the keys of PackTableUIType.
        /// </summary>
        public const int PACK_TABLE_UI_TYPE_BLACK_MARKET_LUCKY = 1; // 黑市运气通用
        public const int PACK_TABLE_UI_TYPE_PACK_FIRST = 2; // 新手礼包1元礼包
        public const int PACK_TABLE_UI_TYPE_PACK_PROMOTE = 3; // 阿米娜种族升级
        public const int PACK_TABLE_UI_TYPE_PACK_EMOJI = 4; // 表情礼包

        /// <summary>
        /// The pack UI type (CPack.UIType) that UIGiftPack names; the code gives Simplify no value,
        /// so it follows the table UI types above.
        /// </summary>
        public enum PackUIType
        {
            /// <summary>
            /// Simplify is 5, one past PACK_TABLE_UI_TYPE_PACK_EMOJI; PackTableUIType has no entry
            /// for 5, so looking it up there finds no page.
            /// </summary>
            Simplify = PACK_TABLE_UI_TYPE_PACK_EMOJI + 1,
        }

        #endregion

        //推荐类型 位运算
        public const int GIFT_RECOMMEND_UNION_TRAP = 1; //陷阱点
        public const int GIFT_RECOMMEND_WONDER = 2; //奇观点
        public const int GIFT_RECOMMEND_TELEPORT_CITY = 3; //城市传送点
        public const int GIFT_RECOMMEND_SNOCK = 4; //出击
        public const int GIFT_RECOMMEND_GATHER = 5; //采集

        #region 包码表类型相关
        /// <summary>
        /// 触发礼包类型 （类型需要自动弹出）
        /// </summary>
        public static readonly HashSet<int> TriggerPackTypes = new HashSet<int>()
            {
                PACK_TYPE_RECOMMEND,
                PACK_TYPE_COMMON,
                PACK_TYPE_SOLDIER,
                PACK_TYPE_ITEM_OBTAIN,
                PACK_TYPE_PIGGY
            };
        /// <summary>
        /// 该类型礼包一天触发一次
        /// </summary>
        public static readonly HashSet<int> DailyTriggerPackTypes = new HashSet<int>()
        {   
            GiftConst.PACK_TYPE_CURE,
            GiftConst.PACK_TYPE_SOLDIER,
            GiftConst.PACK_TYPE_DAILY,
        };

        /// <summary>
        /// Chain and GVG packs can be bought past their set count; neither of them is in
        /// TriggerPackTypes.
        /// </summary>
        public static readonly HashSet<int> IgnoreBuyLimitCountPackTypes = new HashSet<int>()
        {
            //无限制购买限制礼包
            PACK_TYPE_CHAIN,//连购礼包
            PACK_TYPE_GVG,//gvg礼包
        };

        /// <summary>
        /// Raw function type ids (1064 to 1067, 1072, 1073 and 1084) with no named constants, so a
        /// new one has to be added here as a number.
        /// </summary>
        public static readonly HashSet<int> GiftNeedCheckFunctionTypes = new HashSet<int>()
        {
            1065, //杀青
            1066,// 神话
            1064,// bp2.5
            1067, // 狩猎
            1072, // 自选
            1073, // 鱼竿
            1084  // 神话月
        };

        /// <summary>
        /// 相同类型的商城页面
        /// </summary>
        public static readonly Dictionary<int, System.Type> MallUIType = new Dictionary<int, System.Type>()
        {   
            {GiftConst.MALL_TYPE_RECHARGE,typeof(UIRechargeGemStone)}, //钻石充值
            {GiftConst.MALL_TYPE_RECOMMEND,typeof(UIRechargePack)}, //商城推荐
            {GiftConst.MALL_TYPE_COMMON,typeof(UIRechargePackCommon)}, //商城常驻
            {GiftConst.MALL_TYPE_WEEKLY,typeof(UIRechargeWeeklyCard)}, //周购物
            {GiftConst.MALL_TYPE_GROWTH_FUND,typeof(UIRechargeGrowthFundBP)}, //成长基金
            {GiftConst.MALL_TYPE_DAILY,typeof(UIRechargeDailyPack)}, //每日礼包
            {GiftConst.MALL_TYPE_CURE,typeof(UIRechargeTreatPack)}, //治疗礼包
            {GiftConst.MALL_TYPE_WEEK_PREFERENCE,typeof(UIWeekPreferencePack)}, //每周优选
        };
        
        /// <summary>
        /// 路径指定的礼包页面
        /// </summary>
        public static readonly Dictionary<int, System.Type> PackTableUIType = new Dictionary<int, System.Type>()
        {
            {GiftConst.PACK_TABLE_UI_TYPE_BLACK_MARKET_LUCKY,typeof(UIBlackMarketLuckyPack)},
            {GiftConst.PACK_TABLE_UI_TYPE_PACK_FIRST,typeof(UIPackFirst)},
            {GiftConst.PACK_TABLE_UI_TYPE_PACK_PROMOTE,typeof(UIPackHeroPromotion)},
            {GiftConst.PACK_TABLE_UI_TYPE_PACK_EMOJI,typeof(UIPackEmotion)},
        };
        #endregion
    }
}
