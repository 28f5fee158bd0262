/*
 * Holds the integer codes that the union screens and the server share: tech effect and category
 * kinds, refresh cycle ids, log entry ids, mail template ids, setting kinds, name and nickname
 * length limits, warehouse donation limits and tips ids. UnionTimeCycleIds gathers the two fixed
 * refresh cycle ids and a salary release cycle read from CConstCfg.Instance, so that config must
 * be loaded before the class's static fields are first initialized. CheckHavePermission is the
 * only logic here: it tests a permission code against the union class config. UnionFlagInfo
 * carries the four parts of a flag, and UnionTechCategoryType repeats the category codes as named
 * constants.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using System.Linq;

namespace GameCommon.Const
{
    public static class UnionConst
    {
        /// <summary>
        /// Tech effect kinds run from 0 to 7 with no gaps, and each value names one kind of effect
        /// a tech can have.
        /// </summary>
        public const int UNION_TECH_EFFECT_BUFF = 0;//Buff效果
        public const int UNION_TECH_EFFECT_FINAL = 1;//最终效果
        public const int UNION_TECH_EFFECT_UNLOCK_BUILDING = 2;//修建解锁
        public const int UNION_TECH_EFFECT_TARP_TELEPORT = 3;//陷阱传送
        public const int UNION_TECH_EFFECT_R4_TELEPORT = 4;//R4传送(侦察)
        public const int UNION_TECH_EFFECT_UNLOCK_SHIP = 5;//解锁船只
        public const int UNION_TECH_EFFECT_SOLDIER_LEVEL = 6; // 兵种等级
        public const int UNION_TECH_EFFECT_SHIP_TELEPORT = 7;//超远征船只传送

        //科技类别
        public const int UNION_TECH_CATEGORY_SHIP = 3;//远征船
        //联盟陷阱刷新时间周期,由服务器初始化
        public const int UNION_TRAP_REFRESH_TIME_CYCLE = 5001;
        /// <summary>
        /// The pirate and trap cycle ids are fixed here, but the third member of UnionTimeCycleIds
        /// comes from config; if that config value equals either fixed id, the set simply holds two
        /// entries.
        /// </summary>
        public const int UNION_PIRATE_REFRESH_TIME_CYCLE = 50003;
        //联盟战斗相关类型
        public static readonly HashSet<int> UnionTimeCycleIds = new HashSet<int>()
        {
            UNION_PIRATE_REFRESH_TIME_CYCLE,
            UNION_TRAP_REFRESH_TIME_CYCLE,
            CConstCfg.Instance.UnionSoldierSalaryReleaseTime,
        };

        //联盟日志类型
        public const int UNION_LOG_ID_CREATE = 1;//创建联盟
        /// <summary>
        /// Log ids run from 1 to 34 without gaps, so each number maps to exactly one kind of log
        /// entry.
        /// </summary>
        public const int UNION_LOG_ID_CHANGE_NAME = 2;//修改名称
        public const int UNION_LOG_ID_CHANGE_FLAG = 3;//修改旗帜
        public const int UNION_LOG_ID_CHANGE_JOIN_LEVEL = 4;//修改加入等级
        public const int UNION_LOG_ID_CHANGE_LANG = 5;//修改语言
        public const int UNION_LOG_ID_CHANGE_MANIFESTO = 6;//修改宣言
        public const int UNION_LOG_ID_CHANGE_DESC = 7;//修改简介
        public const int UNION_LOG_ID_AGREE_JOIN = 8;//同意加入
        public const int UNION_LOG_ID_ADJUST_CLASS = 9;//调整军衔
        public const int UNION_LOG_ID_KICK = 10;//踢人
        public const int UNION_LOG_ID_TRANSFER_LEADER = 11;//转让总统
        public const int UNION_LOG_ID_IMPEACH = 12;//弹劾
        public const int UNION_LOG_ID_BUILD_SHIP = 13;//建造远征船
        public const int UNION_LOG_ID_UPGRADE_SHIP = 14;//升级远征船
        public const int UNION_LOG_ID_UPGRADE_SHIP_SUCCESS = 15;//升级远征船成功
        public const int UNION_LOG_ID_REPAIR_SHIP = 16;//修复远征船
        public const int UNION_LOG_ID_RECRUIT_SAILOR = 17;//招募远征船水手
        public const int UNION_LOG_ID_PROMOTE_SAILOR = 18;//提升远征船水手等级
        public const int UNION_LOG_ID_RECRUIT_SAILOR_SUCCESS = 19;//招募远征船水手成功
        public const int UNION_LOG_ID_PROMOTE_SAILOR_SUCCESS = 20;//提升远征船等级成功
        public const int UNION_LOG_ID_PAY_SALARY = 21;//支付工时费
        public const int UNION_LOG_ID_PAY_SALARY_NOT_ENOUGH = 22;//支付工时费资金不足
        public const int UNION_LOG_ID_TECH_START = 23;//联盟科技开始
        public const int UNION_LOG_ID_TECH_FINISH = 24;//联盟科技完成
        public const int UNION_LOG_ID_TRAP_BUILD = 25;//联盟陷阱建造
        public const int UNION_LOG_ID_TRAP_REMOVE = 26;//联盟陷阱移除
        public const int UNION_LOG_ID_TRAP_OPEN = 27;//联盟陷阱开启
        public const int UNION_LOG_ID_WONDER_REGISTER = 28;//注册占领奇观
        public const int UNION_LOG_ID_WONDER_CANCEL = 29;//取消注册占领奇观
        public const int UNION_LOG_ID_PIRATE_SHIP_OPEN = 30;//联盟海盗船开启
        public const int UNION_LOG_ID_SYSTEM_KICK = 31;//高弹劾值被系统baota
        public const int UNION_LOG_ID_RECRUIT_SAILOR_CANCEL = 32;//招募远征船水手失败退土
        public const int UNION_LOG_ID_PROMOTE_SAILOR_CANCEL = 33;//提升远征船水手等级失败退土
        public const int UNION_LOG_ID_RESET_CREATE_EXPD_TP_CD = 34;//创建联盟后重制远征船传送冷却时间

        //联盟邮件相关
        public const int UNION_MAIL_JOIN_TEMPLATE_ID = 1002003; //收到加入申请邮件
        /// <summary>
        /// Mail template ids sit in the 1002xxx block but are not in code order: accept is 1002002
        /// while the join request is 1002003, and 1002005 to 1002011 and 1002014 do not appear
        /// here.
        /// </summary>
        public const int UNION_MAIL_JOIN_ACCEPT_TEMPLATE_ID = 1002002; //申请加入通过
        public const int UNION_MAIL_JOIN_REJECT_TEMPLATE_ID = 1002004; //申请加入拒绝
        public const int UNION_MAIL_IMPEACH_SUCCESS_TEMPLATE_ID = 1002012; //弹劾成功
        public const int UNION_MAIL_IMPEACH_FAIL_TEMPLATE_ID = 1002013; //弹劾失败
        public const int UNION_MAIL_UNION_MERGE_INVITE_TEMPLATE_ID = 1002015; //联盟合并邀请
        public const int UNION_MAIL_UNION_MERGE_BEINVITE_TEMPLATE_ID = 1002016; //联盟合并被邀请
        public const int UNION_MAIL_UNION_MERGE_REFUSE_TEMPLATE_ID = 1002017; //联盟合并被拒绝
        public const int UNION_MAIL_UNION_MERGE_LIMIT_TEMPLATE_ID = 1002018; //联盟合并达到人数上限
        public const int UNION_MAIL_UNION_MERGE_DISAPPEARED_TEMPLATE_ID = 1002019; //联盟合并已不存在
        public const int UNION_MAIL_UNION_MERGE_SUCCESS_TEMPLATE_ID = 1002020; //联盟合并成功
        public const int UNION_MAIL_UNION_MERGE_ACTIVITY_NUM_ZERO_TEMPLATE_ID = 1002021; //联盟合并无活跃值

        /// <summary>
        /// Tech layout shows between UNION_TECH_MIN_COL and UNION_TECH_MAX_COL columns, so the
        /// valid column counts are 1, 2 or 3.
        /// </summary>
        public const int UNION_TECH_MIN_COL = 1;//最小显示列数
        public const int UNION_TECH_MAX_COL = 3;//最大显示列数
        public const int UNION_TECH_RULETIPS_ID = 5002; //科技说明tipsId
        public const int UNION_TRAP_RULE_TIPS_ID = 5004; //联盟陷阱说明tipsId

        public const int UNION_TECH_EXP_ITEM_ID =1012; //联盟科技加速，使用经验书的id

        // 联盟工会设置
        public const int UNION_SETTING_TYPE_CREATE = 1;// 创建联盟
        /// <summary>
        /// Setting kind 1 creates a union and kind 2 modifies one; these are the only two values
        /// defined.
        /// </summary>
        public const int UNION_SETTING_TYPE_MODIFY = 2;// 修改联盟
        //默认国旗ID
        public const int UNION_NATION_FLAG_DEFAULT = 141000;
        //联盟简称字符数下限
        public const int AllianceNickMinLength = 3;
        //联盟简称字符数上限
        public const int AllianceNickMaxLength = 4;
        //联盟名称字符数下限
        public const int AllianceNameMinLength = 3;
        //联盟名称字符数上限
        public const int AllianceNameMaxLength = 15;

        // 联盟仓库
        public const int UNION_RES_DONATE_MAX_COUNT = 100;//联盟仓库捐赠上限
        public const int UNION_RES_DONATE_MAX_SYS_SLOT = 2;//联盟仓库捐赠系统格子数量

        // 奇观
        public const int WONDER_REGISTER_MAIL_TEMPLATE_ID = 1003001; // 奇观报名申请邮件模板

        /// <summary>
        /// Looks up the union class config by id and reports whether its Permission collection
        /// holds perm; an unknown class id yields false rather than an error. Example: a class
        /// config with Permission {1, 5} gives true for perm 5 and false for perm 2.
        /// </summary>
        public static bool CheckHavePermission(int perm, int classCfgID)
        {
            var classCfg = CUnionClass.I(classCfgID);
            if (classCfg == null)
                return false;
            return classCfg.Permission.Contains(perm);
        }
    }

    /// <summary>
    /// Plain holder of a union flag's four parts as ints: shading, background, pattern and pattern
    /// colour; each part is 0 until set, and there are no checks.
    /// </summary>
    public class UnionFlagInfo
    {
        public int Shading;
        public int Background;
        public int Pattern;
        public int PatternColor;
    }

    /// <summary>
    /// 工会科技类型
    /// </summary>
    public class UnionTechCategoryType
    {
        /// <summary>
        /// SHIP here equals UnionConst.UNION_TECH_CATEGORY_SHIP (3), so both names pick the
        /// expedition ship category.
        /// </summary>
        public const int DEVELOP = 1; // 发展
        public const int BATTLE = 2; // 军事
        public const int SHIP = 3; // 远征船(建筑)
    }
}
