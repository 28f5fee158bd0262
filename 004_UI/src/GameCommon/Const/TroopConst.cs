/*
 * Holds troop template limits, the return-reason strings a troop can carry, and helpers that
 * convert between template indexes and IDs and pick a template icon from config. Normal template
 * IDs are index + 1. Negative IDs such as PLAYER_DEFENSE_TROOP_TEMPLATE_ID mark function
 * templates, which IsFunctionTemplateID detects.
 */
using GameCommon.Cfg;

namespace GameCommon.Const
{
    public class TroopConst
    {
        /// <summary>
        /// With IndexToTroopTemplateID, indexes 0 to 4 map to IDs 1 to 5.
        /// </summary>
        public const int TROOP_TEMPLATE_MAX_COUNT = 5;
        
        /// <summary>
        /// 城内防御部队
        /// </summary>
        public const int PLAYER_DEFENSE_TROOP_TEMPLATE_ID = -1;
        
        // 城墙防御部队不在部队模板中
        public const long TROOP_MOVE_MIN_TIME = 3000;
        public const string TroopBackAttackComplete = "TroopBackAttackBossComplete";//出征返回原因
        public const string TroopBackAttackDead = "TroopBackAttackDead";//出征部队全军覆没返回
        public const string TroopBackCreateUnionRallyFail = "TroopBackAttackDead";//发起联盟集结失败返回
        public const string TroopBackJoinUnionRallyFail = "TroopBackAttackDead";//加入联盟集结失败返回
        
        public const string TroopBackSystemRecall = "TroopBackSystemRecall"; // 撤回类型，由系统撤回,道具撤回，前端用来区分
        public const string TroopBackPlayerFreeRecall = "TroopBackPlayerFreeRecall"; // 撤回类型，免费撤回
        public const string TroopBackPlayerPayRecall = "TroopBackPlayerPayRecall"; // 撤回类型，付费撤回
        
        public const string TroopBackGatherAttackEnemyBack = "TroopBackGatherAttackEnemyBack"; // 采集：战斗战败，防守方胜利
        public const string TroopBackGatherAttackResNotExist = "TroopBackGatherAttackResNotExist"; // 采集：采集结束，资源被人替换
        public const string TroopBackGatherProtectHasTroop = "TroopBackGatherProtectHasTroop"; // 采集：该点已有友方采集部队
        public const string TroopBackGatherHasFriend = "TroopBackGatherHasFriend"; // 采集：该点有己位置有人采集
        public const string TroopBackGatherBeAttackFail = "TroopBackGatherBeAttackFail"; // 采集被攻击：战斗胜利，采集者撤回
        public const string TroopBackGatherAttackReturn = "TroopBackGatherAttackReturn"; // 采集：战斗胜利，采集者撤回
        public const string TroopBackGatherCompleteAuto = "TroopBackGatherCompleteAuto"; // 采集：出征耗时为资源采集减少部队时间
        public const string TroopBackGatherResPeopleFull = "TroopBackGatherResPeopleFull"; // 采集：采集队伍已满
        
        
        public static int IndexToTroopTemplateID(int index)
        {
            // Example: index 0 gives template ID 1. TroopTemplateIDToIndex reverses this.
            return index + 1;
        }

        /// <summary>
        /// Unlike its inverse, this is an instance method, so it can only be called on a TroopConst
        /// object.
        /// </summary>
        public int TroopTemplateIDToIndex(int troopTemplateID)
        {
            return troopTemplateID - 1;
        }

        public static bool IsFunctionTemplateID(int troopTemplateID)
        {
            // Any negative ID counts, including -1. Zero and positive IDs do not.
            return troopTemplateID < 0;
        }

        public static string GetTroopTemplateIcon(int iconIndex)
        {
            // iconIndex is 1-based, so 1 reads the first CreateTroopIcon entry. Zero, negative
            // numbers and values past the list length return an empty string instead of throwing.
            if (iconIndex <= 0 || iconIndex > CConstCfg.Instance.CreateTroopIcon.Count)
            {
                return string.Empty;
            }

            return CConstCfg.Instance.CreateTroopIcon[iconIndex - 1];
        }
    }
}
