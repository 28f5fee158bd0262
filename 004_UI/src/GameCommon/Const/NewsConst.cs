/*
 * Lists the string field names used in news content, each paired with a note on what it holds.
 * Most values are lowercase snake_case, but several keep mixed case: Add_PvpKillNums,
 * max_rallyMonsterCfgId, ArenaChallenge_count, InformationCompleted_count and totalTrapDamage. A
 * key therefore has to match the string exactly as given here, not a form rebuilt from the
 * constant name. Because these are const, each value is copied into calling code at compile time,
 * so changing a key string requires every referencing assembly to be rebuilt.
 */
namespace GameCommon.Const
{
    /// <summary>
    /// 新闻动态数值常量
    /// </summary>
    public class NewsConst
    {
        public const string NEWS_CONTENT_WIN_GUILD_ID       = "win_guild_id";                   // 攻击者 联盟id
        public const string NEWS_CONTENT_FAIL_GUILD_ID      = "fail_guild_id";                  // 防守者 联盟id
        public const string NEWS_CONTENT_WONDER_ID          = "wonder_id";                      // 奇迹ID
        public const string NEWS_CONTENT_LAG_CONTINUE_DAYS  = "lag_continue_days";              // 防守者连续拥有多少天
        public const string NEWS_CONTENT_BATTLE_COUNT       = "battle_count";                   // 攻防持续时间
        public const string NEWS_CONTENT_USER_ID            = "user_id";                        // 攻击者 玩家id
        public const string NEWS_CONTENT_LAG_USER_ID        = "lag_user_id";                    // 防守者 玩家id
        public const string NEWS_CONTENT_CONTINUE_DAYS      = "continue_days";                  // 自己连续拥有多少天
        public const string NEWS_CONTENT_GUILD_SILVER_COINS = "guild_silver_coins";             // 分赃数量
        public const string NEWS_CONTENT_TOTAL_FAVOR_LEVEL  = "total_favor_level";              // 好感总等级
        /// <summary>
        /// The key starts with a capital letter and uses PvpKillNums, unlike the lowercase
        /// snake_case around it.
        /// </summary>
        public const string NEWS_CONTENT_ADD_PVPKILLNUMS    = "Add_PvpKillNums";                // 新增次数 压制埃尔友善度
        public const string NEWS_CONTENT_BUILDING_LEVEL     = "building_level";                 // 英雄之地等级
        public const string NEWS_CONTENT_MAX_NUM            = "max_num";                        // 英雄之地杀敌数量
        public const string NEWS_CONTENT_MAX_RALLYMONSTERCFGID = "max_rallyMonsterCfgId";       // 英雄之地最大对应怪物id
        public const string NEWS_CONTENT_TOTAL_NUMS         = "total_nums";                     // 英雄之地总计杀敌数量
        /// <summary>
        /// The key is just coins, without the plunder wording that the constant name carries.
        /// </summary>
        public const string NEWS_CONTENT_PLUNDER_COINS      = "coins";                          // 资源战利品
        public const string NEWS_CONTENT_POPULARITY_LIMIT   = "popularity_limit";               // 商店极限人气
        public const string NEWS_CONTENT_MASTERED_DRAWING_COUNT = "mastered_drawing_count";     // 商店大师级图纸数量
        public const string NEWS_CONTENT_PROSPERITY         = "prosperity";                     // 商店繁荣度
        public const string NEWS_CONTENT_EXPLORATION_CHNL_LEVEL      = "exploration_chnl_level";    // 跃升通道等级
        public const string NEWS_CONTENT_TOTAL_EXPLORATION_CHNL      = "total_exploration_chnl";    // 封疆散落压制值数量
        public const string NEWS_CONTENT_NET_PROFIT         = "net_profit";                     // 商店总计净利
        public const string NEWS_CONTENT_SALES              = "sales";                          // 商店销售额
        /// <summary>
        /// Separate from received_like_count at the end of the list: the two like counts travel
        /// under different keys.
        /// </summary>
        public const string NEWS_CONTENT_LIKE_COUNT            = "like_count";                      // 批量查看图鉴  名人堂点赞/点踩数
        public const string NEWS_CONTENT_BY_VISIT_COUNT        = "by_visit_count";                  // 批量查看图鉴  名人堂浏览量
        public const string NEWS_CONTENT_RANK                  = "rank";                            // 批量查看图鉴  名人堂所在排名
        public const string NEWS_CONTENT_CHANGE_RANK           = "change_rank";                     // 批量查看图鉴  名人堂拉黑/拉白  0拉黑  1拉白
        public const string NEWS_CONTENT_GUILD_ID              = "guild_id";                        // 击杀    联盟id
        /// <summary>
        /// As with lag_user_id and lag_continue_days, the lag_ prefix marks the value for the
        /// defending or killed side.
        /// </summary>
        public const string NEWS_CONTENT_LAG_GUILD_ID          = "lag_guild_id";                    // 被击杀  联盟id
        public const string NEWS_CONTENT_PIRATE_LEVEL          = "pirate_level";                    // 拜访过的恶棍海盗id
        public const string NEWS_CONTENT_FISHING_LEVEL         = "fishing_level";                   // 完成的钓鱼id
        /// <summary>
        /// Each base level has its own key, so a count for another level would need another
        /// constant.
        /// </summary>
        public const string NEWS_CONTENT_LEVEL_30_COUNT        = "level_30_count";                  // 30级联盟基地数量
        public const string NEWS_CONTENT_LEVEL_20_COUNT        = "level_20_count";                  // 20级联盟基地数量
        public const string NEWS_CONTENT_LEVEL_10_COUNT        = "level_10_count";                  // 10级联盟基地数量
        public const string NEWS_CONTENT_ARENACHALLENGE_COUNT  = "ArenaChallenge_count";            // 军事测试---竞技场挑战次数
        public const string NEWS_CONTENT_INFORMATIONCOMPLETED_COUNT  = "InformationCompleted_count";// 军事测试---灰色地带信息全一星数
        public const string NEWS_CONTENT_HIGHEST_PRICE         = "highest_price";                   // 交易最高价格
        /// <summary>
        /// This key is camelCase with no underscore.
        /// </summary>
        public const string NEWS_CONTENT_TOTAL_TRAP_DAMAGE     = "totalTrapDamage";                 // 军事测试---冰霜陷阱最高单次伤害
        public const string NEWS_CONTENT_KILL_SCORE            = "kill_score";                      // 军事测试---高积分
        public const string NEWS_CONTENT_RECEIVED_LIKE_COUNT   = "received_like_count";             // 名人堂获赞数 批量查看图鉴
    }
}
