/*
 * Plays back a recorded battle as an ordered queue of performances (skill banners, spell effects,
 * attack animations, damage popups) on top of a battle-field view. Show resets state and speed,
 * and OnShow clears round data. Unit-enter-scene events count arrivals, and once every member has
 * entered, a one-second delayed coroutine calls BattleStart. OnReplayBattleStart then sets Running
 * and starts the first round. Each round calls RoundBattle, and OnRoundBattleDataReady turns the
 * per-unit data gathered by the hurt, skill and total-damage handlers into queued performs. Every
 * queued perform's EndEvent calls MoveNextPerform, which advances the queue and, when it empties,
 * starts the next round or finishes according to mReplayBattleState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GARBEZO;

namespace UI
{
    /// <summary>
    /// Binds the widget type to the prefab it is built from.
    /// </summary>
    [UINodeDescribe(typeof(UIReplayUnit),

        "Assets/Res/UI/Prefab/BattleReplay/UIReplayUnit.prefab")]

    public class UIReplayUnit : UIWidget
    {
        /// <summary>
        /// Ready lasts until the battle starts, and a skip requested then turns it into
        /// SettlementStart. Running covers the rounds, the battle-end event sets SettlementEnd, and
        /// BattlePerformEnd sets End. With an empty queue, MoveNextPerform treats SettlementStart
        /// like Running.
        /// </summary>
        public enum ReplayBattleState
        {
            Ready, //初始状态
            Running,
            SettlementStart,
            SettlementEnd,
            End,
        }
        // Auto Define Begin
        #region AutoDefine

        GameObject mGoUIReplaySkillUnitLeft;

        GameObject mGoUIReplaySkillUnitRight;

        GameObject mGoRight;

        GameObject mGoLeft;

        GARBEZO.UI.GARBEZORawImage mGARBEZORawImageBattleScene;

        GARBEZO.UI.GARBEZOText mTextSpeed;

        GARBEZO.UI.GARBEZOText mGARBEZOTextRound;

        GameObject mBtnBtnX2;

        /// <summary>
        /// Resolves child objects by path under mGo and hooks the speed button; it must run before
        /// any of these fields are used, which OnLoad ensures by calling it first.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIReplaySkillUnitLeft = mGo.FindByFullPath("Skill/UIReplaySkillUnitLeft");
            mGoUIReplaySkillUnitRight = mGo.FindByFullPath("Skill/UIReplaySkillUnitRight");
            mGoRight = mGo.FindByFullPath("Battle/Right");
            mGoLeft = mGo.FindByFullPath("Battle/Left");
            mGARBEZORawImageBattleScene = mGo.GetComponent<GARBEZO.UI.GARBEZORawImage>("Battle/BattleScene");
            mTextSpeed = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Bottom/BtnX2/Txt");
            mGARBEZOTextRound = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("RoundText");
            mBtnBtnX2 = mGo.FindByFullPath("Bottom/BtnX2");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnBtnX2, OnBtnBtnX2Trigger);
        }

        #endregion

        // Auto Define End

        public readonly List<UIReplaySkillUnit> SkillUnits = new List<UIReplaySkillUnit>();

        public UIReplayUnit()
        {
        }

        public UIReplayUnit(GameObject go)
        {
            this.GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The order added here matters: SkillUnits[0] is the left unit and [1] the right, and
            // SkillUIPerformGet indexes this list by the battle field's show index.
            mLefSkillUnit = new UIReplaySkillUnit(mGoUIReplaySkillUnitLeft);
            mRightSkillUnit = new UIReplaySkillUnit(mGoUIReplaySkillUnitRight);
            SkillUnits.Add(mLefSkillUnit);
            SkillUnits.Add(mRightSkillUnit);
            SetMovePosition();
        }

        public void Show(Map.IBattleField battleField, int speedIndex = 0)
        {
            base.Show();
            // Resetting mEnterSceneCount below makes the battle start wait for every member to
            // enter the scene again.
            mReplayBattleState = ReplayBattleState.Ready;
            mBattleField = battleField;
            mScaleIndex = speedIndex;
            // speedIndex must be a valid index into TimeScaleDic (0 to 2); Time.timeScale is
            // global to the game, which is why OnHide puts it back to 1.
            SetTimeScale(TimeScaleDic[mScaleIndex]);
            mEnterSceneCount = 0;
            RefreshSpeedButton();
            SetMovePosition();
            UpdatePosition();
        }

        /// <summary>
        /// Offsets the skill units' tween by the parent width plus 300 outward on each side, e.g.
        /// width 800 gives -1100 for the left unit and +1100 for the right. Show calls it again
        /// because the width may have changed since load.
        /// </summary>
        void SetMovePosition()
        {
            var width = mGoUIReplaySkillUnitLeft.transform.parent.GetComponent<RectTransform>().rect.width;
            mLefSkillUnit.SetTweenPositionValue(new Vector3(-width - 300, 0f, 0f));
            mRightSkillUnit.SetTweenPositionValue(new Vector3(width + 300, 0f, 0f));
        }

        protected override void OnShow()
        {
            base.OnShow();
            mRoundBattleDatas.Clear();
            foreach (var skillUnit in SkillUnits)
            {
                skillUnit.Hide();
            }

            // MoveNextPerform does nothing while this flag is false.
            mInShow = true;
            mRoundIndex = 0;
            RefreshRoundText();
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Cleared before the performs are stopped, so any MoveNextPerform reached from Stop
            // returns at once instead of starting new rounds.
            mInShow = false;
            foreach (var perform in mPerformQueue)
            {
                perform.Stop(false);
            }

            foreach (var uiSkillUnit in SkillUnits)
            {
                uiSkillUnit.Hide();
            }

            mPerformQueue.Clear();
            SetTimeScale(1f);
            // Stops the pending delayed start by its coroutine name so BattleStart is not called
            // after the widget has been hidden.
            if (mBattleStartCoroutine != null)
            {
                CoroutineMgr.StopCoroutine("YieldBattleStart");
                mBattleStartCoroutine = null;
            }
        }

        void RefreshRoundText()
        {
            // Round 0 means no round has run yet, so the counter stays hidden; otherwise it shows
            // the current round against the field's MaxRoundCount.
            if (mRoundIndex == 0)
            {
                mGARBEZOTextRound.gameObject.SetActive(false);
            }
            else
            {
                mGARBEZOTextRound.gameObject.SetActive(true);
                mGARBEZOTextRound.text =
                    GARBEZO.Localization.LocalizationMgr.Format("Text_Battle_Replay_Round_Num", mRoundIndex, mBattleField.MaxRoundCount);
            }
        }

        void RefreshSpeedButton()
        {
            // Shows the index plus one (X1, X2, X3), not the scale value itself (1, 1.5, 2).
            mTextSpeed.text = $"X{mScaleIndex + 1}";
        }

        public void SetSpeedIndex(int index)
        {
            mScaleIndex = index;
            SetTimeScale(TimeScaleDic[mScaleIndex]);
            RefreshSpeedButton();
        }

        private void SetTimeScale(float scale)
        {
            Time.timeScale = scale;
        }

        void OnBtnBtnX2Trigger(GameObject go, PointerEventData data)
        {
            // Cycles 0, 1, 2, then back to 0, and reports the new index to the host through
            // onTimeScaleChange.
            if (mScaleIndex >= TimeScaleDic.Count - 1)
            {
                mScaleIndex = 0;
            }
            else
            {
                mScaleIndex++;
            }

            SetSpeedIndex(mScaleIndex);
            onTimeScaleChange?.Invoke(mScaleIndex);
        }

        /// <summary>
        /// Read by SkillUIPerformGet and the diagnostics in AddReplayInfos; it must be set before
        /// skill performs are built.
        /// </summary>
        public alteria.ReplayInfos ReplayInfos { get; set; }

        /// <summary>
        /// Only acts when the battle field is a BattleFieldBase. Fight i is mapped to its display
        /// slot with GetShowIndexByIndex, and data's lists must already hold that slot. A fight
        /// with no scoreInfos gets them copied from the field's result for ReplayUnitIds[i], so
        /// replayInfos itself is changed.
        /// </summary>
        public void FillHeroSkillData(UIFightSettlementData data, alteria.ReplayInfos replayInfos)
        {
            if (mBattleField is Map.BattleFieldBase baseBf)
            {
                for (int i = 0; i < replayInfos.fightInfos.Count; i++)
                {
                    var fight = replayInfos.fightInfos[i];
                    int serverIndex = baseBf.GetShowIndexByIndex(i);
                    if (fight.scoreInfos == null)
                    {
                        fight.scoreInfos = new alteria.ReplayFightBattleResultInfo();
                        var resultInfo = baseBf.GetResultInfo(baseBf.ReplayUnitIds[i]);
                        if (resultInfo != null)
                            foreach (var kv in resultInfo.scoreInfos)
                            {
                                fight.scoreInfos.scoreInfos[kv.Key] = kv.Value;
                            }
                    }

                    data.heroSkillDataList[serverIndex] = fight.GetShowHeroSkillTriggerInfos();
                    data.shipSkillDataList[serverIndex] = fight.GetShowShipSkillTriggerInfos();
                    data.replayInfos[serverIndex] = fight;
                }
            }
        }

        private void OnReplayBattleStart()
        {
            // The state is read before it is overwritten so that a skip asked for in Ready
            // (SettlementStart) makes the first round start skipped.
            var state = mReplayBattleState;
            mReplayBattleState = ReplayBattleState.Running;
            mRoundIndex = 0;
            RefreshRoundText();
            onReplayBattleStart?.Invoke();
            // Added directly rather than through AddPerform, but given MoveNextPerform as its
            // callback so it still advances the queue.
            mPerformQueue.Add(new UnitPerformRotationBaseAction(mBattleField, MoveNextPerform, -2));
            StartNextRound(state == ReplayBattleState.SettlementStart);
        }

        void OnReplayUnitHurt(long attackID, long hitID, long damage)
        {
            // The hit target is overwritten by the latest hurt event, damage accumulates over the
            // round, and the base damage is re-read from the field each time.
            var ui = GetRoundBattleData(attackID);
            ui.hitID = hitID;
            ui.AddDamage(damage);
            ui.baseDamage = mBattleField.BaseDamage(attackID);
        }

        void OnUnitTriggerSkill(long unitID, int skillID)
        {
            GetRoundBattleData(unitID).AddSkill(skillID);
        }

        void OnUnitTriggerSkillRevive(long unitID, int skillID)
        {
            GetRoundBattleData(unitID).AddReviveSkill(skillID);
        }

        /// <summary>
        /// Reacts only to the start of a Hit on a unit that has a damage HUD this round. It starts
        /// the HUD, plays the unit's camera shake once and removes it, then broadcasts the HUD's
        /// HitID.
        /// </summary>
        public void OnReplayUnitPerformStateChange<T>(long id, Map.PerformType performType, bool start) where T : UIBase
        {
            if (mHUDDamageDic.TryGetValue(id, out var hud) && performType == Map.PerformType.Hit && start)
            {
                hud.Start<T>(out _);
                if (mShakeDic.TryGetValue(id, out var uiCameraShakeAction))
                {
                    uiCameraShakeAction.Start(out _);
                    mShakeDic.Remove(id);
                }

                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnReplayHUDDamageChange, id, hud.HitID);
            }
        }

        void OnReplayBattleEnd()
        {
            mReplayBattleState = ReplayBattleState.SettlementEnd;
        }

        private int mEnterSceneCount;
        /// <summary>
        /// Each enter event counts, and once the count reaches MemberCount the delayed start is
        /// restarted. Stopping by name first keeps only one start pending, and events past the
        /// count restart the one-second wait again.
        /// </summary>
        void OnReplayUnitEnterScene(long unitID)
        {
            mEnterSceneCount++;
            if (mEnterSceneCount < mBattleField.MemberCount()) return;

            CoroutineMgr.StopCoroutine("YieldBattleStart");
            mBattleStartCoroutine = CoroutineMgr.StartCoroutine(YieldBattleStart(1f), "YieldBattleStart");
        }

        IEnumerator YieldBattleStart(float time)
        {
            yield return WaitForSecondsCache.Wait(time);
            // The field is null-checked because the coroutine outlives the frame that started it.
            mBattleField?.BattleStart();
            mBattleStartCoroutine = null;
        }

        Coroutine mBattleStartCoroutine;

        void OnExerciseTotalDamage(long unitID, long totalDamage)
        {
            GetRoundBattleData(unitID).totalDamage = totalDamage;
        }

        /// <summary>
        /// Checked against trigger data in AddPerformData and against a hero skill config's SkillId
        /// in AddShakePerformCombine.
        /// </summary>
        private const int ONE_KILL_SKILL_ID = 9014; // 一击必杀技能ID

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Every handler is registered with this widget as owner, which lets UnregisterEvent
            // remove them all in one call.
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnReplayBattleStart, OnReplayBattleStart, this);
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnUnitTriggerSkill, OnUnitTriggerSkill,
                this);
            GameEvent.EventMgr.I.RegisterEvent<long, long, long>(GameEvent.TEventType.OnReplayUnitHurt,
                OnReplayUnitHurt, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnReplayBattleEnd, OnReplayBattleEnd, this);
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnReplayUnitEnterScene,
                OnReplayUnitEnterScene, this);
            GameEvent.EventMgr.I.RegisterEvent<long, long>(GameEvent.TEventType.OnExerciseTotalDamage,
                OnExerciseTotalDamage, this);
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnUnitTriggerSkillRevive,
                OnUnitTriggerSkillRevive,
                this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        void StartNextRound(bool skip = false)
        {
            // Per-round data is reset only after the first round, and onRoundStart is raised only
            // before it, so the host sees index 0 and can add performs to the queue.
            if (mRoundIndex != 0)
                foreach (var item in mRoundBattleDatas) item.Value.ResetNormalData();
            if (mRoundIndex == 0)
            {
                onRoundStart?.Invoke(mRoundIndex, mPerformQueue);
            }

            mBattleField.RoundBattle();
            mRoundIndex++;
            RefreshRoundText();
            AddDamageHUD();
            OnRoundBattleDataReady(mRoundBattleDatas);
            var time = GameCommon.GameTime.Time;
            // Guard against rounds chained too fast: calls less than 300 time units apart count
            // up, and a larger gap resets the count. For example, seven calls 100 apart give
            // counts 0 to 5 for the first six and 6 for the seventh, which exceeds 5, logs a trace
            // with the replay state and forces a skip to end the replay.
            if ((time - mLastInvokeTime) > 300)
            {
                mInvokeIndex = 0;
            }
            else
            {
                mInvokeIndex++;
                if (mInvokeIndex > 5)
                {
                    using (GameCommon.Pool.DictionaryPool<string, string>.Get(out var map))
                    {
                        AddReplayInfos(map);
                        map.Add("skip", $"{skip} ");
                        GARBEZO.TraceExceptionUtils.TraceWithCaptureStacktrace("mInvokeIndex > 5", true, 10, map);
                    }

                    skip = true;
                }
            }

            mLastInvokeTime = time;
            MoveNextPerform(skip);
        }

        private int mInvokeIndex;
        private long mLastInvokeTime;

        /// <summary>
        /// Builds diagnostic key/value pairs; Dictionary.Add throws on a repeated key, so the map
        /// must start empty. BattleFinished is null when the field is not a BattleFieldBase.
        /// </summary>
        void AddReplayInfos(Dictionary<string, string> dic)
        {
            dic.Add("PerformCount", mPerformQueue.Count.ToString());
            dic.Add("RoundIndex", mRoundIndex.ToString());
            dic.Add("RoundBattleDatas", mRoundBattleDatas.Count.ToString());
            dic.Add("FieldRound", $"{mBattleField.RoundCount}/{mBattleField.MaxRoundCount}");
            dic.Add("BattleFinished", (mBattleField as Map.BattleFieldBase)?.BattleFinished.ToString());
            dic.Add("ReplayBattleState", mReplayBattleState.ToString());
            if (ReplayInfos != null)
            {
                dic.Add("InfoCount", $"{ReplayInfos.roundCount}/{ReplayInfos.maxRoundCount}");
                var index = 0;
                foreach (var info in ReplayInfos.fightInfos)
                {
                    dic.Add($"fightInfo_{index}", $"unitId_{info.unitID}_unit{info.unitType}_{info.typeID}");
                    index++;
                }
            }
        }

        /// <summary>
        /// Ends the replay at once: the round data is dropped, the field finishes the battle and
        /// the counter jumps to the field's RoundCount.
        /// </summary>
        void MoveEndRound()
        {
            mRoundBattleDatas.Clear();
            mBattleField.BattleEnd();
            mRoundIndex = mBattleField.RoundCount;
            RefreshRoundText();
            BattlePerformEnd();
        }

        void BattlePerformEnd()
        {
            // Puts the speed back to index 0 (1x) before reporting the end to the host.
            SetSpeedIndex(0);
            mReplayBattleState = ReplayBattleState.End;
            onPerformEnd?.Invoke();
        }

        public void MoveNextPerform()
        {
            MoveNextPerform(false);
        }

        /// <summary>
        /// Each perform's EndEvent calls this method, so it is re-entered every time a perform
        /// finishes.
        /// </summary>
        void MoveNextPerform(bool skip)
        {
            if (!mInShow)
                return;
            // A skip stops every queued perform with true and empties the queue. With state
            // Running this leads to MoveEndRound below; with SettlementEnd it leads to
            // BattlePerformEnd.
            if (skip)
            {
                foreach (var item in mPerformQueue)
                {
                    item.Stop(true);
                }

                mPerformQueue.Clear();
            }

            // A started perform stays at the head until it reports IsEnd, so it is removed here on
            // a later call.
            while (mPerformQueue.Count > 0 && mPerformQueue[0].IsEnd)
                mPerformQueue.RemoveAt(0);

            var perform = mPerformQueue.Count > 0 ? mPerformQueue[0] : null;

            if (perform != null)
            {
                perform.Start(out var started);
                if (!started)
                {
                    perform = null;
                }
            }

            // An empty queue ends the round: Running or SettlementStart moves to the next round
            // (or to the end on skip), and SettlementEnd finishes the replay. In Ready or End
            // nothing happens.
            if (mPerformQueue.Count <= 0)
            {
                if (mReplayBattleState == ReplayBattleState.Running ||
                    mReplayBattleState == ReplayBattleState.SettlementStart)
                {
                    if (skip)
                    {
                        MoveEndRound();
                    }
                    else
                    {
                        StartNextRound();
                    }
                }
                else if (mReplayBattleState == ReplayBattleState.SettlementEnd)
                {
                    BattlePerformEnd();
                }
            }

            perform?.End();
        }

        /// <summary>
        /// Returns false only in Ready, where the skip is stored as SettlementStart for
        /// OnReplayBattleStart to apply. In SettlementEnd the queue is flushed if it has items;
        /// SettlementStart and End need no action; Running flushes and ends the replay.
        /// </summary>
        public bool SkipPerform()
        {
            switch (mReplayBattleState)
            {
                case ReplayBattleState.Ready:
                    mReplayBattleState = ReplayBattleState.SettlementStart;
                    return false;
                case ReplayBattleState.SettlementEnd:
                    if (mPerformQueue.Count > 0)
                    {
                        MoveNextPerform(true);
                    }

                    return true;
                case ReplayBattleState.SettlementStart:
                case ReplayBattleState.End:
                    return true;
                default:
                    MoveNextPerform(true);
                    return true;
            }
        }

        /// <summary>
        /// Ordered performs for the current round; the head is the one playing.
        /// </summary>
        private List<UIReplayPerformBase> mPerformQueue = new List<UIReplayPerformBase>();

        /// <summary>
        /// Damage HUDs keyed by attacker ID, rebuilt by AddDamageHUD each round.
        /// </summary>
        private Dictionary<long, DamageHUDAction> mHUDDamageDic = new Dictionary<long, DamageHUDAction>();
        /// <summary>
        /// One-shot camera shakes keyed by attacker ID, removed once played on a hit.
        /// </summary>
        private Dictionary<long, CameraShakeAction> mShakeDic = new Dictionary<long, CameraShakeAction>();

        UIReplaySkillUnit mLefSkillUnit;

        UIReplaySkillUnit mRightSkillUnit;

        /// <summary>
        /// Per-unit round data keyed by unit ID, filled by the event handlers through
        /// GetRoundBattleData.
        /// </summary>
        private Dictionary<long, RoundBattleUIData> mRoundBattleDatas = new Dictionary<long, RoundBattleUIData>();

        Map.IBattleField mBattleField;

        /// <summary>
        /// 回放战斗状态
        /// </summary>
        protected ReplayBattleState mReplayBattleState;

        bool mInShow;

        private int mScaleIndex;
        /// <summary>
        /// Time scales indexed by mScaleIndex.
        /// </summary>
        readonly List<float> TimeScaleDic = new List<float>() { 1, 1.5f, 2 };

        private int mRoundIndex;

        /// <summary>
        /// Get-or-create, so every event for a unit in a round adds to one entry. Entries live
        /// until OnShow or MoveEndRound clears them, and between rounds they are only reset with
        /// ResetNormalData.
        /// </summary>
        RoundBattleUIData GetRoundBattleData(long attackID)
        {
            if (!mRoundBattleDatas.TryGetValue(attackID, out var battleData))
            {
                battleData = new RoundBattleUIData();
                battleData.attackID = attackID;
                mRoundBattleDatas.Add(attackID, battleData);
            }

            return battleData;
        }

        void AddDamageHUD()
        {
            mHUDDamageDic.Clear();
            foreach (var item in mRoundBattleDatas)
            {
                // The hitID of each entry is used to find the round data of the unit it hit, which
                // is null if that unit has no entry.
                var attackId = item.Value.hitID;
                mRoundBattleDatas.TryGetValue(attackId, out var hitUIData);
                item.Value.hitUIData = hitUIData;
                var battleIndex = mBattleField.GetBattleIndex(item.Value.attackID);
                var hud = new DamageHUDAction(mBattleField, item.Value);
                mHUDDamageDic[item.Value.attackID] = hud;
            }
        }

        public Action onReplayBattleStart;

        public Action onPerformEnd;

        public Action<int, List<UIReplayPerformBase>> onRoundStart;

        public Action<int> onTimeScaleChange;

        /// <summary>
        /// 把回合成伤害显示
        /// </summary>
        public Func<long, long, string, UIReplayPerformBase> GetTotalDamageChange;

        public Func<long, long, long?, UIReplayPerformBase> GetDamageUIPerform;

        /// <summary>
        /// Makes the battle image a square on the larger side of its parent, e.g. a 1920x1080
        /// parent gives 1920x1920, so it covers the parent in both directions.
        /// </summary>
        public void CheckRect()
        {
            if (mGARBEZORawImageBattleScene != null)
            {
                var rect = ((RectTransform)mGARBEZORawImageBattleScene.transform.parent).rect;
                var maxSize = Mathf.Max(rect.width, rect.height);
                mGARBEZORawImageBattleScene.rectTransform.sizeDelta = new Vector2(maxSize, maxSize);
            }
        }

        /// <summary>
        /// Passes the viewport coordinates of the left and right anchors, as seen by the UI camera,
        /// to battle-field slots 0 and 1. It does nothing before a battle field is set.
        /// </summary>
        public void UpdatePosition()
        {
            if (mBattleField == null)
            {
                return;
            }

            Vector3 leftPosition = mGoLeft.transform.position;
            Vector3 leftScreenPosition = WndMgr.UICamera.WorldToViewportPoint(leftPosition);
            mBattleField.UpdatePosition(0, leftScreenPosition);
            Vector3 rightPosition = mGoRight.transform.position;
            Vector3 rightScreenPosition = WndMgr.UICamera.WorldToViewportPoint(rightPosition);
            mBattleField.UpdatePosition(1, rightScreenPosition);
        }

        /// <summary>
        /// UI层重新定义一套伤害相关逻辑；用来显示处理伤害UI表现
        /// 按trigger 去规划播放的内容
        /// 回合触发请在StartNextRound调用
        /// </summary>
        private void OnRoundBattleDataReady(Dictionary<long, RoundBattleUIData> roundData)
        {
            // Only a BattleFieldBase can supply the attacker ID. The queue is then built in four
            // steps: the attacker's main sequence, the defender's counterattacks, the defender's
            // main sequence and the attacker's counterattacks.
            if (!(mBattleField is Map.BattleFieldBase baseBf))
            {
                return;
            }

            var attackId = baseBf.AttackerUnitID;
            // FirstOrDefault gives 0 when no other unit has data, so hitData stays null and the
            // round adds no performs.
            var hitId = roundData.Keys.FirstOrDefault(id => id != attackId); // 选择另一方为 hitId

            var attackData = roundData.GetValueOrDefault(attackId); // 根据 attackId 获取 attackData
            var hitData = roundData.GetValueOrDefault(hitId); // 如果存在 hitId，获取对应的 hitData，否则为 null
            // 如果 attackData 为 null，则说明没有 attack 方，直接返回
            if (attackData == null || hitData == null)
            {
                return;
            }

            // 计算 attackData 与 hitData 的效果
            attackData.ReCalSkill(hitData, mBattleField);
            hitData.ReCalSkill(attackData, mBattleField);

            if (hitData.HasSkill(SkillShowType.HitRecovery) &&
                hitData.HasSkill(8001)) //    反击 和免伤技能 同时存在
            {
                //修改伤害顺序
                var tempData = hitData;
                hitData = attackData;
                attackData = tempData;
            }

            AddPerformData(attackData, hitData);
            AddSecondPerformData(hitData, attackData);
            AddPerformData(hitData, attackData); // 也要处理另一方（hit 方）
            AddSecondPerformData(attackData, hitData);
        }

        /// <summary>
        /// Queues, in order: the defender's Defense skills, the attacker's Normal skills (a skill
        /// banner plus spell effect each), the attack animation carrying the counterattack skills,
        /// and any one-hit shake. Recovery or immunity skills of the defender come next, then the
        /// damage popup and a total-damage perform when the total is above zero.
        /// </summary>
        private void AddPerformData(RoundBattleUIData attackData, RoundBattleUIData hitData)
        {
            long attackUnitId = attackData?.attackID ?? 0;
            long hitUnitId = hitData?.attackID ?? 0;
            AddSkillPerformCombine(hitUnitId, hitData?.GetSkillList(SkillShowType.Defense)); // 防御动画
            AddSkillPerformCombine(attackUnitId, attackData?.GetSkillList(SkillShowType.Normal));
            if (attackData != null)
                AddPerform(UnitFightPerformGet(attackUnitId, attackData.hitID,
                    attackData.GetSkillList(SkillShowType.Counterattack))); // 打一下怪物
            AddShakePerformCombine(attackUnitId, attackData?.GetSkillList(SkillShowType.Normal));
            long curHP, damegeVal;
            {
                // Target HP is 0 when the unit or its numeric component is missing.
                curHP = (mBattleField.GetUnit(hitUnitId)?.GetComponent<Map.NumericComp>()?.HP).GetValueOrDefault();

                if (hitData != null && hitData.HasSkill(SkillShowType.HitRecovery))
                {
                    AddPerform(OnDamageUIPerform(attackUnitId, hitUnitId, 0));
                    AddSkillPerformCombine(hitUnitId, hitData.GetSkillList(SkillShowType.HitRecovery));
                    AddPerform(GetDamageHUD(hitUnitId, curHP, DamageType.Recovery));
                }
                else if (hitData != null && hitData.HasSkill(SkillShowType.HarmImmunity))
                {
                    AddSkillPerformCombine(hitUnitId, hitData.GetSkillList(SkillShowType.HarmImmunity));
                }

                // The damage value passed on is HP plus remaining damage, e.g. HP 500 and
                // remaining 200 give 700.
                damegeVal = attackData.GetRemainDamage(0);
            }
            // 伤害
            AddPerform(OnDamageUIPerform(attackUnitId, hitUnitId, curHP + damegeVal));

            // 累计伤害
            if (attackData != null && attackData.totalDamage > 0)
            {
                if (attackData.HasSkill(ONE_KILL_SKILL_ID))
                {
                    AddPerform(OnTotalDamageChange(attackData.attackID, attackData.totalDamage,
                        "Text_OneHit_Kill_Battle_Report_Tips"));
                }
                else
                {
                    AddPerform(OnTotalDamageChange(attackData.attackID, attackData.totalDamage, null));
                }
            }
        }

        /// <summary>
        /// Does nothing without data or counterattack skills. Otherwise it queues a banner and
        /// effect for each skill, then one attack animation carrying all of them and a damage popup
        /// with no value.
        /// </summary>
        private void AddSecondPerformData(RoundBattleUIData attackData, RoundBattleUIData hitData)
        {
            var attackUnitId = attackData != null ? attackData.attackID : 0;
            var hitUnitId = hitData != null ? hitData.attackID : 0;
            if (attackData == null)
                return;
            var counterattackList = attackData.GetSkillList(SkillShowType.Counterattack);
            if (counterattackList.Count <= 0)
                return;
            foreach (var item in counterattackList)
            {
                AddPerform(SkillUIPerformGet(attackUnitId, item));
                AddPerform(GetSpellEffectPerform(attackUnitId, item));
            }

            AddPerform(UnitFightPerformGet(attackUnitId, attackData.hitID, counterattackList));
            AddPerform(OnDamageUIPerform(attackUnitId, hitUnitId, null));
        }

        // 主动技能动画
        private void AddSkillPerformCombine(long unitID, HashSet<int> skillIDs)
        {
            // Null or empty sets add nothing, and performs that come back null are dropped by
            // AddPerform.
            if (skillIDs != null && skillIDs.Count > 0)
            {
                foreach (var skillID in skillIDs)
                {
                    AddPerform(SkillUIPerformGet(unitID, skillID));
                    AddPerform(GetSpellEffectPerform(unitID, skillID));
                }
            }
        }

        //特定技能触发震动 ONE_KILL_SKILL_ID
        private void AddShakePerformCombine(long attackId, HashSet<int> skillIDs)
        {
            // Registers at most one shake per attacker: it returns at the first configured skill
            // whose SkillId matches the one-hit constant.
            if (skillIDs != null && skillIDs.Count > 0)
            {
                foreach (var skillID in skillIDs)
                {
                    var skillCfg = GameCommon.Cfg.CHeroSkill.I(skillID);
                    if (skillCfg != null)
                    {
                        if (skillCfg.SkillId == ONE_KILL_SKILL_ID)
                        {
                            mShakeDic[attackId] = new CameraShakeAction(null);
                            return;
                        }
                    }
                }
            }
        }

        // 主动技能动画
        private UIReplayPerformBase SkillUIPerformGet(long unitID, int skillID)
        {
            // 获取 replayInfo
            var replayUnitIndex = mBattleField.ReplayUnitIds.IndexOf(unitID);
            // ReplayUnitIds and ReplayInfos.fightInfos share indexing, so the unit must be in the
            // list and ReplayInfos set. A show index outside the two skill units yields null,
            // which is dropped.
            var replayFightInfo = ReplayInfos.fightInfos[replayUnitIndex];
            int showIndex = mBattleField.GetShowIndex(unitID);
            if (showIndex < 0 || showIndex >= SkillUnits.Count)
            {
                return null;
            }

            return new SkillUIPerformBaseAction(SkillUnits[showIndex], skillID, true, replayFightInfo);
        }

        //技能施法特效 炮弹等表现
        private UIReplayPerformBase GetSpellEffectPerform(long unitID, int skillID)
        {
            // Maps the skill through the CHeroSkill config's SkillId to its skill info; it returns
            // null when there is no info or no spell-effect name.
            var skillInfo = GameCommon.Cfg.CHeroSkillInfo.I(GameCommon.Cfg.CHeroSkill.I(skillID).SkillId);
            if (skillInfo != null && !string.IsNullOrEmpty(skillInfo.SpellEffect))
                return new UnitPerformCreateEffect(mBattleField, unitID, skillInfo.SpellEffect);
            return null;
        }

        // 普攻 动画 ui表现 其他效果
        private UIReplayPerformBase UnitFightPerformGet(long attackID, long hitID, HashSet<int> skillIDs = null)
        {
            return new UnitPerformBaseAction(mBattleField, attackID, hitID, skillIDs);
        }


        private UIReplayPerformBase OnDamageUIPerform(long attackID, long hitID, long? damage)
        {
            // These factories are supplied by the host; when one is unset the result is null and
            // the step is skipped.
            return GetDamageUIPerform?.Invoke(attackID, hitID, damage);
        }

        private UIReplayPerformBase OnTotalDamageChange(long attackId, long totalDamage, string replaceStr)
        {
            return GetTotalDamageChange?.Invoke(attackId, totalDamage, replaceStr);
        }

        private UIReplayPerformBase GetDamageHUD(long hitId, long damage, DamageType damageType)
        {
            return new DamageSpecialHUDAction(mBattleField, hitId, damage, damageType);
        }

        /// <summary>
        /// Null performs are skipped. Setting EndEvent chains each perform's end to the next
        /// MoveNextPerform call, replacing any callback it had.
        /// </summary>
        private void AddPerform(UIReplayPerformBase perform)
        {
            if (perform == null)
            {
                return;
            }

            mPerformQueue.Add(perform);
            perform.EndEvent = MoveNextPerform;
        }
    }
}
