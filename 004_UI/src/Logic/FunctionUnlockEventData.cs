/*
 * Keeps one open or locked state per configured function, built from per-limit checks. Each limit
 * type maps to a check that reads other player metas and to a tip builder. Init evaluates every
 * configured limit of every valid function once, stores the results in a FunctionUnlockDataUnit,
 * and then listens for level, chapter, union and unlock-task events. Each event re-checks only the
 * functions that the config lists under that limit type. A unit recomputes its overall state and
 * fires FunctionStateChange when the AND of its limits flips. Init must run before Get returns
 * units; DeInit clears units and listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO.Localization;
using UI;
using Const = GameCommon.Const;

namespace Logic
{
    /// <summary>
    /// 功能解锁
    /// </summary>
    public class FunctionUnlockEventData
    {
        /// <summary>
        /// Maps each limit type to its check; a limit type with no entry counts as satisfied in
        /// Verification.
        /// </summary>
        private Dictionary<Const.FunctionLimitType, Func<CFunctionUnlockCfg, object[], bool>> mSatisfyEventGroup;
        /// <summary>
        /// Maps each limit type to its tip builder; a limit type with no entry yields an empty tip.
        /// </summary>
        private Dictionary<Const.FunctionLimitType, Func<Const.FunctionType, object[], string>> mTipsEventGroup;
        
        public bool IgnoreLimit { get; set; }
        private Dictionary<Const.FunctionType, FunctionUnlockDataUnit> mUnits;
        /// <summary>
        /// Keeps the listeners from being registered twice when Init runs again without DeInit.
        /// </summary>
        private bool mRegisterInited;
        
        public FunctionUnlockEventData()
        {
            mSatisfyEventGroup = new Dictionary<Const.FunctionLimitType, Func<CFunctionUnlockCfg, object[], bool>>(FunctionLimitTypeComparer.Instance)
            {
                { Const.FunctionLimitType.PlayerLevel, IsSatisfy_Level },
                { Const.FunctionLimitType.ChapterTask, IsSatisfy_ChapterTask},
                { Const.FunctionLimitType.JoinUnion, IsSatisfy_JoinUnion},
                { Const.FunctionLimitType.TimeLimit, IsSatisfy_TimeLimit},
                { Const.FunctionLimitType.TaskLimit, IsSatisfy_TaskLimit},
            };
            
            mTipsEventGroup = new Dictionary<Const.FunctionLimitType, Func<Const.FunctionType, object[], string>>(FunctionLimitTypeComparer.Instance)
            {
                { Const.FunctionLimitType.PlayerLevel, Tips_Common},
                { Const.FunctionLimitType.ChapterTask, Tips_Common},
                { Const.FunctionLimitType.JoinUnion, Tips_JoinUnion},
                { Const.FunctionLimitType.TimeLimit, Tips_Common},
                { Const.FunctionLimitType.TaskLimit, Tips_Common},
            };
            
            mUnits = new Dictionary<Const.FunctionType, FunctionUnlockDataUnit>(
                FunctionTypeComparer.Instance);
        }

        public void Init()
        {
            // Clearing first lets Init rebuild every unit from the current config and player
            // state.
            mUnits.Clear();
            foreach (int id in CFunctionUnlock.Instance.ValidIDs)
            {
                FunctionUnlockDataUnit unit = new FunctionUnlockDataUnit(id);
                Const.FunctionType functionType = (Const.FunctionType)id;
                var limitList = CFunctionUnlock.I(id).Types;
                foreach (var limitTypeInt in limitList)
                {
                    var limitType = (Const.FunctionLimitType)limitTypeInt;
                    var result = Verification(functionType, limitType);
                    // ForceLimitState creates the entry, and LimitStateSet later ignores limit
                    // types not created here, so a unit tracks only the limits listed in its
                    // config.
                    unit.ForceLimitState(limitType, result);
                }
                
                mUnits.Add(functionType, unit);
                
                // Runs after all limits are set, so FunctionStateChange fires at most once per
                // unit here, and only if every limit passed.
                unit.CalculateFunctionOpenState();
            }

            RegisterListener();
        }

        public void DeInit()
        {
            mUnits.Clear();
            UnRegisterListener();
        }
        
        #region 满足类

        private bool IsSatisfy_Level(CFunctionUnlockCfg cfg, params object[] param)
        {
            //本条件为0时，默认不弹功能解锁的条目
            if (cfg.PlayerLvLimit == 0)
                return true;
            // Example: a PlayerLvLimit of 10 passes at level 10 and fails at level 9.
            return G.Player.GetMeta<BasicMeta>().Level >= cfg.PlayerLvLimit;
        }
        
        private bool IsSatisfy_ChapterTask(CFunctionUnlockCfg cfg, params object[] param)
        {
            //本条件为0时，默认不弹功能解锁的条目
            if (cfg.ChapterTaskLimit == 0)
                return true;
            //当前章节判断表里的章节值大于玩家当前章节
            return G.Player.GetMeta<GuideTaskMeta>().IsCompleteChapter(cfg.ChapterTaskLimit);
        }
        
        private bool IsSatisfy_JoinUnion(CFunctionUnlockCfg cfg, params object[] param)
        {
            //如果填0代表不限制
            if (!cfg.AllianceLimit)
                return true;
            return G.Player.GetMeta<UnionMeta>().HaveUnion;
        }

        private bool IsSatisfy_TimeLimit(CFunctionUnlockCfg cfg, params object[] param)
        {
            //如果填0代表不限制
            if (cfg.TimeLimit <= 0)
                return true;
            // Reads the unlock time the server sent for this function ID; the TimeLimit value
            // itself only switches the check on.
            return G.Player.GetMeta<FunctionUnlockMeta>().IsTimeCycleOpen(cfg.ID);
        }
        
        private bool IsSatisfy_TaskLimit(CFunctionUnlockCfg cfg, params object[] param)
        {
            //如果填0代表不限制
            if (cfg.TaskLimit == 0)
                return true;
            // Passes once the configured task ID is in the finished set kept by
            // FunctionUnlockMeta.
            return G.Player.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(cfg.TaskLimit);
        }

        public bool Verification(Const.FunctionType functionType, Const.FunctionLimitType functionLimitType, params object[] param)
        {
            // IgnoreLimit short-circuits every check, so with it set all limits report satisfied,
            // even for functions without config.
            if (IgnoreLimit)
                return true;
            CFunctionUnlockCfg cfg = CFunctionUnlock.I((int)functionType);
            // A function with no config is treated as locked.
            if (cfg == null)
                return false;

            if (mSatisfyEventGroup.TryGetValue(functionLimitType, out Func<CFunctionUnlockCfg, object[], bool> verificationEvent))
            {
                return verificationEvent.Invoke(cfg, param);
            }
            // Limit types without a registered check, such as None or Max, never block.
            return true;
        }
        
        #endregion
        
        
        #region 显示提示类

        private string Tips_Common(Const.FunctionType typ, params object[] param)
        {
            if (mUnits.TryGetValue(typ, out var unit))
            {
                // With no arguments the configured prompt is returned as is; with arguments it is
                // used as a format string through LocalizationMgr.Format. A function with no unit
                // gives an empty string.
                if (param.Length == 0)
                    return unit.Cfg.Prompt;
                return LocalizationMgr.Format(unit.Cfg.Prompt, param);
            }

            return String.Empty;
        }

        private string Tips_JoinUnion(Const.FunctionType typ, params object[] param)
        {
            // Returns the same fixed string for every function and ignores any arguments.
            return "Text_Need_Join_Alliance";
        }

        public string ShowStringGet(Const.FunctionType functionType, Const.FunctionLimitType functionLimitType, params object[] param)
        {
            if (mTipsEventGroup.TryGetValue(functionLimitType, out var verificationEvent))
            {
                return verificationEvent.Invoke(functionType, param);
            }
            return String.Empty;
        }
        
        public void ShowLimitTip(Const.FunctionType functionType, Const.FunctionLimitType functionLimitType, params object[] param)
        {
            string content = ShowStringGet(functionType, functionLimitType, param);
            // Empty content, from an unknown function or a limit type without a tip builder, shows
            // nothing.
            if (!string.IsNullOrEmpty(content))
                UI.UIHelper.PopTips(content);
            return;
        }

        #endregion

        public FunctionUnlockDataUnit Get(Const.FunctionType typ)
        {
            // Null for a function that Init did not build.
            return mUnits.GetValueOrDefault(typ);
        }

        public void UpdateLimit()
        {
            // Walks every limit type from PlayerLevel up to but not including Max, passing each to
            // the single-type overload below.
            for (int i = (int)Const.FunctionLimitType.PlayerLevel; i <(int) Const.FunctionLimitType.Max; i++)
            {
                UpdateLimit((Const.FunctionLimitType)i);
            }
        }

        public void UpdateLimit(Const.FunctionLimitType limitType, params object[] param)
        {
            // TriggerTypes maps a limit type to the function IDs that depend on it, so only those
            // functions are re-checked.
            var types = CFunctionUnlock.Instance.TriggerTypes.GetValueOrDefault((int)limitType)
                ?.Vals;
            if (types == null || types.Count == 0)
                return;
            
            //刷新影响的包含的功能
            foreach (var type in types)
            {
                Const.FunctionType functionType = (Const.FunctionType)type;
                // Apart from TaskLimit, a limit that already passed, and every limit of an already
                // open unit, is not re-checked here, so it cannot become locked again through this
                // path.
                if (mUnits.TryGetValue(functionType, out var unit))
                {
                    //锁定的情况跳过判定，或者无特殊需要强行刷新的则跳过检查
                    if (unit.LimitStateGet(limitType) && !IsForceUpdate(limitType))
                        continue;                    
                    // LimitStateSet changes only tracked limits, and it recomputes the unit only
                    // when the value actually flips.
                    unit.LimitStateSet(limitType, Verification(functionType, limitType, param));
                }
            }
        }

        /// <summary>单一功能特定解锁条件的锁定/解锁</summary>
        public void UpdateUnitLimit(Const.FunctionType type, Const.FunctionLimitType limitType, params object[] param)
        {
            // Evaluates once with the given arguments, then applies the result under the same skip
            // rule as UpdateLimit.
            UpdateUnitLimit(type, limitType, Verification(type, limitType, param));
        }
        private void UpdateUnitLimit(Const.FunctionType type, Const.FunctionLimitType limitType, bool open)
        {
            if (!mUnits.TryGetValue(type, out var unit))
                return;
            //锁定的情况跳过判定，或者无特殊需要强行刷新的则跳过检查
            if (unit.LimitStateGet(limitType) && !IsForceUpdate(limitType))
                return;
            unit.LimitStateSet(limitType, open);
        }
        
        /// <summary>
        /// Holds the limit types that are re-checked even when already satisfied; it contains only
        /// TaskLimit.
        /// </summary>
        private static HashSet<int> sForceUpdateSet = new()
        {
            (int)Const.FunctionLimitType.TaskLimit
        };
        private static bool IsForceUpdate(Const.FunctionLimitType limitType)
        {
            return sForceUpdateSet.Contains((int)limitType);
        }
        
        #region 监听注册
        
        /// <summary>
        /// Each handler ignores its event arguments and re-runs the whole limit type, because the
        /// checks read current state from the metas themselves.
        /// </summary>
        private void OnLevelChanged(int last, int cur)
        {
            UpdateLimit(Const.FunctionLimitType.PlayerLevel);
        }
        
        private void OnGuideTaskCurChapterChanged(int last, int cur)
        {
            UpdateLimit(Const.FunctionLimitType.ChapterTask);
        }
        
        private void OnUnionChanged(long unionID)
        {
            UpdateLimit(Const.FunctionLimitType.JoinUnion);
        }
        
        private void OnFunctionUnlockTaskFinished(int finishTaskId)
        {
            UpdateLimit(Const.FunctionLimitType.TaskLimit);
        }

        private void RegisterListener()
        {
            if (mRegisterInited)
                return;
            mRegisterInited = true;
            EventMgr.I.RegisterEvent<int ,int>(TEventType.PlayerLevelChanged, OnLevelChanged, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.GuideTaskCurChapterChanged, OnGuideTaskCurChapterChanged, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnUnionChanged, OnUnionChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.FunctionUnlockTaskFinished, OnFunctionUnlockTaskFinished, this);
        }

        private void UnRegisterListener()
        {
            if (!mRegisterInited)
                return;
            mRegisterInited = false;
            // Removes every handler registered with this object as owner.
            EventMgr.I.UnregisterEvent(this);
        }
        
        #endregion
    }
    
    /// <summary>
    /// Both equality and hash come from the enum's underlying int value.
    /// </summary>
    public class FunctionTypeComparer : IEqualityComparer<Const.FunctionType>
    {
        public static FunctionTypeComparer Instance { get; } = new FunctionTypeComparer();
        public bool Equals(Const.FunctionType x, Const.FunctionType y)
        {
            return x == y;
        }

        public int GetHashCode(Const.FunctionType obj)
        {
            return (int) obj;
        }
    }
    
    /// <summary>
    /// Uses the same int-based equality and hashing, here for limit types.
    /// </summary>
    public class FunctionLimitTypeComparer : IEqualityComparer<Const.FunctionLimitType>
    {
        public static FunctionLimitTypeComparer Instance { get; } = new FunctionLimitTypeComparer();
        public bool Equals(Const.FunctionLimitType x, Const.FunctionLimitType y)
        {
            return x == y;
        }

        public int GetHashCode(Const.FunctionLimitType obj)
        {
            return (int) obj;
        }
    }

    /// <summary>
    /// 功能解锁数据单位
    /// </summary>
    public class FunctionUnlockDataUnit
    {
        /// <summary>
        /// Holds one entry per configured limit type, true when that limit is met; only
        /// ForceLimitState adds entries.
        /// </summary>
        private readonly Dictionary<Const.FunctionLimitType, bool> OpenState;
        /// <summary>
        /// Looked up from the config on every access rather than stored.
        /// </summary>
        public CFunctionUnlockCfg Cfg => CFunctionUnlock.I(FunctionID);

        public FunctionUnlockDataUnit(int functionID)
        {
            FunctionID = functionID;
            // A function with no configured limits starts open; otherwise IsOpen stays false until
            // CalculateFunctionOpenState finds every limit met.
            if(Cfg.Types.Count == 0)
                IsOpen = true;
            OpenState = new Dictionary<Const.FunctionLimitType, bool>(FunctionLimitTypeComparer.Instance);
        }

        public int FunctionID { get; private set; }

        public bool IsOpen { get; set; }

        /// <summary>
        /// Example: an open unit reports true for any limit type, even one it never tracked, while
        /// a closed unit reports false for an untracked type.
        /// </summary>
        public bool LimitStateGet(Const.FunctionLimitType limitType)
        {
            //如果单位是开启的话就不管检查器了
            return IsOpen || OpenState.GetValueOrDefault(limitType);
        }

        public void ForceLimitState(Const.FunctionLimitType limitType, bool ret)
        {
            OpenState[limitType] = ret;
        }

        public void LimitStateSet(Const.FunctionLimitType limitType, bool ret)
        {
            // Untracked limit types and unchanged values return early, so the open state is not
            // recomputed for them.
            if (!OpenState.TryGetValue(limitType, out var lastRet) || lastRet == ret)
                return;
            OpenState[limitType] = ret;
            CalculateFunctionOpenState();
        }

        public void CalculateFunctionOpenState()
        {
            // All limits must be true; an empty set counts as open, which matches the
            // constructor's case for functions with no limits.
            var newIsOpen = OpenState.All(item => item.Value);
            if (IsOpen == newIsOpen)
                return;
            IsOpen = newIsOpen;
            // Fires only on a change, passing the config ID and the new state.
            EventMgr.I.FireEvent(TEventType.FunctionStateChange, Cfg.ID, IsOpen);
        }
    }
}
