/*
 * Turns game events such as UI open or hide, player level, blueprints, unlocked functions and
 * guide task progress into tutorial guide steps, and runs those steps one at a time. A trigger
 * match, or a saved round id, picks an action config, and the chain that follows its Next links is
 * loaded into mActionConfigs, which mCurrentIndex walks. NextGuide advances the chain, records
 * round starts, applies conditional jumps and hands each step to the GuideAction registered for
 * its GuideMode. A running action reports completion through the NextGuide event, and when a chain
 * runs out, its last NextRound either starts the next chain or closes the guide. Static helpers
 * locate the UI or scene object a guide target names and report whether it is currently reachable
 * on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Guide;
using GameCommon.Hero;
using GameCommon.Pool;
using GameEvent;
using UI.Guide.Action;
using Logic;
using Sirenix.Utilities;
using Spine.Unity;
using GARBEZO;
using UnityEngine;
using UnityEngine.Pool;
using UnityEngine.UI;
using static Logic.G;

namespace UI.Guide
{
    public class UIGuideMgr : Singleton<UIGuideMgr>
    {
        /// <summary>
        /// 是否开启新手引导日志
        /// </summary>
        public const string GUIDE_LOG_ENABLE = "GuideLogEnable";
        
        /// <summary>
        /// Maps each trigger type, as an int, to the trigger config ids still waiting to fire.
        /// InitConfig copies it from the trigger table. DoTriggerGuide(type, ...) removes every id
        /// it matches, so a trigger can start a guide at most once until InitConfig runs again.
        /// </summary>
        private Dictionary<int, List<int>> mTriggerIDs = new Dictionary<int, List<int>>();
        /// <summary>
        /// Steps of the chain being run, in Next order, rebuilt by CreateActions. It holds at most
        /// 101 entries because the size check comes after the Add.
        /// </summary>
        private List<CGuideActionCfg> mActionConfigs = new List<CGuideActionCfg>();
        /// <summary>
        /// -1 means no step has been taken yet, because Next pre-increments and so first reads
        /// index 0. After the chain is exhausted it equals Count, and Current returns null.
        /// </summary>
        private int mCurrentIndex = -1;
        
        private GuideAction mGuideAction;
        private Dictionary<GuideTypeEnum, GuideAction> mActions;

        /// <summary>
        /// Round to start once the current chain ends, read from its last step. 0, which is also
        /// returned for an empty chain, means nothing follows, and NextGuide then closes the guide.
        /// </summary>
        private int NextRound => mActionConfigs.Count <= 0 ? 0 : mActionConfigs.Last().NextRound;

        private CGuideActionCfg Next()
        {
            // Advances even past the end, so after the first null every further call keeps
            // incrementing and returning null until CreateActions resets the index.
            mCurrentIndex++;
            
            if (mCurrentIndex < mActionConfigs.Count)
            {
                return mActionConfigs[mCurrentIndex];
            }

            return null;
        }
        
        private CGuideActionCfg Current()
        {
            // Valid only once Next has moved the index onto the list; with the index still at -1
            // and a non-empty list the indexer below would be out of range.
            if (mActionConfigs.Count == 0 || mCurrentIndex >= mActionConfigs.Count) { return null; }

            return mActionConfigs[mCurrentIndex];
        }

        /// <summary>
        /// Replaces the running chain with the one starting at id. Example: 1001 with Next 1002,
        /// and 1002 with Next 0, gives [1001, 1002]. An id of 0, or an id with no config, gives an
        /// empty chain, which NextGuide then ends through NextRound.
        /// </summary>
        private void CreateActions(int id)
        {
            // 清空上次生成的
            mCurrentIndex = -1;
            mActionConfigs.Clear();
            
            int current = id;
            // 添加所有的config
            while (true)
            {
                // 0 in a Next field marks the end of a chain.
                if (current == 0) { break; }

                var cfg = CGuideAction.I(current);
                // A missing config ends the chain with the steps collected so far and logs
                // nothing.
                if (cfg == null) { break; }
                current = cfg.Next;
                
                mActionConfigs.Add(cfg);
                // Stops a cycle in the Next links, such as A→B→A, from looping forever. The chain
                // is cut after 101 steps and an error is logged.
                if (mActionConfigs.Count > 100)
                {
                    D.I?.ErrorFormat("创建引导段添加引导步骤循环次数超过{0}次", 100);
                    break;
                }
            }
        }

        private void InitConfig()
        {
            // Called from Awake. Each list in mTriggerIDs is a new List filled by AddRange, so
            // removing ids while matching does not change the trigger table itself.
            mCurrentIndex = -1;
            mActionConfigs.Clear();
            mTriggerIDs.Clear();
            
            // 初始化 key : trigger , value : ids
            foreach (var ids in CGuideTrigger.Instance.TriggerIDs)
            {
                // If a key is seen again, its ids are appended to the existing list instead of
                // being replaced.
                if (!mTriggerIDs.TryGetValue(ids.Key, out List<int> triggerIds))
                {
                    triggerIds = new List<int>();
                    mTriggerIDs.Add(ids.Key, triggerIds);
                }
                
                triggerIds.AddRange(ids.Value.Vals);
            }
        }

        private void DeInitConfig()
        {
            mCurrentIndex = -1;
            mActionConfigs.Clear();
            mTriggerIDs.Clear();
        }

        /// <summary>
        /// Gates GuideLog. Awake sets it from player prefs and defaults to enabled when no pref is
        /// stored.
        /// </summary>
        public static bool EnableGuideLog { get; private set; }

        public static void SetEnableGuideLog(bool enable)
        {
            EnableGuideLog = enable;
            D.I?.Debug(EnableGuideLog ? "[Guide] Enable Guide Log" : "[Guide] Disable Guide Log");
        }

        public static void GuideLog(string log)
        {
            if (!EnableGuideLog) { return; }
            // The prefix is added only when missing, so callers that already write "[Guide]" don't
            // get it twice.
            if (!log.StartsWith("[Guide]"))
            {
                log = "[Guide] " + log;
            }
            D.I?.Debug(log);
        }
        
        /// <summary>
        /// True while a guide step is executing. NextGuide sets it. It is cleared when a chain
        /// ends, by CancelToken, and when DoTriggerGuide(type, ...) preempts a running action. The
        /// int overload of DoTriggerGuide refuses to start while it is set.
        /// </summary>
        public bool IsInGuide { get; set; }

        protected override void Awake()
        {
            D.I?.Debug("[Guide] UIGuideMgr Init");

            // The log flag is set first so the later initialisation steps already respect it.
            SetEnableGuideLog(GamePlayerPrefs.GetBool(GUIDE_LOG_ENABLE, true));
            
            // The trigger map and the action table must exist before any event is registered,
            // because every handler below reads them.
            InitConfig();
            InitAction();
            
            // A running GuideAction fires this event to finish its step and request the next one.
            EventMgr.I.RegisterEvent(TEventType.NextGuide, NextGuide, this);
            EventMgr.I.RegisterEvent<Type>(TEventTypeCCommon.ShowUI, OnUIOpen, this);
            EventMgr.I.RegisterEvent<Type>(TEventTypeCCommon.HideUI, OnUIHide, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
            EventMgr.I.RegisterEvent<List<int>>(TEventType.AcquireBlueprint, OnAcquireBlueprint, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.GuideTaskCurChapterChanged, OnGuideTaskCurChapterChanged, this);
            EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, OnFunctionStateChange, this);
            EventMgr.I.RegisterEvent<int>(TEventType.FinishGuideTask, OnFinishGuideTask, this);
            EventMgr.I.RegisterEvent(TEventType.CloseGuide, OnCloseGuide, this);
        }
        
        protected override void OnDestroy()
        {
            D.I?.Debug("[Guide] UIGuideMgr DeInit");

            // The running action is cancelled before the chain and action table it came from are
            // cleared. UnregisterEvent(this) then drops every handler registered with this owner.
            CancelToken();
            
            DeInitConfig();
            DeInitAction();
            
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// 角色初始化完成后调用
        /// </summary>
        public void StartGameGuide()
        {
            // RoundGuideID is saved progress. -1 starts from the StartGame trigger, 0 means the
            // round guides are done and only function triggers are checked, and any other value is
            // an action id whose chain is resumed.
            int id = Player.GetMeta<GuideMeta>().RoundGuideID;
            switch (id)
            {
                case -1:
                    DoTriggerGuide(TriggerGuideEnum.StartGame, string.Empty, string.Empty);
                    break;
                case 0:
                    // 回合内引导全完成，开始检测触发类引导（例如开启功能系列）
                    DoTriggerOpenFunctionGuide();
                    break;
                default:
                    // Resuming does not check IsGuideSave; the chain simply restarts at the saved
                    // id.
                    DoActionGuide(id);
                    break;
            }
        }

        private void DoTriggerOpenFunctionGuide()
        {
            // Scans the trigger ids stored under key 6 and starts only the first one that passes
            // two checks: its action is not yet saved, and the function id parsed from its
            // TriggerParam is unlocked.
            if (CGuideTrigger.Instance.TriggerIDs.TryGetValue(6, out CListInt32InnerMessage value))
            {
                foreach (var triggerId in value.Vals)
                {
                    var guideTriggerCfg = CGuideTrigger.I(triggerId);
                    if (guideTriggerCfg == null) { continue; }
                    if (IsGuideSave(guideTriggerCfg.ActionID)) { continue; }
                    
                    // TriggerParam must be an integer here, because int.Parse throws on anything
                    // else.
                    int functionId = int.Parse(guideTriggerCfg.TriggerParam);
                    if (Player.GetMeta<FunctionUnlockMeta>().IsUnlock(functionId))
                    {
                        DoTriggerGuide(triggerId);
                        break;
                    }
                }
            }
        }

        public void CancelToken()
        {
            // Stops the current step but keeps the chain and index, so a later NextGuide continues
            // from the following step.
            mGuideAction?.Cancel();
            mGuideAction = null;
            IsInGuide = false;
        }

        public void SkipAllGuide()
        {
            // Closes the guide and dialogue windows and returns the scene camera to its default.
            // The running action, the chain and IsInGuide are left as they are.
            UINpcDialogue.CloseGuide(true);
            UIGuide.CloseGuide(true);
            Render.Scene.SceneCameraManager.I.BackDefault();
        }

        /// <summary>
        /// 执行动作引导，不检测该动作是否执行过
        /// </summary>
        /// <param name="id"></param>
        public void DoActionGuide(int id)
        {
            // CreateActions resets the index to -1, so the Next inside NextGuide lands on the
            // first step of the new chain.
            CreateActions(id);
            NextGuide();
        }

        /// <summary>
        /// 执行触发类引导，生成临时引导
        /// </summary>
        /// <param name="id"></param>
        public void DoTriggerGuide(int id)
        {
            if (IsInGuide)
            {
                //触发类新手引导不能打断动作新手引导，所以这里不做处理
                return;
            }
            // If the trigger id is 0 or unknown, CreateConfigs returns without rebuilding, and
            // NextGuide then advances whichever chain was already loaded.
            CreateConfigs(id);
            NextGuide();
        }

        public void DoTriggerGuide(TriggerGuideEnum type, string param, string name = "")
        {
            // Starts at most one trigger of the given type per call. It is the first id in list
            // order whose condition matches and whose action is not saved.
            if (!mTriggerIDs.TryGetValue((int)type, out var ids))
            {
                return;
            }
            
            int triggerId = -1;
            // i only advances when nothing was removed, because after RemoveAt the next id slides
            // into position i. Example: with ids [11, 12, 13], if 11 matches but its action is
            // saved, 11 is removed and index 0 is tested again, now holding 12.
            for (int i = 0; i < ids.Count;)
            {
                int id = ids[i];
                var guideTriggerCfg = CGuideTrigger.I(id);
                if (CheckCondition(guideTriggerCfg, type, param, name))
                {
                    // A match is removed before the saved check, so a trigger whose action is
                    // already finished is also dropped for the rest of the session.
                    ids.RemoveAt(i);
                    
                    if (IsGuideSave(guideTriggerCfg.ActionID)) { continue; }
                    
                    triggerId = id;
                    break;
                }
                ++i;
            }

            if (triggerId == -1) { return; }

            // An ActionID of 0 counts as no live action. Preempting clears IsInGuide so the int
            // overload below can start. If IsInGuide is still true here, that overload returns,
            // and the trigger removed above is not matched again.
            if (mGuideAction != null && mGuideAction.ActionID != 0)
            {
                mGuideAction.Cancel();
                IsInGuide = false;
                D.I?.Error($"[Guide] Last Guide Action {mGuideAction.ActionID} Is Not Finish", true);
                Singleton<TgsHelper>.Instance.TraceUserFte($"Last_Guide_Action_{mGuideAction.ActionID}_Is_Not_Finish", "guide");
            }

            GuideLog($"[Guide] DoTriggerGuide type:{type} param:{param} id:{triggerId} name: {name}");
            // The pooled dictionary is returned when pool is disposed at the end of the method,
            // after the trace call below has used it.
            using var pool = GameCommon.Pool.DictionaryPool<string, string>.Get(out var operationDic);
            operationDic.Add("type", type.ToString());
            operationDic.Add("param", param);
            operationDic.Add("name", name);
            Singleton<TgsHelper>.Instance.TraceUserFte($"DoTriggerGuide_{triggerId}", "guide_trigger", "guide", operationDic);
            DoTriggerGuide(triggerId);
        }
        
        public void UpdateGuideStatus()
        {
            // Records progress for the step on screen. Nothing happens before the first Next or
            // after the chain is exhausted, because Current returns null then.
            CGuideActionCfg config = Current();
            if (config != null)
            {
                UpdateGuideStatus(config.ID);
            }
        }
        public void UpdateGuideStatus(int id)
        {
            CGuideActionCfg config = CGuideAction.I(id);
            if (config  == null)
            {
                return;
            }
            // Only a chain's last step, or a step whose id is a round id, is saved as finished
            // here; intermediate steps are not.
            if (config.Next == 0 || CGuideAction.Instance.RoundIDs.ContainsKey(id))
            {
                GuideLog($"[Guide] FinishGuide id:{id}");
                Player.GetMeta<GuideMeta>().FinishGuide(id);
                // MultiGuideFinish also saves the id named in ExtraData, but only when that id
                // parses as an int and has an action config.
                if (config.Extra == (int)GuideExtraType.MultiGuideFinish && int.TryParse(config.ExtraData, out int guideId) && CGuideAction.I(guideId) != null)
                {
                    // 特殊处理的分支ID
                    Player.GetMeta<GuideMeta>().FinishGuide(guideId);
                }
            }

            // The round-end trace is tagged with the config's BeloneRoundID.
            if (config.Next == 0)
            {
                // 回合引导结束
                Singleton<TgsHelper>.Instance.TraceUserFte($"guide_round_end_{config.BeloneRoundID}", "guide_round_end", "guide", null);
            }
        }

        public bool IsGuideSave(int id)
        {
            // With no player yet, dic is null and the method returns false, so every guide counts
            // as unfinished.
            var dic = Logic.G.Player?.GetMeta<GuideMeta>().FinishGuideIDs;
            return dic != null && dic.ContainsKey(id);
        }

        private void InitAction()
        {
            // Holds one handler per guide type. NextGuide casts GuideMode to GuideTypeEnum to pick
            // one, and reports any mode missing here as a config error. OpenUI and HideUI are
            // given separate HandleUIGuide instances.
            this.mActions = new Dictionary<GuideTypeEnum, GuideAction>()
            {
                {
                    GuideTypeEnum.None, new DefaultGuide()
                },
                {
                    GuideTypeEnum.Click, new ClickGuide()
                },
                {
                    GuideTypeEnum.Dialogue, new DialogueGuide()
                },
                {
                    GuideTypeEnum.OpenRefreshCustomer, new OpenRefreshCustomer()
                },
                {
                    GuideTypeEnum.OpenUI, new HandleUIGuide()
                },
                {
                    GuideTypeEnum.HideUI, new HandleUIGuide()
                },
                {
                    GuideTypeEnum.EnterScene, new EnterSceneAction()
                },
                {
                    GuideTypeEnum.AddSceneObject, new AddSceneObject()
                },
                {
                    GuideTypeEnum.Reward, new RewardGuide()
                },
                {
                    GuideTypeEnum.GuideTask, new GuideTaskAction()
                },
                {
                    GuideTypeEnum.DeleteSceneObject, new DeleteSceneObject()
                },
                {
                    GuideTypeEnum.CreateCustomer, new CreateCustomer()
                },
                {
                    GuideTypeEnum.WaitTaskFinish, new WaitTaskFinish()
                },
                {
                    GuideTypeEnum.ClickArea, new ClickAreaGuide()
                },
            };
        }

        private void DeInitAction()
        {
            mActions?.Clear();
        }

        private void CreateConfigs(int triggerId)
        {
            if (triggerId == 0) { return; }
            
            // Resolves the trigger to its ActionID, and that action starts the chain built below.
            CGuideTriggerCfg trigger = CGuideTrigger.I(triggerId);
            if (trigger == null)
            {
                D.I?.Error($"Guide 无效的引导配置ID : {triggerId}", true);
                return;
            }

            int id = trigger.ActionID;
            CreateActions(id);
        }
        
        private void OnPlayerLevelChanged(int oldLevel, int newLevel)
        {
            // Runs only when UIItemReceive is the top window, with UIGMButton ignored. Among the
            // triggers under key 1, the first whose TriggerParam equals the new level as text has
            // its action passed to TriggerRoundGuide, which records it only if it is a round id.
            using var p = UnityEngine.Pool.CollectionPool<HashSet<Type>, Type>.Get(out var filterTypes);
            filterTypes.Add(typeof(UIGMButton));
            var ui = WndMgr.GetLayerTop(UILayer.Window, filterTypes);
            if (ui != null && ui.GetType() == typeof(UIItemReceive))
            {
                if (CGuideTrigger.Instance.TriggerIDs.TryGetValue(1, out CListInt32InnerMessage guide))
                {
                    foreach (int triggerID in guide.Vals)
                    {
                        // No null check here, so every id listed under key 1 must have a trigger
                        // config.
                        var trigger = CGuideTrigger.I(triggerID);
                        
                        if (trigger.TriggerParam.Equals(newLevel.ToString()))
                        {
                            TriggerRoundGuide(trigger.ActionID);
                            break;
                        }
                    }
                }
            }
            // The level trigger is matched whether or not a round was recorded above.
            DoTriggerGuide(TriggerGuideEnum.AtPlayerLevel, newLevel.ToString());
        }
        
        private void OnAcquireBlueprint(List<int> ids)
        {
            // Each blueprint id is matched against AtUnlockBlueprint triggers as a separate
            // attempt, in list order.
            foreach (var id in ids)
            {
                DoTriggerGuide(TriggerGuideEnum.AtUnlockBlueprint, id.ToString());
            }
        }
        
        private void OnGuideTaskCurChapterChanged(int chapterCfgID, int oldChapterCfgID)
        {
            // Matched against the chapter being left (oldChapterCfgID), not the new one.
            DoTriggerGuide(TriggerGuideEnum.AtGuideTask, oldChapterCfgID.ToString());
        }

        private void OnFunctionStateChange(int functionID, bool open)
        {
            // Only opening a function triggers a guide; closing one does nothing here.
            if (open)
            {
                DoTriggerGuide(TriggerGuideEnum.OpenFunction, functionID.ToString());
            }
        }

        private void OnFinishGuideTask(int taskID)
        {
            DoTriggerGuide(TriggerGuideEnum.CompleteGuideTask, taskID.ToString());
        }
        
        private void OnCloseGuide()
        {
            var ui = WndMgr.Get<UIGuide>();
            // The hide is issued only when the guide window is missing or inactive; an active
            // UIGuide is not hidden by this handler.
            if (ui == null || !ui.IsActive)
            {
                WndMgr.Hide<UIGuide>(instant: true);
            }
        }

        /// <summary>
        /// Drives the steps. It is called directly after a chain is built, and through the
        /// NextGuide event when an action finishes its step.
        /// </summary>
        private void NextGuide()
        {
            // 容错：打开遮罩层
            var ui = WndMgr.Get<UIGuide>();
            if (ui == null || !ui.IsActive)
            {
                // Shows the guide mask before anything else, whatever state the previous step left
                // it in.
                WndMgr.Show<UIGuide>();
            }
            // The previous action is cancelled before advancing, even if it already finished, so
            // only one action is live at a time.
            mGuideAction?.Cancel();
            
            CGuideActionCfg config = Next();
            if (config == null)
            {
                // Example: for a chain [1001, 1002] where 1002 has NextRound 2001, Next returns
                // null after 1002 and DoActionGuide(2001) builds and starts the next chain. With
                // NextRound 0 the guide closes instead.
                if (NextRound == 0)
                {
                    IsInGuide = false;
                    EventMgr.I.FireEvent(TEventType.CloseGuide);
                    GuideLog("[Guide]没有下一步引导");
                }
                else
                {
                    DoActionGuide(NextRound);
                }

                return;
            }
            
            // The round start is recorded before the jump check, so a round-id step that jumps
            // away still counts as started.
            DealTriggerRoundGuide();

            // On a jump, CheckJumpToGuide has already started the replacement chain, so this call
            // must stop here.
            if (CheckJumpToGuide())
            {
                return;
            }
            
            if (!mActions.TryGetValue((GuideTypeEnum)config.GuideMode, out var action))
            {
                // An unknown mode returns without running the step. IsInGuide keeps its previous
                // value, and no action is left to send NextGuide.
                D.I?.Error($"   *****  新手引导配置id：{config.ID} 存在错误的引导类型{config.GuideMode}", true);
                return;
            }

            IsInGuide = true;
            GuideLog($"[Guide] 执行引导 ActionID：{config.ID}");
            Singleton<TgsHelper>.Instance.TraceUserFte($"执行引导_{config.ID}", "guide");
            
            Singleton<GameInputManager>.Instance.DeactivateES();
            
            // The action is stored before Execute, so CancelToken or a preempting trigger can
            // reach it while it runs.
            this.mGuideAction = action;
            mGuideAction.Execute(config);
        }

        private void DealTriggerRoundGuide()
        {
            // Called right after Next returned a step, so Current is non-null here.
            CGuideActionCfg config = Current();
            TriggerRoundGuide(config.ID);
        }
        
        private void TriggerRoundGuide(int roundID)
        {
            // Only ids that are keys of RoundIDs count as round starts; other ids are ignored.
            if (CGuideAction.Instance.RoundIDs.ContainsKey(roundID))
            {   
                Player.GetMeta<GuideMeta>().TriggerRoundGuide(roundID);
                Singleton<TgsHelper>.Instance.TraceUserFte($"guide_round_start_{roundID}", "guide_round_start", "guide", null);
            }
        }

        private bool CheckJumpToGuide()
        {
            // When the current step's Extra condition already holds in game state, the step goes
            // through UpdateGuideStatus and the chain at jumpId starts instead. A jumpId of 0,
            // such as NextRound on a final chain, builds an empty chain, so NextGuide closes the
            // guide. Returns true only when a jump happened.
            int jumpId = 0;
            bool jump = false;
            CGuideActionCfg config = Current();
            switch ((GuideExtraType)config.Extra)
            {
                case GuideExtraType.BuildingLevelJump:
                    (int type, int lvl) = BuildingConst.ParseID(int.Parse(config.ExtraData));
                    int id = BuildingConst.GenID(type, 1);
                    // 如果建筑等级已经大于等于提示引导的等级就直接跳出当前引导
                    if (Player.GetMeta<BuildingMeta>().GetBuildingLevel(id) >= lvl)
                    {
                        jump = true;
                        jumpId = NextRound;
                    }
                    break;
                case GuideExtraType.HaveTroop:
                    if (Player.GetMeta<TroopMeta>().GetTroopNum() > 0)
                    {
                        jump = true;
                        jumpId = NextRound;
                    }
                    break;
                case GuideExtraType.NotInMainCity:
                    // The target here comes from ExtraData rather than NextRound, as in
                    // NotInLoginScene. The jump happens when the current or pending state is not
                    // GS_HOME.
                    int? curState =  GameApp.I.GetModule<GameStateModule>().AlreadyOrWillEnterStateID();
                    if (curState != GameState.GSID.GS_HOME)
                    {
                        jump = true;
                        jumpId = int.Parse(config.ExtraData);
                    }
                    break;
                case GuideExtraType.HaveHero:
                    int heroCfgId = int.Parse(config.ExtraData);
                    if (Player.GetMeta<HeroMeta>().IsHaveHero(heroCfgId))
                    {
                        jump = true;
                        jumpId = NextRound;
                    }
                    break;
                case GuideExtraType.IsTaskFinish:
                    var intelligenceMeta = Player.GetMeta<IntelligenceMeta>();
                    int taskCfgId = int.Parse(config.ExtraData);
                    // Jumps when the task exists and its status is anything but Started; a task
                    // the player doesn't have never causes a jump.
                    if (intelligenceMeta.GetTaskDataByCfgID(taskCfgId, out IntelligenceTaskData taskData) && taskData.status != IntelligenceTaskStatus.Started)
                    {
                        jump = true;
                        jumpId = NextRound;
                    }
                    break;
                case GuideExtraType.FurnitureLvGreaterThanZero:
                    int furnitureCfgID = int.Parse(config.ExtraData);
                    if (Player.GetMeta<FurnitureMeta>().GetFurnitureCount(furnitureCfgID) > 0)
                    {
                        jump = true;
                        jumpId = NextRound;
                    }
                    break;
                case GuideExtraType.NotInLoginScene:
                    curState =  GameApp.I.GetModule<GameStateModule>().AlreadyOrWillEnterStateID();
                    if (curState != (int)GameState.StateID.Login)
                    {
                        jump = true;
                        jumpId = int.Parse(config.ExtraData);
                    }
                    break;
                case GuideExtraType.HeroSkillLvGreaterThan:
                    string[] heroAndSkl = config.ExtraData.Split('|');
                    if (heroAndSkl.Length < 2)
                    {
                        D.I?.Error($"GuideAction ID : {config.ID} ExtraData Error", true);
                    }
                    else
                    {
                        // ExtraData is "heroCfgId|level". The jump happens when the hero is owned
                        // and its main skill level is at least level.
                        int heroId = int.Parse(heroAndSkl[0]);
                        int heroSkillLv = int.Parse(heroAndSkl[1]);
                        HeroData heroData = Player.GetMeta<HeroMeta>().GetHeroWithCfgID(heroId);
                        int mainSkillLevel = HeroUtils.GetHeroMainSkillLevel(heroData);
                        if (heroData != null && mainSkillLevel >= heroSkillLv)
                        {
                            jump = true;
                            jumpId = NextRound;
                        }
                    }
                    break;
                case GuideExtraType.UnlockExploreQuest:
                    string[] modTableEvent = config.ExtraData.Split('|');
                    if (modTableEvent.Length < 2)
                    {
                        D.I?.Error($"GuideAction ID : {config.ID} ExtraData Error", true);
                    }
                    else
                    {
                        // ExtraData is "jumpId|eventCfgId". The jump goes to the first field once
                        // the quest for the event has been viewed.
                        int modTableId = int.Parse(modTableEvent[0]);
                        int eventCfgId = int.Parse(modTableEvent[1]);
                        if (Player.GetMeta<ExploreMeta>().QuestIsView(eventCfgId))
                        {
                            jump = true;
                            jumpId = modTableId;
                        }
                    }
                    break;
                case GuideExtraType.LibraryTechIsResearching:
                    int techCfgId = int.Parse(config.ExtraData);
                    TechMeta techMeta = Player.GetMeta<TechMeta>();
                    int lv = techMeta.GetTechLevel(techCfgId);
                    int libraryCfgId = techMeta.GetLibraryResearchingIds();
                    // && binds tighter than ||, so this jumps when the tech level is at least 1,
                    // or when the library is researching exactly this tech.
                    if (lv >= 1 || libraryCfgId > 0 && libraryCfgId == techCfgId)
                    {
                        jump = true;
                        jumpId = NextRound;
                    }
                    break;
                case GuideExtraType.HaveNormalIdentifyTask:
                    var blackMarketMeta = Player.GetMeta<BlackMarketMeta>();
                    if (blackMarketMeta.IdentifyCount >= 1)
                    {
                        jump = true;
                        jumpId = NextRound;
                    }
                    break;
                case GuideExtraType.BuildingLevelAndHeroNumCheck:
                    string[] paramArray = config.ExtraData.Split('|');
                    if (paramArray.Length < 2)
                    {
                        D.I?.Error($"GuideAction ID : {config.ID} ExtraData Error", true);
                    }
                    else
                    {
                        // ExtraData is "jumpId|buildingId". The first field, held in heroNum, is
                        // the jump target, and the building part is checked as in
                        // BuildingLevelJump.
                        int heroNum = int.Parse(paramArray[0]);
                        (int buildType, int buildLvl) = BuildingConst.ParseID(int.Parse(paramArray[1]));
                        int buildID = BuildingConst.GenID(buildType, 1);
                        if (Player.GetMeta<BuildingMeta>().GetBuildingLevel(buildID) >= buildLvl)
                        {
                            jump = true;
                            jumpId = heroNum;
                        }
                    }
                    break;
                case GuideExtraType.MultiGuide:
                    // These cases only have side effects: jump stays false, so the step still
                    // executes normally.
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.CloseToDoList);
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.CloseBuildingPopup);
                    break;
                case GuideExtraType.MultiGuideFinish:
                    if (int.TryParse(config.ExtraData, out int guideId) && CGuideAction.I(guideId) != null)
                    {
                        // 特殊处理的分支ID
                        Player.GetMeta<GuideMeta>().FinishGuide(guideId);
                    }
                    break;
                case GuideExtraType.PlotReward:
                    var plotParams = config.ExtraData.Split('|');
                    if (plotParams.Length < 2)
                    {
                        D.I?.Error($"GuideAction ID : {config.ID} ExtraData Error", true);
                    }
                    else
                    {
                        // ExtraData is "plotID|jumpId". The jump happens once the plot reward has
                        // been collected.
                        int plotID = int.Parse(plotParams[0]);
                        int guideIndex = int.Parse(plotParams[1]);
                        if (Player.GetMeta<GuideMeta>().IsPlotRewardGot(plotID))
                        {
                            jump = true;
                            jumpId = guideIndex;
                        }
                    }
                    break;
                case GuideExtraType.ScrollTo:
                    if (int.TryParse(config.ExtraData, out int guideID))
                    {
                        // ScrollTo only fires the scroll event and never jumps.
                        EventMgr.I.FireEvent(TEventType.ScrollToTarget, guideID);
                    }
                    break;
                case GuideExtraType.HasBattleShip:
                    if (Player.GetMeta<ShipMeta>().Equips.Count > 0)
                    {
                        jump = true;
                        jumpId = NextRound;
                    }
                    break;
                case GuideExtraType.OwnHero:
                    int cfgId = int.Parse(config.ExtraData);
                    if (Player.GetMeta<HeroMeta>().IsHaveHero(cfgId))
                    {
                        jump = true;
                        jumpId = NextRound;
                    }
                    break;
            }

            if (jump)
            {
                // The skipped step goes through the usual save rules before DoActionGuide replaces
                // mActionConfigs.
                UpdateGuideStatus(config.ID);
                DoActionGuide(jumpId);
            }
            return jump;
        }

        private void OnUIOpen(Type uiType)
        {
            // The guide's own window is ignored, so showing or hiding the mask in NextGuide
            // doesn't feed back into the triggers.
            if (uiType.Name == "UIGuide") { return; }
            DoTriggerGuide(TriggerGuideEnum.OpenUI, string.Empty, uiType.Name);
        }

        private void OnUIHide(Type uiType)
        {
            if (uiType.Name == "UIGuide") { return; }
            DoTriggerGuide(TriggerGuideEnum.HideUI, string.Empty, uiType.Name);
        }

        private void CheckAndShowGuide(Type uiType)
        {
            // Only acts while a step is running. Modes 1 and 100 activate UIGuide only when the
            // target is not sheltered, mode 2 does the same for the NPC dialogue, and other modes
            // do nothing.
            CGuideActionCfg actionCfg = Current();
            if (actionCfg == null) { return; }

            if (IsInGuide)
            {
                bool isShelter = GuideTargetIsShelter(actionCfg, CGuideTarget.I(actionCfg.TargatID));
                switch (actionCfg.GuideMode)
                {
                    case 1:
                    case 100:
                        D.I?.Debug($"ohUI : {uiType.Name}  isShelter : {isShelter}");
                        UIGuide.ActiveGuide(!isShelter);
                        break;
                    case 2:
                        UINpcDialogue.ActiveDialogue(!isShelter);
                        break;
                }
            }
        }

        private bool CheckCondition(CGuideTriggerCfg cfg, TriggerGuideEnum type, string param, string name = "")
        {
            // The trigger type must match first. OpenUI then compares TriggerParam with the opened
            // window's name. HideUI requires the hidden window to be the target's owner and
            // TriggerParam to equal param, which OnUIHide sets to string.Empty. Other types
            // compare TriggerParam with param.
            if (cfg.TriggerType != (int)type)
            {
                return false;
            }
            
            // The trigger's action config must exist, or reading TargatID from the null lookup
            // throws.
            CGuideTargetCfg targetCfg = CGuideTarget.I(CGuideAction.I(cfg.ActionID).TargatID);
            
            bool result;
            switch (type)
            {
                case TriggerGuideEnum.OpenUI:
                    result = cfg.TriggerParam.Equals(name);
                    break;
                case TriggerGuideEnum.HideUI:
                    result = targetCfg != null && name == targetCfg.OwnerName
                                               && cfg.TriggerParam.Equals(param);
                    break;
                default:
                    result = cfg.TriggerParam.Equals(param);
                    break;
            }

            return result;
        }
        
        public static GameObject FindGameObject(string name, string target)
        {
            GameObject go = null;
            
            // "UIHUDMapWorldWidgets" is looked up as a tag. Any other name is a window type name,
            // which is searched only while that window is active.
            if (name == "UIHUDMapWorldWidgets")
            {
                go = FindGameObjectByTag(name, target);
                return go;
            }
            
            UIBase ui = WndMgr.GetByTypeName(name);
            if (ui != null && ui.IsActive) { go = ui.FindChild( target); }
            else { D.I?.Debug("WndMgr 找不到引导的UI:"+name); }

            return go;
        }

        public static GameObject FindGameObjectByTag(string tag, string target)
        {
            GameObject go = null;
            
            var wtsNode = GameObject.FindGameObjectWithTag(tag);
            if (wtsNode != null) { go = UIHelper.GetChild(wtsNode, target);}
            else { D.I?.Debug("FindGameObjectByTag 找不到引导的UI:"+tag); }

            return go;
        }
        
        public static GameObject FindSceneObject(string ownerName, string targetPath)
        {
            GameObject go = null;
            
            if (ownerName == "UIHUDMapWorldWidgets")
            {
                go = FindGameObjectByTag(ownerName, targetPath);
                return go;
            }
            
            // "tag|name" returns the first object with that tag whose name matches exactly.
            // Without '|' the whole path is used as a tag and FindWithTag returns one tagged
            // object. The result is null when nothing matches.
            var pathSplit = targetPath.Split("|");
            if (pathSplit.Length > 1)
            {
                string tag = pathSplit[0].Trim();
                string name = pathSplit[1].Trim();
                var taggedObjects = GameObject.FindGameObjectsWithTag(tag);
                foreach (var o in taggedObjects)
                {
                    if (o.name == name)
                    {
                        go = o;
                        break;
                    }
                }
            }
            else
            {
                go = GameObject.FindWithTag(targetPath);
            }
            
            return go;
        }

        public static UIBase GetTopUI()
        {
            // The top Window-layer window, with the overlays UIGMButton and UIMapBattleDamage
            // excluded.
            using var p = UnityEngine.Pool.CollectionPool<HashSet<Type>, Type>.Get(out var filterTypes);
            filterTypes.Add(typeof(UIGMButton));
            filterTypes.Add(typeof(UIMapBattleDamage));
            return WndMgr.GetLayerTop(UILayer.Window, filterTypes);
        }
        
        public static bool GuideTargetIsUiTop(IGuideActionCfg actionCfg, IGuideTargetCfg targetCfg)
        {
            // For UI targets (ObjectType 1) the owner window must exist. If it sits on the Window
            // layer and isn't on top, the result is false, except for two cases that go on to the
            // object check: UITopResourcePanel under UIMain, and UITaskMain under UIGuideTask or
            // UIDailyTask. Other targets need either no top window or the state's initial UI on
            // top. Every true result requires the target to be activeInHierarchy.
            var name = GetTopUI()?.GetType().Name;

            if (targetCfg.ObjectType == 1)
            {
                var go = WndMgr.GetByTypeName(targetCfg.OwnerName);
                if (go == null) { return false;}
                if (go.Descriptors.Layer == UILayer.Window && name != targetCfg.OwnerName)
                {
                    if (targetCfg.OwnerName == "UITopResourcePanel" && name == "UIMain")
                    {
                        var goC = GetGoAtConfig(targetCfg);
                        return goC?.activeInHierarchy ?? false;
                    }
                    // The empty branch lets these two pairs fall through to the object check below
                    // instead of returning false.
                    if (targetCfg.OwnerName == "UITaskMain" && (name == "UIGuideTask" || name == "UIDailyTask"))
                    {
                    }
                    else
                    {
                        return false;
                    }
                }
                var go_ = GetGoAtConfig(targetCfg);
                return go_?.activeInHierarchy ?? false;
            }
                    
            var stateUiName = Logic.GameApp.I.GetModule<GameStateModule>().CurStateInitialUIType;
            if (string.IsNullOrEmpty(name) || name == stateUiName?.Name)
            {
                var go = GetGoAtConfig(targetCfg);
                if (go == null) { return false;}
                return go.activeInHierarchy;
            }

            return false;
        }

        public static bool GuideTargetIsShelter(IGuideActionCfg actionCfg, IGuideTargetCfg targetCfg)
        {
            // Only modes 1 and 100 can be sheltered. Any other mode, including the 0 used when
            // actionCfg is null, returns false.
            int guideMode = actionCfg?.GuideMode ?? 0;
            switch (guideMode)
            {
                case 1:
                case 100:
                    return !GuideTargetIsUiTop(actionCfg, targetCfg);
            }

            return false;
        }

        public static bool TryGetCreateGuideUnitInfo(string sceneName, int guideTargetCfgID, out string displayKey, out Transform parent)
        {
            // TargetPath must be "tag|name|displayKey", and the target's owner must be sceneName.
            // Both outputs stay null whenever false is returned.
            displayKey = null;
            parent = null;
            var targetCfg = CGuideTarget.I(guideTargetCfgID);
            if (targetCfg == null)
            {
                D.I?.ErrorFormat("can't find guide target cfg {0}", guideTargetCfgID);
                return false;
            }

            if (targetCfg.OwnerName != sceneName)
            {
                D.I?.ErrorFormat("guide target {0} is not in scene {1}", guideTargetCfgID, sceneName);
                return false;
            }

            var pathSplit = targetCfg.TargetPath.Split('|');
            if (pathSplit.Length < 3)
            {
                D.I?.ErrorFormat("guide target {0} path is invalid", guideTargetCfgID);
                return false;
            }

            var tag = pathSplit[0].Trim();
            var name = pathSplit[1].Trim();
            if (!Utils.USceneObjectRegistry.FindChildGameObject(sceneName, tag, name, out GameObject go))
            {
                D.I?.ErrorFormat("guide target {0} can't find gameObject with tag {1} and name {2}", guideTargetCfgID, tag, name);
                return false;
            }

            displayKey = pathSplit[2].Trim();
            parent = go.transform;
            return true;
        }
        
        private static GameObject GetGoAtConfig(IGuideTargetCfg cfg)
        {
            // ObjectType 1 means a UI lookup by window name; any other value means a scene lookup
            // by tag.
            if (cfg == null) { return null; }
            
            if (cfg.ObjectType == 1) { return FindGameObject(cfg.OwnerName, cfg.TargetPath); }
            return FindSceneObject(cfg.OwnerName, cfg.TargetPath);
        }
    }
}
