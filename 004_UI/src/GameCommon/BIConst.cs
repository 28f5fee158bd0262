/*
 * String event names for BI logging, grouped by region: game loading, account, guide, mail, daily
 * news, hero secret, hero route and a recommended-gift click. Each value is the event name as
 * logged, so changing a string changes the recorded event name, while renaming a constant does
 * not. These are compile-time constants, so any assembly that references them embeds the value and
 * must be rebuilt to see a change. The values are lower case with underscore separators, and a new
 * event should keep that form so names stay uniform.
 */
namespace GameCommon
{
    namespace Const
    {
        // BI日志通用常规事件ID定义
        public static class BIConst
        {

            //------------------------------------
            // 开始加载游戏进程
            //------------------------------------
            public const string BI_GAME_OPEN = "game_open";


            //------------------------------------
            // 开始加载
            //------------------------------------
            public const string BI_LOADING_START = "loading_start";

            //------------------------------------
            // 结束加载游戏进程
            //------------------------------------
            public const string BI_LOADING_END = "loading_end";

            //------------------------------------
            // 账号注册
            //------------------------------------
            public const string BI_USER_REGISTER = "user_register";

            //------------------------------------
            // 账号登录
            //------------------------------------
            public const string BI_USER_LOGIN = "user_login";

            #region 新手引导
            //------------------------------------
            // 引导
            //------------------------------------
            public const string BI_GUIDE = "guide";

            //------------------------------------
            // 引导主动回合开始
            //------------------------------------
            public const string BI_GUIDE_ROUND_START = "guide_round_start";

            //------------------------------------
            // 引导主动回合关闭
            //------------------------------------
            public const string BI_GUIDE_ROUND_END = "guide_round_end";

            //------------------------------------
            // 引导副本场景
            //------------------------------------
            public const string BI_GUIDE_ENTER_SCENE = "guide_enter_scene";
            //------------------------------------
            // 引导生成顾客
            //------------------------------------
            public const string BI_GUIDE_CREATE_CUSTOMER = "guide_create_customer";

            //------------------------------------
            // 引导Npc生成
            //------------------------------------
            public const string BI_GUIDE_CREATE_NPC = "guide_create_npc";

            //------------------------------------
            // 引导开启顾客刷新
            //------------------------------------
            public const string BI_GUIDE_OPEN_REFRESH_CUSTOMER = "guide_open_refresh_customer";

            //------------------------------------
            // 引导触发
            //------------------------------------
            public const string BI_GUIDE_TRIGGER = "guide_trigger";
            #endregion


            #region 邮件

            /// <summary>
            /// 读取邮件，用于统计当前产品的邮件主动阅读点数
            /// </summary>
            public const string BI_READ_MAIL = "read_mail";

            /// <summary>
            /// 获取邮件内容详情，用于检测所描述的读取邮件和邮件打开详情效果
            /// </summary>
            public const string BI_GET_MAIL_CONTENT = "get_mail_content";

            #endregion

            #region 英雄午报
            /// <summary>
            /// The word order differs between these names (dailynews_showending against
            /// show_dailynews and share_dailynews), so log queries must match each exact string
            /// rather than a shared prefix.
            /// </summary>
            public const string BI_DAILYNEWS_ENDING = "dailynews_showending";
            public const string BI_DAILYNEWS_SHOW = "show_dailynews";
            public const string BI_DAILYNEWS_SHARE = "share_dailynews";

            #endregion

            #region 英雄秘闻
            /// <summary>
            /// Share event for hero secrets; sharing daily news uses its own event above.
            /// </summary>
            public const string BI_HERO_SECRET_SHARE = "share_hero_secret";
            #endregion

            #region 英雄特供
            /// <summary>
            /// The lottery and chapter events share the hero_up_route prefix, so a prefix query
            /// finds both.
            /// </summary>
            public const string BI_HERO_UP_ROUTE_LOTTERY = "hero_up_route_lottery";
            public const string BI_HERO_UP_ROUTE_CHAPTER = "hero_up_route_chapter";
            #endregion
            /// <summary>
            /// Sits outside every region of this class.
            /// </summary>
            public const string BI_CLICK_RECOMMEND_BUY_GIFT = "click_recommend_buy_gift";
        }
    }
}
