/*
 * Holds wonder mail and marquee ids, minimap rank limits and win kinds. It also reads a season's
 * hero and capture rewards from the CWonderSeason config.
 */
using GameCommon.Cfg;

namespace GameCommon.Const
{
    public static class WonderConst
    {
        // 邮件字段
        public const int WONDER_MAIL_BATTLE = 1003002; // 攻防战进度
        public const int WONDER_MAIL_PROTECTED=1003003; // 奇观 保护
        public const int WONDER_MAIL_OCCUPY=1003004; // 奇观 占领
        public const int WONDER_MAIL_BOSS_KILLED=1003005; // 奇观 boss被击杀
        
        /// <summary>
        /// Season 0 is read as season 1, and a season with no config row returns 0.
        /// </summary>
        public static int GetHeroId(int seasonNum)
        {
            if (seasonNum == 0)
            {
                seasonNum = 1;
            }

            var cfg = CWonderSeason.I(seasonNum);
            if (cfg == null)
            {
                return 0;
            }

            return cfg.HeroID;
        }

        public static int GetFirstCaptureReward(int seasonNum, int wonderLv)
        {
            if (seasonNum == 0)
            {
                seasonNum = 1;
            }

            var cfg = CWonderSeason.I(seasonNum);
            if (cfg == null)
            {
                return 0;
            }

            // wonderLv is used directly as the index into FirstCaptureRewards. GetCaptureReward
            // does the same with CaptureRewards, after the same season 0 and missing-row handling.
            return cfg.FirstCaptureRewards[wonderLv];
        }

        public static int GetCaptureReward(int seasonNum, int wonderLv)
        {
            if (seasonNum == 0)
            {
                seasonNum = 1;
            }

            var cfg = CWonderSeason.I(seasonNum);
            if (cfg == null)
            {
                return 0;
            }

            return cfg.CaptureRewards[wonderLv];
        }

        /// <summary>
        /// Marquee ids run from 100201 to 100203, separate from the 1003xxx mail ids.
        /// </summary>
        public const int WONDER_MARQUEE_BATTLE = 100201;
        public const int WONDER_MARQUEE_BOSS_KILLED = 100202;
        public const int WONDER_MARQUEE_OCCUPY = 100203;

        //小地图奇观排名最大人数
        public const int UI_MAIN_WONDER_RANK_MAX_SIZE = 3;
        
        //主界面小地图拉取奇观排名信息间隔(毫秒)
        public const int PULL_UI_MAIN_WONDER_RANK_INTERVAL = 5000;
        
        // 奇观胜利方式
        public const int WONDER_WIN_TYPE_OCCUPY = 1; //占领判定
        public const int WONDER_WIN_TYPE_SCORE = 2; //分数判定
    }
}
