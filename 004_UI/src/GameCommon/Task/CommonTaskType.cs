/*
 * Holds task type ids shared across task code and builds, for each task type, the event key that
 * CommonTaskUpdater listens on. GetTaskEventKeyType reads the type's ParamCount from CTaskType and
 * caches the key it builds in a static dictionary, so every caller gets the same key instance for
 * a given type.
 */
using System.Collections.Generic;
using GameCommon.Const;
using GameCommon.Pool;

namespace GameCommon.Task
{
    public class CommonTaskType
    {
        public const int PlayerDailyLogin = 320;//没用了，依赖于EventParameters_DailyLoginInfo协议
        public const int PlayerTotalLoginDay = 321;
        /// <summary>
        /// 击败X集合等级的exp怪
        /// </summary>
        public const int KVKAttackEchoMonsterLevel = 2003;
        /// <summary>
        /// KVK中击败回响怪统计怪物等级
        /// </summary>
        public const int KVKPlayerAttackEchoMonsterGroupLevel = 2005;

        public const int BattleDefaultRallyMonsterTotalCount = 450;
        public const int BattleDefaultAllRallyMonsterTotalCount = 451;
        public const int BattleFinishIntelligenceTotalCount = 410;
        /// <summary>
        /// 奇观占领 500
        /// </summary>
        public const int GuildOccupyMltipleWonder = 500;
        /// <summary>
        /// 指定奇观占领 510
        /// </summary>
        public const int GuildOccupySpecifiedWonder = 510;

        /// <summary>
        /// 需要修改低等级怪物的任务
        /// </summary>
        public static readonly Dictionary<int, int> NeedChangeLowLevelTasks = new Dictionary<int, int>()
        {
            { KVKPlayerAttackEchoMonsterGroupLevel, 1 }, { KVKAttackEchoMonsterLevel, 1 },
        };

        /// <summary>
        /// Only successfully built keys are stored. A type with an unsupported ParamCount is never
        /// cached, so every call for it looks it up again and logs again.
        /// </summary>
        private static Dictionary<int, GameCommon.Const.KeyBase> sTaskEventTypes = new Dictionary<int, Const.KeyBase>();

        public static KeyBase GetTaskEventKeyType(int taskType)
        {
            KeyBase eventKeyType;
            if (sTaskEventTypes.TryGetValue(taskType, out eventKeyType))
                return eventKeyType;

            // A null CTaskType entry gives a ParamCount of 0 and therefore a no-parameter key. For
            // example, ParamCount 3 gives a TwoParameterKey<int, int>, which makes
            // CommonTaskUpdater match tasks on both Parameter1 and Parameter2.
            var paramCount = Cfg.CTaskType.I(taskType)?.ParamCount ?? 0;
            switch (paramCount)
            {
                case 0:
                case 1:
                    eventKeyType = new NoParameterKey(taskType);
                    break;
                case 2:
                    eventKeyType = new OneParameterKey<int>(taskType, string.Empty);
                    break;
                case 3:
                    eventKeyType = new TwoParameterKey<int, int>(taskType, string.Empty, string.Empty);
                    break;
                default:
                    // Any ParamCount above 3 is logged and yields null, with nothing added to the
                    // cache.
                    GARBEZO.D.I?.ErrorFormat("GetTaskEventKeyType error: taskType = {0}, paramCount = {1}", taskType, paramCount);
                    return null;
            }
            sTaskEventTypes.Add(taskType, eventKeyType);
            return eventKeyType;
        }
    }
}
